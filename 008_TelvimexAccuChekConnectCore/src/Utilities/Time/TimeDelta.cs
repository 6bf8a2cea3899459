using System;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
    public class TimeDelta
    {
        /// <summary>
        /// Keeps the default 0 when built from a key alone. The delta-and-key constructor sets -1
        /// instead.
        /// </summary>
        int mId;

        long? mDelta;

        readonly string mKey;

        /// <summary>
        /// A null source leaves key and delta null and id 0.
        /// </summary>
        public TimeDelta(TimeDelta other) {
            if (other != null) {
                this.mDelta = other.GetDelta();
                this.mKey = other.GetKey();
                this.mId = other.GetId();
            }
        }

        public TimeDelta(long? delta, string key) {
            this.mDelta = delta;
            this.mKey = key;
            this.mId = -1;
        }

        public TimeDelta(string key) {
            this.mKey = key;
            this.mDelta = null;
        }

        public int GetId() {
            return this.mId;
        }

        public void SetId(int id) {
            this.mId = id;
        }

        public long? GetDelta() {
            return this.mDelta;
        }

        public void SetDelta(long delta) {
            this.mDelta = delta;
        }

        public string GetKey() {
            return this.mKey;
        }

        public override int GetHashCode() {
            int prime = 31;
            int result = 1;
            result = prime * result + ((mDelta == null) ? 0 : mDelta.GetHashCode());
            // Id is left out of the hash, matching Equals, so equal instances hash alike.
            result = prime * result + ((mKey == null) ? 0 : mKey.GetHashCode());
            return result;
        }

        public override bool Equals(System.Object o) {
            if (o is TimeDelta) {
                TimeDelta other = (TimeDelta)o;

                // Equality uses key and delta only. Two null keys compare equal. Two null deltas
                // compare equal because Nullable.Equals treats null as equal to null.
                return string.Equals(mKey, other.mKey) && mDelta.Equals(other.mDelta);
            }
            return false;
        }

        public override string ToString() {
            return "MeterDelta [mId=" + mId + ", mDelta=" + mDelta + ", mKey=" + mKey
                + "]";
        }
    }
}
