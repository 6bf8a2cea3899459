/*
 * Wraps selector strings as shared instances. Some use the "cdf.resq.state." prefix and others are
 * bare words whose capitalization varies and is part of the value.
 */
using System.Runtime.Serialization;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// ESelector
	/// </summary>
	[DataContract]
	public sealed class ESelector {
		[DataMember]
		private readonly string _value;
		
		/// <summary>
		/// The value of the Selector
		/// </summary>
		public string Value()
		{
			return _value;
		}

		internal ESelector(string v) {
			_value = v;
		}

		public static readonly ESelector Emotional = new ESelector("cdf.resq.state.emotional");			
		/// <summary>
		/// MealSize, MealCarbs and MealCalories all carry "cdf.resq.state.meal", so Value() cannot
		/// tell them apart; only a reference comparison distinguishes the three objects.
		/// </summary>
		public static readonly ESelector MealSize = new ESelector("cdf.resq.state.meal");			
		public static readonly ESelector MealCarbs = new ESelector("cdf.resq.state.meal");			
		public static readonly ESelector MealCalories = new ESelector("cdf.resq.state.meal");			
		public static readonly ESelector HealthState = new ESelector("cdf.resq.state.health");			
		public static readonly ESelector EnergyLevel = new ESelector("cdf.resq.state.energy");			
		public static readonly ESelector Weight = new ESelector("weight");			
		public static readonly ESelector Bp = new ESelector("bp");			
		public static readonly ESelector Bg = new ESelector("bg");			
		public static readonly ESelector Exercise = new ESelector("Exercise");			
		public static readonly ESelector Insulin = new ESelector("Insulin");			
		public static readonly ESelector Medication = new ESelector("Medication");			
		public static readonly ESelector Notes = new ESelector("Notes");			
	}	
}
