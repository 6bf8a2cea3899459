/*
 * Keeps the app's estimate of true current time by holding a reference snapshot (a GMT value, the
 * elapsed-time reading it was taken at, and a key) and a forest of DeltaNode trees that record
 * clock offsets between meters and NIST. Time updates come from callers or from
 * NistTimeUpdatedMessage. Each is looked up by key in the active tree and then the forest, and
 * takes one of six paths that create, rebuild or merge trees and may move the snapshot. After an
 * update or an RTC failure, stored entry times are shifted by how far the snapshot moved and
 * pruned to the last eight hours. The forest is then serialized into user settings and a fresh
 * NowTime is pushed to the provider. The constructor handles any pending reset and Initialize must
 * run next; most public calls serialize on one lock, and bypass mode anchors time to the phone
 * clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.Logging;
using Telvimex.PclSupport;
using Logger = Telvimex.Logging.Logger;
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.Extensions.Strings;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
	public class TimeKeeper : ITimeKeeper, IDisposable
	{
		/// <summary>
		/// Raised only when entry history is cleared while the advisor setting is on.
		/// </summary>
		public event EventHandler HistoryReset;
		/// <summary>
		/// Raised by the TimeSource setter on every assignment, including reloads that leave the
		/// values unchanged.
		/// </summary>
		public event EventHandler TimeSourceChanged;

		/// <summary>
		/// Monitor locks are reentrant, so methods that already hold this lock can call
		/// HandleTimeUpdate, GetNow or IsBypassModeEnabled, which lock it again, without blocking.
		/// </summary>
		private readonly object TimeKeeperLock = new object();
		private readonly IEntryTimeRepository _entryTimeRepository;
		private readonly INowTimeProvider _nowTimeProvider;
		private readonly IUserSettings _userSettings;
		private readonly IDeltaNodeSerializer _deltaNodeSerializer;
		private readonly IDisposable _nistUpdateMessageSubscription;
		private readonly ITinyMessengerHub _messageHub;

		/// <summary>
		/// When set, meter and NIST updates and meter entries are ignored, and manual saves
		/// re-anchor the snapshot to the phone clock first.
		/// </summary>
		private bool mBypassMode;
		private static readonly Type Tag = typeof(TimeKeeper);

		private TimeSourceUpdate _timeSource;
		/// <summary>
		/// Assigning through this property raises TimeSourceChanged; writing to settings happens
		/// only through SetTimeSource.
		/// </summary>
		private TimeSourceUpdate TimeSource
		{
		    get
		    {
		        return _timeSource;
		    }
		    set
		    {
		        _timeSource = value;
		        TimeSourceChanged.Raise(EventArgs.Empty);
		    }
		}

		/// <summary>
		/// Latest meter-sourced update, compared against the active snapshot by HandleRTCFailure
		/// and cleared once a failure is handled.
		/// </summary>
		protected TimeSourceUpdate lastMeterTimeUpdate;
		/// <summary>
		/// Top-level DeltaNode trees; GetDeltaForest replaces the whole list and SaveDeltaForest
		/// writes it back after each change.
		/// </summary>
		protected IList<DeltaNode> forest;

		public TimeKeeper(IEntryTimeRepository entryTimeRepository, INowTimeProvider nowTimeProvider,
						  IUserSettings userSettings, IDeltaNodeSerializer deltaNodeSerializer, ITinyMessengerHub hub)
		{
			Logger.Log<TimeKeeper>("ctor");
			_entryTimeRepository = entryTimeRepository;
			_nowTimeProvider = nowTimeProvider;
			_userSettings = userSettings;
			_deltaNodeSerializer = deltaNodeSerializer;
			_messageHub = hub;

		    mBypassMode = false;
		    // The list must exist before HandlePendingTimeKeeperReset, because a wipe clears and
		    // serializes it.
		    forest = new List<DeltaNode>(3);

		    HandlePendingTimeKeeperReset();
			// Subscribing last means no NIST message is handled through this subscription before a
			// pending reset finishes.
			_nistUpdateMessageSubscription = hub.Subscribe<NistTimeUpdatedMessage>(OnReceiveMessage);
		}

		public void Initialize(bool onBoot)
		{
			Logger.Log<TimeKeeper>("Initialize: onBoot => " + onBoot);
			// The snapshot is settled first, then the forest is loaded, and only then is NowTime
			// computed from the settled snapshot.
			lock (TimeKeeperLock)
			{
				EnsureSafeTimeSource(onBoot);
				GetDeltaForest();
				SetNowTime(GetNow());
			}
		}

		public virtual void Dispose()
		{
			// Stops NIST messages reaching this instance; no other state is released.
			_nistUpdateMessageSubscription.Dispose();
		}

		protected internal virtual void EnsureSafeTimeSource(bool onBoot)
		{
			if (onBoot)
			{
				ResetTimeSourceOnBoot();
			}
			else
			{
				MaintainTimeSourceOnAppRestart();
			}
		}

		protected internal virtual void MaintainTimeSourceOnAppRestart()
		{
		    // Loads the saved key, GMT and elapsed-time reference; the source kind is not among
		    // the saved settings.
		    TimeSource = GetTimeKeeperSettings();

			//because we are starting now after an app restart, the elapsed time of our snapshot should be LESS than the current elapsed time
			if (WasElapsedTimeresetDuringQuickBoot())
			{
				ResetTimeSourceOnBoot();
			}
			else
			{
				TimeKeeperHelper.Log("This is not a boot event, either an app restart or starting app for first time" +
									 ". Key = " + GetTimeSourceKey() +
									 " GMT = " + GetTimeSourceGMT() +
									 " ET = " + GetTimeSourceET());
			}
		}

		private bool WasElapsedTimeresetDuringQuickBoot()
		{
			// Comparing with a null reference makes the lifted <= false, so the explicit null
			// check is what forces a reset when nothing was saved. Example: saved ET 5,000 and
			// current elapsed 3,000 gives 3,000 <= 5,000, so the counter is treated as restarted.
			return GetElapsedTime() <= GetTimeSourceET() || GetTimeSourceET() == null;
		}

		protected internal virtual void ResetTimeSourceOnBoot()
		{
			TimeKeeperHelper.Log("This is a boot event");
			// Reloading after the clear keeps the in-memory snapshot in step with the cleared
			// settings.
			ClearTimeKeeperSettings();
			TimeSource = GetTimeKeeperSettings();
		}

		private void OnReceiveMessage(NistTimeUpdatedMessage message)
		{
			TimeKeeperHelper.Log("Got a Nist Time Updated Message");

			GmtTimeReference nist = message.NistTimeReference;
			// Messages without a NIST reference are ignored. Both GmtTime and TimeReference are
			// read with .Value, so both must be set.
			if (nist != null)
			{
				var update = new TimeSourceUpdate(nist.GmtTime.Value,
												  nist.TimeReference.Value,
												  DomainModel.Time.TimeSource.Nist);
				ReceiveTimeUpdate(update);
			}
		}

		protected internal virtual void SaveDeltaForest()
		{
			_userSettings.MeterDeltas = _deltaNodeSerializer.Serialize(forest);
		}

		public void GetDeltaForest()
		{
			// Replaces the list reference, so any node references held before this call no longer
			// point into the live forest.
			forest = _deltaNodeSerializer.Deserialize(_userSettings.MeterDeltas);
		}

		protected internal virtual void SaveAllEntryTimes(IEnumerable<EntryTime> entryTimes)
		{
			foreach (EntryTime entryTime in entryTimes)
			{
				SaveEntryTime(entryTime);
			}
		}

		protected internal virtual void SaveEntryTime(EntryTime entryTime)
		{
			// Null entries and entries without a UUID are skipped silently, which also drops them
			// during the eight-hour rewrite.
			if (IsValidEntryTime(entryTime))
			{
				Logger.Log<TimeKeeper>("saving entry time: " + entryTime);
				_entryTimeRepository.Save(entryTime);
			}
		}

		protected internal virtual void SetNowTime(NowTime nowTime)
		{
			_nowTimeProvider.NowTime = nowTime;
		}

		protected internal virtual List<EntryTime> RetrieveAllEntryTimes()
		{
			return _entryTimeRepository.GetAllEntryTimes().ToList();
		}

		private void ResetHistory()
		{
			// Entry times are cleared regardless of the advisor setting; only the notifications
			// depend on it.
			ClearOldEntryTimes();
			if (_userSettings.AdvisorEnabled)
			{
				HistoryReset.Raise(EventArgs.Empty);
				_messageHub.Publish(new BolusAdviceHistoryResetMessage());
			}
		}

		protected internal virtual void ClearOldEntryTimes()
		{
			Logger.Log<TimeKeeper>("clearing entry times table");
			_entryTimeRepository.ClearEntryTimes();
		}

		protected internal virtual void PersistTimeKeeperSettings(TimeSourceUpdate rdt)
		{
			// A null snapshot leaves the saved values as they were.
			if (rdt != null)
			{
				_userSettings.TimeKeeperEt = rdt.TimeReference;
				_userSettings.TimeKeeperGmt = rdt.GmtTime;
				_userSettings.TimeKeeperKey = rdt.Key;
			}
		}

		protected internal virtual TimeSourceUpdate GetTimeKeeperSettings()
		{
			return new TimeSourceUpdate
				(
				_userSettings.TimeKeeperGmt,
				_userSettings.TimeKeeperEt,
				_userSettings.TimeKeeperKey
				);
		}

		private void ClearTimeKeeperSettings()
		{
			_userSettings.ClearTimeKeeperSettings();
		}

		public void ReceiveTimeUpdate(TimeSourceUpdate update)
		{
			lock (TimeKeeperLock)
			{
				TimeKeeperHelper.Log("recieveTimeUpdate + " + update);
				// The whole update is dropped in bypass mode, including recording it as the last
				// meter update.
				if (IsBypassModeEnabled())
				{
					return;
				}

				SetLastMeterUpdate(update);
				// The active tree is searched first, and the whole forest only when the key is
				// absent there. The two flags therefore mean "in the active tree" and "anywhere in
				// the forest".
				DeltaNode updateNodeInTimeSource = FindNodeInTimeSourceTree(update.Key);
				bool isUpdateInTimeSourceTree = updateNodeInTimeSource != null;
				DeltaNode updateNodeInForest = updateNodeInTimeSource;
			    if (!isUpdateInTimeSourceTree)
			    {
			        updateNodeInForest = FindNodeForUpdateSource(update);
			    }
			    var isUpdateNodeInForest = isUpdateInTimeSourceTree || updateNodeInForest != null;

			    HandleTimeUpdate(update, isUpdateInTimeSourceTree, isUpdateNodeInForest, updateNodeInForest);
			    // If the update left no GMT and elapsed reference, the snapshot is reloaded from
			    // settings so memory matches what was persisted.
			    if (!GetNow().IsValidTimeSource)
			    {
			        TimeSource = GetTimeKeeperSettings();
			    }
			}
		}

		protected internal virtual void HandleTimeUpdate(TimeSourceUpdate update,
														 bool isUpdateInTimeSourceTree, bool isUpdateNodeInForest,
														 DeltaNode updateNode)
		{
			lock (TimeKeeperLock)
			{
				TimeSourceUpdate previousTimeSource = null;
				// The copy is taken before any path can replace the snapshot, so
				// BacktrackLast8Hours can measure the jump. It stays null without a snapshot,
				// which skips backtracking.
				if (HaveTimeSnapshot())
				{
					previousTimeSource = new TimeSourceUpdate(TimeSource);
				}

				//** 1A, case (1), not enough information in forest or k1:v1, nor have snapshot --> assume new time source **//
				if (!HaveTimeSnapshot() &&
					!isUpdateInTimeSourceTree &&
					!isUpdateNodeInForest)
				{
					TimeKeeperHelper.Log("Path D1 -- New Time Source");
					ResetHistory();
					// The new root gets delta 0 and the update itself becomes the snapshot.
					AddNewTreeFromUpdateAndSetAsTimeSource(update);
				}


				//** 1A, case (2), new time source, update has different time source than key [k1:v2], previous token of k1 or reboot --> conclude reference time source has changed **//
				else if (!HaveTimeSnapshot() &&
					!isUpdateInTimeSourceTree &&
					isUpdateNodeInForest)
				{
					TimeKeeperHelper.Log("Path D2 -- Different Time Source than Before Reboot");
					ResetHistory();
					// The snapshot is rebuilt from the tree that already holds this key, keyed by
					// that tree's root.
					RebuildDeltas(update, updateNode);
				}


				//** 1A, case (3), no snapshot, but update is same time source --> can recalculate delta after reboot **//
				else if (!HaveTimeSnapshot() &&
					isUpdateInTimeSourceTree)
				{
					TimeKeeperHelper.Log("Path D3 -- Same Time Source as Before Reboot");

					RebuildDeltas(update, updateNode);
				}


				//** case 1B, new time source being used, no token yet --> create new token tree and start using it **//
				else if (HaveTimeSnapshot() &&
						 !isUpdateInTimeSourceTree &&
						 !isUpdateNodeInForest)
				{
					TimeKeeperHelper.Log("Path D4 -- New Time Source Put In Active Tree");

					// A fresh single-node tree is created for the key, then merged with the active
					// tree as in path D5.
					AddNewTimeSourceToActiveTree(update);
				}



				//** case 1C, has token, non-reference time source with previous token (key:value) **//
				else if (HaveTimeSnapshot() &&
						 !isUpdateInTimeSourceTree &&
						 isUpdateNodeInForest)
				{
					TimeKeeperHelper.Log("Path D5 -- Combine Trees");

					// calculate delta and reparent
					CombineExistingTrees(update, updateNode, FindTimeSourceTree());
				}



				//** case 1D, [et0:gmt0], same key as orig --> recombination, use already calculated delta **//
				else
				{
					TimeKeeperHelper.Log("Path D6 -- Duplicate Time Source In Active Tree. Use Previously Calculated Delta");
				}

				// Runs on every path. It returns at once without a previous snapshot and rewrites
				// nothing when the snapshot did not move.
				BacktrackLast8Hours(previousTimeSource, update.TimeReference.Value);
				SaveDeltaForest();
				SetNowTime(GetNow());
			}
		}

		protected internal void CombineExistingTrees(TimeSourceUpdate update,
													DeltaNode updateNode,
													DeltaNode otherTreeRoot)
		{
			if (updateNode == null || otherTreeRoot == null)
			{
				return;
			}

			// calculate delta and reparent
			DeltaNode updateTreeRoot = (DeltaNode)updateNode.GetRoot();
			CombineTrees(update, updateTreeRoot, otherTreeRoot);
		}

		protected internal virtual void AddNewTimeSourceToActiveTree(TimeSourceUpdate update)
		{
			// add new update tree to forest
			AddNewTreeFromUpdate(update);

			// combine map and active time tree
			DeltaNode updateNode = FindNodeForUpdateSource(update);
			CombineTrees(update, updateNode, FindTimeSourceTree());
		}

		protected internal virtual void CombineTrees(TimeSourceUpdate update, DeltaNode updateNode, DeltaNode otherTreeRoot)
		{
			if (updateNode == null || otherTreeRoot == null)
			{
				return;
			}

			TimeDelta newRootTimeDelta;
			// For a meter update, the delta is keyed by the update and the update's tree is taken
			// out of the forest list. For NIST the roles swap: the delta is keyed by the active
			// tree, that tree leaves the list and the NIST update becomes the snapshot. Any other
			// source changes nothing.
			if (update.Source == DomainModel.Time.TimeSource.Meter)
			{
				newRootTimeDelta = new TimeDelta(CalcTimeDelta(update, updateNode, otherTreeRoot), update.Key);
				DeltaNode.AttachOtherRoot(otherTreeRoot, (DeltaNode)updateNode.GetRoot(), newRootTimeDelta);
				forest.Remove(updateNode);
			}
			else if (update.Source == DomainModel.Time.TimeSource.Nist)
			{
				newRootTimeDelta = new TimeDelta(CalcTimeDelta(update, updateNode, otherTreeRoot), otherTreeRoot.GetKey());
				DeltaNode.AttachOtherRoot((DeltaNode)updateNode.GetRoot(), otherTreeRoot, newRootTimeDelta);
				forest.Remove(otherTreeRoot);
				SetTimeSource(update);
			}
		}

		protected internal virtual long CalcTimeDelta(TimeSourceUpdate update, DeltaNode updateNode, DeltaNode currentTimeSourceNode)
		{
			// The update's GMT is first taken back to its root's scale by removing its cumulative
			// delta, then compared with the active snapshot's time at the same elapsed reading.
			// Example: snapshot GMT 1,000,000 at ET 10,000 and update ET 20,000 give 1,010,000. A
			// meter GMT of 1,070,000 with cumulative 0 yields 60,000; NIST yields -60,000.
			long updateET = (long)update.TimeReference;
			long updateGMT = -1, activeTreeGMT = -1;
			if (updateNode != null)
			{
				updateGMT = (long)update.GmtTime - (long)DeltaNode.GetCumulativeDelta(updateNode);

				activeTreeGMT = CalculateCurrentTime(updateET) + (long)currentTimeSourceNode.GetDelta();
			}
			else
			{
				// A missing node wipes entries, settings and forest before throwing, so stored
				// time data starts empty afterwards.
				WipeTimeKeeperData();
				throw new Exception("updateNode is null!!!");
			}

			long dt = -1;
			if (update.Source == DomainModel.Time.TimeSource.Meter)
			{
				dt = updateGMT - activeTreeGMT;
			}
			else if (update.Source == DomainModel.Time.TimeSource.Nist)
			{
				dt = activeTreeGMT - updateGMT;
			}
			TimeKeeperHelper.Log("calculated delta for " + update.Key + " : " + dt);
			return dt;
		}

		private long CalculateNewCumulativeDelta(TimeSourceUpdate preTimeSource, long elapsedTime)
		{
			long diff = 0;
			if (IsValidTimeSnapshot(preTimeSource) && HaveTimeSnapshot())
			{
				// Difference between the time implied by the given snapshot and by the active one
				// at the same elapsed reading. It is 0 unless both snapshots are complete.
				diff = CalculateTime(preTimeSource, elapsedTime) - CalculateCurrentTime(elapsedTime);
			}
			TimeKeeperHelper.Log("new cumulative delta: " + diff);
			return diff;
		}

		protected internal virtual long CalculateCurrentTime()
		{
			return CalculateCurrentTime(GetElapsedTime());
		}

		protected internal virtual long CalculateCurrentTime(long elapsedTime)
		{
			// Snapshot GMT advanced by elapsed time since the snapshot. Example: GMT 1,000,000, ET
			// 10,000 and elapsed 25,000 give 1,015,000. The casts need GMT and ET to be set.
			return ((long)GetTimeSourceGMT() + elapsedTime) - (long)GetTimeSourceET();
		}

		protected internal virtual long CalculateTime(TimeSourceUpdate source, long elapsedTime)
		{
			return source.GmtTime.Value + elapsedTime - source.TimeReference.Value;
		}

		protected internal virtual void RebuildDeltas(TimeSourceUpdate update, DeltaNode updateNode)
		{
			// Despite its name, this value is the update's GMT on the root's scale. Example: GMT
			// 5,000,000 with cumulative delta 2,000 gives a snapshot GMT of 4,998,000 at the
			// update's ET.
			long cumulativeDelta = update.GmtTime.Value - DeltaNode.GetCumulativeDelta(updateNode).Value;
			var rootKeyName = ((DeltaNode)updateNode.GetRoot()).GetKey();
			SetTimeSource(gmt: cumulativeDelta, 
				et: update.TimeReference.Value, 
				source: rootKeyName == "nist" ? DomainModel.Time.TimeSource.Nist : DomainModel.Time.TimeSource.Meter, 
				key: rootKeyName);
		}

		protected internal virtual void AddNewTreeFromUpdateAndSetAsTimeSource(TimeSourceUpdate update)
		{
			AddNewTreeFromUpdate(update);
            SetTimeSource(gmt: update.GmtTime.Value, et: update.TimeReference.Value, source: update.Source, key: update.Key);
        }

		protected internal virtual void AddNewTreeFromUpdate(TimeSourceUpdate update)
		{
			// A new tree is one root with zero delta keyed by the update.
			var newTimeDelta = new DeltaNode(new TimeDelta(0, update.Key));
			AddNewTreeToForest(newTimeDelta);
		}

		protected internal virtual bool HaveTimeSnapshot()
		{
			return IsValidTimeSnapshot(TimeSource);
		}

		private bool IsValidTimeSnapshot(TimeSourceUpdate source)
		{
			// A snapshot counts only when GMT, elapsed reference and key are all present; the
			// source kind is not checked.
			return source != null &&
					source.GmtTime != null &&
					source.TimeReference != null &&
					source.Key != null;
		}

		protected internal virtual DeltaNode FindTimeSourceTree()
		{
			return FindNodeInForest(GetTimeSourceKey());
		}

		private DeltaNode FindNodeInTimeSourceTree(string findKey)
		{
            DeltaNode timeSourceTree = FindTimeSourceTree();
			if (timeSourceTree != null)
			{
				return timeSourceTree.FindKey(findKey);
			}
			return null;
		}

		protected internal virtual DeltaNode FindNodeForUpdateSource(TimeSourceUpdate update)
		{
			return FindNodeInForest(update.Key);
		}

		protected internal virtual DeltaNode FindNodeInForest(string key)
		{
			// Roots are searched in list order and the first match wins, so a key present in two
			// trees resolves to the earlier one.
			foreach (DeltaNode root in forest)
			{
				DeltaNode node = root.FindKey(key);
				if (node != null)
				{
					return node;
				}
			}
			return null;
		}

		protected internal virtual void SetLastMeterUpdate(TimeSourceUpdate update)
		{
			if (update.Source == DomainModel.Time.TimeSource.Meter)
			{
				this.lastMeterTimeUpdate = update;
			}
		}

		public void DeleteEntryTime(string uuid)
		{
			// Deletes by UUID without taking the lock.
			_entryTimeRepository.Delete(uuid);
		}

		public void HandleRTCFailure(string key)
		{
		    lock (TimeKeeperLock)
		    {
		        TimeKeeperHelper.Log("in handleRTCFailure");
		        DeltaNode updateNode = FindNodeInForest(key);

		        // The node's delta is adjusted only when a meter update has been seen and the key
		        // is in the forest.
		        if (lastMeterTimeUpdate != null && updateNode != null)
		        {
		            var elapsedTime = GetElapsedTime();
		            var currentDelta = (long)updateNode.GetDelta();
		            // Example: current cumulative delta 3,000 and a new one of 5,000 give a diff
		            // of 2,000, so a node delta of 1,000 becomes 3,000.
		            var deltaDiff = CalculateDeltaDiff(updateNode, elapsedTime);
		            TimeDelta newTimeDelta = new TimeDelta((currentDelta + deltaDiff), key);

		            updateNode.SetData(newTimeDelta);

		            // Children are shifted by the opposite amount, so each child's delta plus its
		            // parent's stays unchanged.
		            UpdateChildrenOfRTCFailureNode(updateNode, deltaDiff);
		            if (IsNodeTimeSource(updateNode))
		            {
		                TimeKeeperHelper.Log("Path R2 -- RTC Failure on reference meter");
		            }
		            else
		            {
		                TimeKeeperHelper.Log("Path R1 -- RTC Failure on non-reference meter");
		            }
		        }

		        // History is reset and the forest saved even when nothing was adjusted. Clearing
		        // lastMeterTimeUpdate means a later failure adjusts no delta until another meter
		        // update arrives.
		        ResetHistory();
		        SaveDeltaForest();
		        lastMeterTimeUpdate = null;
		        SetNowTime(GetNow());
		    }
		}

		private bool IsNodeTimeSource(DeltaNode updateNode)
		{
			// The case-insensitive key match only selects which path is logged.
			return updateNode.GetKey().EqualsIgnoreCase(GetTimeSourceKey());
		}

		private void UpdateChildrenOfRTCFailureNode(DeltaNode failureNode, long deltaDiff)
		{
			foreach (Node childNode in failureNode.GetChildren())
			{
			    var delta = (long)((DeltaNode)childNode).GetDelta();
			    delta -= deltaDiff;
				((DeltaNode)childNode).SetDelta(delta);
			}
		}

		protected internal virtual void SeverSubtreeAndAddToForest(DeltaNode subtreeToSever)
		{
			// The subtree becomes its own root with zero delta.
			subtreeToSever.SetParent(null);
			subtreeToSever.SetDelta(0);
			forest.Add(subtreeToSever);
		}

		protected internal void BacktrackLast8Hours(TimeSourceUpdate preTimeSource, long elapsedTime)
		{
			if (preTimeSource == null)
			{
				return;
			}

			long currentTime = CalculateCurrentTime(elapsedTime);
			long updateTime = CalculateTime(preTimeSource, elapsedTime);
			// Time per the old snapshot minus time per the new one. Example: old gives 1,000,000
			// and new gives 1,060,000, so deltaDiff is -60,000 and every entry delta drops by
			// 60,000.
			long deltaDiff = -1 * (currentTime - updateTime);
			
			TimeKeeperHelper.Log("deltadiff: " + deltaDiff);
			if (deltaDiff != 0)
			{
				BacktrackLast8Hours(deltaDiff, elapsedTime);
			}
		}

		private long CalculateDeltaDiff(DeltaNode updateNode, long elapsedTime)
		{
			long currentCumulativeDelta = DeltaNode.GetCumulativeDelta(updateNode).Value;
			long newCumulativeDelta = CalculateNewCumulativeDelta(lastMeterTimeUpdate, elapsedTime);
			long diff = (newCumulativeDelta - currentCumulativeDelta);
			TimeKeeperHelper.Log("deltadiff: " + diff);
			return diff;
		}

		protected internal virtual void BacktrackLast8Hours(long deltaDiff, long elapsedTime)
		{
			List<EntryTime> entryTimes = RetrieveAllEntryTimes();
			foreach (EntryTime entryTime in entryTimes)
			{
				// Ids are zeroed before the table is cleared and the shifted entries are saved
				// again.
				entryTime.SetId(0);
				entryTime.SetDelta(entryTime.GetDelta() + deltaDiff);
			}

			// Pruning uses the new snapshot's time, and the clear happens only after the kept list
			// is built.
			entryTimes = PruneEntryTimes(entryTimes, elapsedTime);
			ClearOldEntryTimes();
			SaveAllEntryTimes(entryTimes);
		}

		protected internal virtual List<EntryTime> PruneEntryTimes(IEnumerable<EntryTime> entryTimes, long elapsedTime)
		{
			long eightHoursInMillis = Convert.ToInt64(TimeSpan.FromHours(8).TotalMilliseconds);
			// Eight hours is 28,800,000 ms. With a current time of 30,000,000 the cutoff is
			// 1,200,000.
			long eightHoursAgoTime = CalculateCurrentTime(elapsedTime) - eightHoursInMillis;
			List<EntryTime> entryTimesToKeep = new List<EntryTime>();
			foreach (var entryTime in entryTimes)
			{
				// The comparison is strict, so an entry exactly eight hours old is dropped.
				if (entryTime.GetCombinedTime() > eightHoursAgoTime)
				{
					entryTimesToKeep.Add(entryTime);
				}
			}
			return entryTimesToKeep;
		}

		private void HandlePendingTimeKeeperReset()
		{
		    lock (TimeKeeperLock)
		    {
		        Logger.Log<TimeKeeper>("HandlePendingTimeKeeperReset");
		        if (_userSettings.TimeKeeperResetState == TimeKeeperResetStatus.ResetRequired)
		        {
		            Logger.Log<TimeKeeper>("HandlePendingTimeKeeperReset - performing time keeper reset");
		            WipeTimeKeeperData();
		            // Marking the reset done keeps the wipe from repeating on the next
		            // construction.
		            _userSettings.TimeKeeperResetState = TimeKeeperResetStatus.Done;
		        }
		    }
		}

		protected internal virtual void WipeTimeKeeperData()
		{
			ClearOldEntryTimes();
			ClearTimeKeeperSettings();
			// The empty forest is serialized too, so a later GetDeltaForest does not restore old
			// trees.
			forest.Clear();
			SaveDeltaForest();
		}

        protected internal virtual long GetElapsedTime()
        {
            return SystemTime.EllapsedTime();
        }

        protected internal virtual long GetPhoneTime()
        {
        	return DateTimeWrapper.Now.TimeInMillisSinceJan1970;
        }

		protected internal virtual void AddNewTreeToForest(DeltaNode newTree)
		{
			forest.Add(newTree);
		}

		public void SaveMeterEntry(string uuid, long entryGMT, MacAddress fromMacAddress)
		{
            lock (TimeKeeperLock)
            {
                if (IsBypassModeEnabled())
                {
                    return;
                }

                if (HaveTimeSnapshot())
                {
                    // Meters are found by MAC address value. Entries from a meter not in the
                    // forest, or made before any snapshot, are not saved.
                    DeltaNode node = FindNodeInForest(fromMacAddress.Value);
                    if (node == null)
                    {
                        return;
                    }

                    // The entry keeps the meter's cumulative offset so its time can be corrected
                    // later.
                    EntryTime entryTime = new EntryTime(uuid, entryGMT, DeltaNode.GetCumulativeDelta(node).Value);
                    SaveEntryTime(entryTime);
                }
            }
		}

        public bool SaveManualEntry(string uuid, long entryGMT, long entryET, long entryNowTimeSnapshot)
        {
            lock (TimeKeeperLock)
            {
                //only calculate a time for this EntryTime if we can calculate a valid GMT at the current snapshot
                if (HaveTimeSnapshot())
                {
                    // In bypass mode the snapshot is first re-anchored to the phone clock, so the
                    // delta is measured against it.
                    DoBypassModeTimeSourceUpdate();

                    // The phone's GMT and elapsed pair is compared with the snapshot. Example: the
                    // snapshot gives 1,000,000 now; a phone GMT of 990,000 at ET 50,000 with
                    // current ET 60,000 gives 990,000 + 10,000 - 1,000,000 = 0.
                    long phoneDelta = CalcPhoneDelta(entryNowTimeSnapshot, entryET);

                    EntryTime entryTime = new EntryTime(uuid, entryGMT, phoneDelta);
                    SaveEntryTime(entryTime);
                    TimeKeeperHelper.Log("Path U2 -- manual entry saved with valid EntryTime: " + entryTime);

                    return true;
                }

                TimeKeeperHelper.Log(
                                     "Path U1 -- cannot calculate delta / EntryTime for manual entry, don't have GMT snapshot");
                // False tells the caller no EntryTime was stored.
                return false;
            }
        }

        public void SaveManualRecommendationEntryTime(EntryTime entryTime)
        {
            lock (TimeKeeperLock)
            {
                if (HaveTimeSnapshot())
                {
                    // Recommendation entries are stored as given only when a snapshot exists;
                    // otherwise nothing is saved.
                    DoBypassModeTimeSourceUpdate();
                    SaveEntryTime(entryTime);
                }
            }
        }

		private void DoBypassModeTimeSourceUpdate()
		{
		    if (IsBypassModeEnabled())
		    {
		        long currentGMT =  DateTimeWrapper.Now.TimeInMillisSinceJan1970;
                long currentET = GetElapsedTime();
                SetTimeSource(gmt: currentGMT, et: currentET, source: DomainModel.Time.TimeSource.Bypass, key: "bypass_time");
                SetNowTime(GetNow());
		    }
		}

		private long CalcPhoneDelta(long gmt, long et)
		{
			long currentET = GetElapsedTime();
			long fromGMT = CalculateCurrentTime(currentET);
			return gmt + (currentET - et) - fromGMT;
		}

		public NowTime GetNow()
		{
			lock (TimeKeeperLock)
			{
                long currentGMT = GetCurrentGMT();
                long currentET = GetElapsedTime();
				// Bypass mode always reports a valid time with zero delta.
				if (mBypassMode)
				{
				    return new NowTime(true, currentGMT, currentET, 0);
				}

				if (GetTimeSourceGMT() != null && GetTimeSourceET() != null)
				{
					// With a complete snapshot, currentGMT is derived from that same snapshot, so
					// the delta is zero apart from elapsed time advancing between the two reads.
					return new NowTime(true, currentGMT, currentET, CalcPhoneDelta(currentGMT, currentET));
				}

				return new NowTime(false, currentGMT, currentET, 0);
			}
		}

        protected internal virtual long GetCurrentGMT()
        {
            // Without a complete snapshot, the phone clock is used as-is.
            if (HaveTimeSnapshot())
            {
                return CalculateCurrentTime();
            }
            return DateTimeWrapper.Now.TimeInMillisSinceJan1970;
        }

        public void EnableBypassMode(bool enable)
		{
			lock (TimeKeeperLock)
			{
				mBypassMode = enable;
				// Enabling re-anchors the snapshot to the phone clock under the key "bypass_time";
				// disabling leaves the last snapshot in place.
				DoBypassModeTimeSourceUpdate();
				SetNowTime(GetNow());
				Logger.Log(Tag, "Bypass mode enabled? " + mBypassMode);
			}
		}

        public bool IsBypassModeEnabled()
        {
            lock (TimeKeeperLock)
            {
                return mBypassMode;
            }
        }

		protected internal virtual long? GetTimeSourceGMT()
		{
            if (TimeSource != null)
            {
                return TimeSource.GmtTime;
            }
		    return null;
		}

		protected internal virtual long? GetTimeSourceET()
		{
            if (TimeSource != null)
            {
                return TimeSource.TimeReference;
            }
		    return null;
		}

		protected internal virtual string GetTimeSourceKey()
		{
            // Null when no snapshot is loaded, which makes FindTimeSourceTree search for a null
            // key.
            if (TimeSource != null && TimeSource.Key != null)
            {
                return TimeSource.Key;
            }
			return null;
		}

		protected internal virtual void SetTimeSource(TimeSourceUpdate newTimeSource)
		{
            // The setter raises TimeSourceChanged before the values are written to settings.
            TimeSource = newTimeSource;
		    PersistTimeKeeperSettings(TimeSource);
		}

		protected internal virtual void SetTimeSource(long gmt, long et, TimeSource source, string key)
		{
			TimeSource = new TimeSourceUpdate(gmt, et, source, key);
            TimeKeeperHelper.Log("saving TK settings: " + TimeSource);
			PersistTimeKeeperSettings(TimeSource);
		}

		protected internal virtual bool IsValidEntryTime(EntryTime entryTime)
		{
			return entryTime != null && entryTime.GetEntryUUID() != null;
		}

		public void PhoneTimeChanged()
		{
			// Outside bypass mode, phone clock changes are ignored because the snapshot is
			// anchored to elapsed time.
			if (IsBypassModeEnabled())
			{
				DoBypassModeTimeSourceUpdate();
			}
		}
	}

	public class TimeKeeperHelper
	{
		public static void SetTestLogVisibility(bool shouldShowLogs)
		{
			// Static flag shared by every TimeKeeper instance, gating the path logs written
			// through Log.
			_testLogsVisible = shouldShowLogs;
		}

		public static void Log(string message)
		{
			if (_testLogsVisible)
			{
				Logger.Log<TimeKeeperHelper>(message);
			}
		}

		/// <summary>
		/// Logging is on until SetTestLogVisibility turns it off.
		/// </summary>
		private static bool _testLogsVisible = true;
	}
}
