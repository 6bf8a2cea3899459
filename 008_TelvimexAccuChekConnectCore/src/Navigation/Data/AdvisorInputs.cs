using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Navigation.Data
{
	/// <summary>
	/// Inputs for me advisor & any following view models,
	/// </summary>
	public class AdvisorInputs
	{
		/// <summary>
		/// The logbook entry for advice.
		/// </summary>
		public LogBookEntry LogBookEntry { get; private set; }
		/// <summary>
		/// The type of impact on the data.
		/// </summary>
		public HeEventType ImpactType { get; private set; }
		/// <summary>
		/// The impact amount.
		/// </summary>
		public int? ImpactAmount { get; private set; }
		/// <summary>
		/// The impact titles.
		/// </summary>
		public IEnumerable<string> ImpactTitles { get; private set; }
		/// <summary>
		/// Is this route from a hypo warning?
		/// </summary>
		public bool FromHypoWarning { get; set; }
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="logBookEntry">The entry.</param>
		public AdvisorInputs(LogBookEntry logBookEntry) : this(logBookEntry, HeEventType.None, null, Enumerable.Empty<string>())
		{
		}
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="logBookEntry">The log book entry used to obtain the HeEvent.</param>
		/// <param name="impactType">The type of HeEvent.</param>
		/// <param name="impactAmount">The carb value associated with the HeEvent.</param>
		/// <param name="impactTitles">The titles associated with the HeEvent.</param>
		public AdvisorInputs(LogBookEntry logBookEntry, HeEventType impactType, int? impactAmount, IEnumerable<string> impactTitles)
		{
			// These values are fixed once the object is built, and only FromHypoWarning can be
			// changed afterwards.
			LogBookEntry = logBookEntry;
			ImpactType = impactType;
			ImpactAmount = impactAmount;
			// The titles are not checked here, so a caller can pass null. The single-argument
			// constructor passes an empty sequence instead.
			ImpactTitles = impactTitles;
			// Every route starts out as not coming from a hypo warning. A caller sets the flag
			// after construction when it does.
			FromHypoWarning = false;
		}
	}

}
