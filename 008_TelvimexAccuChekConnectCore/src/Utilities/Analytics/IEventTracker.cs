/*
 * Records analytics events and screen views; TrackEvent's label and value default to the
 * GoogleAnalyticsKeys constants.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities.Analytics
{
    public interface IEventTracker
    {
        void TrackEvent(string category,
                        string action,
                        string label = GoogleAnalyticsKeys.DefaultLabel,
                        int value = GoogleAnalyticsKeys.DefaultValue);

        void TrackView(string screenName);
    }
}
