/*
 * Supplies the three-day test's parts to the generic report sharing screen: the views to bind, the
 * texts, the blank report page and the hooks the base class calls. The base class drives the flow.
 * This class loads the trend graph data, renders the report from the test held by the parent
 * three-day view model, and creates the chart bridge. That bridge draws the graph in the WebView
 * and reports back to this activity once the graph has loaded.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    [Activity]
    public class ThreeDayTestSharingActivity : ShareReportBaseActivity, IHasThreeDayViewModelActivity
    {
        private ThreeDayTestSharingViewModel _viewModel;

        /// <summary>
        /// Created on first access; the same instance serves the base class as ReportViewModel and
        /// the reports screen through the interface.
        /// </summary>
        public ThreeDayTestSharingViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayTestSharingViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override ReportSharingViewModel ReportViewModel => ViewModel;

        IHasThreeDayViewModel IHasThreeDayViewModelActivity.ViewModel => ViewModel;

        /// <summary>
        /// Each view property runs a fresh FindViewById on every access, so it resolves only after
        /// the layout from MainContentViewResourceId has been set.
        /// </summary>
        protected override TextView HelpField => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_help_text);

        protected override TextView SharingPersonalInfo => FindViewById<TextView>(Resource.Id.threeday_tabs_sharing_personal_info);

        protected override TextView FirstNameTitle => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_firstname_title);

        protected override TextView FirstNameField => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_firstname_field);

        protected override TextView LastNameTitle => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_lastname_title);

        protected override TextView LastNameField => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_lastname_field);

        protected override TextView BirthDateTitle => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_datetitle_title);

        protected override TextView DateOfBirthField => FindViewById<TextView>(Resource.Id.threedaytestreport_sharing_datetitle_field);

        protected override Button PersonalInfoButton => FindViewById<Button>(Resource.Id.threedaytestreport_personalinfobtn);

        protected override Button SendButton => FindViewById<Button>(Resource.Id.threedaytestreport_sendbtn);

        protected override string BlankReportHtmlUrl => "reports/threeday_report_blank.html";

        protected override string ProgressMessage => AppResources.ThreeDaySharingReportProgressMessage;

        protected override string HelpText => AppResources.ThreeDaySharingHelp;

        protected override string EmailButtonText => AppResources.ThreeDaySharingEmailButton;

        protected override string EmailSubjectText => AppResources.ThreeDaySharingReportEmailSubject;

        protected override string EmailBodyText => AppResources.ThreeDaySharingReportEmailBody;

        protected override int MainContentViewResourceId => Resource.Layout.activity_threedaytestsharing;

        protected override void LoadHtml(string htmlContents)
        {
            ViewModel.ReportGenerator.LoadHtml(htmlContents);
        }

        protected override void LoadData()
        {
            // Loads the data of the trend graph view model, which the chart bridge reads, rather
            // than that of the sharing view model.
            ViewModel.TrendGraphViewModel.LoadData();
        }

        protected override string SharingFileName()
        {
            return AppResources.ThreeDaySharingReportFileName;
        }

        protected override string RenderReport()
        {
            // Needs ThreeDayViewModel to be assigned first; the reports screen does this in
            // SetThreeDayTestViewModel when this tab becomes current.
            return ViewModel.ReportGenerator.RenderReport(ViewModel.ThreeDayViewModel.Test);
        }

        protected override HighChartsBridge CreateHighChartsBridge(WebView webView)
        {
            // This activity is passed as the page-finished listener, so the bridge's graph-loaded
            // callback returns the WebView here.
            return new ThreeDayReportSharingBridge(webView, ViewModel.TrendGraphViewModel, this, Context);
        }

        protected override void ShowWriteFailureErrorDialog(string error)
        {
            ViewModel.ShowWriteFailureErrorDialog(error);
        }
    }
}
