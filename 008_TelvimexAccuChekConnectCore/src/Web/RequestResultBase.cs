/*
 * Holds the response id and retry delay shared by both result types. Succeeded and RetryRequested
 * are derived from the id alone, so a result counts as successful exactly when its id is Success.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;

    public abstract class RequestResultBase
    {
        protected RequestResultBase(ResponseId id, TimeSpan retryAfter)
        {
            _id = id;
            _retryAfter = retryAfter;
        }

        public bool Succeeded
        {
            get { return Id == ResponseId.Success; }
        }

        public ResponseId Id
        {
            get { return _id; }
        }

        public bool RetryRequested
        {
            get { return Id == ResponseId.Retry; }
        }

        public TimeSpan RetryAfter
        {
            get { return _retryAfter; }
        }

        private readonly ResponseId _id;
        private readonly TimeSpan _retryAfter;
    }
}
