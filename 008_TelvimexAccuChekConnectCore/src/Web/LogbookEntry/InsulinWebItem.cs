/*
 * Carries one insulin dose for upload together with its insulin id, slot, a medication table entry
 * and an optional custom medication name, all fixed at construction, plus an id set later through
 * SetUuid. The nested EPredifinedMedication class is a fixed lookup table, filled once by its
 * static constructor, that maps integer insulin ids to a name, a medication class and a GUID
 * string; callers pick an entry with ForInsulinId and pass it in. The medication getters read
 * straight from that entry, and GetPredefinedMedications returns the custom name whenever the
 * entry is a custom one. EInsulinSlot is a closed set of three numbered slot values.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    /// <summary>
    /// Insulin StatementItem used by the FHIR clients like in the dump log, data transfer upload process.
    /// </summary>
    public class InsulinWebItem
    {
        /// <summary>
        /// Dose exactly as passed to the constructor; no range or sign check is made.
        /// </summary>
        private readonly decimal _insulinDose;

        /// <summary>
        /// Stored on its own, separately from the medication entry; the constructor does not
        /// compare the two.
        /// </summary>
        private readonly int _insulinId;

        /// <summary>
        /// Slot as passed in, returned unchanged by GetInsulinSlot.
        /// </summary>
        private readonly e_SlotType _insulinSlot;

        /// <summary>
        /// Table entry that supplies the medication GUID, class and name; the three medication
        /// getters dereference it directly.
        /// </summary>
        private readonly EPredifinedMedication _medication;

        /// <summary>
        /// Kept even when the entry is predefined; only GetPredefinedMedications reads it, and only
        /// for a custom entry.
        /// </summary>
        private readonly string _customMedicationName;

        /// <summary>
        /// Null until SetUuid is called.
        /// </summary>
        private string _uuid;

        /// <summary>
        /// Creates an insulin dose data object including the corresponding meta information.
        /// </summary>
        /// <param name="insulinDose">The amount of insulin in units as defined by the manufacturer</param>
        /// <param name="insulinId">An identification number of the insulin type.</param>
        /// <param name="insulinSlot">Identifies the slot that the insulin type is inserted into.</param>
        /// <param name="preMedication">Provides the pre-defined name of the medication as identified by the manufacturer.</param>
        /// <param name="customMedication">Is the name of the custom medication configured on the device. </param>
        public InsulinWebItem(decimal insulinDose, int insulinId, e_SlotType insulinSlot, EPredifinedMedication preMedication, string customMedication)
        {
            // No argument is checked; a null preMedication is stored as it is and makes the three
            // medication getters throw a NullReferenceException when they are called.
            _insulinDose = insulinDose;
            _insulinId = insulinId;
            _insulinSlot = insulinSlot;
            _medication = preMedication;
            _customMedicationName = customMedication;
        }

        /// <summary>
        /// Returns the GUID string of the chosen table entry; for either custom entry that is
        /// CustomMedicationGuid, so the custom medication name never changes this id.
        /// </summary>
        public string GetMedicationUuid()
        {
            return _medication.Guid;
        }

        /// <summary>
        /// Comes from the table row; both custom rows give the other-insulin class.
        /// </summary>
        public e_MedicationClassType GetMedicationClassType()
        {
            return _medication.MedicationType;
        }

        public virtual string GetPredefinedMedications()
        {
            // Example: entry 0 or 5019 with customMedication "X" returns "X", while entry 1000
            // returns its table name and ignores customMedication; a custom entry with a null
            // custom name returns null.
            return _medication.IsCustom ? _customMedicationName : _medication.Name;
        }

        public virtual decimal GetInsulinDose()
        {
            return _insulinDose;
        }

        public virtual int GetInsulinId()
        {
            return _insulinId;
        }

        public virtual e_SlotType GetInsulinSlot()
        {
            return _insulinSlot;
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }

        /// <summary>
        /// Stores the value UUIDGenerator derives from the caller's base id, not the base id
        /// itself; each call overwrites the previous one.
        /// </summary>
        public virtual void SetUuid(string uuid)
        {
            _uuid = UUIDGenerator.GenerateInsulinUUID(uuid);
        }

        /// <summary>
        /// CDF profile "Predefined Medication Name Terminology". Since that webservice profile is
        /// based on the underlying legacy FHIR server profile which defines the FHIR concepts to be 
        /// used. Because of that the client has to identify and used the FHIR defined pre-defined 
        /// medication names defined in the FHIR concept set for medication names.
        /// </summary>
        public sealed class EPredifinedMedication
        {
            /// <summary>
            /// Marker GUID string shared by both custom table rows; IsCustom compares against it
            /// with ordinal, case-sensitive string equality.
            /// </summary>
            public const string CustomMedicationGuid = "55F9090AB4584B9598894EE0BA190BB7";

            /// <summary>
            /// Name stored in both custom rows; GetPredefinedMedications replaces it with the
            /// caller's custom name.
            /// </summary>
            public const string CustomMedicationName = "custom";

            /// <summary>
            /// Assigned once in the static constructor; no member of this class adds or removes
            /// entries afterwards. Keys are the insulin ids that ForInsulinId accepts.
            /// </summary>
            private static readonly Dictionary<int, EPredifinedMedication> _predefinedMedications;

            public string Name { get; }

            public string Guid { get; }

            public e_MedicationClassType MedicationType { get; }

            /// <summary>
            /// True for keys 0 and 5019, which both use CustomMedicationGuid; a row counts as
            /// custom by its GUID, not by its name or key.
            /// </summary>
            public bool IsCustom => Guid == CustomMedicationGuid;

            /// <summary>
            /// These getters only give short names to the enum members used by the table rows;
            /// every call returns the same enum constant.
            /// </summary>
            private static e_MedicationClassType OtherType => e_MedicationClassType.cdfmedclsinsulinother;

            private static e_MedicationClassType ShortActingType => e_MedicationClassType.cdfmedclsinsulinshort;

            private static e_MedicationClassType LongActingType => e_MedicationClassType.cdfmedclsinsulinlong;

            private static e_MedicationClassType PremixedType => e_MedicationClassType.cdfmedclsinsulinmixed;

            private static e_MedicationClassType RapidActingType => e_MedicationClassType.cdfmedclsinsulinrapid;

            private static e_MedicationClassType IntermediateActingType => e_MedicationClassType.cdfmedclsinsulinintermediate;

            /// <summary>
            /// Private, so the only instances are the rows built in the static constructor and
            /// callers cannot add medications.
            /// </summary>
            private EPredifinedMedication(string name, e_MedicationClassType medicationType, string guid)
            {
                Name = name;
                MedicationType = medicationType;
                Guid = guid;
            }

            public static EPredifinedMedication ForInsulinId(int id)
            {
                // Dictionary indexer lookup: an id with no row, such as 999 or 1015, throws
                // KeyNotFoundException instead of returning null.
                return _predefinedMedications[id];
            }

            /// <summary>
            /// Exposes the value collection of the table, both custom rows included; Dictionary
            /// does not promise an enumeration order, so callers should not rely on the order the
            /// rows were added in.
            /// </summary>
            public static IEnumerable<EPredifinedMedication> All => _predefinedMedications.Values;

            /// <summary>
            /// Runs once, before the first use of any static member, and builds the table in a
            /// local dictionary; a repeated key would make Add throw, and that failure would then
            /// surface as a TypeInitializationException on every later use of the class.
            /// </summary>
            static EPredifinedMedication()
            {
                var d = new Dictionary<int, EPredifinedMedication>();
                // Key 0 is the custom row; the remaining keys run in blocks by thousand, one block
                // per class: 1000s short-acting, 2000s rapid-acting, 3000s premixed, 4000s
                // long-acting, 5000s intermediate-acting, and 6000 for the other class.
                d.Add(0, new EPredifinedMedication(CustomMedicationName, OtherType, CustomMedicationGuid));
                // Each row is name, class and GUID string, and that GUID is what GetMedicationUuid
                // returns for the id.
                d.Add(1000, new EPredifinedMedication("Actrapid", ShortActingType, "2C9A51A62FEE41E1A68F030B26B486B5"));
                d.Add(1001, new EPredifinedMedication("Berlinsulin H Normal", ShortActingType, "5E6CDD4033704574B918F1C33CACC34B"));
                d.Add(1002, new EPredifinedMedication("Betasint Bovina Corriente", ShortActingType, "A0A5C6421BB446E896238C26DBD828A9"));
                d.Add(1003, new EPredifinedMedication("Betasint Porcina Corriente", ShortActingType, "21571C160DF54D93AFDCA821A7AEF922"));
                d.Add(1004, new EPredifinedMedication("Human Insulin", ShortActingType, "8F13F23C2DF0440EA3236600E443D854"));
                d.Add(1005, new EPredifinedMedication("Humulin R", ShortActingType, "B8656D5D6FE34ACAA51849F04BFCF703"));
                d.Add(1006, new EPredifinedMedication("Hypurin Bovine Neutral", ShortActingType, "BD88E01FBEC84DEDAF52F0BE2765120C"));
                d.Add(1007, new EPredifinedMedication("Insuman Infusat", ShortActingType, "307AE925F9ED4AECB2903D5A650AB721"));
                d.Add(1008, new EPredifinedMedication("Normal Insulin", ShortActingType, "A3AA0EB48BA74C678245F41B89BD05EF"));
                d.Add(1009, new EPredifinedMedication("Novolin R", ShortActingType, "CF75EE99BDF74C9BB3A5D6105FB22C95"));
                d.Add(1010, new EPredifinedMedication("Regular", ShortActingType, "D943FD6701484D7C94E661BA4892ACB8"));
                d.Add(1011, new EPredifinedMedication("SciLin", ShortActingType, "3FA47598AD7241078EFCC799E829B118"));
                d.Add(1012, new EPredifinedMedication("Su Bi Lin", ShortActingType, "0C90E6B08C0F4C8FB6CCEA5D5E975213"));
                d.Add(1013, new EPredifinedMedication("Wan Su Lin", ShortActingType, "312DC8598A44428AB5D3DB59D82130FE"));
                d.Add(1014, new EPredifinedMedication("Biosulin R", ShortActingType, "E1EB4D520E214D61A2332B3E931B3BCC"));
                // Rapid-acting block; ids follow on without gaps from 2000 upward.
                d.Add(2000, new EPredifinedMedication("Apidra", RapidActingType, "ADDA751F44814B3487899499F377EC1E"));
                d.Add(2001, new EPredifinedMedication("Gan Shu Lin 50R", RapidActingType, "D4A5795053FF4C34AFBAFAF57785FA42"));
                d.Add(2002, new EPredifinedMedication("Generic Bolus", RapidActingType, "429873E2CA334DC6B74C73C0A82D4DBB"));
                d.Add(2003, new EPredifinedMedication("Humalog", RapidActingType, "20AA0938549F4C8AA8DCA1E68C787E51"));
                d.Add(2004, new EPredifinedMedication("Insulin Aspart", RapidActingType, "D5AEB9BE56E742FAAE144AB041F53347"));
                d.Add(2005, new EPredifinedMedication("Insulin Glulisine", RapidActingType, "2083E4FB3C2A46A08649FE410713F4EE"));
                d.Add(2006, new EPredifinedMedication("Insulin Lispro", RapidActingType, "34DF8E314CCB4CA3BF3FFE633A2E3168"));
                d.Add(2007, new EPredifinedMedication("Insuman Rapid", RapidActingType, "71348F91FA5C45FFAAD1B49BED975E3C"));
                d.Add(2008, new EPredifinedMedication("Liprolog", RapidActingType, "FC300761CBB14F2096CC357964DD95FD"));
                d.Add(2009, new EPredifinedMedication("Novolog", RapidActingType, "4AA697E0C4E64D3EBBA4ACF060C61988"));
                d.Add(2010, new EPredifinedMedication("NovoRapid", RapidActingType, "2130A6A1B4F642F9B5128D61F71300DF"));
                d.Add(2011, new EPredifinedMedication("Su Mi Lin En", RapidActingType, "0027024C71914684B617D938BA5AF2F5"));
                d.Add(2012, new EPredifinedMedication("Wan Bang Lin N", RapidActingType, "4F3D2837BC3F44259A117DE031548E8F"));
                // Premixed names in this block are ratios stored only as text.
                d.Add(3000, new EPredifinedMedication("10/90", PremixedType, "F8BA960FE1C244C388EF427F7078183A"));
                d.Add(3001, new EPredifinedMedication("20/80", PremixedType, "873737A77F524193AEFBE3E730012FAB"));
                d.Add(3002, new EPredifinedMedication("25/75", PremixedType, "11AC394B03C24246AC0A36F7BD2B1A74"));
                d.Add(3003, new EPredifinedMedication("30/70", PremixedType, "854D2A8CD7FA4642A721FFD480110FC2"));
                d.Add(3004, new EPredifinedMedication("40/60", PremixedType, "0F7AC24FC8B345BCB28625210F995524"));
                d.Add(3005, new EPredifinedMedication("50/50", PremixedType, "1156F8F3CD12403995C9C6A4178075E1"));
                d.Add(3006, new EPredifinedMedication("60/40", PremixedType, "21D7EEA00199429091DC40A8AB4400B3"));
                d.Add(3007, new EPredifinedMedication("70/30", PremixedType, "4704FCEC3D284704890F402F5FDF7FCB"));
                d.Add(3008, new EPredifinedMedication("75/25", PremixedType, "669823E2B02B441AB5096A50D4EAC712"));
                d.Add(3009, new EPredifinedMedication("80/20", PremixedType, "71B09337FB59494E9377DA7B7EC4EEE2"));
                d.Add(3010, new EPredifinedMedication("90/10", PremixedType, "4E6307E0447449458043CA331E010C35"));
                d.Add(3011, new EPredifinedMedication("Berlinsulin H 30/70", PremixedType, "56CB935C5E124BA0BFB718148811F840"));
                d.Add(3012, new EPredifinedMedication("Gan Shu Lin 30R/R/N", PremixedType, "CB5E0666211A47C491B1D1643CFC262D"));
                d.Add(3013, new EPredifinedMedication("Humalog Mix 50/50", PremixedType, "E275ACE6141849C0B39457FC53CDDBFA"));
                d.Add(3014, new EPredifinedMedication("Humalog Mix 75/25", PremixedType, "D9B1AAA02B1645BCA2181B36451FB304"));
                d.Add(3015, new EPredifinedMedication("Humalog Mix25", PremixedType, "3BE05956AAA04962BB3618C32F4BC844"));
                d.Add(3016, new EPredifinedMedication("Humalog Mix50", PremixedType, "2B44CE611E1D43D09BD9B5442B9421C8"));
                d.Add(3017, new EPredifinedMedication("Huminsulin Profil III", PremixedType, "873D59F31FC64191AD0561FD3D6C42AA"));
                d.Add(3018, new EPredifinedMedication("Humulin 30/70", PremixedType, "D3F886F9803C432D8D7FFF613086DDC9"));
                d.Add(3019, new EPredifinedMedication("Humulin 70/30", PremixedType, "CDC138E4FF8943F2BA3D9324CA33A4DC"));
                d.Add(3020, new EPredifinedMedication("Hypurin Porcine 30/70", PremixedType, "003DDE6D410C4CB4B136BEC8A3C95100"));
                d.Add(3021, new EPredifinedMedication("Insulin degludec/Insulin Aspart", PremixedType, "283EC322972947D6A6C96E42FF9FCFFB"));
                d.Add(3022, new EPredifinedMedication("Insuman Comb 15", PremixedType, "F7F384A23E2245EDB23695BDF8DF099C"));
                d.Add(3023, new EPredifinedMedication("Insuman Comb 25", PremixedType, "1625353FAE3B42E5BF890A639A1C4E12"));
                d.Add(3024, new EPredifinedMedication("Insuman Comb 75", PremixedType, "01F21AAB8815475691A25993CE9EE57A"));
                d.Add(3025, new EPredifinedMedication("LiprologMix 25", PremixedType, "27651189E239490F809FF561BD6A4800"));
                d.Add(3026, new EPredifinedMedication("LiprologMix 50", PremixedType, "0034D2CF30F645D2A1900CA6BF506BF7"));
                d.Add(3027, new EPredifinedMedication("Mixtard 30/70", PremixedType, "1553FFAA90EC493B840FF7AEA66AA4DC"));
                d.Add(3028, new EPredifinedMedication("Mixtard 50/50", PremixedType, "837E798B615B44BE94AD4523F5501BF3"));
                d.Add(3029, new EPredifinedMedication("Novamix 30", PremixedType, "5B5FF3B143F7449CBB04BF626E478D3E"));
                d.Add(3030, new EPredifinedMedication("Novolin 30/70", PremixedType, "A8BAED57228E4ED0908D9BD4E30503C6"));
                d.Add(3031, new EPredifinedMedication("Novolin 30R", PremixedType, "4110E7E05FBB4B57882B0952DD3C5C88"));
                d.Add(3032, new EPredifinedMedication("Novolin 40/60", PremixedType, "960A9C883FD749A1926C291436FB48FC"));
                d.Add(3033, new EPredifinedMedication("Novolin 50/50", PremixedType, "4737257719A94872B75C38F6089C6FB7"));
                d.Add(3034, new EPredifinedMedication("Novolin 50R", PremixedType, "03D9370A28654FDF8ADCDC7F67FDCB58"));
                d.Add(3035, new EPredifinedMedication("Novolin 70/30", PremixedType, "30DF2087367F46BFAAC8AC26BFAAD66E"));
                d.Add(3036, new EPredifinedMedication("Novolog 70/30", PremixedType, "280264C8384E40EC866583308340E6DD"));
                d.Add(3037, new EPredifinedMedication("NovoLog Mix 30/70", PremixedType, "B61B86FC548144BD8AAF236440C657A2"));
                d.Add(3038, new EPredifinedMedication("NovoMix 50", PremixedType, "026D21463C97434EAB2E6165F305B50E"));
                d.Add(3039, new EPredifinedMedication("NovoMix 70", PremixedType, "25ADBA5FB44440FCA8BA4759BF346A7A"));
                d.Add(3040, new EPredifinedMedication("NovoMix30", PremixedType, "745FB3FF0F0C48A1868284638E03A299"));
                d.Add(3041, new EPredifinedMedication("NovoMix30/70", PremixedType, "0D6F4EFB51914CFCA12465CD8BF07654"));
                d.Add(3042, new EPredifinedMedication("Ryzodeq", PremixedType, "8A91305978304318A70304AA111038F8"));
                d.Add(3043, new EPredifinedMedication("Uslin", PremixedType, "7B799F7829AE4155BA95022F8CA06E37"));
                d.Add(3044, new EPredifinedMedication("Actraphane", PremixedType, "B0008A23BAAF4ED0A63DCD7FA37C85A2"));
                d.Add(3045, new EPredifinedMedication("Biosulin 30/70", PremixedType, "62EEB8D96E4740D9BDD84C60B13CB912"));
                d.Add(3046, new EPredifinedMedication("Humulin 10/90", PremixedType, "5A45B294990B4209BD1E8EF58A532BA4"));
                d.Add(3047, new EPredifinedMedication("Humulin 20/80", PremixedType, "D6C6BBC3DD494083A7A8B4640B53E359"));
                d.Add(3048, new EPredifinedMedication("Humulin 40/60", PremixedType, "89417F084C094343B6C9DBF1B2FB28FA"));
                d.Add(3049, new EPredifinedMedication("Humulin 50/50", PremixedType, "AB1893A5322D4DB8892B7581914926D3"));
                d.Add(3050, new EPredifinedMedication("Insuman Comb", PremixedType, "8C50D2E2FA704D03842657BAF7D51CC1"));
                d.Add(3051, new EPredifinedMedication("Insuman Comb 30", PremixedType, "37EE7DE7D7CA4ECFBCB67497C7DF9DC5"));
                d.Add(3052, new EPredifinedMedication("Insuman Comb 50", PremixedType, "503774810A54449FB6D75D5C0E0D04C8"));
                d.Add(3053, new EPredifinedMedication("NovoMix 50/50", PremixedType, "34D6544B5C0649418D6671DEF84AF8F2"));
                d.Add(3054, new EPredifinedMedication("NovoMix 70/30", PremixedType, "CFB8F15F59E6430ABEA902D6E2D8C413"));
                // Long-acting block, starting again at the block's round thousand.
                d.Add(4000, new EPredifinedMedication("Betasint Bovina Lenta", LongActingType, "C67BF189206F4D5B8247B6ADCF17C9E4"));
                d.Add(4001, new EPredifinedMedication("Betasint Porcinia Lenta", LongActingType, "AA33BDEAD1FC41A880268A148D10C669"));
                d.Add(4002, new EPredifinedMedication("Chang Xiu Lin", LongActingType, "2E12D773F10D4BD28829325049B9CEA1"));
                d.Add(4003, new EPredifinedMedication("Generic Basal", LongActingType, "582F545C598C46DBA280B97B43605CD4"));
                d.Add(4004, new EPredifinedMedication("Hypurin Bovine Lente", LongActingType, "CD2B6D08F40B4E139807D07FE4CB26FF"));
                d.Add(4005, new EPredifinedMedication("Insulin Degludec", LongActingType, "2CCE6FA103A34978A22385482FD16D04"));
                d.Add(4006, new EPredifinedMedication("Insulin Determir", LongActingType, "55188B3499F74A8FA850669F95D6BC66"));
                d.Add(4007, new EPredifinedMedication("Insulin Glargine", LongActingType, "53EB01360CB34B6DBDD4EC9AD2805CB7"));
                d.Add(4008, new EPredifinedMedication("Lantus", LongActingType, "379F417D0B534D408DD63AE563C8D1BC"));
                d.Add(4009, new EPredifinedMedication("Levemir", LongActingType, "47F67FEB8CB74C5595F32285B7E97656"));
                d.Add(4010, new EPredifinedMedication("Tresiba", LongActingType, "F6D402368414497692D3AC1BF1E0D42E"));
                d.Add(4011, new EPredifinedMedication("Ultralente", LongActingType, "EADF43F768944E148DAB1BA7DEFEF9DE"));
                d.Add(4012, new EPredifinedMedication("Biosulin L", LongActingType, "E1217379AE2B43C6A24B6828CF5056DC"));
                d.Add(4013, new EPredifinedMedication("Humulin U", LongActingType, "4950A86735344719A60091EBED105033"));
                // Intermediate-acting block; its last key is not intermediate-acting but a second
                // custom row.
                d.Add(5000, new EPredifinedMedication("Berlinsulin H Basal", IntermediateActingType, "C180257F012146C9804B62C538D1B685"));
                d.Add(5001, new EPredifinedMedication("Betasint Bovina NPH", IntermediateActingType, "5D1CED0DE553420C9678932789699EC8"));
                d.Add(5002, new EPredifinedMedication("Betasint Porcina NPH", IntermediateActingType, "8CD45E7C6288421488DA1110FBACF380"));
                d.Add(5003, new EPredifinedMedication("Humulin N", IntermediateActingType, "B12606EB1A2E41C39A74DB39F4982DD3"));
                d.Add(5004, new EPredifinedMedication("Humulin NPH", IntermediateActingType, "8AFDA0B3F62F4EC982E07530324291BF"));
                d.Add(5005, new EPredifinedMedication("Hypurin Bovine Isophane", IntermediateActingType, "12A408D3537B4BF18311D0DE2BD8C7E5"));
                d.Add(5006, new EPredifinedMedication("Hypurin Bovine Protamine Zinc", IntermediateActingType, "B882CD38E2CD4F57ACBFB7CD6F863C10"));
                d.Add(5007, new EPredifinedMedication("Hypurin Porcine Isophane", IntermediateActingType, "A54E6D5B1CD74794A4C3A9824A808193"));
                d.Add(5008, new EPredifinedMedication("Hypurin Porcine Neutral", IntermediateActingType, "8009FBDF3BFF43D3BD2CB66CC689292D"));
                d.Add(5009, new EPredifinedMedication("Insulatard", IntermediateActingType, "DD463781843F429FA454BE7F4D3398B3"));
                d.Add(5010, new EPredifinedMedication("Insuman Basal", IntermediateActingType, "A49F3C7FD09240E196EF7BC9EA60FD25"));
                d.Add(5011, new EPredifinedMedication("Lente", IntermediateActingType, "40E94FAB3725425B82AE699CD6302D2D"));
                d.Add(5012, new EPredifinedMedication("Novolin N", IntermediateActingType, "0599060A02E64B41A580D2776BAB49DC"));
                d.Add(5013, new EPredifinedMedication("NPH", IntermediateActingType, "12C41599A1764835998C558565B96F0F"));
                d.Add(5014, new EPredifinedMedication("Protaphane", IntermediateActingType, "CC27AD7A2A76479D9B2D9D57C9016E97"));
                d.Add(5015, new EPredifinedMedication("Biosulin N", IntermediateActingType, "D0B2F0E85D99489FAD2DC7D6336462A2"));
                d.Add(5016, new EPredifinedMedication("Humulin I", IntermediateActingType, "B6D63EBD656D4112B762E11EC0223219"));
                d.Add(5017, new EPredifinedMedication("Humulin L", IntermediateActingType, "58273A7B997F428CBCFBE4993E6D708A"));
                d.Add(5018, new EPredifinedMedication("Humulog Basal", IntermediateActingType, "1A9C255494F841B9A80A862BA214C9D1"));
                // Second custom row inside the intermediate block; it has the same name, class and
                // GUID as key 0, so for id 5019 IsCustom is true and the custom name is used,
                // although the two rows are separate objects.
                d.Add(5019, new EPredifinedMedication(CustomMedicationName, OtherType, CustomMedicationGuid));
                // The only id in the 6000 block; it has the same other class as the custom rows,
                // but its own GUID keeps IsCustom false.
                d.Add(6000, new EPredifinedMedication("Inhaled", OtherType, "F2EE69D62E024F18B74893DB03C22E9F"));
                // The shared field is set only after every row has been added, so no half-built
                // table is ever visible.
                _predefinedMedications = d;
            }

            public override string ToString()
            {
                // Example for id 0: "EPredifinedMedication => [Name = custom, Guid = " followed by
                // the CustomMedicationGuid value, then ", MedicationType =
                // cdfmedclsinsulinother]".
                return $"EPredifinedMedication => [Name = {Name}, Guid = {Guid}, MedicationType = {MedicationType}]";
            }
        }

        /// <summary>
        /// CDF profile "Insulin Slot". Enumeration of definition of the pre-defined insulin slots for the 
        /// insulin medication names defined in CDF profile "Predefined Medication Name Terminology".
        /// Because of the mentioned profile uses profile "Insulin Slot" as a dependency these are also 
        /// predefined.
        /// </summary>
        public sealed class EInsulinSlot
        {
            /// <summary>
            /// Set once by the private constructor and read through Value.
            /// </summary>
            private readonly int _value;

            public int Value()
            {
                return _value;
            }

            /// <summary>
            /// Private constructor, so Slot1, Slot2 and Slot3 are the only instances and Value only
            /// ever returns 1, 2 or 3.
            /// </summary>
            private EInsulinSlot(int v)
            {
                _value = v;
            }

            /// <summary>
            /// No Equals override, so slots compare by reference; this still matches by slot
            /// because each slot exists exactly once.
            /// </summary>
            public static readonly EInsulinSlot Slot1 = new EInsulinSlot(1);

            public static readonly EInsulinSlot Slot2 = new EInsulinSlot(2);

            public static readonly EInsulinSlot Slot3 = new EInsulinSlot(3);
        }
    }
}
