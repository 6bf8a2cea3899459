/*
 * Extends report sharing with a TIP report generator and the test to share. The generator comes in
 * through the constructor and is only exposed, never replaced.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class TestingInPairsSharingViewModel : ReportSharingViewModel
    {
        private readonly TipReportGenerator _reportGenerator;

        public TipTest Test { get; private set; }
        public TipReportGenerator ReportGenerator
        {
            get { return _reportGenerator; }
        }

        public TestingInPairsSharingViewModel(PersonalInfoSettingsViewModel personalInfoViewModel, IDialogBuilder dialogBuilder, ISettingsNavigator settingsNavigator, TipReportGenerator reportGenerator) : base(personalInfoViewModel, dialogBuilder, settingsNavigator)
        {
            _reportGenerator = reportGenerator;
        }

        /// <summary>
        /// Only stores the test. Unlike the questions child, no change notification is raised, so
        /// bindings to Test do not refresh by themselves.
        /// </summary>
        public void SetData(TipTest test)
        {
            Test = test;
        }
    }
}
