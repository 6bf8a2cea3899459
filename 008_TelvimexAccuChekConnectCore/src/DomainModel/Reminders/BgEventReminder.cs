using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    /// <summary>
    /// The reminder for one event of a structured test. The pre reminder fires every day at the
    /// configured time (never before its first date); once the pre reading is recorded, the post
    /// reminder fires Duration later. A post reminder that was not answered is dropped one day after
    /// its pre reading.
    /// </summary>
    public class BgEventReminder
    {
        private static readonly TimeSpan PostExpiry = TimeSpan.FromDays(1);

        private BgEvent _preType;
        private BgEvent _postType;
        private string _preSubType;
        private string _postSubType;
        private DateTimeWrapper _configuredTime;
        private DateTimeWrapper _postTime;
        private DateTimeWrapper _lastPreTime = new DateTimeWrapper(0L);
        private DateTimeWrapper _expirePost;
        private TimeSpan _duration;
        private bool _enablePre;
        private bool _enablePost;
        private bool _usePostIndex;

        public BgEvent GetPreType() { return _preType; }
        public void SetPreType(BgEvent type) { _preType = type; }
        public BgEvent GetPostType() { return _postType; }
        public void SetPostType(BgEvent type) { _postType = type; }
        public string GetPreSubType() { return _preSubType; }
        public void SetPreSubType(string subType) { _preSubType = subType; }
        public string GetPostSubType() { return _postSubType; }
        public void SetPostSubType(string subType) { _postSubType = subType; }
        public DateTimeWrapper GetConfiguredTime() { return _configuredTime; }
        public void SetConfiguredTime(DateTimeWrapper time) { _configuredTime = time; }
        public DateTimeWrapper GetPostTime() { return _postTime; }
        public void SetPostTime(DateTimeWrapper time) { _postTime = time; }
        public DateTimeWrapper GetLastPreTime() { return _lastPreTime; }
        public void SetLastPreTime(DateTimeWrapper time) { _lastPreTime = time ?? new DateTimeWrapper(0L); }
        public DateTimeWrapper GetExpirePost() { return _expirePost; }
        public void SetExpirePost(DateTimeWrapper time) { _expirePost = time; }
        public TimeSpan GetDuration() { return _duration; }
        public void SetDuration(TimeSpan duration) { _duration = duration; }
        public bool GetEnablePre() { return _enablePre; }
        public void SetEnablePre(bool enable) { _enablePre = enable; }
        public bool GetEnablePost() { return _enablePost; }
        public void SetEnablePost(bool enable) { _enablePost = enable; }
        public bool ShouldUsePostIndex() { return _usePostIndex; }
        public void SetShouldUsePostIndex(bool usePostIndex) { _usePostIndex = usePostIndex; }

        /// <summary>
        /// The event the next firing is for: the post event while a post reminder is pending.
        /// </summary>
        public BgEvent GetBgEventType()
        {
            return _usePostIndex ? _postType : _preType;
        }

        public string GetSubType()
        {
            return _usePostIndex ? _postSubType : _preSubType;
        }

        /// <summary>
        /// The next time this reminder fires at or after now: the pending post time or the next
        /// daily pre time, whichever comes first; null when neither is due.
        /// </summary>
        public DateTimeWrapper NextTime(DateTimeWrapper now)
        {
            DateTimeWrapper post = null;
            if (_enablePost && _postTime != null && !_postTime.Before(now))
            {
                post = _postTime;
            }

            DateTimeWrapper pre = null;
            if (_enablePre && _configuredTime != null)
            {
                pre = _configuredTime;
                while (pre.Before(now))
                {
                    pre = pre.Add(TimeSpan.FromDays(1));
                }
            }

            if (post != null && (pre == null || !pre.Before(post)))
            {
                _usePostIndex = true;
                return post;
            }
            _usePostIndex = false;
            return pre;
        }

        /// <summary>
        /// A pre reading starts the post reminder; a post reading ends it.
        /// </summary>
        public void RecordEvent(BgEvent eventType, DateTimeWrapper eventTime)
        {
            if (eventType == _preType)
            {
                _lastPreTime = eventTime;
                if (_enablePost)
                {
                    _postTime = eventTime.Add(_duration);
                    _expirePost = eventTime.Add(PostExpiry);
                }
            }
            else if (eventType == _postType)
            {
                ClearPost();
            }
        }

        public bool IsPreOverOneDayOld(DateTimeWrapper now)
        {
            return _lastPreTime.TimeInMillisSinceJan1970 > 0 && now.After(_lastPreTime.Add(TimeSpan.FromDays(1)));
        }

        public void ClearPostIfExpired(DateTimeWrapper now)
        {
            if (_expirePost != null && now.After(_expirePost))
            {
                ClearPost();
            }
        }

        private void ClearPost()
        {
            _postTime = null;
            _expirePost = null;
            _usePostIndex = false;
        }

        public override string ToString()
        {
            return "[BgEventReminder " + _preType + "/" + _postType + " at " + _configuredTime + "]";
        }
    }
}
