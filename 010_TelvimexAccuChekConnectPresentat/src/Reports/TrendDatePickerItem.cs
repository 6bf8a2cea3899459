namespace Telvimex.AccuChekConnect.Presentation.Reports
{
  using System;
  using Telvimex.AccuChekConnect.Core.DomainModel;

  /// <summary>
  /// Data structure representing a trend date picker item.
  /// </summary>
  public class TrendDatePickerItem
  {
    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the action to take on selections.
    /// </summary>
    public Action OnSelected { get; set; }

    /// <summary>
    /// Gets or sets the action to load data.
    /// </summary>
    public Action LoadData { get; set; }

    /// <summary>
    /// Gets or sets a flag indicating whether the item is a fake (doesn't represent a real trend view).
    /// </summary>
    public bool IsFake { get; set; }

    /// <summary>
    /// Gets or sets the trend date range this picker item relates to.
    /// </summary>
    public TrendDateRange TrendDateRange { get; set; }
  }
}
