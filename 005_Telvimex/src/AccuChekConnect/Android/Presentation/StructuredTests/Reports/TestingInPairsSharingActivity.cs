/*
 * Supplies the base report-sharing screen with everything specific to TipTest reports: the layout,
 * the view lookups, localized texts, a blank report page path and a chart bridge, each returned
 * through an override of ShareReportBaseActivity. Report work is forwarded to a lazily created
 * TestingInPairsSharingViewModel, whose report generator loads HTML and renders the test stored by
 * SetTest. SetTest must be called before RenderReport runs, or the generator is handed null.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    using System.ComponentModel;

    using global::Android.App;
    using global::Android.Webkit;
    using global::Android.Widget;

    using Telvimex.AccuChekConnect.Android.Presentation.Reports;
    using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.AccuChekConnect.Localization.App;
    using Telvimex.AccuChekConnect.Presentation.Reports;
    using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
    using Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports;

    [Activity]
    public class TestingInPairsSharingActivity : ShareReportBaseActivity, ITipTabActivity
    {
        /// <summary>
        /// Test to be rendered; stays null until SetTest is called, and RenderReport passes it on
        /// unchanged.
        /// </summary>
        private TipTest _test;

        private TestingInPairsSharingViewModel _viewModel;

        /// <summary>
        /// Each view property calls FindViewById on every access instead of caching, so it resolves
        /// against whatever content view is set at that moment.
        /// </summary>
        protected override TextView HelpField => FindViewById<TextView>(Resource.Id.tip_sharing_receiver_help);

        protected override TextView SharingPersonalInfo => FindViewById<TextView>(Resource.Id.tip_sharing_personal_info);

        protected override TextView FirstNameTitle => FindViewById<TextView>(Resource.Id.tip_sharing_first_name_title);

        protected override TextView FirstNameField => FindViewById<TextView>(Resource.Id.tip_sharing_first_name_field);

        protected override TextView LastNameTitle => FindViewById<TextView>(Resource.Id.tip_sharing_last_name_title);

        protected override TextView LastNameField => FindViewById<TextView>(Resource.Id.tip_sharing_last_name_field);

        protected override TextView BirthDateTitle => FindViewById<TextView>(Resource.Id.tip_sharing_date_of_birth_title);

        protected override TextView DateOfBirthField => FindViewById<TextView>(Resource.Id.tip_sharing_date_of_birth_field);

        protected override Button PersonalInfoButton => FindViewById<Button>(Resource.Id.tip_sharing_personal_info_button);

        protected override Button SendButton => FindViewById<Button>(Resource.Id.tip_sharing_send_button);

        /// <summary>
        /// Relative path of the page the report is loaded into before any content is rendered.
        /// </summary>
        protected override string BlankReportHtmlUrl => "reports/tip_report_blank.html";

        protected override string ProgressMessage => AppResources.TipSharingReportProgressMessage;

        protected override string HelpText => AppResources.TipSharingHelp;

        protected override string EmailButtonText => AppResources.TipSharingEmailButton;

        protected override string EmailSubjectText => AppResources.TipSharingReportEmailSubject;

        protected override string EmailBodyText => AppResources.TipSharingReportEmailBody;

        protected override int MainContentViewResourceId => Resource.Layout.fragment_report_tip_sharing;

        /// <summary>
        /// Created on first access and cached in _viewModel, so GetViewModel, ReportViewModel and
        /// the forwarding methods all work on one shared instance.
        /// </summary>
        public TestingInPairsSharingViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<TestingInPairsSharingViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Exposes that same instance under the base sharing view model type.
        /// </summary>
        protected override ReportSharingViewModel ReportViewModel => ViewModel;

        public void SetTest(TipTest test)
        {
            _test = test;
        }

        protected override void LoadHtml(string htmlContents)
        {
            ViewModel.ReportGenerator.LoadHtml(htmlContents);
        }

        /// <summary>
        /// No data is loaded here; the only report input used is the test given to SetTest.
        /// </summary>
        protected override void LoadData()
        {
        }

        protected override string SharingFileName()
        {
            return AppResources.TipSharingReportFileName;
        }

        /// <summary>
        /// Renders the report from the stored test through the view model's generator and returns
        /// the result as a string.
        /// </summary>
        protected override string RenderReport()
        {
            return ViewModel.ReportGenerator.RenderReport(_test);
        }

        /// <summary>
        /// Builds the chart bridge for the given web view, handing it this activity and its
        /// Context.
        /// </summary>
        protected override HighChartsBridge CreateHighChartsBridge(WebView webView)
        {
            return new TipReportSharingBridge(webView, this, Context);
        }

        /// <summary>
        /// Error display is handed to the view model rather than shown by the activity itself.
        /// </summary>
        protected override void ShowWriteFailureErrorDialog(string error)
        {
            ViewModel.ShowWriteFailureErrorDialog(error);
        }
    }
}
