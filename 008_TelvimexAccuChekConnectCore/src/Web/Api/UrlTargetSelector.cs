/*
 * Maps each of six EURLType values to a string equal to that value's enum name.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{

	public static class UrlTargetSelector
	{
		private static readonly Dictionary<EURLType, string> _targets;
		/// <summary>
		/// The static constructor fills the map before the first call. A value outside the six
		/// throws KeyNotFoundException.
		/// </summary>
		public static string Convert(EURLType type)
		{
			return _targets[type];
		}

		static UrlTargetSelector()
		{
			Dictionary<EURLType, string> dictionary = new Dictionary<EURLType, string>();
			dictionary.Add(EURLType.DTC_DOWNLOAD, "DTC_DOWNLOAD");
			dictionary.Add(EURLType.HELP, "HELP");
			dictionary.Add(EURLType.CREATE_PWD_ACCOUNT, "CREATE_PWD_ACCOUNT");
			dictionary.Add(EURLType.RESET_PASSWORD, "RESET_PASSWORD");
			dictionary.Add(EURLType.LOGIN, "LOGIN");
			dictionary.Add(EURLType.CREATE_ACCOUNT, "CREATE_ACCOUNT");
			_targets = dictionary;
		}
	}
}
