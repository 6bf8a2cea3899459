/*
 * Plain response data holding the fields of a regulatory certification data list as ints: counts
 * and lengths, authorization body with its structure type and length, IG major and minor versions,
 * device class entry, and regulation bit field type.
 */
namespace Telvimex.BLELib.Profile.Core {
    public class RegCertificationDataList : IData {

        public int Count { get; set; }
        public int Length { get; set; }

        public int AuthorizationBody { get; set; }

        public int AuthorizationBodyStructureType { get; set; }

        public int AuthorizationBodyStructureLength { get; set; }

        public int MajorIGVersion { get; set; }

        public int MinorIGVersion { get; set; }

        public int CountCdcl { get; set; }
        public int LengthCdcl { get; set; }

        public int CertifiedDeviceClassEntry { get; set; }

        public int ContinuaRegulatoryStructure { get; set; }

        public int StructureLength { get; set; }

        public int RegulationBitFieldType { get; set; }
    }
}
