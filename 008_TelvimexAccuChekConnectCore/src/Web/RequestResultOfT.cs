/*
 * Outcome of a request that carries a typed value, which is meaningful only when the id is
 * Success; the failure factories store default(T).
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;

    public sealed class RequestResult<T> : RequestResultBase
    {
        private readonly T _responseValue;

        public T ResponseValue => _responseValue;

        private RequestResult(ResponseId id, TimeSpan retryAfter, T responseValue)
            : base(id, retryAfter)
        {
            _responseValue = responseValue;
        }

        public RequestResult(T responseValue)
            : this(ResponseId.Success, TimeSpan.Zero, responseValue)
        {
        }

        /// <summary>
        /// Maps the value only on success; otherwise the id and retry delay are copied and the
        /// value is left at default. For example, a Retry result with 30 seconds, transformed to
        /// string, keeps Retry and 30 seconds with a null value, and transformFunc is never called.
        /// </summary>
        public RequestResult<TTransformed> Transform<TTransformed>(Func<T, TTransformed> transformFunc)
        {
            return Succeeded
                ? new RequestResult<TTransformed>(transformFunc(ResponseValue))
                : new RequestResult<TTransformed>(Id, RetryAfter, default(TTransformed));
        }

        public static RequestResult<T> Error(ResponseId id)
        {
            return new RequestResult<T>(id, TimeSpan.Zero, default(T));
        }

        public static RequestResult<T> Canceled()
        {
            return new RequestResult<T>(ResponseId.Canceled, TimeSpan.Zero, default(T));
        }

        public static RequestResult<T> UnavailableWithRetry(TimeSpan retryAfterAmount)
        {
            return new RequestResult<T>(ResponseId.Retry, retryAfterAmount, default(T));
        }
    }
}
