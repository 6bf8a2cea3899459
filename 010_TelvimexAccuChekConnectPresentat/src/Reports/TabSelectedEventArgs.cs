namespace Telvimex.AccuChekConnect.Presentation.Reports
{
  using System;

  /// <summary>
  /// Event arguments for when a tab has been selected in the trending screen.
  /// </summary>
  public class TabSelectedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TabSelectedEventArgs" /> class.
    /// </summary>
    /// <param name="selectedTabIndex">Index of the selected tab.</param>
    public TabSelectedEventArgs(int selectedTabIndex)
    {
      SelectedTabIndex = selectedTabIndex;
    }

    /// <summary>
    /// Gets or sets the index of the selected tab.
    /// </summary>
    public int SelectedTabIndex { get; private set; }
  }
}
