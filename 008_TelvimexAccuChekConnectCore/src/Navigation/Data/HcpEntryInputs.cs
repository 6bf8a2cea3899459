using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Navigation.Data
{
	/// <summary>
	/// Inputs for HCP related view models.
	/// </summary>
	public class HcpEntryInputs
	{
		/// <summary>
		/// Is this the HCP Contacts screen?
		/// </summary>
		public bool IsFromHome { get; set; }
		/// <summary>
		/// Is this part of the setup process?
		/// </summary>
		public bool IsFromSettings { get; set; }
		/// <summary>
		/// Is this is being called by the FMDBA setup?
		/// </summary>
		public bool IsForFmdba { get; set; }
	}
}
