/*
 * Stores three independent slots, each a sequence of insulin types; the class only holds them and
 * applies no checks.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Active insulins selections
    /// </summary>
    public class InsulinSet
    {
        public IEnumerable<InsulinType> Slot1 { get; set; }
        public IEnumerable<InsulinType> Slot2 { get; set; }
        public IEnumerable<InsulinType> Slot3 { get; set; }
    }
}
