/*
 * Reads the activationCode parameter from an activation URL by splitting the query on '&' and then
 * '='. The first non-blank match wins.
 */
using System;
using Telvimex.AccuChekConnect.Localization;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public static class AccountActivationCodeParser
    {
        private const string ActivationCodeQueryParamName = "activationCode";

        public static bool TryParseFromActivationUrl(Uri activationUrl, out AccountActivationCode result)
        {
            // Any path that returns false leaves result as None.
            result = AccountActivationCode.None;

            var queries = activationUrl.Query.TrimStart('?').Split('&');
            foreach (var query in queries)
            {
                var queryParams = query.Split('=');
                // A pair whose value itself contains '=' splits into more than two parts and is
                // skipped. Values are not URL-decoded: "?activationCode=AB12&x=1" yields "AB12".
                if (queryParams.Length == 2)
                {
                    var queryName = queryParams[0];
                    var queryValue = queryParams[1];
                    if (queryName == ActivationCodeQueryParamName && !string.IsNullOrWhiteSpace(queryValue))
                    {
                        result = new AccountActivationCode(queryValue);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
