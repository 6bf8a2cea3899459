/*
 * Holds an entry's timestamp as a base time minus a delta, and caches that difference in
 * _combinedTime so entries can be sorted by it. Both the base and delta setters recompute the
 * cache, while changing the id or UUID leaves it alone. Json serialization works on the private
 * fields, so a deserialized instance takes _combinedTime as stored rather than recomputing it.
 */
using System;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
	[JsonObject (MemberSerialization.Fields)]
	public class EntryTime : IComparable <EntryTime>
	{
		private int _id;

		private long _baseTime;

		private long _delta;

		private long _combinedTime;

		private String _entryUUID;

		public EntryTime ()
		{

		}

		public EntryTime (String uuid, long baseTime, long delta)
		{
			_entryUUID = uuid;
			_baseTime = baseTime;
			_delta = delta;
			// For example, a base of 1000 and a delta of 200 give a combined time of 800.
			_combinedTime = _baseTime - _delta;
		}

		/// <summary>
		/// Copies every field, including the id and the cached combined time, without recomputing
		/// it.
		/// </summary>
		public EntryTime (EntryTime other)
		{
			_id = other._id;
			_entryUUID = other._entryUUID;
			_baseTime = other._baseTime;
			_delta = other._delta;
			_combinedTime = other._combinedTime;

		}

	    public virtual int GetId() 
	    {
	        return _id;
	    }

        public virtual void SetId (int id)
	    {
	        _id = id;
	    }

        public virtual String GetEntryUUID()
	    {
	        return _entryUUID;
	    }

	    public virtual void SetEntryUUID(String entryUUID)
	    {
	        _entryUUID = entryUUID;
	    }

	    public virtual long GetBaseTime()
	    {
	        return _baseTime;
	    }

	    public virtual void SetBaseTime (long baseTime)
	    {
	        _baseTime = baseTime;
            UpdateCombinedTime();
	    }

        public virtual long GetDelta()
	    {
	        return _delta;
	    }

	    public virtual void SetDelta(long delta)
	    {
	        _delta = delta;
            UpdateCombinedTime();
	    }

        public virtual long GetCombinedTime()
	    {
	        return _combinedTime;
	    }

        private void UpdateCombinedTime()
        {
            _combinedTime = _baseTime - _delta;
        }

	    public override String ToString()
	    {
            return "EntryTime [mEntryUUID=" + _entryUUID
                    + ", id=" + _id
                    + ", mBaseTime=" + _baseTime
                    + ", mDelta=" + _delta
                    + ", mCombinedTime=" + _combinedTime + "]";
	    }

	    /// <summary>
	    /// Orders ascending by combined time only, so two entries with different base and delta but
	    /// the same difference compare as equal.
	    /// </summary>
	    public virtual int CompareTo(EntryTime another)
	    {
	        if (_combinedTime < another._combinedTime)
	        {
	            return -1;
	        }
	        else if (_combinedTime > another._combinedTime)
	        {
	            return 1;
	        }
	        else
	        {
	            return 0;
	        }
	    }
	}
}
