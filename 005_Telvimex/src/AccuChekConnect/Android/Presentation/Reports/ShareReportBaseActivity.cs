namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using System;
    using System.IO;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Webkit;
    using global::Android.Widget;
    using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
    using Telvimex.AccuChekConnect.Localization.App;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Reports;

    /// <summary>
    /// The share tab of a report screen: shows the patient's personal information that goes on the
    /// report and, on send, renders the report into a web view with its chart bridge. Once the
    /// bridge says the chart is drawn, the report is written to a file and handed to an e-mail app.
    /// </summary>
    public abstract class ShareReportBaseActivity : ActivityBase, IOnPageFinishedLoading
    {
        private const string AssetBaseUrl = "file:///android_asset/";

        private WebView _reportView;
        private string _reportHtml;
        private AlertDialog _progressDialog;

        protected abstract TextView HelpField { get; }
        protected abstract TextView SharingPersonalInfo { get; }
        protected abstract TextView FirstNameTitle { get; }
        protected abstract TextView FirstNameField { get; }
        protected abstract TextView LastNameTitle { get; }
        protected abstract TextView LastNameField { get; }
        protected abstract TextView BirthDateTitle { get; }
        protected abstract TextView DateOfBirthField { get; }
        protected abstract Button PersonalInfoButton { get; }
        protected abstract Button SendButton { get; }

        /// <summary>
        /// The asset page the report is built from.
        /// </summary>
        protected abstract string BlankReportHtmlUrl { get; }
        protected abstract string ProgressMessage { get; }
        protected abstract string HelpText { get; }
        protected abstract string EmailButtonText { get; }
        protected abstract string EmailSubjectText { get; }
        protected abstract string EmailBodyText { get; }
        protected abstract int MainContentViewResourceId { get; }
        protected abstract ReportSharingViewModel ReportViewModel { get; }

        protected abstract void LoadHtml(string htmlContents);
        protected abstract void LoadData();
        protected abstract string RenderReport();
        protected abstract HighChartsBridge CreateHighChartsBridge(WebView webView);
        protected abstract void ShowWriteFailureErrorDialog(string error);

        /// <summary>
        /// The name (without extension) of the report file that is attached to the e-mail.
        /// </summary>
        protected virtual string SharingFileName()
        {
            return "bg_trend_report";
        }

        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return null; }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.DefaultMenu();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(MainContentViewResourceId);

            HelpField.Text = HelpText;
            SharingPersonalInfo.Text = AppResources.SettingsPersonalReportInfo;
            FirstNameTitle.Text = AppResources.SettingsPersonalReportInfoFirstName;
            LastNameTitle.Text = AppResources.SettingsPersonalReportInfoLastName;
            BirthDateTitle.Text = AppResources.SettingsPersonalReportInfoBirthDate;
            PersonalInfoButton.Text = AppResources.SettingsPersonalReportInfo;
            SendButton.Text = EmailButtonText;

            PersonalInfoButton.Click += (sender, args) => ReportViewModel.ShowPersonalInfoCommand.Execute(null);
            SendButton.Click += (sender, args) => Share();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The personal information may have been edited on the screen the button opens.
            Refresh();
        }

        /// <summary>
        /// Shows the personal information as it is stored now.
        /// </summary>
        public void Refresh()
        {
            var personalInfo = ReportViewModel.PersonalInfoViewModel;
            FirstNameField.Text = personalInfo.FirstNameDisplay;
            LastNameField.Text = personalInfo.LastNameDisplay;
            DateOfBirthField.Text = personalInfo.DateOfBirthDisplay;
        }

        private void Share()
        {
            // A report is only shared with the patient's name and birth date on it.
            if (!ReportViewModel.IsPersonalInformationComplete())
            {
                ReportViewModel.ShowPersonalInformationErrorDialog();
                return;
            }

            _progressDialog = new AlertDialog.Builder(this).SetMessage(ProgressMessage).SetCancelable(false).Show();

            LoadData();
            using (var reader = new StreamReader(Assets.Open(BlankReportHtmlUrl)))
            {
                LoadHtml(reader.ReadToEnd());
            }
            _reportHtml = RenderReport();

            _reportView?.Destroy();
            _reportView = new WebView(this);
            _reportView.Settings.JavaScriptEnabled = true;
            var bridge = CreateHighChartsBridge(_reportView);
            _reportView.AddJavascriptInterface(bridge, bridge.Namespace);
            // The chart bridge calls OnPageFinishedLoading once the page's chart is drawn.
            _reportView.LoadData(_reportHtml, "text/html", "UTF-8");
        }

        /// <summary>
        /// Called by the chart bridge when the report page is drawn: writes the report and opens
        /// the e-mail app with it attached.
        /// </summary>
        public void OnPageFinishedLoading(WebView webView)
        {
            if (webView != _reportView || _reportHtml == null)
            {
                return;
            }

            var html = _reportHtml;
            _reportHtml = null;
            _progressDialog?.Dismiss();

            Java.IO.File reportFile;
            try
            {
                reportFile = new Java.IO.File(GetExternalFilesDir(null), SharingFileName() + ".html");
                File.WriteAllText(reportFile.AbsolutePath, html);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                ShowWriteFailureErrorDialog(e.Message);
                return;
            }

            var email = new Intent(Intent.ActionSend);
            email.SetType("text/html");
            email.PutExtra(Intent.ExtraSubject, EmailSubjectText);
            email.PutExtra(Intent.ExtraText, EmailBodyText);
            email.PutExtra(Intent.ExtraStream, global::Android.Net.Uri.FromFile(reportFile));
            StartActivity(email);
        }

        protected override void OnDestroy()
        {
            _reportView?.Destroy();
            _reportView = null;
            base.OnDestroy();
        }
    }
}
