/*
 * Reads every row of the older app's credentials table and turns each into an AssociationInfo.
 * Each text column is decrypted through the deserializer, then checked. Every field must be
 * present, and both links must parse as absolute URIs. Upgrade runs the query at once but hands
 * back an iterator, so rows are read and decrypted only as the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    /// <summary>
    /// Reads the older app's web account association (its credentials table) into AssociationInfo
    /// objects. The text columns are stored encrypted, like the structured test responses.
    /// </summary>
    public static class CredentialsUpgrader
    {
        public const string Table = "credentials";

        private const string AssociationId = "association_id";
        private const string AssociationUsername = "association_username";
        private const string Secret = "secret";
        private const string GetAssociationLink = "get_association_link";
        private const string DeleteAssociationLink = "delete_association_link";
        private const string WebAccountUsername = "web_account_username";
        private const string AssociationFriendlyName = "association_friendly_name";
        private const string PatientGuid = "patient_guid";

        /// <summary>
        /// Rows are read lazily; a row missing any field fails the upgrade, since the new store
        /// cannot hold a partial association.
        /// </summary>
        public static IEnumerable<AssociationInfo> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            // The null arguments select every column and every row, with no ordering, so rows come
            // back in the cursor's own order.
            ICursor cursor = database.Query(Table, null, null, null, null, null, null);

            // No row is touched here: the iterator's body, starting with MoveToFirst, runs on the
            // caller's first MoveNext.
            return GetCredentials(deserializer, cursor);
        }

        private static IEnumerable<AssociationInfo> GetCredentials(Deserializer deserializer, ICursor cursor)
        {
            // An empty table gives an empty sequence rather than an error.
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                string associationId = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, AssociationId));
                string associationUsername = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, AssociationUsername));
                string secret = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, Secret));
                string getLink = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, GetAssociationLink));
                string deleteLink = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, DeleteAssociationLink));
                string webAccountUsername = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, WebAccountUsername));
                string friendlyName = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, AssociationFriendlyName));
                string patientGuid = deserializer.DeserializeEncryptedString(CursorUtil.GetString(cursor, PatientGuid));

                Uri getUri;
                Uri deleteUri;
                // The association id, username and secret only need to be non-empty, while the
                // other three text fields must also contain non-whitespace. Each link must be an
                // absolute URI, so a relative "/links/get" fails. Because of short-circuiting,
                // both URIs are assigned whenever the check passes.
                if (string.IsNullOrEmpty(associationId) || string.IsNullOrEmpty(associationUsername) || string.IsNullOrEmpty(secret)
                    || string.IsNullOrWhiteSpace(webAccountUsername) || string.IsNullOrWhiteSpace(friendlyName) || string.IsNullOrWhiteSpace(patientGuid)
                    || !Uri.TryCreate(getLink, UriKind.Absolute, out getUri) || !Uri.TryCreate(deleteLink, UriKind.Absolute, out deleteUri))
                {
                    // Throwing ends the enumeration at this row; rows already yielded remain with
                    // the caller.
                    throw new InfoForAnalyticException("credentialsUpgradeFailure", "Credentials missing required field.");
                }

                // Yields one association per row, in cursor order; the do/while stops after the
                // last row.
                yield return new AssociationInfo(
                    new ServerAssociationCredentials(associationId, associationUsername, secret, getUri, deleteUri),
                    webAccountUsername,
                    friendlyName,
                    patientGuid);
            } while (cursor.MoveToNext());
        }
    }
}
