/*
 * Runs the migration of the previous app's data end to end on a phone host. OldAppFolder writes an
 * encrypted logbook.db and old preferences into a new data folder, StartOn launches the app on
 * that folder, and AcceptLicence taps through the licence and notice screens and waits for the
 * upgrader screen to leave. The assertions then read the migrated values back through repositories
 * resolved from the running app's container, so each check covers decryption, unit handling and
 * mapping together. A restart checks that the logbook is not copied a second time, and a damaged
 * note checks that a failed decryption is recorded and leaves the new store empty. The third test
 * calls the reminders' upgrader directly, because the retirement home screen deletes migrated
 * reminders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Autofac;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Android.Upgrade;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.Tests.Start;
using Xunit;
using static Telvimex.Tests.Upgrade.UpgradeComponentTests;

namespace Telvimex.Tests.Upgrade
{
    /// <summary>
    /// The upgrade of the previous app's data, run as the app runs it: from the licence screen (opened behind the
    /// splash), after accept and the single-patient notice, the upgrader screen migrates the old logbook.db and the old
    /// preferences, then goes home, where the retired app shows its notice and dumps its reminders and meters.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class UpgradeStartTests
    {
        /// <summary>
        /// A timestamp in milliseconds since the Unix epoch. The rows below sit at offsets from it
        /// of 600000 ms (ten minutes), 1200000 (twenty minutes) and 1800000 (thirty minutes), and
        /// the meter sits at minus 86400000 (one day).
        /// </summary>
        private const long Morning = 1765600000000L;

        /// <summary>The tables the upgraders read; the ones this data leaves empty need no more than their key.</summary>
        private static readonly string[] OldTables =
        {
            "entries (_id INTEGER PRIMARY KEY, uuid TEXT, bG TEXT, bgevent TEXT, carbs TEXT, timestamp INTEGER, insulindose TEXT, insulinid TEXT, insulinslot TEXT, verified TEXT)",
            "entryfields (_id INTEGER PRIMARY KEY, entryid INTEGER, value TEXT, timestamp INTEGER, type TEXT)",
            "timeblocks (_id INTEGER PRIMARY KEY, time TEXT, targetrange_lower TEXT, targetrange_upper TEXT, carbratio_units TEXT, carbratio_value TEXT, insulinsensitivity_units TEXT, insulinsensitivity_value TEXT)",
            "registeredmeters (_id INTEGER PRIMARY KEY, registerDate INTEGER, macAddress TEXT, manufacturer TEXT, modelNumber TEXT, serialNumber TEXT)",
            "reminderslogentries (_id INTEGER PRIMARY KEY, reminderId INTEGER, expectedTime INTEGER, status INTEGER)",
            "health_states_exercises (_id INTEGER PRIMARY KEY)", "pictures (_id INTEGER PRIMARY KEY)", "meterreadings (_id INTEGER PRIMARY KEY)",
            "entrytimes (_id INTEGER PRIMARY KEY)", "structuredtests (_id INTEGER PRIMARY KEY)", "days (_id INTEGER PRIMARY KEY)",
            "web_record (_id INTEGER PRIMARY KEY)", "web_record_send_log (_id INTEGER PRIMARY KEY)", "credentials (_id INTEGER PRIMARY KEY)",
            "bolussettings (_id INTEGER PRIMARY KEY)", "bolusadvancedsettings (_id INTEGER PRIMARY KEY)",
            "recommendation_action (_id INTEGER PRIMARY KEY)", "recommendation_settings (_id INTEGER PRIMARY KEY)",
        };

        /// <summary>
        /// A data folder as the previous app left it: its logbook.db (version 10) with a glucose reading, carbs, an
        /// insulin dose and a note (its text garbled when damaged), a time block, a registered meter, a reminder log
        /// row; its preferences with the encrypter's seed, a weekly reminder and a few settings.
        /// </summary>
        private static string OldAppFolder(bool damaged)
        {
            var folder = PhoneHostCollection.FreshFolder();
            // The host's data directory is pointed at the new folder before any preferences or
            // database are written.
            HostEnvironment.DataDirectory = folder;
            var context = Application.Context;
            // Each secret value is encrypted with the seed saved here under encrypter_base_seed.
            // The weekly reminder has id 4, which is the reminderId of the log row inserted below.
            // bg_target_low is a plain float 80, and the first test reads it back as 80 mg/dL
            // unchanged. Commit writes synchronously.
            context.GetSharedPreferences("Amazon_Settings", FileCreationMode.MultiProcess).Edit()
                .PutString("encrypter_base_seed", Seed)
                .PutString("Reminders", "<reminders><weeklyReminder id='4' name='Morning check' type='bG' configuredTime='" + Morning
                    + "' chosenDays='false,true,true,true,true,true,false' isEnabled='true'/></reminders>")
                .PutString("first_name", Encrypt(Seed, "Ann"))
                .PutFloat("bg_target_low", 80f)
                .PutInt("breakfast_time_hours", 7).PutInt("breakfast_time_mins", 15)
                .Commit();
            // The note is encrypted once so that the damaged variant can be cut from the same
            // ciphertext.
            var note = Encrypt(Seed, "Walked to work");
            // CreateIfNecessary creates logbook.db under the context's database path in the new
            // folder.
            var db = SQLiteDatabase.OpenDatabase(context.GetDatabasePath("logbook.db").Path, null, DatabaseOpenFlags.CreateIfNecessary);
            foreach (var table in OldTables)
            {
                // Each OldTables item is a table name followed by its column list, so prefixing
                // CREATE TABLE gives the whole statement.
                db.ExecSQL("CREATE TABLE " + table);
            }
            // Entry 1 holds a reading of 142 with event BREAKFAST_PRE. The first test expects it
            // back as 142 mg/dL and BgEvent.BreakfastBefore.
            db.ExecSQL("INSERT INTO entries (_id, uuid, bG, bgevent, timestamp, verified) VALUES (1, 'e-1', ?, ?, ?, 'true')",
                new object[] { Encrypt(Seed, "142"), Encrypt(Seed, "BREAKFAST_PRE"), Morning });
            // Entry 2 carries only carbs, 45 of them, ten minutes after Morning.
            db.ExecSQL("INSERT INTO entries (_id, uuid, carbs, timestamp) VALUES (2, 'e-2', ?, ?)", new object[] { Encrypt(Seed, "45"), Morning + 600000 });
            // Entry 3 is an insulin dose of 4.5 with insulinid '1' and insulinslot '2'. The first
            // test expects that slot as InsulinSlotType.Bolus.
            db.ExecSQL("INSERT INTO entries (_id, uuid, insulindose, insulinid, insulinslot, timestamp) VALUES (3, 'e-3', ?, '1', '2', ?)",
                new object[] { Encrypt(Seed, "4.5"), Morning + 1200000 });
            // Entry 4 has no value columns of its own; its only content is the note row in
            // entryfields.
            db.ExecSQL("INSERT INTO entries (_id, uuid, timestamp) VALUES (4, 'e-4', ?)", new object[] { Morning + 1800000 });
            // When damaged, the last eight characters of the ciphertext are replaced by
            // 'garbled='. This keeps the length but changes the content, and the second test
            // expects this single altered field to fail the whole upgrade.
            db.ExecSQL("INSERT INTO entryfields (entryid, value, timestamp, type) VALUES (4, ?, ?, ?)",
                new object[] { damaged ? note.Substring(0, note.Length - 8) + "garbled=" : note, Morning + 1800000, Encrypt(Seed, "NOTE") });
            // In column order the values are: time 0, target range 4.5 to 7.5, carb ratio units 1
            // and value 10, sensitivity units 1 and value 2.5. The first test reads these back as
            // 81, 135 and 45 mg/dL, which is each value times 18.
            db.ExecSQL("INSERT INTO timeblocks VALUES (1, ?, ?, ?, ?, ?, ?, ?)", new object[]
                { Encrypt(Seed, "0"), Encrypt(Seed, "4.5"), Encrypt(Seed, "7.5"), Encrypt(Seed, "1"), Encrypt(Seed, "10"), Encrypt(Seed, "1"), Encrypt(Seed, "2.5") });
            // The meter was registered one day before Morning. Because the retirement home screen
            // later deletes meters, the first test expects none.
            db.ExecSQL("INSERT INTO registeredmeters VALUES (1, ?, '00:60:19:00:00:01', 'Telvimex', '483', '92400001')", new object[] { Morning - 86400000 });
            // A log row for reminder 4 at Morning, with status 1.
            db.ExecSQL("INSERT INTO reminderslogentries VALUES (1, 4, ?, 1)", new object[] { Morning });
            // Marks the file with schema version 10 before closing it.
            db.Version = 10;
            db.Close();
            return folder;
        }

        /// <summary>Opens the licence screen, accepts it and the notice, and lets the upgrader screen finish.</summary>
        private static string AcceptLicence(StandIn.Launcher.PhoneHost host)
        {
            host.Open("EulaActivity");
            host.Tap("accept_eula_button");
            // The 'OK' tap dismisses the notice that follows accept, after which the upgrader
            // screen runs.
            host.Tap("OK");
            // The upgrade runs away from the UI thread (it pauses two seconds as it resets the new store first).
            for (var i = 0; i < 60 && host.Screen().StartsWith("UpgraderActivity", StringComparison.Ordinal); i++)
            {
                // Polls once a second for at most 60 seconds. If the upgrader screen is still
                // showing after that, the loop ends anyway and the caller's screen assertion
                // fails.
                host.Wait(TimeSpan.FromSeconds(1));
            }
            // Returns the name of the screen that follows, which the tests match by prefix.
            return host.Screen();
        }

        /// <summary>
        /// Resolves from AppContainer.Instance, the container of the app the host is running, so
        /// the tests read through the same repositories the upgrade wrote through.
        /// </summary>
        private static T Resolve<T>()
        {
            return AppContainer.Instance.Resolve<T>();
        }

        [Fact]
        public void UpgradeMigratesTheOldLogbookAndSettingsOnceThenGoesHome()
        {
            // Starts the app on an undamaged old folder.
            var host = PhoneHostCollection.StartOn(OldAppFolder(false));

            Assert.StartsWith("RetirementActivity", AcceptLicence(host));
            // Ordered by Id so that the list lines up with entries 1 to 4 as inserted.
            var entries = Resolve<ILogBookEntryRepository>().GetAllEntries().OrderBy(e => e.Id).ToList();
            Assert.Equal(new[] { "e-1", "e-2", "e-3", "e-4" }, entries.Select(e => e.Uuid));
            // Each timestamp must arrive unchanged in milliseconds, offsets included.
            Assert.Equal(new[] { Morning, Morning + 600000, Morning + 1200000, Morning + 1800000 }, entries.Select(e => e.Timestamp.TimeInMillisSinceJan1970));
            Assert.Equal(142m, entries[0].BgValue.DomainValue.RawValueInMgdl());
            Assert.Equal(BgEvent.BreakfastBefore, entries[0].BgEventValue);
            Assert.Equal(45m, entries[1].Meal.CarbAmount.ValueInGram());
            Assert.Equal(4.5m, entries[2].Insulin.Dose);
            Assert.Equal(InsulinSlotType.Bolus, entries[2].Insulin.SlotId);
            // Assert.Same requires the shared InsulinDose.Empty instance for an entry without
            // insulin columns, not a new empty dose.
            Assert.Same(InsulinDose.Empty, entries[3].Insulin);
            Assert.Equal("Walked to work", Resolve<IEntryFieldRepository>().GetNotesByLogBookEntryId(4).Single().Text);
            var block = Resolve<ITimeBlockRepository>().GetTimeBlocks().Single();
            // The block was stored as 4.5, 7.5 and 2.5: 4.5 × 18 = 81, 7.5 × 18 = 135 and 2.5 × 18
            // = 45.
            Assert.Equal(81m, block.TargetRange.Lower.RawValueInMgdl());
            Assert.Equal(135m, block.TargetRange.Upper.RawValueInMgdl());
            Assert.Equal(45m, block.InsulinSensitivityBg.RawValueInMgdl());
            var settings = Resolve<IUserSettings>();
            Assert.Equal("Ann", settings.FirstName);
            Assert.Equal(80m, settings.BgTargetLow.RawValueInMgdl());
            Assert.Equal(new Time(7, 15), settings.BreakfastTime);
            // The upgrade's outcome is recorded under BlueNileToCongoUpgradeKey in the new
            // settings storage.
            Assert.Equal("UpgradeFinishedSuccessfully", Resolve<IUserSettingsStorage>().GetString("BlueNileToCongoUpgradeKey", null));
            // The retired app's home dumps reminders and meters (RetirementManager.DumpPostRetirementData): the migrated ones too.
            Assert.Empty(Resolve<IReminderRepository>().GetReminders());
            Assert.Empty(Resolve<IRegisteredMeterRepository>().GetAllRegisteredMeters());

            // After a restart the licence is accepted again. Landing on the intro screen with
            // still four entries shows that the logbook is not copied a second time.
            host.Restart();
            Assert.StartsWith("AppIntroActivity", AcceptLicence(host));
            Assert.Equal(4, Resolve<ILogBookEntryRepository>().GetAllEntries().Count());
        }

        [Fact]
        public void ADamagedOldDatabaseRecordsTheFailureLeavesTheNewStoreEmptyAndTheAppGoesOn()
        {
            // The same old folder, but with the note's ciphertext damaged.
            var host = PhoneHostCollection.StartOn(OldAppFolder(true));

            Assert.StartsWith("RetirementActivity", AcceptLicence(host));
            // The failure value replaces the success value under the same key.
            Assert.Equal("UpgradeFinishedFailed", Resolve<IUserSettingsStorage>().GetString("BlueNileToCongoUpgradeKey", null));
            // Neither the logbook nor the time blocks keep any row from the partly read old data.
            Assert.Empty(Resolve<ILogBookEntryRepository>().GetAllEntries());
            Assert.Empty(Resolve<ITimeBlockRepository>().GetTimeBlocks());
            // The old preferences' first name is not carried over either.
            Assert.NotEqual("Ann", Resolve<IUserSettings>().FirstName);

            host.Restart();
            // Even after a failed upgrade, the next start goes on to the intro screen.
            Assert.StartsWith("AppIntroActivity", AcceptLicence(host));
        }

        [Fact]
        public void RemindersStoredWithoutAnIdAreAllMigrated()
        {
            // Home's retirement notice dumps migrated reminders, so the reminders' upgrader is called here as the
            // upgrade calls it, with the app's own repositories and scheduler.
            PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // Only the reminders preference and the reminderslogentries table (OldTables[4]) are
            // written, because these are what this upgrader is handed here.
            var context = Application.Context;
            var preferences = context.GetSharedPreferences("Amazon_Settings", FileCreationMode.MultiProcess);
            // Both reminders share id 0, and the assertion below expects both names, so the shared
            // id must not merge them.
            preferences.Edit().PutString("Reminders", "<reminders>"
                + "<weeklyReminder id='0' name='Morning check' type='bG' configuredTime='" + Morning + "' chosenDays='false,true,true,true,true,true,false' isEnabled='true'/>"
                + "<weeklyReminder id='0' name='Evening check' type='bG' configuredTime='" + (Morning + 43200000) + "' chosenDays='true,true,true,true,true,true,true' isEnabled='true'/>"
                + "</reminders>").Commit();
            var db = SQLiteDatabase.OpenDatabase(context.GetDatabasePath("logbook.db").Path, null, DatabaseOpenFlags.CreateIfNecessary);
            db.ExecSQL("CREATE TABLE " + OldTables[4]);

            // The Deserializer gets an encrypter built from the context, and the scheduler and
            // repositories come from the app's container. The last argument is an empty
            // dictionary.
            RemindersUpgrader.Upgrade(preferences, new Deserializer(Encrypter.GenerateEncrypter(context)), db, Resolve<IReminderScheduler>(),
                Resolve<IReminderRepository>(), Resolve<IStructuredTestReminderRepository>(), Resolve<IReminderHistoryRepository>(), new Dictionary<int, int>());
            // The database is closed once the upgrader has returned; the results are read from the
            // new repositories.
            db.Close();

            // Names are sorted so that the check does not depend on the order in which the
            // repository returns reminders.
            Assert.Equal(new[] { "Evening check", "Morning check" }, Resolve<IReminderRepository>().GetReminders().Select(r => r.GetName()).OrderBy(n => n));
        }
    }
}
