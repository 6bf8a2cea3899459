/*
 * Holds the result of creating an association: its id, name, shared secret and the URLs used to
 * fetch or delete it. All five values are set by the constructor, and the private setters keep
 * code outside the class from changing them.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class CreateAssociationResponse : TelvimexWebResponse
    {
        #region Get/Set methods for the class attributes

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string SharedSecret { get; private set; }
        public string GetUrl { get; private set; }
        public string DeleteUrl { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores each argument as given, with no checks, so a null argument leaves that property
        /// null.
        /// </summary>
        public CreateAssociationResponse(string associationID, string associationName, string associationSharedSecret, string getURL, string deleteURL)
        {
            Id = associationID;
            Name = associationName;
            SharedSecret = associationSharedSecret;
            GetUrl = getURL;
            DeleteUrl = deleteURL;
        }

        #endregion Constructor
    }
}
