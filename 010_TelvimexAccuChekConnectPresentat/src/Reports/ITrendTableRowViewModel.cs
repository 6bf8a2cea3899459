namespace Telvimex.AccuChekConnect.Presentation.Reports
{
  using Telvimex.AccuChekConnect.Core;
  using Telvimex.AccuChekConnect.Core.DomainModel;
  using Telvimex.AccuChekConnect.Core.Persistence;

  /// <summary>
  /// Interface for rows in the trend table.
  /// </summary>
  public interface ITrendTableRowViewModel
  {
    /// <summary>
    /// Gets a value indicating whether the lists is a row header.
    /// Header rows are told apart from data rows by this flag.
    /// </summary>
    bool IsHeader { get; }

    /// <summary>
    /// Populates the cells of the entry row.
    /// The row calls back into the populator with the method matching its kind.
    /// </summary>
    /// <param name="populator">Row cell populator.</param>
    void Populate(IRowPopulator populator);
  }

  /// <summary>
  /// Base class for all trend table row view models.
  /// </summary>
  public abstract class BaseTrendTableRowViewModel : ITrendTableRowViewModel
  {
    /// <summary>
    /// Parent view model.
    /// </summary>
    private readonly BgTrendTableViewModel _parentViewModel;

    /// <summary>
    /// Order in which columns should appear.
    /// </summary>
    private readonly LogBookEntryField[] _columnOrder;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseTrendTableRowViewModel" /> class.
    /// </summary>
    /// <param name="parentViewModel">Parent view model.</param>
    /// <param name="columnOrder">Order of the columns.</param>
    protected BaseTrendTableRowViewModel(BgTrendTableViewModel parentViewModel, LogBookEntryField[] columnOrder)
    {
      _parentViewModel = parentViewModel;
      _columnOrder = columnOrder;
    }

    /// <summary>
    /// Gets a value indicating whether the row is a header.
    /// </summary>
    public abstract bool IsHeader { get; }

    /// <summary>
    /// Populates the columns in the row.
    /// </summary>
    /// <param name="populator">Row populator.</param>
    public void Populate(IRowPopulator populator)
    {
      // BG and BG event always come first, whatever the user's field order.
      if (_parentViewModel.HasBgColumn)
      {
        populator.Bg();
      }

      if (_parentViewModel.HasBgEventColumn)
      {
        populator.BgEvent();
      }

      // The remaining columns follow the user's order, and each is shown only when its column flag
      // is set. Fields with no case here add no cell.
      foreach (var field in _columnOrder)
      {
        switch (field)
        {
          case LogBookEntryField.MealMetric:
            if (_parentViewModel.HasMealMetricColumn)
            {
              populator.MealMetric();
            }

            break;
          case LogBookEntryField.Medications:
            if (_parentViewModel.HasMedicationsColumn)
            {
              populator.Medications();
            }

            break;
          case LogBookEntryField.Insulin:
            if (_parentViewModel.HasInsulinColumn)
            {
              populator.Insulin();
            }

            break;
          case LogBookEntryField.Exercise:
            if (_parentViewModel.HasExerciseColumn)
            {
              populator.Exercise();
            }

            break;
          case LogBookEntryField.HealthEvents:
            if (_parentViewModel.HasHealthEventsColumn)
            {
              populator.HealthEvents();
            }

            break;
          case LogBookEntryField.EnergyLevel:
            if (_parentViewModel.HasEnergyLevelColumn)
            {
              populator.EnergyLevel();
            }

            break;
          case LogBookEntryField.Weight:
            if (_parentViewModel.HasWeightColumn)
            {
              populator.Weight();
            }

            break;
          case LogBookEntryField.BloodPressure:
            if (_parentViewModel.HasBloodPressureColumn)
            {
              populator.BloodPressure();
            }

            break;
          case LogBookEntryField.Notes:
            if (_parentViewModel.HasNotesColumn)
            {
              populator.Notes();
            }

            break;
        }
      }
    }
  }

  /// <summary>
  /// View model for header rows.
  /// </summary>
  public class TrendTableHeaderRowViewModel : BaseTrendTableRowViewModel
  {
    /// <summary>
    /// Gets or sets the date of the entries for this day.
    /// </summary>
    public DateTimeWrapper Day { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the row is a header.
    /// </summary>
    public override bool IsHeader
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TrendTableHeaderRowViewModel" /> class.
    /// </summary>
    /// <param name="day">Day.</param>
    /// <param name="parentViewModel">Parent view model.</param>
    /// <param name="columnOrder">Order of the columns.</param>
    public TrendTableHeaderRowViewModel(DateTimeWrapper day, BgTrendTableViewModel parentViewModel, LogBookEntryField[] columnOrder)
      : base(parentViewModel, columnOrder)
    {
      Day = day;
    }
  }

  /// <summary>
  /// View model for entry rows.
  /// </summary>
  public class TrendTableDataRowViewModel : BaseTrendTableRowViewModel
  {
    /// <summary>
    /// Gets or sets the entry represented by this row view model.
    /// </summary>
    public LogBookEntry Data { get; private set; }

    /// <summary>
    /// Gets or sets the blood glucose range relevant for this entry.
    /// </summary>
    public BgRange BgRange { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the row is a header.
    /// </summary>
    public override bool IsHeader
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TrendTableDataRowViewModel" /> class.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="bgRangeCalculator">Bg range calculator.</param>
    /// <param name="parentViewModel">Parent view model.</param>
    /// <param name="columnOrder">Order of the columns.</param>
    public TrendTableDataRowViewModel(
      LogBookEntry data,
      IBgRangeCalculator bgRangeCalculator,
      BgTrendTableViewModel parentViewModel,
      LogBookEntryField[] columnOrder)
      : base(parentViewModel, columnOrder)
    {
      Data = data;
      // BgRange is computed only for entries with a BG value and stays null otherwise; consumers
      // must check for null.
      if (data.BgValue.HasBgValue)
      {
        BgRange = bgRangeCalculator.CalculateTargetRange(data.BgValue.DomainValue);
      }
    }
  }
}
