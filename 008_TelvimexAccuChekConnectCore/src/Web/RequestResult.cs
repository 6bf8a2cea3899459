/*
 * Outcome of a request that returns no body, built only through the static factories because the
 * constructor is private.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;

    public sealed class RequestResult : RequestResultBase
    {
        private RequestResult(ResponseId id, TimeSpan retryAfter)
            : base(id, retryAfter)
        {
        }

        public static RequestResult Success()
        {
            return new RequestResult(ResponseId.Success, TimeSpan.Zero);
        }

        public static RequestResult Error(ResponseId id)
        {
            return new RequestResult(id, TimeSpan.Zero);
        }

        public static RequestResult Canceled()
        {
            return new RequestResult(ResponseId.Canceled, TimeSpan.Zero);
        }

        /// <summary>
        /// The only factory that takes a caller-given delay; every other factory fixes RetryAfter
        /// at zero.
        /// </summary>
        public static RequestResult UnavailableWithRetry(TimeSpan retryAfterAmount)
        {
            return new RequestResult(ResponseId.Retry, retryAfterAmount);
        }
    }
}
