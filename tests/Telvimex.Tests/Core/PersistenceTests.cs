/*
 * Writes logbook entries and recommendation settings to a throwaway database file, then reads them
 * back through the repositories. It also checks that the file integrity check fails once the file
 * holds plain text. Each factory is disposed inside its using block. Tests that read back open a
 * second factory on the same path, so the data must have been stored in the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Legacy.Converters;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Xunit;

namespace Telvimex.Tests.Core
{
    public class PersistenceTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives every test instance its own file. Dispose deletes it after the
        /// test.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "logbook-" + Guid.NewGuid() + ".db3");
        /// <summary>
        /// Entries are shown in mmol/L and grams. Storage is checked through unit-independent
        /// Value* accessors.
        /// </summary>
        private readonly TestDisplayUnits _units = new TestDisplayUnits { BgUnit = BloodGlucoseUnit.Mmoll, CarbUnit = CarbUnit.Grams };

        [Fact]
        public void EntryWithGlucoseCarbsAndInsulinIsReadBackFromTheFile()
        {
            // Insulin id 1000 is asserted again after the read, to show the type is stored by id
            // and looked up again.
            var insulin = new Insulins().ForId(1000);
            int id;
            using (var factory = new CachingConnectionFactory(new DatabaseConnectionFactory(new DatabaseConfig(_path, null))))
            {
                // Tables must exist before any repository reads or writes.
                new DatabaseInitialize(factory).CreateTables();
                var entry = new LogBookEntry(_units)
                {
                    BgValue = { DomainValue = new Bg(7.0m, BloodGlucoseUnit.Mmoll) },
                    Meal = Meal.WithCarbAmount(new Carb(45m, CarbUnit.Grams)),
                    Insulin = new InsulinDose(insulin, 4.5m, null)
                };
                // Save returns the new row id and also writes it into the entry.
                id = CreateRepository(factory).Save(entry);
                Assert.Equal(id, entry.Id);
            }

            // A fresh factory opens the file anew, so the entry comes from disk, not from memory.
            using (var factory = new CachingConnectionFactory(new DatabaseConnectionFactory(new DatabaseConfig(_path, null))))
            {
                var read = CreateRepository(factory).GetEntry(id);
                // 7.0 mmol/L reads back as 126 mg/dL (7.0 × 18.02 = 126.14, rounded).
                Assert.Equal(7.0m, read.BgValue.DomainValue.ValueInMmoll());
                Assert.Equal(126m, read.BgValue.DomainValue.ValueInMgdl());
                Assert.True(read.Meal.IsCarb);
                Assert.Equal(45m, read.Meal.CarbAmount.ValueInGram());
                Assert.Equal(4.5m, read.Insulin.Dose);
                Assert.Equal(1000, read.Insulin.Type.Id);
                // Confirms the single save produced exactly one row.
                Assert.Single(CreateRepository(factory).GetAllEntries());
            }
        }

        [Fact]
        public void BolusSettingsOfARecommendationComeBackWhole()
        {
            var settings = new BolusSettings
            {
                TargetRange = new TargetRange(new Bg(140m, BloodGlucoseUnit.Mgdl), new Bg(90m, BloodGlucoseUnit.Mgdl)),
                CarbRatio = new CarbRatio(new Carb(12m, CarbUnit.Grams), 1),
                InsulinSensitivity = new InsulinSensitivity(new Bg(40m, BloodGlucoseUnit.Mgdl), 1),
                ActingTime = TimeSpan.FromHours(4),
                OffsetTime = TimeSpan.FromMinutes(45),
                BolusIncrement = 0.5,
                BolusInsulinId = 1000,
                CompletedBasicSetup = true,
                FixedMealInsulinDoses = new Dictionary<FixedMeal, double?> { { FixedMeal.Breakfast, 3.5 }, { FixedMeal.Lunch, null }, { FixedMeal.Dinner, 6 }, { FixedMeal.Snack, 1 } }
            };
            using (var factory = new CachingConnectionFactory(new DatabaseConnectionFactory(new DatabaseConfig(_path, null))))
            {
                new DatabaseInitialize(factory).CreateTables();
                // Settings go through a converter backed by the legacy bolus settings converter on
                // their way in and out of the table.
                var repository = new RecommendationSettingsRepository(factory, new RecommendationSettingsModelConverter(new LegacyBolusSettingsConverter()));
                repository.Save(new RecommendationSettings(DateTimeWrapper.Now, "entry-1", "BolusAdvice", settings, null, null, null));

                var read = repository.Get("entry-1").BolusSettings;
                // Equality covers the whole settings object, including the fixed-meal dose map.
                Assert.Equal(settings, read);
                Assert.Equal(3.5, read.GetInsulinDose(FixedMeal.Breakfast));
            }
        }

        [Fact]
        public void IntegrityCheckFailsOnceTheFileIsNoDatabase()
        {
            var config = new DatabaseConfig(_path, null);
            using (var factory = new CachingConnectionFactory(new DatabaseConnectionFactory(config)))
            {
                new DatabaseInitialize(factory).CreateTables();
            }
            // The check passes on a file that only holds the created tables.
            Assert.True(config.IntegrityCheck());

            // Replacing the content with text makes the file header unreadable as a database, so
            // the check must report failure.
            File.WriteAllText(_path, "this is not a database file, only text long enough to be read as a header");
            Assert.False(config.IntegrityCheck());
        }

        /// <summary>
        /// Builds the logbook repository with all of its sub-repositories sharing one connection
        /// factory, the same way for writing and reading.
        /// </summary>
        private LogBookEntryRepository CreateRepository(IDatabaseConnectionFactory factory)
        {
            return new LogBookEntryRepository(factory,
                new LogBookEntryModelConverter(new Insulins(), _units),
                new PictureEntryRepository(factory, new PictureEntryModelConverter()),
                new MeterReadingRepository(factory, new MeterReadingModelConverter()),
                new RecommendationActionRepository(factory, new RecommendationActionModelConverter()),
                new EntryFieldRepository(factory, new EntryFieldModelConverter()),
                new EntryTimeRepository(factory, new EntryTimeModelConverter()),
                new HealthStateRepository(factory, new HealthStateModelConverter()));
        }

        public void Dispose()
        {
            // Runs after every test, since xUnit disposes each test class instance.
            File.Delete(_path);
        }
    }
}
