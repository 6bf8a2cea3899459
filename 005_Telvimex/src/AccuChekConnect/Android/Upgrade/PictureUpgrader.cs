/*
 * Reads every row of the pictures table, builds a Picture from each row's gallery id and URI, and
 * groups the pictures by the log book id decoded from the entry id column. ToArray forces the
 * whole cursor to be read inside Upgrade, so the returned stores no longer depend on the database.
 * For rows with log book ids 5, 7, 5 the result is two stores: 5 holding two pictures in row
 * order, then 7 holding one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Presentation;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Android.Database;
using Android.Database.Sqlite;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class PictureUpgrader
    {
        public const string Table = "pictures";
        private const string EntryId = "entryid";
        private const string PictureUri = "pictureuri";
        private const string GalleryId = "galleryid";

        public static IEnumerable<ItemStore> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);
            return GetPictures(deserializer, cursor)
                .GroupBy(p => p.Item2)
                .Select(group => new ItemStore
                {
                    Pictures = group.Select(p => p.Item1).ToArray(),
                    LogBookId = group.Key,
                })
                .ToArray();
        }

        public class ItemStore
        {
            public IEnumerable<Picture> Pictures { get; set; }
            public int LogBookId { get; set; }
        }

        /// <summary>
        /// Pairs each picture with its log book id; an empty table yields nothing, so Upgrade then
        /// returns an empty array.
        /// </summary>
        private static IEnumerable<Tuple<Picture, int>> GetPictures(
            Deserializer deserializer,
            ICursor cursor)
        {
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var entryId = CursorUtil.GetString(cursor, EntryId);
                var pictureUri = CursorUtil.GetString(cursor, PictureUri);
                var galleryId = CursorUtil.GetString(cursor, GalleryId);

                // The entry id column holds a serialized integer, which is decoded here and
                // converted to a .NET int for grouping.
                var logBookId = deserializer.DeserializeInt(entryId);
                yield return Tuple.Create(
                    Picture.OfType(JavaUtil.ConvertPictureType(galleryId), Picture.UriRefreshType.None, pictureUri),
                    JavaUtil.Convert(logBookId));
            }
            while (cursor.MoveToNext());
        }
    }
}
