/*
 * Keeps registered meters, found by MAC address, by a log book entry, or as the most recent one.
 * It also records email opt-in choices.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IRegisteredMeterRepository : IRepository
    {
        int SaveRegisteredMeter(RegisteredMeter day);

        IEnumerable<RegisteredMeter> GetAllRegisteredMeters();

        RegisteredMeter GetRegisteredMeter(MacAddress macAddress);

        RegisteredMeter GetRegisteredMeter(LogBookEntry entry);

        RegisteredMeter GetMostRecentRegisteredMeter();

        void UpdateEmailOptIn(string email, bool optIn);
    }
}
