/*
 * Holds one weight value and an id derived from the entry uuid, so "e1" becomes "e1_WEIGHT".
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class Weight
    {
        private readonly decimal weight;
        /// <summary>
        /// Stays null until SetUuid runs.
        /// </summary>
        private string uuid;

        public Weight(decimal weight)
        {
            this.weight = weight;
        }

        public virtual decimal GetWeight()
        {
            return weight;
        }

        public virtual string GetUuid()
        {
            return uuid;
        }

        public virtual void SetUuid(string uuid)
        {
            this.uuid = UUIDGenerator.GenerateWeightUUID(uuid);
        }
    }
}
