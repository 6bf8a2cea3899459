/*
 * Lets the user choose between the app's and the meter's blood-glucose target range before
 * syncing. OnCreate loads four range bounds from the intent into the view model, inflates the
 * layout and fills the fixed texts. OnResume formats both ranges and binds the two selection rows
 * and the sync button; OnPause drops those bindings again. The flag IsAppTargetRangeSelected
 * drives two mutually exclusive checkmarks. Back is ignored, and NoHistory keeps the screen off
 * the back stack.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing;

[Activity(NoHistory = true)]
public class TargetRangeActivity : ActivityBase
{
    [InjectView(Resource.Id.SyncButton)]
    Button _syncButton;

    [InjectView(Resource.Id.TitleTextView)]
    TextView _targetRangeTitle;

    [InjectView(Resource.Id.MessageTextView)]
    TextView _targetRangeDescription;

    [InjectView(Resource.Id.TargetRangeAppTitleTextView)]
    TextView _appTargetTitle;

    [InjectView(Resource.Id.TargetRangeAppRangeTextView)]
    TextView _appTargetText;

    [InjectView(Resource.Id.TargetRangeMeterTitleTextView)]
    TextView _bgTargetTitle;

    [InjectView(Resource.Id.TargetRangeMeterRangeTextView)]
    TextView _bgTargetText;

    [InjectView(Resource.Id.TargetRangeAppButton)]
    RelativeLayout _appTargetButton;

    [InjectView(Resource.Id.TargetRangeMeterButton)]
    RelativeLayout _bgTargetButton;

    [InjectView(Resource.Id.TargetRangeAppCheckmark)]
    ImageView _appTargetCheckBox;

    [InjectView(Resource.Id.TargetRangeMeterCheckmark)]
    ImageView _bgTargetCheckBox;

    private TargetRangeViewModel _viewModel;

    protected override bool HasActionBarBackButton
    {
        get
        {
            return false;
        }
    }

    protected override Telvimex.AccuChekConnect.Presentation.Menu.MenuViewModel GetMenuItems()
    {
        return null;
    }        

    public TargetRangeViewModel ViewModel
    {
        get
        {
            // Created once on first access; the intent parsing in OnCreate and every later read
            // use this same instance.
            return _viewModel ?? (_viewModel = CreateViewModel<TargetRangeViewModel>());
        }
    }

    protected override INotifyPropertyChanged GetViewModel()
    {
        return ViewModel;
    }

    protected override string LabelTitle
    {
        get
        {
            return ViewModel.NavBarTitleText;
        }
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Runs first so the view model already holds any ranges from the intent before anything
        // reads from it.
        ParseTargetRangeDataFromIntentIfExists();        
        
        SetContentView(Resource.Layout.TargetRangeActivity);            
        SetUpLocalizedContent();
        // Sets the initial checkmarks now, because the binding that keeps them current is only
        // added in OnResume.
        UpdateCheckmarks();
    }

    private void ParseTargetRangeDataFromIntentIfExists()
    {
        // A missing extra becomes "0", which the check below treats as absent. decimal.Parse uses
        // the current culture and throws FormatException for text it cannot parse.
        var meterLow = decimal.Parse(Intent.GetStringExtra("target_range_meter_low") ?? "0");
        var meterHigh = decimal.Parse(Intent.GetStringExtra("target_range_meter_high") ?? "0");
        var appLow = decimal.Parse(Intent.GetStringExtra("target_range_app_low") ?? "0");
        var appHigh = decimal.Parse(Intent.GetStringExtra("target_range_app_high") ?? "0");

        // All four bounds must be non-zero, or SetData is skipped and the view model keeps its own
        // values. For example, meter 70 to 180 with app_high absent sets nothing.
        if (meterLow != decimal.Zero && meterHigh != decimal.Zero && appLow != decimal.Zero && appHigh != decimal.Zero)
        {
            // Intent values are always taken as mg/dL; the display unit is applied only when the
            // text is formatted.
            var meterRange = new Bg(meterLow, BloodGlucoseUnit.Mgdl);
            var meterHighRange = new Bg(meterHigh, BloodGlucoseUnit.Mgdl);
            var appRange = new Bg(appLow, BloodGlucoseUnit.Mgdl);
            var appHighRange = new Bg(appHigh, BloodGlucoseUnit.Mgdl);

            ViewModel.SetData(new TargetRangeSyncData(meterRange, meterHighRange, appRange, appHighRange));
        }
    }

    private void SetUpLocalizedContent()
    {
        _targetRangeTitle.Text = ViewModel.TitleText;
        _targetRangeDescription.Text = ViewModel.DescriptionText;
        _appTargetTitle.Text = ViewModel.AppTargetRangeTitle;
        _bgTargetTitle.Text = ViewModel.MeterTargetRangeTitle;
        _syncButton.Text = ViewModel.DoneButtonText;
    }

    protected override void OnResume()
    {
        base.OnResume();
        SetUpDynamicContent();
        // Bindings are added on each resume and cleared in OnPause, so repeated resumes do not
        // stack handlers on the buttons.
        SetUpBindings();
    }

    private void SetUpDynamicContent()
    {
        _appTargetText.Text = GetTargetRangeFormattedText(ViewModel.AppBgLow, ViewModel.AppBgHigh);
        _bgTargetText.Text = GetTargetRangeFormattedText(ViewModel.MeterBgLow, ViewModel.MeterBgHigh);
    }

    private string GetTargetRangeFormattedText(Bg low, Bg high)
    {
        // Both bounds and the unit label use ViewModel.BgDisplayUnit, giving text shaped as "<low>
        // <unit> - <high> <unit>".
        var formattedLow = BgToStringConverter.ConvertToDisplay(low, ViewModel.BgDisplayUnit);
        var formattedHigh = BgToStringConverter.ConvertToDisplay(high, ViewModel.BgDisplayUnit);

        var formattedBgUnit = BloodGlucoseUnitToStringConverter.Convert(ViewModel.BgDisplayUnit);

        return formattedLow + " " + formattedBgUnit + " - " + formattedHigh + " " + formattedBgUnit;
    }

    private void SetUpBindings()
    {
        // Re-runs UpdateCheckmarks whenever the selection flag changes, so the two select commands
        // only have to update the view model.
        Bindings.OneWayBind<TargetRangeViewModel, bool>(ViewModel, vm => vm.IsAppTargetRangeSelected, UpdateCheckmarks);

        Bindings.BindCommand(ViewModel.SelectAppTargetRangeCommand, _appTargetButton);
        Bindings.BindCommand(ViewModel.SelectMeterTargetRangeCommand, _bgTargetButton);
        Bindings.BindCommand(ViewModel.SyncTargetRangeCommand, _syncButton);
    }

    private void UpdateCheckmarks()
    {
        UpdateCheckmarkImage(_appTargetCheckBox, ViewModel.IsAppTargetRangeSelected);
        // Exactly one checkmark is active, because the meter checkmark uses the negation of the
        // app flag.
        UpdateCheckmarkImage(_bgTargetCheckBox, !ViewModel.IsAppTargetRangeSelected);
    }

    private void UpdateCheckmarkImage(ImageView imageView, bool isChecked)
    {
        imageView.SetImageResource(isChecked ? Resource.Drawable.Checkmark : Resource.Drawable.CheckmarkInactive);
    }

    protected override void OnPause()
    {
        base.OnPause();
        Bindings.Clear();
    }

    /// <summary>
    /// The back key is ignored. With HasActionBarBackButton false, the screen offers no back
    /// navigation of its own.
    /// </summary>
    public override void OnBackPressed()
    {
    }

}
