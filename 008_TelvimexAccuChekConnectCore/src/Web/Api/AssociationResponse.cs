/*
 * Response payload whose only added member carries the association access details on top of the
 * shared web response base.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class AssociationResponse : TelvimexWebResponse
	{
		public AssociationAccess Details { get; set; }
	}
}
