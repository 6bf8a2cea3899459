using Telvimex.AccuChekConnect.Localization.App;
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Represents an insulin
    /// </summary>
    public class InsulinType
    {
        /// <summary>
        /// Represents no insulin.
        /// </summary>
        public static readonly InsulinType None = new InsulinType(AppResources.EntryInsulinNone, 0);

        private readonly string _name;
        private readonly int _id;

        /// <summary>
        /// Gets a human readable short name for the insulin
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets an ID that can be used to send the insulin to the device.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Compares by name, whereas Equals compares by Id.
        /// </summary>
        public bool IsNone { 
            get
            {
                return Name == None.Name;
            }
        }

        public InsulinType(string name, int id)
        {
            _name = name;
            _id = id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            // Two insulins are equal when their Ids match, whatever their names.
            return Id == ((InsulinType)obj).Id;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the id only, consistent with Equals.
                return _id;
            }
        }
    }
}
