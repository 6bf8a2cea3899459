// Stand-in for android.os.ParcelUuid (kept beside the Bluetooth stand-in, its only user): a UUID
// that scan filters and scan records carry.
using Java.Util;

namespace Android.OS
{
    public sealed class ParcelUuid : Java.Lang.Object, IParcelable
    {
        public ParcelUuid(UUID uuid)
        {
            Uuid = uuid;
        }

        public UUID Uuid { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is ParcelUuid other && other.Uuid.Equals(Uuid);
        }

        public override int GetHashCode()
        {
            return Uuid.GetHashCode();
        }

        public override string ToString()
        {
            return Uuid.ToString();
        }
    }
}
