/*
 * Exception carrying an integer id next to its message. Both constructors end in the
 * three-argument one, so GetExceptionID returns the id that was passed in.
 */
using System;
using System.Runtime.Serialization;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{

	/// <summary>
	/// TelvimexWebException class customly defined Exception for the framework.
	/// </summary>
	[DataContract]
	public class TelvimexWebException : Exception
	{
		[DataMember]
		private readonly int mExceptionID = -1;

		public TelvimexWebException(int exceptionID, string msg) : this(exceptionID, msg, null)
		{
		}

		/// <summary>
		/// The message and the inner exception go to the Exception base unchanged, and the inner
		/// exception may be null.
		/// </summary>
		public TelvimexWebException(int exceptionID, string msg, Exception innerException) : base(msg, innerException)
		{
			mExceptionID = exceptionID;
		}

		public virtual int GetExceptionID()
		{
			return mExceptionID;
		}
	}
}
