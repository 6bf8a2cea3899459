/*
 * Declares the peer constants of twelve Java enums, each a sealed JavaEnum subclass whose
 * constants are public static readonly fields that pass their own name and an ordinal to the
 * JavaEnum constructor. Lookups by name work through reflection on those fields:
 * JavaEnum.ValueOf<T> and JavaObjectInput's rebuilding of serialized enum constants both call
 * GetField with the Java constant name, so each field name must match its Java name exactly, case
 * included. Private constructors keep the listed constants the only instances of each type.
 */
namespace Com.Telvimex.Peers
{
    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.DayStatus.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/DayStatus")]
    public sealed class DayStatus : JavaEnum
    {
        /// <summary>
        /// ACTIVE gets ordinal 0 and INVALID 1; ordinals here run from 0 in the order the fields
        /// are listed and Ordinal() returns them unchanged, while a serialized enum constant is
        /// identified only by its name, so JavaObjectInput never reads these numbers.
        /// </summary>
        public static readonly DayStatus ACTIVE = new DayStatus("ACTIVE", 0);
        public static readonly DayStatus INVALID = new DayStatus("INVALID", 1);

        /// <summary>
        /// Private, so ACTIVE and INVALID stay the only DayStatus objects and a reference
        /// comparison against them is enough.
        /// </summary>
        private DayStatus(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.EntryType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/EntryType")]
    public sealed class EntryType : JavaEnum
    {
        /// <summary>
        /// Field names double as lookup keys: JavaEnum.ValueOf&lt;EntryType&gt;("PICS") finds the
        /// public static field PICS and returns that same instance with ordinal 2, while
        /// ValueOf&lt;EntryType&gt;("pics") returns null because GetField matches names
        /// case-sensitively.
        /// </summary>
        public static readonly EntryType BS = new EntryType("BS", 0);
        public static readonly EntryType LBE = new EntryType("LBE", 1);
        public static readonly EntryType PICS = new EntryType("PICS", 2);
        /// <summary>
        /// THREEDAY also names a StructuredTestType constant; ValueOf&lt;T&gt; accepts a field only
        /// when its type is exactly T, so ValueOf&lt;EntryType&gt;("THREEDAY") gives this object
        /// with ordinal 3, never StructuredTestType.THREEDAY with ordinal 2.
        /// </summary>
        public static readonly EntryType THREEDAY = new EntryType("THREEDAY", 3);
        public static readonly EntryType TIP = new EntryType("TIP", 4);

        private EntryType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.EntryFieldType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/EntryFieldType")]
    public sealed class EntryFieldType : JavaEnum
    {
        /// <summary>
        /// A name other than HEALTHSTATE, MEDICATION or NOTE makes ValueOf&lt;EntryFieldType&gt;
        /// return null and makes JavaObjectInput's Rebuild throw InvalidDataException naming the
        /// constant it could not find.
        /// </summary>
        public static readonly EntryFieldType HEALTHSTATE = new EntryFieldType("HEALTHSTATE", 0);
        public static readonly EntryFieldType MEDICATION = new EntryFieldType("MEDICATION", 1);
        public static readonly EntryFieldType NOTE = new EntryFieldType("NOTE", 2);

        private EntryFieldType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.Intensity.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/Intensity")]
    public sealed class Intensity : JavaEnum
    {
        /// <summary>
        /// Intensity.MEDIUM and MealSize.MEDIUM are distinct objects of distinct types even though
        /// both carry the name MEDIUM; ordinals follow the listed order, so Intensity.MEDIUM has
        /// ordinal 2 while MealSize.MEDIUM has 3.
        /// </summary>
        public static readonly Intensity HIGH = new Intensity("HIGH", 0);
        public static readonly Intensity LOW = new Intensity("LOW", 1);
        public static readonly Intensity MEDIUM = new Intensity("MEDIUM", 2);
        public static readonly Intensity NONE = new Intensity("NONE", 3);

        private Intensity(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.MealSize.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/MealSize")]
    public sealed class MealSize : JavaEnum
    {
        public static readonly MealSize BLANK = new MealSize("BLANK", 0);
        public static readonly MealSize FASTING = new MealSize("FASTING", 1);
        public static readonly MealSize LARGE = new MealSize("LARGE", 2);
        public static readonly MealSize MEDIUM = new MealSize("MEDIUM", 3);
        public static readonly MealSize SMALL = new MealSize("SMALL", 4);

        private MealSize(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.Operation.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/Operation")]
    public sealed class Operation : JavaEnum
    {
        /// <summary>
        /// A serialized Operation constant rebuilds to one of these three objects: JavaObjectInput
        /// reads the constant's name, resolves the peer type from the Java class name and reads the
        /// public static field of that name, so a stream holding EDIT yields Operation.EDIT itself.
        /// </summary>
        public static readonly Operation DELETE = new Operation("DELETE", 0);
        public static readonly Operation EDIT = new Operation("EDIT", 1);
        public static readonly Operation NEW = new Operation("NEW", 2);

        private Operation(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.StructuredTestEventType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType")]
    public sealed class StructuredTestEventType : JavaEnum
    {
        /// <summary>
        /// HIGH_BG and LOW_BG also appear in BgEventType; lookups go through one type at a time, so
        /// the two sets of constants never mix and neither class's ordinals affect the other.
        /// </summary>
        public static readonly StructuredTestEventType EXERCISE = new StructuredTestEventType("EXERCISE", 0);
        public static readonly StructuredTestEventType HIGH_BG = new StructuredTestEventType("HIGH_BG", 1);
        public static readonly StructuredTestEventType INSULIN = new StructuredTestEventType("INSULIN", 2);
        public static readonly StructuredTestEventType LOW_BG = new StructuredTestEventType("LOW_BG", 3);
        public static readonly StructuredTestEventType MEAL = new StructuredTestEventType("MEAL", 4);
        public static readonly StructuredTestEventType NONE = new StructuredTestEventType("NONE", 5);

        private StructuredTestEventType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.StructuredTestReminderType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType")]
    public sealed class StructuredTestReminderType : JavaEnum
    {
        /// <summary>
        /// ToString() returns the constant's name, so StructuredTestReminderType.POST prints as
        /// POST, the same text ValueOf&lt;StructuredTestReminderType&gt; takes back to find it.
        /// </summary>
        public static readonly StructuredTestReminderType ALL = new StructuredTestReminderType("ALL", 0);
        public static readonly StructuredTestReminderType NONE = new StructuredTestReminderType("NONE", 1);
        public static readonly StructuredTestReminderType POST = new StructuredTestReminderType("POST", 2);

        private StructuredTestReminderType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.StructuredTestStatus.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus")]
    public sealed class StructuredTestStatus : JavaEnum
    {
        public static readonly StructuredTestStatus ACTIVE = new StructuredTestStatus("ACTIVE", 0);
        public static readonly StructuredTestStatus INCOMPLETE = new StructuredTestStatus("INCOMPLETE", 1);
        public static readonly StructuredTestStatus NONE = new StructuredTestStatus("NONE", 2);
        public static readonly StructuredTestStatus PAST = new StructuredTestStatus("PAST", 3);
        public static readonly StructuredTestStatus SCHEDULED = new StructuredTestStatus("SCHEDULED", 4);

        private StructuredTestStatus(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.bluenileupgraderandroidcomponent.StructuredTestType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestType")]
    public sealed class StructuredTestType : JavaEnum
    {
        /// <summary>
        /// NONE here has ordinal 0, while the NONE of StructuredTestStatus has 2 and that of
        /// StructuredTestEventType 5; ordinals are only meaningful within one type.
        /// </summary>
        public static readonly StructuredTestType NONE = new StructuredTestType("NONE", 0);
        public static readonly StructuredTestType PAIR = new StructuredTestType("PAIR", 1);
        public static readonly StructuredTestType THREEDAY = new StructuredTestType("THREEDAY", 2);

        private StructuredTestType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.acconnect.application.domainmodel.LogBookEntry.BgEventType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType")]
    public sealed class BgEventType : JavaEnum
    {
        /// <summary>
        /// The Java class is nested, so its binary name keeps the dollar sign; a serialized
        /// constant carries that name, and JavaObjectInput only turns its dots into slashes, which
        /// gives exactly the form in the JavaPeer attribute above.
        /// </summary>
        public static readonly BgEventType BEDTIME = new BgEventType("BEDTIME", 0);
        public static readonly BgEventType BREAKFAST_POST = new BgEventType("BREAKFAST_POST", 1);
        public static readonly BgEventType BREAKFAST_PRE = new BgEventType("BREAKFAST_PRE", 2);
        public static readonly BgEventType DINNER_POST = new BgEventType("DINNER_POST", 3);
        public static readonly BgEventType DINNER_PRE = new BgEventType("DINNER_PRE", 4);
        public static readonly BgEventType EXERCISE_POST = new BgEventType("EXERCISE_POST", 5);
        public static readonly BgEventType EXERCISE_PRE = new BgEventType("EXERCISE_PRE", 6);
        public static readonly BgEventType FASTING = new BgEventType("FASTING", 7);
        public static readonly BgEventType HIGH_BG = new BgEventType("HIGH_BG", 8);
        public static readonly BgEventType HIGH_BG_POST = new BgEventType("HIGH_BG_POST", 9);
        public static readonly BgEventType INSULIN_POST = new BgEventType("INSULIN_POST", 10);
        public static readonly BgEventType INSULIN_PRE = new BgEventType("INSULIN_PRE", 11);
        public static readonly BgEventType LOW_BG = new BgEventType("LOW_BG", 12);
        public static readonly BgEventType LOW_BG_POST = new BgEventType("LOW_BG_POST", 13);
        public static readonly BgEventType LUNCH_POST = new BgEventType("LUNCH_POST", 14);
        public static readonly BgEventType LUNCH_PRE = new BgEventType("LUNCH_PRE", 15);
        public static readonly BgEventType NONE = new BgEventType("NONE", 16);
        public static readonly BgEventType OTHER = new BgEventType("OTHER", 17);

        private BgEventType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }

    /// <summary>Java side of the enum com.telvimex.acconnect.application.domainmodel.HealthStatesExercises.HeEventType.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType")]
    public sealed class HeEventType : JavaEnum
    {
        /// <summary>
        /// These constant names are mixed case and every lookup matches names case-sensitively, so
        /// the name must be Combination: ValueOf&lt;HeEventType&gt;("COMBINATION") returns null.
        /// </summary>
        public static readonly HeEventType Combination = new HeEventType("Combination", 0);
        public static readonly HeEventType Exercise = new HeEventType("Exercise", 1);
        public static readonly HeEventType HealthState = new HeEventType("HealthState", 2);
        public static readonly HeEventType None = new HeEventType("None", 3);

        private HeEventType(string name, int ordinal)
            : base(name, ordinal)
        {
        }
    }
}
