/*
 * Lets the user edit four blood glucose targets from user settings as text: post high, post low,
 * pre high and pre low. LoadCurrentTargets formats the stored Bg values into the four string
 * properties. ValidateAndSaveRanges parses them back and checks each pair against itself, against
 * the hypo target, and against the fixed ranges in BloodGlucoseRanges. It writes all four to
 * settings only when every check passes. Otherwise it shows the failures through the dialog
 * builder, using messages that embed each range's minimum and maximum.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayBgRangesViewModel : ScreenViewModel
    {
        /// <summary>
        /// These are plain auto-properties with no change notification. Their text is only read
        /// when ValidateAndSaveRanges parses it.
        /// </summary>
        public string PostHighBgString { get; set; }
        public string PostLowBgString { get; set; }
        public string PreHighBgString { get; set; }
        public string PreLowBgString { get; set; }
        /// <summary>
        /// Reads the unit from settings on every get, so it follows changes made elsewhere.
        /// </summary>
        public BloodGlucoseUnit BgUnit { get { return _userSettings.BgUnit; } }

        public ICommand GoBackCommand { get; }
        
        private readonly IUserSettings _userSettings;
        private readonly StringToBgConverter _stringToBgConverter;
        private readonly BgToStringConverter _bgToStringConverter;
        private readonly IDialogBuilder _dialogBuilder;

        public ThreeDayBgRangesViewModel(
            IUserSettings userSettings, 
            StringToBgConverter stringToBgConverter, 
            BgToStringConverter bgToStringConverter,
            IDialogBuilder dialogBuilder,
            IStructuredTestingNavigator structuredTestingNavigator)
        {
            _userSettings = userSettings;
            _stringToBgConverter = stringToBgConverter;
            _bgToStringConverter = bgToStringConverter;
            _dialogBuilder = dialogBuilder;

            // Fills the four text fields from the stored targets, so the screen opens showing the
            // current values.
            LoadCurrentTargets();
            GoBackCommand = new DelegateCommand(structuredTestingNavigator.GoBack);
        }

        public void LoadCurrentTargets()
        {
            PostHighBgString = _bgToStringConverter.Convert(_userSettings.BgTargetPostHigh);
            PostLowBgString = _bgToStringConverter.Convert(_userSettings.BgTargetPostLow);
            PreHighBgString = _bgToStringConverter.Convert(_userSettings.BgTargetPreHigh);
            PreLowBgString = _bgToStringConverter.Convert(_userSettings.BgTargetPreLow);
        }

        /// <summary>
        /// Returns true only after all four targets are saved. It returns false after showing
        /// errors, and the caller decides what to do with either result.
        /// </summary>
        public bool ValidateAndSaveRanges()
        {
            Bg postHigh = _stringToBgConverter.Convert(PostHighBgString);
            Bg postLow = _stringToBgConverter.Convert(PostLowBgString);
            Bg preHigh = _stringToBgConverter.Convert(PreHighBgString);
            Bg preLow = _stringToBgConverter.Convert(PreLowBgString);

            // The converter yields null for text it cannot turn into a Bg. If any one of the four
            // fails, a single generic not-in-range message is shown and no further checks run,
            // because the comparisons below need all four values.
            if (postHigh == null || postLow == null || preHigh == null || preLow == null)
            {
                _dialogBuilder.ShowErrors(new[] { CreateBgNotInRangeErrorMessage() });
                return false;
            }

            // Every later check adds to this list so the user sees all problems at once. The same
            // text can appear twice, once from the post pair and once from the pre pair.
            List<string> errors = new List<string>();

            // Low must be strictly below high. For example, post low 100 with post high 100 adds
            // an error.
            if (postLow >= postHigh)
            {
                errors.Add(ErrorResources.ErrorBgLowGreaterThanBgHigh);
            }
            if (preLow >= preHigh)
            {
                errors.Add(ErrorResources.ErrorBgLowGreaterThanBgHigh);
            }

            // Strict comparison, so a low target equal to the hypo target passes. With hypo 70, a
            // low of 70 passes and a low of 65 fails.
            if (_userSettings.BgTargetHypo > postLow)
            {
                errors.Add(ErrorResources.ErrorBgHypoGreaterThanBgLow);
            }
            if (_userSettings.BgTargetHypo > preLow)
            {
                errors.Add(ErrorResources.ErrorBgHypoGreaterThanBgLow);
            }

            // Highs are checked against DualTargetHighValidRange and lows against
            // DualTargetLowValidRange. All four are then checked against the overall ValidRange.
            if (!BloodGlucoseRanges.DualTargetHighValidRange.ContainsValue(postHigh))
            {
                errors.Add(CreateBgUpperNotInRangeErrorMessage());
            }
            if (!BloodGlucoseRanges.DualTargetHighValidRange.ContainsValue(preHigh))
            {
                errors.Add(CreateBgUpperNotInRangeErrorMessage());
            }

            if (!BloodGlucoseRanges.DualTargetLowValidRange.ContainsValue(postLow))
            {
                errors.Add(CreateBgLowerNotInRangeErrorMessage());
            }
            if (!BloodGlucoseRanges.DualTargetLowValidRange.ContainsValue(preLow))
            {
                errors.Add(CreateBgLowerNotInRangeErrorMessage());
            }

            if (!BloodGlucoseRanges.ValidRange.ContainsValue(postHigh) || !BloodGlucoseRanges.ValidRange.ContainsValue(postLow))
            {
                errors.Add(CreateBgNotInRangeErrorMessage());
            }
            if (!BloodGlucoseRanges.ValidRange.ContainsValue(preHigh) || !BloodGlucoseRanges.ValidRange.ContainsValue(preLow))
            {
                errors.Add(CreateBgNotInRangeErrorMessage());
            }

            // Any entry blocks saving, and none of the four stored targets changes.
            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);
                return false;
            }

            // Reached only with an empty error list, so the four settings are replaced together.
            _userSettings.BgTargetPostHigh = postHigh;
            _userSettings.BgTargetPostLow = postLow;
            _userSettings.BgTargetPreHigh = preHigh;
            _userSettings.BgTargetPreLow = preLow;

            return true;
        }

        private string CreateBgNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgNotInRange,
                BloodGlucoseRanges.ValidRange);
        }

        private string CreateBgUpperNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgUpperNotInRange,
                BloodGlucoseRanges.DualTargetHighValidRange);
        }

        private string CreateBgLowerNotInRangeErrorMessage()
        {
            return CreateBgRangeErrorMessage(ErrorResources.ErrorBgLowerNotInRange,
                BloodGlucoseRanges.DualTargetLowValidRange);
        }

        /// <summary>
        /// messageFormat receives the range's Min as {0} and its Max as {1}, both formatted by the
        /// same converter that fills the text fields.
        /// </summary>
        private string CreateBgRangeErrorMessage(string messageFormat, BgValueRange range)
        {
            return string.Format(messageFormat, _bgToStringConverter.Convert(range.Min), _bgToStringConverter.Convert(range.Max));
        }
    }
}
