using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using System;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
	/// <summary>
	/// A converter that converts domain models to persistence models and vice-versa.
	/// </summary>
	public class BgEventReminderModelConverter
	{
		/// <summary>
		/// Converts the provided persistence blood glucose event reminder model to a domain model.
		/// </summary>
		/// <param name="dbItem">The persistence blood glucose event reminder model to convert to domain model.</param>
		/// <returns>The domain bg event reminder model.</returns>
		public BgEventReminder ConvertToDomainModel(Model.BgEventReminderDbItem dbItem)
		{
			BgEventReminder reminder = new BgEventReminder();

			// Enum.Parse matches the stored text to a BgEvent name, so renaming or removing a
			// BgEvent member makes older rows throw here. The same applies to PostType below.
			reminder.SetPreType((BgEvent)Enum.Parse(typeof(BgEvent), dbItem.PreType));
			reminder.SetPostType((BgEvent)Enum.Parse(typeof(BgEvent), dbItem.PostType));
			reminder.SetConfiguredTime(new DateTimeWrapper(dbItem.ConfiguredTime));
			// A null PostTime column maps to a null domain value rather than the epoch. ExpirePost
			// follows the same rule.
			reminder.SetPostTime(dbItem.PostTime.HasValue ? new DateTimeWrapper(dbItem.PostTime.Value) : null);
			reminder.SetLastPreTime(new DateTimeWrapper(dbItem.LastPreTime));
			reminder.SetExpirePost(dbItem.ExpirePost.HasValue ? new DateTimeWrapper(dbItem.ExpirePost.Value) : null);
			// Duration is stored as minutes. For example, 90 gives a span of 1 hour 30 minutes,
			// which the save side turns back into 90 through TotalMinutes.
			reminder.SetDuration(TimeSpan.FromMinutes(dbItem.Duration));
			reminder.SetEnablePost(dbItem.EnablePost);
			reminder.SetEnablePre(dbItem.EnablePre);
			reminder.SetPreSubType(dbItem.PreSubType);
			reminder.SetPostSubType(dbItem.PostSubType);
			reminder.SetShouldUsePostIndex(dbItem.UsePostIndex);

			return reminder;
		}

		/// <summary>
		/// Converts the provided domain bg event reminder model to a persistence blood glucose event reminder model.
		/// </summary>
		/// <param name="reminder">The domain bg event reminder to convert to persistence model.</param>
		/// <returns>The persistence blood glucose event reminder model.</returns>
		public Model.BgEventReminderDbItem ConvertToPersistenceModel(BgEventReminder reminder)
		{
			// Times are saved as milliseconds since 1970, and enums are saved by name rather than
			// by number. Keep this format in step with ConvertToDomainModel so a save followed by
			// a load gives back the same reminder.
			Model.BgEventReminderDbItem dbItem = new Model.BgEventReminderDbItem()
			{
				PreType = reminder.GetPreType().ToString(),
				PostType = reminder.GetPostType().ToString(),
				ConfiguredTime = reminder.GetConfiguredTime().TimeInMillisSinceJan1970,
				PostTime = reminder.GetPostTime() == null ? (long?)null : reminder.GetPostTime().TimeInMillisSinceJan1970,
				LastPreTime = reminder.GetLastPreTime().TimeInMillisSinceJan1970,
				ExpirePost = reminder.GetExpirePost() == null ? (long?)null : reminder.GetExpirePost().TimeInMillisSinceJan1970,
				Duration = reminder.GetDuration().TotalMinutes,
				EnablePost = reminder.GetEnablePost(),
				EnablePre = reminder.GetEnablePre(),
				PreSubType = reminder.GetPreSubType(),
				PostSubType = reminder.GetPostSubType(),
				UsePostIndex = reminder.ShouldUsePostIndex()
			};

			return dbItem;
		}
	}
}
