using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    /// The view-model for the bg trend table in the Reports tab. It shows the user a table of 
    /// average bg values along with the standard deviation for each time period.
    /// </summary>
    public class TrendStatisticsViewModel : ScreenViewModel, IHasTrendViewModel
    {
        private readonly IDisplayUnits _displayUnits;
        private BgTrendReportsViewModel _trendViewModel;

        /// <summary>
        /// Supplied by the container when this view-model is built; not recomputed here.
        /// </summary>
        public BgTrendStatistics BgTrendStatistics { get; private set; }

        /// <summary>
        /// The trend view-model that is used to share child view-models between a number of sub-views.
        /// </summary>
        public BgTrendReportsViewModel TrendViewModel
        {
            get { return _trendViewModel; }
            set { RaiseAndSetIfChanged(ref _trendViewModel, value); }
        }

        public TrendStatisticsViewModel(IDisplayUnits displayUnits, BgTrendStatistics bgTrendStatistics)
        {
            _displayUnits = displayUnits;
            BgTrendStatistics = bgTrendStatistics;
        }

        public CalorieUnit GetCalorieUnit()
        {
            return _displayUnits.CalorieUnit;
        }

        public CarbUnit GetCarbUnit()
        {
            return _displayUnits.CarbUnit;
        }
    }
}
