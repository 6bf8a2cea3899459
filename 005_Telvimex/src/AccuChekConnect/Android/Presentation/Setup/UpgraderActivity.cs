/*
 * Resolves every registered IUpgrader, keeps only those that need an upgrade, sorts them by Order
 * and runs them one after another on a background task. Their progress reports move a 0–100 bar on
 * the UI thread. Afterwards it opens the import screen if the startup state records an import
 * attempt, else the home screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Setup
{
    /// <summary>
    /// Runs the upgraders that need to run, in their order, away from the main thread while a bar
    /// shows each step's progress; then goes on as the licence screen would have: to the import
    /// when one was attempted, else home.
    /// </summary>
    [Activity]
    public class UpgraderActivity : ActivityBase
    {
        [InjectView(Resource.Id.upgrader_progress)]
        private ProgressBar _progressBar;

        [InjectView(Resource.Id.upgrader_message)]
        private TextView _message;

        /// <summary>
        /// Set on the first resume, so returning to this activity does not start the upgrade a
        /// second time.
        /// </summary>
        private bool _started;

        /// <summary>
        /// The screen has no view model; it resolves what it needs straight from the container
        /// scope.
        /// </summary>
        protected override INotifyPropertyChanged GetViewModel() => null;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_upgrader);
            _message.Text = AppResources.PleaseWait;
            _progressBar.Max = 100;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
            {
                return;
            }
            _started = true;
            UpgradeAsync();
        }

        private async void UpgradeAsync()
        {
            // Filtering happens before ordering, so an upgrader that does not need to run is never
            // called. The rest run in ascending Order.
            var upgraders = ContainerScope.Resolve<IEnumerable<IUpgrader>>()
                .Where(upgrader => upgrader.NeedsUpgrade)
                .OrderBy(upgrader => upgrader.Order)
                .ToList();
            var navigator = ContainerScope.Resolve<IEulaNavigator>();
            var startupState = ContainerScope.Resolve<StartupState>();
            // Scales the reported fraction onto the bar's 0–100 range, truncating: 0.425 becomes
            // 42.
            var progress = new Progress<UpgradeProgress>(p => RunOnUiThread(() => _progressBar.Progress = (int)(p.UpgradePercentage * 100)));
            // A single background task runs the upgraders one at a time, so one upgrader finishes
            // before the next one starts. Whatever TryUpgrade reports back is not used.
            await Task.Run(() => upgraders.ForEach(upgrader => upgrader.TryUpgrade(progress)));

            // Navigation is queued on the UI thread and runs only after every upgrader has
            // finished.
            RunOnUiThread(() =>
            {
                if (startupState.ImportAttempted)
                {
                    navigator.ShowImport();
                }
                else
                {
                    navigator.ShowHomeScreen();
                }
            });
        }
    }
}
