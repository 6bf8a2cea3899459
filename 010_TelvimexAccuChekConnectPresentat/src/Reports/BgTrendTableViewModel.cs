namespace Telvimex.AccuChekConnect.Presentation.Reports
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Telvimex.AccuChekConnect.Core;
  using Telvimex.AccuChekConnect.Core.Extensions;
  using Telvimex.AccuChekConnect.Core.DomainModel;
  using Telvimex.AccuChekConnect.Core.Persistence;
  using Telvimex.AccuChekConnect.Core.Presentation.Converters;

  /// <summary>
  /// View model for the blood glucose table.
  /// </summary>
  public class BgTrendTableViewModel : ScreenViewModel, IHasTrendViewModel
  {
    #region Fields

    /// <summary>
    /// Bg range calculator.
    /// </summary>
    private readonly IBgRangeCalculator _bgRangeCalculator;

    /// <summary>
    /// User settings.
    /// </summary>
    private readonly IUserSettings _userSettings;

    /// <summary>
    /// Subscription to changes in the collection of log book entries.
    /// </summary>
    private IDisposable _entriesChangedSubscription;

    /// <summary>
    /// Member variable for TrendViewModel property.
    /// </summary>
    private BgTrendReportsViewModel _trendViewModel;
    #endregion
    #region Events
    /// <summary>
    /// Event raised when log book entries have been updated.
    /// </summary>
    public event EventHandler EntriesUpdated;
    #endregion

    #region Properties

    /// <summary>
    /// Trend view model.
    /// </summary>
    public BgTrendReportsViewModel TrendViewModel
    {
      get
      {
        return _trendViewModel;
      }

      set
      {
        _trendViewModel = value;
        if (_entriesChangedSubscription != null)
        {
          _entriesChangedSubscription.Dispose();
        }

        // Disposing the old binding first keeps a replaced trend view model from still driving
        // this table. The new binding calls HandleEntriesChange whenever LogBookEntries changes on
        // the new model.
        _entriesChangedSubscription = Bindings.OneWayBind(_trendViewModel, vm => vm.LogBookEntries, HandleEntriesChange);
      }
    }

    /// <summary>
    /// List of rows in the table.
    /// </summary>
    public List<ITrendTableRowViewModel> RowList { get; set; }

    /// <summary>
    /// String representation of the logbook entry BG unit.
    /// </summary>
    public string BgUnitString { get; private set; }

    /// <summary>
    /// String representation of the logbook entry blood pressure unit.
    /// </summary>
    public string BpUnitString { get; private set; }

    /// <summary>
    /// String representation of the logbook entry weight unit.
    /// </summary>
    public string WeightUnitString { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this view model has any entries for its configured bg date range.
    /// </summary>
    public bool AnyEntriesForDateRange
    {
      get
      {
        // True only after PopulateRowList has added rows; a header row is never added without at
        // least one entry, so any row means at least one entry.
        return RowList.Any();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any blood glucose entries.
    /// </summary>
    public bool HasBgColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any event entries.
    /// </summary>
    public bool HasBgEventColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with a meal metric.
    /// </summary>
    public bool HasMealMetricColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with a medication.
    /// </summary>
    public bool HasMedicationsColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with an energy level.
    /// </summary>
    public bool HasEnergyLevelColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with a weight.
    /// </summary>
    public bool HasWeightColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with blood pressure measurements.
    /// </summary>
    public bool HasBloodPressureColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with blood health events.
    /// </summary>
    public bool HasHealthEventsColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with insulin injections.
    /// </summary>
    public bool HasInsulinColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with exercise sessions.
    /// </summary>
    public bool HasExerciseColumn { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the trend overview has any entries with notes.
    /// </summary>
    public bool HasNotesColumn { get; private set; }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BgTrendTableViewModel" /> class.
    /// </summary>
    /// <param name="bgRangeCalculator">Bg range calculator.</param>
    /// <param name="userSettings">User settings.</param>
    public BgTrendTableViewModel(IBgRangeCalculator bgRangeCalculator, IUserSettings userSettings)
    {
      _bgRangeCalculator = bgRangeCalculator;
      _userSettings = userSettings;
      RowList = new List<ITrendTableRowViewModel>();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Populates the row list.
    /// </summary>
    public void PopulateRowList()
    {
      // A new list is assigned rather than clearing the old one, so a view still holding the
      // previous list keeps a complete snapshot.
      RowList = new List<ITrendTableRowViewModel>();
      BgUnitString = BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit);
      BpUnitString = BloodPressureUnitToStringConverter.Convert(_userSettings.BloodPressureUnit);
      WeightUnitString = WeightUnitToStringConverter.Convert(_userSettings.WeightUnit);
      // The field order is copied once and shared by every row, so all rows lay out their columns
      // in the same order.
      var logBookEntryFields = _userSettings.LogBookEntryFieldOrder.ToArray();

      // GroupBy keeps groups in the order each day first appears, and entries within a day keep
      // their source order. Each day therefore emits its header row first, then one data row per
      // entry, e.g. two entries on one day give three rows.
      foreach (var group in TrendViewModel.LogBookEntries.GroupBy(e => e.Timestamp.Date).ToList())
      {
        RowList.Add(new TrendTableHeaderRowViewModel(group.Key, this, logBookEntryFields));
        RowList.AddRange(group.Select(entry => new TrendTableDataRowViewModel(entry, _bgRangeCalculator, this, logBookEntryFields)));
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Handles a change by the trend view model to the collection
    /// of log book entries.
    /// </summary>
    /// <param name="logBookEntries">Log book entries.</param>
    private void HandleEntriesChange(List<LogBookEntry> logBookEntries)
    {
      // The flags must be set before the rows are built, because each row reads them when it is
      // populated to decide which cells to emit.
      SetColumnPresenceFlags();
      PopulateRowList();
      // Raised only after the flags and rows are rebuilt, so listeners always see a consistent
      // table.
      EntriesUpdated.Raise(this);
    }

    /// <summary>
    /// Sets the column presence flags to true if any of the entries are relevant for that column.
    /// </summary>
    private void SetColumnPresenceFlags()
    {
      var entries = TrendViewModel.LogBookEntries;
      HasBgColumn = entries.Any(l => l.BgValue.HasBgValue);
      HasBgEventColumn = entries.Any(l => l.BgEventValue != BgEvent.None);
      HasMealMetricColumn = entries.Any(l => l.Meal.HasValue());
      HasMedicationsColumn = entries.Any(l => l.Medications.Any());
      HasEnergyLevelColumn = entries.Any(l => l.EnergyLevelType != EnergyLevelType.None);
      // Weight counts as present when it is not null, unlike the other fields, which use their own
      // emptiness checks.
      HasWeightColumn = entries.Any(l => l.Weight != null);
      HasBloodPressureColumn = entries.Any(l => l.BloodPressure.HasValue);
      HasHealthEventsColumn = entries.Any(l => l.HealthEvents.Any());
      // An insulin entry counts only when it has a slot id.
      HasInsulinColumn = entries.Any(l => l.Insulin.SlotId.HasValue);
      HasExerciseColumn = entries.Any(l => l.Exercise.HasValue);
      HasNotesColumn = entries.Any(l => l.Notes.Any());
    }

    #endregion
  }
}
