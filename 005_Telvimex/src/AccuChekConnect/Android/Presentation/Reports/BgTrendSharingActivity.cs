/*
 * Configures ShareReportBaseActivity for the trend report: it supplies the layout, the
 * personal-detail fields and buttons, the texts, a blank HTML template path, and the hooks that
 * load, render and share the report. Data comes from BgTrendSharingViewModel's
 * TrendGraphViewModel, and rendering covers that view model's StartDate to EndDate.
 * BgTrendReportsActivity fills the view model through SetChildViewModels when the sharing tab is
 * shown. The activity also implements IHasTrendViewModelActivity so that the parent tab can
 * refresh it.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using Telvimex.ObleVo.Android.Presentation.Reports;
    using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
    using Telvimex.AccuChekConnect.Presentation.Reports;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Webkit;
    using global::Android.Widget;
    using System.ComponentModel;

    [Activity]
    public class BgTrendSharingActivity : ShareReportBaseActivity, IHasTrendViewModelActivity
    {
        private BgTrendSharingViewModel _viewModel;

        public BgTrendSharingViewModel ViewModel
        {
            // Created on first access; the same instance serves the base class through
            // ReportViewModel and the parent tab through the interface.
            get { return _viewModel ?? (_viewModel = CreateViewModel<BgTrendSharingViewModel>()); }
        }

        /// <summary>
        /// Gives the base class the sharing view model under its general ReportSharingViewModel
        /// type.
        /// </summary>
        protected override ReportSharingViewModel ReportViewModel
        {
            get { return ViewModel; }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }
        
        IHasTrendViewModel IHasTrendViewModelActivity.ViewModel { get { return ViewModel; } }

        #region Overrides of ShareReportBaseActivity

        /// <summary>
        /// Each view property looks its view up again on every read, so it resolves against
        /// whatever content view is current.
        /// </summary>
        protected override TextView HelpField { get { return FindViewById<TextView>(Resource.Id.trendSharingHelpTextGetHelp); } }

        protected override TextView SharingPersonalInfo { get { return FindViewById<TextView>(Resource.Id.trendSharingHelpTextPersonalInfo); } }

        protected override TextView FirstNameTitle { get { return FindViewById<TextView>(Resource.Id.trendSharingFirstNameTitle); } }

        protected override TextView FirstNameField { get { return FindViewById<TextView>(Resource.Id.firstName); } }

        protected override TextView LastNameTitle { get { return FindViewById<TextView>(Resource.Id.trendSharingLastNameTitle); } }

        protected override TextView LastNameField { get { return FindViewById<TextView>(Resource.Id.lastName); } }

        protected override TextView BirthDateTitle { get { return FindViewById<TextView>(Resource.Id.trendSharingDateOfBirthTitle); } }

        protected override TextView DateOfBirthField { get { return FindViewById<TextView>(Resource.Id.dateOfBirth); } }

        protected override Button PersonalInfoButton { get { return FindViewById<Button>(Resource.Id.buttonPersonalInfo); } }

        protected override Button SendButton { get { return FindViewById<Button>(Resource.Id.buttonSend); } }

        /// <summary>
        /// Relative path of the blank HTML template for the trend report.
        /// </summary>
        protected override string BlankReportHtmlUrl
        {
            get { return "reports/trend_report_blank.html"; }
        }
        
        protected override string ProgressMessage
        {
            get { return Localization.App.AppResources.BgTrendSharingReportProgressMessage; }
        }
        
        protected override string HelpText
        {
            get { return Localization.App.AppResources.BgTrendSharingHelp; }
        }
        
        protected override string EmailButtonText
        {
            get { return Localization.App.AppResources.BgTrendSharingEmailButton; }
        }
    
        protected override string EmailSubjectText
        {
            get { return Localization.App.AppResources.BgTrendSharingReportEmailSubject; }
        }
        
        protected override string EmailBodyText
        {
            get { return Localization.App.AppResources.BgTrendSharingReportEmailBody; }
        }

        protected override int MainContentViewResourceId
        {
            get { return Resource.Layout.reports_bg_sharing; }
        }

        protected override void LoadHtml(string htmlContents)
        {
            ViewModel.ReportGenerator.LoadHtml(htmlContents);
        }
        
        protected override void LoadData()
        {
            // Loads through the view model's TrendGraphViewModel, so this depends on
            // SetChildViewModels having supplied it.
            ViewModel.TrendGraphViewModel.LoadData();
        }
        
        protected override string RenderReport()
        {
            // The report spans the TrendGraphViewModel's StartDate through EndDate as they stand
            // at the time of the call.
            return ViewModel.ReportGenerator.RenderReport(ViewModel.TrendGraphViewModel.StartDate, ViewModel.TrendGraphViewModel.EndDate);
        }

        protected override HighChartsBridge CreateHighChartsBridge(WebView webView)
        {
            // The bridge is built with the web view, this activity, the TrendGraphViewModel and
            // Context, so chart data comes from the same view model used to render the report.
            return new BgTrendReportSharingBridge(webView, this, ViewModel.TrendGraphViewModel, Context);
        }
        
        protected override void ShowWriteFailureErrorDialog(string error)
        {
            // Error display is handed to the view model instead of being built here.
            ViewModel.ShowWriteFailureErrorDialog(error);
        }

        #endregion
    }
}
