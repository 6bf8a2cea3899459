/*
 * Meter-sync summary screen: it lazily creates its view model and takes the nav-bar title from it.
 * Each time it resumes, it copies the view model's title and message into two injected text views.
 * It shows an action-bar back button and the default menu without the settings entry.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing;

[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported = false)]
public class SyncDetailsActivity : ActivityBase
{
    [InjectView(Resource.Id.sync_details_title)]
    private readonly TextView _syncDetailsTitleTextView;

    [InjectView(Resource.Id.sync_details_message)]
    private readonly TextView _syncDetailsMessageTextView;

    private SyncDetailsViewModel _viewModel;

    protected override bool HasActionBarBackButton
    {
        get
        {
            return true;
        }
    }

    protected override string LabelTitle
    {
        get
        {
            return ViewModel.NavBarTitleText;
        }
    }

    protected override Telvimex.AccuChekConnect.Presentation.Menu.MenuViewModel GetMenuItems()
    {
        return MenuHelper.DefaultMenuWithoutSettings();
    }

    public SyncDetailsViewModel ViewModel
    {
        get
        {
            // The view model is created on first access and then reused, so LabelTitle,
            // GetViewModel and OnResume all read the same instance.
            return _viewModel ?? (_viewModel = CreateViewModel<SyncDetailsViewModel>());
        }
    }

    protected override INotifyPropertyChanged GetViewModel()
    {
        return ViewModel;
    }

    public override string AnalyticsScreenName => "Meter Pair Meter Summary";

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        SetContentView(Resource.Layout.SyncDetailsActivity);
    }

    protected override void OnResume()
    {
        base.OnResume();

        // The texts are set on every resume rather than once in OnCreate. If the view model
        // changed these texts while the screen was paused, the new values show when the user
        // returns.
        _syncDetailsTitleTextView.Text = ViewModel.TitleText;
        _syncDetailsMessageTextView.Text = ViewModel.MessageText;
    }
}
