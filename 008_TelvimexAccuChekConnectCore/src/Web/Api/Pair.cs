/*
 * Immutable wrapper holding a single MeasurementPair, which may be null.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class Pair
	{
		private readonly MeasurementPair element;

		public Pair(MeasurementPair element)
		{
			this.element = element;
		}

		public virtual MeasurementPair GetElement()
		{
			return element;
		}
	}
}
