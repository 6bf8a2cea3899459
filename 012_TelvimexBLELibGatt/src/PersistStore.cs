/*
 * Stores string and integer settings in one private Android SharedPreferences file and keeps an
 * in-memory snapshot of all its entries in Devices. A successful write commits to the file and
 * then replaces the snapshot with a fresh read of All. Reads use the snapshot, and on the first
 * read they load it from the file. One static ReaderWriterLock, always acquired with an infinite
 * timeout, guards the Set and read methods.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Telvimex.BLELib.Gatt
{
	public class PersistStore : IPersistStore
	{
		public static PersistStore Instance { get; protected set; }
		/// <summary>
		/// Static, so it is shared by the single instance; -1 makes each acquire wait without a
		/// timeout.
		/// </summary>
		static System.Threading.ReaderWriterLock rwl;
		static PersistStore()
		{
			Instance = new PersistStore ();
			rwl = new System.Threading.ReaderWriterLock ();
		}

		/// <summary>
		/// Null until the first read or the first successful write; after that it is replaced on
		/// each successful commit.
		/// </summary>
		private IDictionary<string, object> Devices = null;
		private const string DeviceTypeDictKey = "DeviceTypeKey";
		private PersistStore()
		{
		}

		public bool Set(string key, int value)
		{
			rwl.AcquireWriterLock (-1);
			ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences(DeviceTypeDictKey, FileCreationMode.Private);
			ISharedPreferencesEditor editor = sharedPreferences.Edit ();

			editor.PutInt (key, value);

			// Commit writes synchronously and returns false on failure, in which case the snapshot
			// is left as it was.
			bool ret = editor.Commit ();
			if (ret) {
				if (Devices != null) {
					Devices.Clear();
				}

				Devices = sharedPreferences.All;
			}

			rwl.ReleaseWriterLock ();
			return ret;
		}

		public bool Set (string key, string value){
			bool status = false;
			// A null key or value skips the write entirely and returns false without taking the
			// lock.
			if (key != null && value != null) {
				rwl.AcquireWriterLock (-1);
				ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences(DeviceTypeDictKey, FileCreationMode.Private);
				ISharedPreferencesEditor editor = sharedPreferences.Edit ();

				editor.PutString (key, value);

				status = editor.Commit ();
				if (status) {
					if (Devices != null) {
						Devices.Clear();
					}
					Devices = sharedPreferences.All;
				}

				rwl.ReleaseWriterLock ();

			}
			return status;
		}

		public bool Contains (string key) 
		{
				rwl.AcquireReaderLock (-1);
				bool returnStatus = false;
				try {
					IDictionary<string, Object> dict;

					if (Devices != null) {
						dict = Devices;
					} else {
						ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences (DeviceTypeDictKey, FileCreationMode.Private);
						dict = sharedPreferences.All;
						// Caching the loaded map lets later reads skip the file until a write
						// replaces it.
						Devices = dict;
					}

					// Any exception here is swallowed, so the result stays false and the lock
					// release below still runs.
					returnStatus = dict.ContainsKey (key);
				} catch {

				}
				rwl.ReleaseReaderLock ();
				return returnStatus;
		}

			public bool TryGet (string key, out int returnValue) 
			{
				rwl.AcquireReaderLock (-1);
				bool status = false;
				// -1 is what callers see when the key is missing.
				returnValue = -1;
				IDictionary<string, Object> dict;

					if (Devices != null) {
						dict = Devices;
					} else {
						ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences (DeviceTypeDictKey, FileCreationMode.Private);
						dict = sharedPreferences.All;
						Devices = dict;
					}

					object o;
					try {
						if (dict.TryGetValue (key, out o)) {
							// Parses the text form of the stored object, so an entry written as a
							// string such as "42" is also read as 42. Text that is not a number
							// throws; the reader lock is still released.
							returnValue = int.Parse (o.ToString ());
							status = true;
						}
					} finally {
						rwl.ReleaseReaderLock ();
					}
				return status;
			}

		public bool TryGet(string key, out string returnValue)
		{
			rwl.AcquireReaderLock (-1);
			bool status = false;
			returnValue = null;
			IDictionary<string, Object> dict;

			if (Devices != null) {
				dict = Devices;
			} else {
				ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences (DeviceTypeDictKey, FileCreationMode.Private);
				dict = sharedPreferences.All;
				Devices = dict;
			}
			object o;
			if (dict.TryGetValue (key, out o)) {
				// Any stored type is returned as its text, so an int 42 comes back as "42".
				returnValue = o.ToString ();
				status = true;
			}
			rwl.ReleaseReaderLock ();
			return status;
		}

			public bool Delete(string key)
			{
				ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences(DeviceTypeDictKey,FileCreationMode.Private);
				ISharedPreferencesEditor editor = sharedPreferences.Edit ();

				editor.Remove (key);

				bool ret = editor.Commit();
				if (ret) {
					if (Devices != null) {
						Devices.Clear();
					}
					Devices = sharedPreferences.All;
				}
				return ret;
			}

			public bool ClearData()
			{
				ISharedPreferences sharedPreferences = Application.Context.GetSharedPreferences(DeviceTypeDictKey, FileCreationMode.Private);
				ISharedPreferencesEditor editor = sharedPreferences.Edit ();

				editor.Clear ();
				// The snapshot is refreshed after a successful commit, as in Delete.
				bool ret = editor.Commit ();
				if (ret) {
					Devices = sharedPreferences.All;
				}
				return ret;
			}
		}
}
