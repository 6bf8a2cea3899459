/*
 * Base type for responses, which expose a numeric code and its text. The constants mix HTTP status
 * numbers with 2 and 3 for association cases.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public abstract class WebResponse
    {
        public const int Success = 200;
        public const int Created = 201;
        public const int NoContent = 204;
        public const int AssociationNameAlreadyUsed = 2;
        public const int AssociationAlreadyExits = 3;
        public const int NotFound = 404;
        public const int InternalServerError = 500;
        public const int ServiceUnavailable = 503;
        public const int EntityTooLarge = 413;

        public abstract int GetResponseCode();
        public abstract string GetResponseString();
    }
}
