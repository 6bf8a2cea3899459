/*
 * Gets, saves and deletes a single BolusSettings value; no method takes an id or returns a
 * collection.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IBolusSettingsRepository : IRepository
    {
        BolusSettings GetBolusSettings();
        void SaveBolusSettings(BolusSettings bolusSettings);
        void DeleteBolusSettings();
    }
}
