/*
 * Plain data holding manufacturer and organization identifiers as ints.
 */
namespace Telvimex.BLELib.Profile.Core {
    public class SystemID : IData {
        public int ManufactureIdentifier { get; set; }
        public int OrgUniqueIdentifier { get; set; }
    }
}
