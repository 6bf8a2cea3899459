namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    // Blind call back interface for clients of the table view model
    // to implement in order to discover the concrete types of cell
    // viewmodels.  Designed to be used with a switch statement.
    /// </summary>
    public interface IRowPopulator
    {
        /// <summary>
        /// Each row calls exactly one of these to reveal its cell type.
        /// </summary>
        void Bg();

        void BgEvent();

        void MealMetric();

        void Medications();

        void EnergyLevel();

        void Weight();

        void BloodPressure();

        void HealthEvents();

        void Insulin();

        void Exercise();

        void Notes();
    }
}
