using System;
using System.Collections.Generic;
using System.Linq;
using StandIn.Devices;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Xunit;

namespace Telvimex.Tests.Meter
{
    public class MeterCommsTests
    {
        const ushort UnusedField = 0xFFFF;
        readonly RequestFactory requests = new RequestFactory();

        static BleResponse Response(IList<BleResponse> responses, BleRequest.Type type)
        {
            return responses.Single(r => r.RequestType == type);
        }

        [Fact]
        public void PairedMeterGivesItsClockUnitsAndEveryRecordWithValuesTimesAndMeals()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:01");
                meter.AddReading(new SimulatedReading { Time = new DateTime(2026, 11, 30, 7, 15, 0), MgPerDl = 104, Meal = 1 });
                meter.AddReading(new SimulatedReading { Time = new DateTime(2026, 11, 30, 12, 40, 30), MgPerDl = 187, Meal = 2, TimeOffsetMinutes = 60 });
                meter.AddReading(new SimulatedReading { Time = new DateTime(2026, 12, 1, 22, 5, 0), MgPerDl = 600, AboveRange = true });

                var paired = link.Pair(meter);
                Assert.Equal(PairStatus.Paired, paired.Status);
                Assert.Equal(DeviceType.Combo, paired.DeviceType);

                var responses = link.Request(meter.Address, requests.GetBaseTime(), requests.GetUnitOfMeasure(),
                    requests.GetSerialNumber(), requests.GetAllRecords());

                Assert.All(responses, r => Assert.True(r.IsSuccess, r.RequestType.ToString()));
                var clock = (TimeOffsetSettings)Response(responses, BleRequest.Type.BaseTime).Data;
                Assert.InRange((clock.Date - meter.Clock).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
                Assert.Equal(Units.mgdL, ((GlucoseUnitSettings)Response(responses, BleRequest.Type.GlucoseUnitOfMeasure).Data).UnitValue);
                Assert.Equal(meter.SerialNumber, ((StringData)Response(responses, BleRequest.Type.SerialNumber).Data).Data);

                var records = ((MeasurementList<GlucoseMeasurement>)Response(responses, BleRequest.Type.AllRecords).Data).Measurements;
                Assert.Equal(new[] { 1, 2, 3 }, records.Select(m => m.GetSequenceNumber()));
                Assert.Equal(new[] { 104.0, 187.0 }, records.Take(2).Select(m => Math.Round(m.GetGlucoseConcentration() * 100000, 6)));
                Assert.All(records, m => Assert.Equal(GlucoseMeasurement.GlucoseUnits.KgPerL, m.GetUnits()));
                var second = records[1].GetBaseTime();
                Assert.Equal(new[] { 2026, 11, 30, 12, 40, 30 }, new[] { second.Year, second.Month, second.DayOfMonth, second.HourOfDay, second.Minute, second.Second });
                Assert.Equal(60, records[1].GetTimeOffset());
                Assert.Equal(GlucoseMeasurementContext.Meal.Preprandial, records[0].GetContext().GetMeal());
                Assert.Equal(GlucoseMeasurementContext.Meal.Postprandial, records[1].GetContext().GetMeal());
                Assert.Null(records[2].GetContext());
                Assert.NotEqual(0, records[2].GetSensorStatusAnnunciation() & GlucoseMeasurement.SensorStatusAnnunciation.SensorResultHigher);
            }
        }

        [Fact]
        public void MeterThatRefusesToBondIsReportedAsAFailedPairing()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:02");
                meter.AcceptsBonding = false;

                Assert.Equal(PairStatus.PairingFailed, link.Pair(meter).Status);
                Assert.False(meter.IsBonded);
            }
        }

        [Fact]
        public void TargetRangeSetOnTheMeterReadsBack()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:03");
                link.Pair(meter);

                var responses = link.Request(meter.Address,
                    requests.SetTargetRangeSettings(TargetRangeStatus.Active, new RPCTargetRange { LowRange = 80, HighRange = 150 },
                        new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }, new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }),
                    requests.GetTargetRangeSettings());

                Assert.True(Response(responses, BleRequest.Type.SetTargetRangeSettings).IsSuccess);
                var range = (TargetRangeResponseData)Response(responses, BleRequest.Type.GetTargetRangeSettings).Data;
                Assert.Equal(TargetRangeStatus.Active, range.TargetRangeStatus);
                Assert.Equal(new ushort[] { 80, 150 }, new[] { range.SingleTargetRange.TargetLow, range.SingleTargetRange.TargetHigh });
            }
        }

        [Fact]
        public void TargetRangeTheMeterRejectsFailsAndLeavesItsRange()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:04");
                link.Pair(meter);

                var responses = link.Request(meter.Address,
                    requests.SetTargetRangeSettings(TargetRangeStatus.Active, new RPCTargetRange { LowRange = 200, HighRange = 100 },
                        new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }, new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }));

                Assert.False(Response(responses, BleRequest.Type.SetTargetRangeSettings).IsSuccess);
                Assert.Equal(new ushort[] { 70, 160 }, new[] { meter.TargetLow, meter.TargetHigh });
            }
        }

        [Fact]
        public void TimeSyncSwitchedOnSetsTheMeterClockFromThePhone()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:05");
                meter.Clock = DateTime.Now.AddHours(-3);
                link.Pair(meter);

                var responses = link.Request(meter.Address, requests.EnableTimeSync(), requests.GetTimeSync());

                Assert.True(Response(responses, BleRequest.Type.EnableTimeSync).IsSuccess);
                Assert.True(((TimeSyncSetting)Response(responses, BleRequest.Type.GetTimeSync).Data).isEnabled());
                MeterLink.WaitFor(() => meter.LastTimeSync != null);
                Assert.InRange((meter.Clock - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
            }
        }
    }
}
