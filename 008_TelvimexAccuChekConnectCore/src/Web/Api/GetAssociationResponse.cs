/*
 * Response carrying one Association; the property stays null until SetAssociationDetails stores
 * it, and only that method writes it.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class GetAssociationResponse : TelvimexWebResponse
	{
		public Association AssociationDetails { get; private set; }

		public virtual void SetAssociationDetails(Association associationDetails)
		{
			AssociationDetails = associationDetails;
		}
	}
}
