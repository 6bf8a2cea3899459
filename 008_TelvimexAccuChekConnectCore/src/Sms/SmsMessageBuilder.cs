/*
 * Turns a logbook entry into a pending SMS for the user's data-sharing recipients when SMS sharing
 * is on and the entry qualifies. ShouldSendSms filters the entry, and BuildMessage composes the
 * text from the glucose value or the LO/HI flag. The result wraps a deferred call to the SMS
 * helper that runs only when Send is invoked.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Sms
{
	public class SmsMessageBuilder : ISmsMessageBuilder
	{
		readonly IUserSettings _userSettings;
		readonly ISmsHelper _smsHelper;

		public SmsMessageBuilder (IUserSettings userSettings, ISmsHelper smsHelper)
		{
			_userSettings = userSettings;
			_smsHelper = smsHelper;
		}

		public bool TryCreateBgMessage (LogBookEntry entry, out ISmsMessage smsMessageResult)
		{
			smsMessageResult = null;
		    if (!ShouldSendSms (entry))
				return false;

			string textMessage = null;
		    // When there is no glucose value, ShouldSendSms passed the entry only because
		    // MeterReading is non-null with a HI or LO flag, so MeterReading can be read here
		    // without a check.
		    if (entry.BgValue.HasBgValue) {
		        textMessage = BuildMessage (entry.BgValue.DisplayValue (), entry.Timestamp, entry.BgEventValue);
		    } else if (entry.MeterReading.MeterFlagLO) {
                textMessage = BuildMessage(AppResources.Lo, entry.Timestamp, entry.BgEventValue);
            } else if (entry.MeterReading.MeterFlagHI) {
                textMessage = BuildMessage(AppResources.Hi, entry.Timestamp, entry.BgEventValue);
            }

			if (textMessage == null)
				return false;
            
			// The text is fixed now, but the recipient list is read from the settings only when
			// Send runs.
			smsMessageResult = new SmsMessage( onSentCallback => _smsHelper.SendSms( _userSettings.DataSharingRecipients, textMessage,
				onSentCallback ) );
			return true;
		}

		bool ShouldSendSms( LogBookEntry logBookEntry )
		{
			if (_userSettings.SmsDataSharingEnabled  &&  _userSettings.DataSharingRecipients.Any())
			{
                // only send this SMS if record was made in the last day
			    if (logBookEntry.FromMeter && !DateTimeUtilities.TimestampWithin24Hours(logBookEntry.Timestamp.Subtract(TimeSpan.FromMinutes(1)))) {
			        return false;
			    }

			    // Control readings are never shared.
			    if (logBookEntry.MeterReading != null && logBookEntry.MeterReading.MeterControl) {
			        return false;
			    }

			    if (logBookEntry.BgValue.HasBgValue) {
			        return true;
			    }
                if (logBookEntry.MeterReading != null) {
                    if (logBookEntry.MeterReading.MeterFlagHI || logBookEntry.MeterReading.MeterFlagLO) {
                        return true;
                    }
                }
			}

			return false;
		}

        private string BuildMessage (string bgValue, DateTimeWrapper recordTimeStamp, BgEvent mealEvent) {
			var firstName = _userSettings.FirstName ?? string.Empty;
			var lastName = _userSettings.LastName ?? string.Empty;
            var birthday = _userSettings.DateOfBirth == null ? string.Empty : "(" + UIDateTimeFormatter.DateTimeWrapperToDateString(_userSettings.DateOfBirth) + "), ";
			var displayBgEvent = (mealEvent == BgEvent.None ? string.Empty : ", " + BgEventToStringConverter.Convert(mealEvent));
		    var patientInfo = string.Empty;
            // Name and birth date are prepended only when the demographics setting is ready. The
            // name order comes from the localized format, and the birthday part already ends in a
            // comma and a space.
            if (_userSettings.SmsDataSharingDemographicsReady) {
                patientInfo = string.Format(AppResources.SharingReportNameOrder, firstName, lastName).Trim() + " " + birthday;
            }
			
			string message = patientInfo + bgValue + " " + BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit) + " " +
				UIDateTimeFormatter.DateTimeWrapperToUnifiedString(recordTimeStamp) + displayBgEvent;

            // Trim drops the leading space left when the patient parts are blank, e.g. an empty
            // name with no birthday.
            return message.Trim();
        }

		private class SmsMessage : ISmsMessage
		{
			private readonly Action<Action> _onSend;

			public SmsMessage(Action<Action> onSend)
			{
				_onSend = onSend;
			}

			public void Send(Action onSentCallback)
			{
				_onSend(onSentCallback);
			}
		}
	}
}
