/*
 * Plain data holder for vendor source, vendor, product and version numbers, all as ints.
 */
namespace Telvimex.BLELib.Profile.Core {
    public class PnpID :IData{
        public int VendorIdSource { get; set; }
        public int VendorId { get; set; }

        public int ProductId { get; set; }
        public int ProdVersion { get; set; }
    }
}
