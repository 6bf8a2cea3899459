/*
 * Shows the entry's energy level as a row of five check boxes and lets the user set or clear it.
 * SetUpView builds one box per level, in the order of Levels, and keeps the boxes in a dictionary
 * keyed by level. Initialize follows the entry view model's Data and, for each entry, binds to its
 * EnergyLevelType, checking only the matching box. The click handlers change that type, and the
 * level binding then sets the boxes from the new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Energy-level section of the add-entry form: one button per level from one to five; tapping
    /// the selected level again clears it.
    /// </summary>
    public class EnergyLevelWidget : BindableLinearLayout
    {
        /// <summary>
        /// The order here is the left-to-right order of the boxes.
        /// </summary>
        private static readonly EnergyLevelType[] Levels =
        {
            EnergyLevelType.One, EnergyLevelType.Two, EnergyLevelType.Three, EnergyLevelType.Four, EnergyLevelType.Five
        };

        private readonly Dictionary<EnergyLevelType, CheckBox> _levelButtons = new Dictionary<EnergyLevelType, CheckBox>();

        protected EnergyLevelWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public EnergyLevelWidget(Context context)
            : base(context)
        {
            SetUpView(context);
        }

        public EnergyLevelWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView(context);
        }

        void SetUpView(Context context)
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryEnergyLevel);
            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(row);
            foreach (var level in Levels)
            {
                var button = new CheckBox(context) { Text = LogBookEntryDisplayHelper.GetEnergyLevelDisplay(level) };
                _levelButtons[level] = button;
                row.AddView(button);
            }
        }

        public void Initialize(AddEntryViewModel viewModel)
        {
            LogBookEntry entry = null;
            IDisposable levelBinding = null;
            Bindings.OneWayBind(viewModel.LogBookEntryViewModel, vm => vm.Data, (LogBookEntry data) =>
            {
                // Disposing the old entry's binding keeps its level from reaching the boxes once
                // the entry is replaced.
                levelBinding?.Dispose();
                entry = data;
                levelBinding = Bindings.OneWayBind(entry, e => e.EnergyLevelType, level =>
                {
                    foreach (var pair in _levelButtons)
                    {
                        // With EnergyLevelType.None no key matches, so every box is cleared.
                        pair.Value.Checked = pair.Key == level;
                    }
                });
            });

            foreach (var pair in _levelButtons)
            {
                var level = pair.Key;
                // Tapping the current level gives None, and tapping any other box selects that
                // level: with Three set, tapping Three clears it and tapping Four sets Four. The
                // captured entry is the latest one Data delivered.
                pair.Value.Click += (sender, args) =>
                    entry.EnergyLevelType = entry.EnergyLevelType == level ? EnergyLevelType.None : level;
            }
        }
    }
}
