/*
 * A named data profile that pairs a custom name and a data type with a list of profile segments.
 * The nested ProfileSegmentsList wraps the segment list so that readers get an empty list instead
 * of null.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Web.Model;
namespace Telvimex.AccuChekConnect.Core.Web.Api {
	public class DataProfile {
		protected internal ProfileSegmentsList profileSegments;
		protected internal e_DataType dataType;
		protected internal string customName;
		
		public virtual string GetCustomName() {
			return this.customName;
		}
		public DataProfile(string customName, ProfileSegmentsList profileSegments, e_DataType dataType) {
			this.customName = customName;
			this.profileSegments = profileSegments;
			this.dataType = dataType;
		}
		
		public class ProfileSegmentsList {
			protected internal IList<ProfileSegment> profileSegment;
			public ProfileSegmentsList(IList<ProfileSegment> profileSegment) {
				this.profileSegment = profileSegment;
			}
			/// <summary>
			/// On the first read of a null list, a new empty List is stored in the field, so every
			/// later call returns that same instance and items added to it are kept.
			/// </summary>
			public virtual IList<ProfileSegment> GetProfileSegment() {
				if (this.profileSegment == null)
				{
					this.profileSegment = new List<ProfileSegment>();
				}
				return this.profileSegment;
			}
		}
		/// <summary>
		/// Returns the wrapper as passed to the constructor, which may be null.
		/// </summary>
		public virtual ProfileSegmentsList GetProfileSegments() {
			return this.profileSegments;
		}
		public virtual e_DataType GetDataType() {
			return this.dataType;
		}
	}
}
