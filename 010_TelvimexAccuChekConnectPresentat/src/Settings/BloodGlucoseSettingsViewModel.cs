/*
 * Edits the high, low and hypo blood glucose targets kept in IUserSettings and checks typed values
 * against valid ranges. Each property reads and writes the setting directly and logs an analytics
 * event when the value really changes. The one-way bindings set up in the constructor raise change
 * notifications when the settings change underneath. ValidateBothFields checks a high and low pair
 * and ValidateSingleField checks a hypo value; both collect error messages, show them in one
 * dialog and return whether the input passed, storing nothing. Saving a hypo also publishes
 * BolusAdvisorSettingsChangedMessage, and ResetDefaults restores the targets after the user
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Startup;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class BloodGlucoseSettingsViewModel : DualValidatableFieldsViewModel
    {
        #region Fields
        private readonly IDialogBuilder _dialogBuilder;
        private readonly BgToStringConverter _bgToStringConverter;
        private readonly ITinyMessengerHub _messageHub;
        private readonly ITimeBlockRepository _timeBlockRepository;
        private readonly IEventTracker _eventTracker;
        private readonly IUserSettings _userSettings;
        #endregion

        public BloodGlucoseSettingsViewModel(
            IUserSettings userSettings, IDialogBuilder dialogBuilder, 
            BgToStringConverter bgToStringConverter,
            ITinyMessengerHub messageHub,
            ITimeBlockRepository timeBlockRepository,
            IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _bgToStringConverter = bgToStringConverter;
            _messageHub = messageHub;
            _timeBlockRepository = timeBlockRepository;
            _eventTracker = eventTracker;

            ResetDefaultsCommand = new AsyncCommand(ResetDefaults);

            // Each binding turns a change of one target in the settings into PropertyChanged for
            // the matching property here, so the view refreshes even when the value is changed
            // outside this view model.
            Bindings.OneWayBind(_userSettings,
                us => us.BgTargetLow,
                bgTargetLow => RaisePropertyChanged(nameof(BgTargetLow)));

            Bindings.OneWayBind(_userSettings,
                us => us.BgTargetHigh,
                bgTargetHigh => RaisePropertyChanged(nameof(BgTargetHigh)));

            Bindings.OneWayBind(_userSettings, 
                us => us.BgTargetHypo,
                bgTargetHypo => RaisePropertyChanged(nameof(BgTargetHypo)));
        }

        #region Properties
        public Bg BgTargetHigh
        {
            get { return _userSettings.BgTargetHigh; }
            set
            {
                // An equal value returns before tracking, so events are logged only for real
                // changes; the event is logged before the new value is stored.
                if (_userSettings.BgTargetHigh.Equals(value)) return;
                TrackTargetRangeChangedEvent("highBgSettingsTargetRange");
                _userSettings.BgTargetHigh = value;
                RaisePropertyChanged();
            }
        }

        public Bg BgTargetLow
        {
            get { return _userSettings.BgTargetLow; }
            set
            {
                if (_userSettings.BgTargetLow.Equals(value)) return;
                TrackTargetRangeChangedEvent("lowBgSettingsTargetRange");
                _userSettings.BgTargetLow = value;
                RaisePropertyChanged();
            }
        }

        public Bg BgTargetHypo
        {
            get { return _userSettings.BgTargetHypo; }
            set
            {
                if (_userSettings.BgTargetHypo.Equals(value)) return;
                TrackTargetRangeChangedEvent("bgSettingsHypo");
                _userSettings.BgTargetHypo = value;
                RaisePropertyChanged();
            }
        }

        public AsyncCommand ResetDefaultsCommand { get; private set; }
        #endregion

        public BloodGlucoseUnit GetBgUnit()
        {
            return _userSettings.BgUnit;
        }

        public async Task ResetDefaults()
        {
            var confirmResult = await _dialogBuilder.ShowConfirmOrCancelDialog(
                AppResources.SettingsTargetReset, 
                AppResources.SettingsTargetResetMsg,
                AppResources.Yes, AppResources.No);

            // Only an explicit Confirm resets; any other dialog result leaves the targets alone.
            var shouldContinue = confirmResult == ConfirmCancelDialogResult.Confirm;
            if (shouldContinue)
            {
                _userSettings.ResetBgTargetSettings();
                // All properties are raised at once because the reset can change all three targets
                // together.
                RaiseAllPropertiesChanged();
            }
        }

        public override bool ValidateBothFields(string newBgTargetHighString, string newBgTargetLowString)
        {
            var errors = new List<string>();
            // decimal.TryParse uses the current culture; text that is not a number shows the range
            // message. The value is read in the user's current unit.
            decimal highValue, lowValue;
            // Empty or unparsable text in either field stops here with only the general range
            // message, because the later checks need both numbers.
            if (string.IsNullOrEmpty(newBgTargetHighString) || string.IsNullOrEmpty(newBgTargetLowString) ||
                !decimal.TryParse(newBgTargetHighString, out highValue) || !decimal.TryParse(newBgTargetLowString, out lowValue))
            {
                errors.Add(CreateBgNotInRangeErrorMessage());
                _dialogBuilder.ShowErrors(errors);
                return false;
            }
            var newBgTargetHigh = new Bg(highValue, _userSettings.BgUnit);
            var newBgTargetLow = new Bg(lowValue, _userSettings.BgUnit);

            // Equal values also fail: with low 120 and high 120, the low-not-below-high error is
            // added.
            if (newBgTargetLow >= newBgTargetHigh)
            {
                errors.Add(ErrorResources.ErrorBgLowGreaterThanBgHigh);
            }

            // The remaining checks are independent and each adds its own message, so one bad value
            // can produce several errors in the same dialog.
            if (!BloodGlucoseRanges.SingleTargetHighValidRange.ContainsValue(newBgTargetHigh))
            {
                errors.Add(CreateBgUpperNotInRangeErrorMessage());
            }

            if (!BloodGlucoseRanges.SingleTargetLowValidRange.ContainsValue(newBgTargetLow))
            {
                errors.Add(CreateBgLowerNotInRangeErrorMessage());
            }

            if (!BloodGlucoseRanges.ValidRange.ContainsValue(newBgTargetLow) ||
                !BloodGlucoseRanges.ValidRange.ContainsValue(newBgTargetHigh))
            {
                errors.Add(CreateBgNotInRangeErrorMessage());
            }
            
            // The stored hypo target, not a typed value, is compared with the new low. A stored
            // hypo of 70 with a new low of 65 adds the hypo error, while a low of 70 passes
            // because the test is strictly greater.
            if (_userSettings.BgTargetHypo > newBgTargetLow)
            {
                errors.Add(ErrorResources.ErrorBgHypoGreaterThanBgLow);
            }
            
            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);
                return false;
            }

            return true;
        }

        private string CreateBgNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgNotInRange, BloodGlucoseRanges.ValidRange);
        }

        private string CreateBgUpperNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgUpperNotInRange, BloodGlucoseRanges.SingleTargetHighValidRange);
        }

        private string CreateBgLowerNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgLowerNotInRange, BloodGlucoseRanges.SingleTargetLowValidRange);
        }

        private string CreateBgHypoNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgHypoNotInRange, BloodGlucoseRanges.TargetHypoValidRange);
        }

        /// <summary>
        /// Fills the format's first two placeholders with the range's minimum and maximum, turned
        /// into text by the BG converter.
        /// </summary>
        private string CreateBgRangeErrorMessage(string messageFormat, BgValueRange range)
        {
            return string.Format(messageFormat, _bgToStringConverter.Convert(range.Min), _bgToStringConverter.Convert(range.Max));
        }

        /// <summary>
        /// Works like ValidateBothFields for the hypo value: unparsable text gets only the general
        /// range message, otherwise the low-target check and the hypo-range check both run before
        /// any errors are shown.
        /// </summary>
        public override bool ValidateSingleField(string newBgTargetHypoString)
        {
            var errors = new List<string>();
            decimal hypoValue;
            if (string.IsNullOrEmpty(newBgTargetHypoString) || !decimal.TryParse(newBgTargetHypoString, out hypoValue))
            {
                errors.Add(CreateBgNotInRangeErrorMessage());
                _dialogBuilder.ShowErrors(errors);
                return false;
            }
            var newHypo = new Bg(hypoValue, _userSettings.BgUnit);

            if (IsHypoGreaterThanBgLowRange(newHypo))
            {
                errors.Add(ErrorResources.ErrorBgHypoGreaterThanBgLow);
            }

            if (!BloodGlucoseRanges.TargetHypoValidRange.ContainsValue(newHypo))
            {
                errors.Add(CreateBgHypoNotInRangeErrorMessage());
            }
          
            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);
                return false;
            }

            return true;
        }

        public void SaveHypoAndBroadcastUpdateMessage(Bg hypo)
        {
            // Goes through the property so the equality check, analytics event and change
            // notification apply; the message is published even when the value was unchanged and
            // the setter returned early.
            BgTargetHypo = hypo;
            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());
        }

        /// <summary>
        /// Returns true when the new hypo is strictly above any low target in use. That means the
        /// single low target, the lower bound of any stored time block, and, when three-day ranges
        /// are on, BgTargetPreLow or BgTargetPostLow. For example, hypo 70 with low 80 and a time
        /// block whose lower bound is 65 returns true.
        /// </summary>
        private bool IsHypoGreaterThanBgLowRange(Bg newHypo)
        {
            if (newHypo > _userSettings.BgTargetLow)
            {
                return true;
            }

            // A null time block list is treated as having no time blocks; GetTimeBlocks is called
            // a second time for the scan.
            if (_timeBlockRepository.GetTimeBlocks() != null 
                && _timeBlockRepository.GetTimeBlocks().Any(timeblock => newHypo > timeblock.TargetRange.Lower))
            {
                return true;
            }

            if (_userSettings.ThreeDayRangesEnabled)
            {
                if (newHypo > _userSettings.BgTargetPreLow || newHypo > _userSettings.BgTargetPostLow)
                {
                    return true;
                }
            }

            return false;
        }

        private void TrackTargetRangeChangedEvent(string action)
        {
            // settings_<Action> (<Action> = [highBgSettingsTargetRange|lowBgSettingsTargetRange|bgSettingsHypo]) <Action> = edited
            _eventTracker.TrackEvent(
                "settings",
                action,
                "edited",
                1
            );
        }
    }
}
