/*
 * Start offset and value of one profile segment. GetTProfileSegments converts each one to
 * et_ProfileSegment, casting the value to decimal.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class ProfileSegment
	{
protected internal int startOffset;
protected internal double dataValue;

		public ProfileSegment(int startOffset, double dataValue)
		{
			this.startOffset = startOffset;
			this.dataValue = dataValue;
		}

		public virtual int GetStartOffset()
		{
			return startOffset;
		}

		public virtual double GetDataValue()
		{
			return dataValue;
		}
	}
}
