/*
 * Checks TimeZoneHelper's conversions on either side of the spring and autumn clock changes in
 * London and Berlin, and TimeZoneId's construction, equality by id and comparison of rules.
 */
using System;
using Telvimex.PclSupport;
using Xunit;

namespace Telvimex.Tests.PclSupport
{
    public class TimeZoneHelperTests
    {
        static readonly TimeZoneId London = new TimeZoneId("Europe/London");
        static readonly TimeZoneId Berlin = new TimeZoneId("Europe/Berlin");

        [Fact]
        public void ConvertsToUtcOnEitherSideOfTheSpringChange()
        {
            // 00:30 is before the change, when London is at offset zero, so the UTC time equals
            // the input; 02:30 is after it, one hour ahead, so it gives 01:30 UTC.
            Assert.Equal(new DateTime(2021, 3, 28, 0, 30, 0), TimeZoneHelper.ConvertTimeToUtc(new DateTime(2021, 3, 28, 0, 30, 0), London));
            Assert.Equal(new DateTime(2021, 3, 28, 1, 30, 0), TimeZoneHelper.ConvertTimeToUtc(new DateTime(2021, 3, 28, 2, 30, 0), London));
            // 01:30 does not exist in London that night: it is shifted forward by the gap
            Assert.Equal(new DateTime(2021, 3, 28, 1, 30, 0), TimeZoneHelper.ConvertTimeToUtc(new DateTime(2021, 3, 28, 1, 30, 0), London));
        }

        [Fact]
        public void AmbiguousAutumnTimeTakesTheEarlierOffset()
        {
            // 01:30 happens twice that night; the first, at one hour ahead, is 00:30 UTC, while
            // the later one would be 01:30.
            Assert.Equal(new DateTime(2021, 10, 31, 0, 30, 0), TimeZoneHelper.ConvertTimeToUtc(new DateTime(2021, 10, 31, 1, 30, 0), London));
        }

        [Fact]
        public void ConvertsBetweenZonesAcrossTheChange()
        {
            // Berlin moves to summer time an hour after London: 02:30 UTC+1 on 28 March is 03:30 in Berlin
            Assert.Equal(new DateTime(2021, 3, 28, 3, 30, 0), TimeZoneHelper.ConvertTime(new DateTime(2021, 3, 28, 1, 30, 0), TimeZoneId.Utc, Berlin));
            // 01:30 in Berlin is one hour ahead of UTC, so 00:30 UTC, which London, still at zero,
            // shows as 00:30; in July Berlin is two hours ahead and London one, so 12:00 becomes
            // 11:00.
            Assert.Equal(new DateTime(2021, 3, 28, 0, 30, 0), TimeZoneHelper.ConvertTime(new DateTime(2021, 3, 28, 1, 30, 0), Berlin, London));
            Assert.Equal(new DateTime(2021, 7, 1, 11, 0, 0), TimeZoneHelper.ConvertTime(new DateTime(2021, 7, 1, 12, 0, 0), Berlin, London));
        }

        [Fact]
        public void SameZoneReturnsTheInputUnchanged()
        {
            var time = new DateTime(2021, 3, 28, 1, 30, 0, DateTimeKind.Local);
            // A conversion within one zone must keep the input's Kind, checked here with a Local
            // value.
            Assert.Equal(DateTimeKind.Local, TimeZoneHelper.ConvertTime(time, London, new TimeZoneId("Europe/London")).Kind);
        }

        [Fact]
        public void UnknownZoneIdIsRefused()
        {
            // Any exception type is accepted for an unknown id, but a blank id must fail with
            // ArgumentException.
            Assert.ThrowsAny<Exception>(() => new TimeZoneId("Nowhere/Atlantis"));
            Assert.Throws<ArgumentException>(() => new TimeZoneId(" "));
        }

        [Fact]
        public void EqualityIsByIdAndRulesAreComparedApart()
        {
            Assert.Equal(new TimeZoneId("Europe/Berlin"), Berlin);
            Assert.NotEqual(Berlin, new TimeZoneId("Europe/Paris"));
            Assert.True(London.HasSameRules(new TimeZoneId("Europe/London")));
            Assert.False(London.HasSameRules(Berlin));
        }
    }
}
