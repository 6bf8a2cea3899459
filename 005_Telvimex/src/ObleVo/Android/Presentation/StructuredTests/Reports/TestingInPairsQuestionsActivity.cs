/*
 * Shows three fixed question labels for a testing-in-pairs test and lets the user edit a text
 * answer to each one in a dialog. This activity is used as a tab: the parent first calls SetTest,
 * which passes the test to the lazily created view model, and then Refresh, which rebuilds one-way
 * bindings from the view model's Response1 to Response3 onto the three answer views. Tapping a
 * response container opens ShowQuestionDialog with the current answer. OK writes the edited text
 * back to the matching Response property, and Cancel drops the edit.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.ObleVo.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    [Activity]
    public class TestingInPairsQuestionsActivity : ActivityBase, ITipTabActivity
    {
        /// <summary>
        /// The containers are the tap targets for the edit dialogs. The labels hold the question
        /// text and the response views hold the answers. All nine are read only after
        /// SetContentView in OnCreate.
        /// </summary>
        [InjectView(Resource.Id.tipquestions_response1_container)]
        private LinearLayout _response1Layout;

        [InjectView(Resource.Id.tipquestions_response2_container)]
        private LinearLayout _response2Layout;

        [InjectView(Resource.Id.tipquestions_response3_container)]
        private LinearLayout _response3Layout;

        [InjectView(Resource.Id.tipquestions_response1_label)]
        private TextView _response1Label;

        [InjectView(Resource.Id.tipquestions_response2_label)]
        private TextView _response2Label;

        [InjectView(Resource.Id.tipquestions_response3_label)]
        private TextView _response3Label;

        [InjectView(Resource.Id.tipquestions_response1)]
        private TextView _response1;

        [InjectView(Resource.Id.tipquestions_response2)]
        private TextView _response2;

        [InjectView(Resource.Id.tipquestions_response3)]
        private TextView _response3;

        /// <summary>
        /// Created on the first read of ViewModel. The same instance is then used by SetTest, the
        /// bindings and the dialog callbacks.
        /// </summary>
        private TestingInPairsQuestionsViewModel _viewModel;

        public TestingInPairsQuestionsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = this.CreateViewModel<TestingInPairsQuestionsViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return this.ViewModel;
        }

        /// <summary>
        /// The back button and the title are turned off here. The hosting reports activity provides
        /// both of them.
        /// </summary>
        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Only the question labels are filled here. The answer texts stay empty until the parent
        /// calls Refresh.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.tip_questions);
            _response1Label.Text = AppResources.TipQuestion1;
            _response2Label.Text = AppResources.TipQuestion2;
            _response3Label.Text = AppResources.TipQuestion3;
            // Each container opens the dialog for its own question, so tapping anywhere in a row
            // edits that row's answer.
            _response1Layout.Click += (object sender, EventArgs e) =>
                {
                    this.ShowQuestion1Dialog();
                };
            _response2Layout.Click += (object sender, EventArgs e) =>
                {
                    this.ShowQuestion2Dialog();
                };
            _response3Layout.Click += (object sender, EventArgs e) =>
                {
                    this.ShowQuestion3Dialog();
                };
        }

        /// <summary>
        /// The existing bindings are cleared first because the parent calls this on every resume
        /// and every tab change. Without the clear, each call would add another set of handlers for
        /// the same properties.
        /// </summary>
        public void Refresh()
        {
            this.Bindings.Clear();
            this.Bindings.OneWayBind<TestingInPairsQuestionsViewModel, string>(ViewModel, vm => vm.Response1, newValue =>
                {
                    _response1.Text = newValue;
                });
            this.Bindings.OneWayBind<TestingInPairsQuestionsViewModel, string>(ViewModel, vm => vm.Response2, newValue =>
                {
                    _response2.Text = newValue;
                });
            this.Bindings.OneWayBind<TestingInPairsQuestionsViewModel, string>(ViewModel, vm => vm.Response3, newValue =>
                {
                    _response3.Text = newValue;
                });
        }

        /// <summary>
        /// This only hands the test to the view model. The screen picks up the new values through
        /// the bindings that Refresh sets up.
        /// </summary>
        public void SetTest(TipTest test)
        {
            this.ViewModel.SetData(test);
        }

        protected override Telvimex.AccuChekConnect.Presentation.Menu.MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        /// <summary>
        /// Questions 2 and 3 follow the same pattern. Each one pairs its localized question with
        /// its own Response property for reading and writing.
        /// </summary>
        private void ShowQuestion1Dialog()
        {
            this.ShowQuestionDialog(AppResources.TipQuestion1, this.ViewModel.Response1, newValue =>
                {
                    this.ViewModel.Response1 = newValue;
                });
        }

        private void ShowQuestion2Dialog()
        {
            this.ShowQuestionDialog(AppResources.TipQuestion2, this.ViewModel.Response2, newValue =>
                {
                    this.ViewModel.Response2 = newValue;
                });
        }

        private void ShowQuestion3Dialog()
        {
            this.ShowQuestionDialog(AppResources.TipQuestion3, this.ViewModel.Response3, newValue =>
                {
                    this.ViewModel.Response3 = newValue;
                });
        }

        /// <summary>
        /// A new dialog is built on each tap. The EditText is inflated with no parent and starts
        /// with the current answer. OK passes the text as it is when pressed to onSave. Cancel has
        /// an empty handler, so it only closes the dialog and nothing is written.
        /// </summary>
        private void ShowQuestionDialog(string questionLabel, System.String initialValue, Action<string> onSave)
        {
            var builder = new AlertDialog.Builder(this);
            var textView = (EditText)LayoutInflater.Inflate(Resource.Layout.tipquestion_edit_dialog, null);
            textView.Text = initialValue;
            builder.SetMessage(questionLabel);
            builder.SetPositiveButton(AppResources.OkButton, DialogClickListener.New(() =>
                {
                    onSave(textView.Text);
                }));
            builder.SetNegativeButton(AppResources.Cancel, DialogClickListener.New(() =>
                {
                }));
            builder.SetView(textView);
            builder.Show();
        }
    }
}
