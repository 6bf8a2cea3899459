/*
 * Wraps one data type key string, which GetTypeKey returns unchanged.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class DataType {
		protected internal string eDataType;
		
		public DataType(string eDataType) {
			this.eDataType = eDataType;
		}
		
		public virtual string GetTypeKey() {
			return this.eDataType;
		}
	}
}
