using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Extensions.Dictionary;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    /// <summary>
    /// Lists the supported countries for meter registration
    /// </summary>
    public sealed class MeterRegistrationCountry : IEquatable<MeterRegistrationCountry>
    {
        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Argentina country.
        /// </summary>
        public static readonly MeterRegistrationCountry Argentina;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Australia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Australia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Austria country.
        /// </summary>
        public static readonly MeterRegistrationCountry Austria;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Belgium country.
        /// </summary>
        public static readonly MeterRegistrationCountry Belgium;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Brazil country.
        /// </summary>
        public static readonly MeterRegistrationCountry Brazil;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Canada country.
        /// </summary>
        public static readonly MeterRegistrationCountry Canada;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Chile country.
        /// </summary>
        public static readonly MeterRegistrationCountry Chile;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the China country.
        /// </summary>
        public static readonly MeterRegistrationCountry China;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Colombia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Colombia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Croatia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Croatia;
        
        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Czech Republic country.
        /// </summary>
        public static readonly MeterRegistrationCountry CzechRepublic;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Denmark country.
        /// </summary>
        public static readonly MeterRegistrationCountry Denmark;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Ecuador country.
        /// </summary>
        public static readonly MeterRegistrationCountry Ecuador;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Estonia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Estonia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Finland country.
        /// </summary>
        public static readonly MeterRegistrationCountry Finland;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the France country.
        /// </summary>
        public static readonly MeterRegistrationCountry France;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Germany country.
        /// </summary>
        public static readonly MeterRegistrationCountry Germany;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Greece country.
        /// </summary>
        public static readonly MeterRegistrationCountry Greece;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Hong Kong country.
        /// </summary>
        public static readonly MeterRegistrationCountry HongKong;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the India country.
        /// </summary>
        public static readonly MeterRegistrationCountry India;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Indonesia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Indonesia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Israel country.
        /// </summary>
        public static readonly MeterRegistrationCountry Israel;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Italy country.
        /// </summary>
        public static readonly MeterRegistrationCountry Italy;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Japan country.
        /// </summary>
        public static readonly MeterRegistrationCountry Japan;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Latvia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Latvia ;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Lithuania country.
        /// </summary>
        public static readonly MeterRegistrationCountry Lithuania;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Luxembourg country.
        /// </summary>
        public static readonly MeterRegistrationCountry Luxembourg;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Macedonia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Macedonia;
        
        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Malaysia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Malaysia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Mexico country.
        /// </summary>
        public static readonly MeterRegistrationCountry Mexico;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Netherlands country.
        /// </summary>
        public static readonly MeterRegistrationCountry Netherlands;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the New Zealand country.
        /// </summary>
        public static readonly MeterRegistrationCountry NewZealand;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Norway country.
        /// </summary>
        public static readonly MeterRegistrationCountry Norway;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Pakistan country.
        /// </summary>
        public static readonly MeterRegistrationCountry Pakistan;
        
        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Peru country.
        /// </summary>
        public static readonly MeterRegistrationCountry Peru;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Philippines country.
        /// </summary>
        public static readonly MeterRegistrationCountry Philippines;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Poland country.
        /// </summary>
        public static readonly MeterRegistrationCountry Poland;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Portugal country.
        /// </summary>
        public static readonly MeterRegistrationCountry Portugal;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Romania country.
        /// </summary>
        public static readonly MeterRegistrationCountry Romania;
        
        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Russia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Russia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Serbia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Serbia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Singapore country.
        /// </summary>
        public static readonly MeterRegistrationCountry Singapore;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Slovakia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Slovakia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Slovenia country.
        /// </summary>
        public static readonly MeterRegistrationCountry Slovenia;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the South Africa country.
        /// </summary>
        public static readonly MeterRegistrationCountry SouthAfrica;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the South Korea country.
        /// </summary>
        public static readonly MeterRegistrationCountry SouthKorea;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Spain country.
        /// </summary>
        public static readonly MeterRegistrationCountry Spain;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Sweden country.
        /// </summary>
        public static readonly MeterRegistrationCountry Sweden;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Switzerland country.
        /// </summary>
        public static readonly MeterRegistrationCountry Switzerland;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Taiwan country.
        /// </summary>
        public static readonly MeterRegistrationCountry Taiwan;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Thailand country.
        /// </summary>
        public static readonly MeterRegistrationCountry Thailand;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the United Kingdom country.
        /// </summary>
        public static readonly MeterRegistrationCountry UnitedKingdom;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the United States country.
        /// </summary>
        public static readonly MeterRegistrationCountry UnitedStates;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Uruguay country.
        /// </summary>
        public static readonly MeterRegistrationCountry Uruguay;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Venezuela country.
        /// </summary>
        public static readonly MeterRegistrationCountry Venezuela;

        /// <summary>
        /// Gets the <see cref="MeterRegistrationCountry"/> instance for the Vietnam country.
        /// </summary>
        public static readonly MeterRegistrationCountry Vietnam;


        /// <summary>
        /// Return a <see cref="MeterRegistrationCountry"/> object that corresponds
        /// to the parameter.
        /// </summary>
        /// <param name="code">
        /// the country code of the <see cref="MeterRegistrationCountry"/>
        /// object to return.
        /// </param>
        /// <returns>
        /// A <see cref="MeterRegistrationCountry"/> object if present, otherwise null.
        /// </returns>
        public static MeterRegistrationCountry GetValue(string code)
        {
            // A null code returns null before the dictionary is touched, since Dictionary keys
            // cannot be null. Matching is exact and case-sensitive: "US" matches, "us" does not.
            if (code == null)
            {
                return null;
            }

            return Lookup.GetValue(code, null);
        }

        /// <summary>
        /// Return a <see cref="MeterRegistrationCountry"/> object that corresponds
        /// to the country code parameter, if any.
        /// </summary>
        /// <remarks>
        /// Display name is NOT taken into account for equality check.
        /// </remarks>
        /// <param cref="string" name="countryCode">
        /// The 2-character country code of the <see cref="MeterRegistrationCountry"/> object to fetch
        /// </param>
        /// <param cref="MeterRegistrationCountry" name="result">
        /// When this function returns, contains the <see cref="MeterRegistrationCountry"/> object associated
        /// with the specified <see cref="string"/> if such country exists;
        /// otherwise, <see langword="null"/>. This parameter is passed uninitialized..
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the lookup contains one country with the
        /// desired <see cref="string"/> country code, and <see langword="false" /> otherwise.
        /// </returns>
        public static bool TryGetValue(
            string countryCode,
            out MeterRegistrationCountry result)
        {
            // Unlike GetValue, this method does not check countryCode for null. The Dictionary
            // built from All throws ArgumentNullException for a null key, so callers must pass a
            // non-null code. When the code is absent, result is null and the return value is
            // false. Matching is ordinal and case-sensitive.
            return Lookup.TryGetValue(countryCode, out result);
        }

        /// <summary>
        /// Gets the enumeration of all <see cref="MeterRegistrationCountry"/> instances.
        /// </summary>
        public static IEnumerable<MeterRegistrationCountry> All
        {
            // An iterator, so each enumeration yields the fields again in this fixed order, which
            // is the order consumers receive. Lookup is built from this sequence, so a country
            // left out here cannot be found by code. If All is enumerated before the static
            // constructor has finished assigning the fields, it yields null entries.
            get
            {
                yield return Argentina;
                yield return Australia;
                yield return Austria;
                yield return Belgium;
                yield return Brazil;
                yield return Canada;
                yield return Chile;
                yield return China;
                yield return Colombia;
                yield return Croatia;
                yield return CzechRepublic;
                yield return Denmark;
                yield return Ecuador;
                yield return Estonia;
                yield return Finland;
                yield return France;
                yield return Germany;
                yield return Greece;
                yield return HongKong;
                yield return India;
                yield return Indonesia;
                yield return Israel;
                yield return Italy;
                yield return Japan;
                yield return Latvia;
                yield return Lithuania;
                yield return Luxembourg;
                yield return Macedonia;
                yield return Malaysia;
                yield return Mexico;
                yield return Netherlands;
                yield return NewZealand;
                yield return Norway;
                yield return Pakistan;
                yield return Peru;
                yield return Philippines;
                yield return Poland;
                yield return Portugal;
                yield return Romania;
                yield return Russia;
                yield return Serbia;
                yield return Singapore;
                yield return Slovakia;
                yield return Slovenia;
                yield return SouthAfrica;
                yield return SouthKorea;
                yield return Spain;
                yield return Sweden;
                yield return Switzerland;
                yield return Taiwan;
                yield return Thailand;
                yield return UnitedKingdom;
                yield return UnitedStates;
                yield return Uruguay;
                yield return Venezuela;
                yield return Vietnam;
            }
        }

        /// <summary>
        /// Gets the semantic value.
        /// </summary>
        public string CountryName
        {
            // This is the fixed, non-localized English name from CountryForRegistration, not the
            // localized text; for example, SouthKorea gives "Korea". Use DisplayName for text
            // shown to the user.
            get { return _countryForRegistration.Value; }
        }

        /// <summary>
        /// Gets the country to display
        /// </summary>
        public string DisplayName
        {
            // The delegate runs on every access; no string is cached, so each call returns what
            // the resource gives at that moment.
            get { return _getDisplayNameFunc.Invoke(); }
        }

        /// <summary>
        /// The order of steps matters. Every country field must be assigned before Lookup is built,
        /// because Lookup is filled by enumerating All, which yields these static fields. If Lookup
        /// came first, All would yield nulls and reading c._isoCode would throw. Because the type
        /// has an explicit static constructor, this block runs on the first access to any static
        /// member. That access also triggers CountryForRegistration's own field initializers, so
        /// each CountryForRegistration value read below is already set.
        /// </summary>
        static MeterRegistrationCountry()
        {
            // Each instance pairs a two-letter code, the CountryForRegistration holding the fixed
            // English name, and a lambda for the localized name. The lambda delays reading the
            // resource until DisplayName is asked for; it is not read once here.
            Argentina 
                = new MeterRegistrationCountry(
                "AR", CountryForRegistration.Argentina,
                () => AppResources.RegistrationCountry_Argentina);

            Australia 
                = new MeterRegistrationCountry(
                "AU", CountryForRegistration.Australia,
                () => AppResources.RegistrationCountry_Australia);

            Austria 
                = new MeterRegistrationCountry(
                "AT", CountryForRegistration.Austria,
                () => AppResources.RegistrationCountry_Austria);

            Belgium 
                = new MeterRegistrationCountry(
                "BE", CountryForRegistration.Belgium,
                () => AppResources.RegistrationCountry_Belgium);

            Brazil 
                = new MeterRegistrationCountry(
                "BR", CountryForRegistration.Brazil,
                () => AppResources.RegistrationCountry_Brazil);

            Canada 
                = new MeterRegistrationCountry(
                "CA", CountryForRegistration.Canada,
                () => AppResources.RegistrationCountry_Canada);

            Chile 
                = new MeterRegistrationCountry(
                "CL", CountryForRegistration.Chile,
                () => AppResources.RegistrationCountry_Chile);

            China 
                = new MeterRegistrationCountry(
                "CN", CountryForRegistration.China,
                () => AppResources.RegistrationCountry_China);

            Colombia 
                = new MeterRegistrationCountry(
                "CO", CountryForRegistration.Colombia,
                () => AppResources.RegistrationCountry_Colombia);

            // The code is "HR", not the first letters of the English name, so a lookup for "CR"
            // finds nothing.
            Croatia
                = new MeterRegistrationCountry(
                "HR", CountryForRegistration.Croatia,
                () => AppResources.RegistrationCountry_Croatia);

            CzechRepublic
                = new MeterRegistrationCountry(
                "CZ", CountryForRegistration.CzechRepublic,
                () => AppResources.RegistrationCountry_CzechRepublic);

            Denmark 
                = new MeterRegistrationCountry(
                "DK", CountryForRegistration.Denmark,
                () => AppResources.RegistrationCountry_Denmark);

            Ecuador 
                = new MeterRegistrationCountry(
                "EC", CountryForRegistration.Ecuador,
                () => AppResources.RegistrationCountry_Ecuador);

            Estonia 
                = new MeterRegistrationCountry(
                "EE", CountryForRegistration.Estonia,
                () => AppResources.RegistrationCountry_Estonia);

            Finland 
                = new MeterRegistrationCountry(
                "FI", CountryForRegistration.Finland,
                () => AppResources.RegistrationCountry_Finland);

            France 
                = new MeterRegistrationCountry(
                "FR", CountryForRegistration.France,
                () => AppResources.RegistrationCountry_France);

            // The code is "DE", so a lookup for "GE" returns no country.
            Germany 
                = new MeterRegistrationCountry(
                "DE", CountryForRegistration.Germany,
                () => AppResources.RegistrationCountry_Germany);

            Greece 
                = new MeterRegistrationCountry(
                "GR", CountryForRegistration.Greece,
                () => AppResources.RegistrationCountry_Greece);

            HongKong 
                = new MeterRegistrationCountry(
                "HK", CountryForRegistration.HongKong,
                () => AppResources.RegistrationCountry_HongKong);

            India 
                = new MeterRegistrationCountry(
                "IN", CountryForRegistration.India,
                () => AppResources.RegistrationCountry_India);

            Indonesia 
                = new MeterRegistrationCountry(
                "ID", CountryForRegistration.Indonesia,
                () => AppResources.RegistrationCountry_Indonesia);

            Israel 
                = new MeterRegistrationCountry(
                "IL", CountryForRegistration.Israel,
                () => AppResources.RegistrationCountry_Israel);

            Italy 
                = new MeterRegistrationCountry(
                "IT", CountryForRegistration.Italy,
                () => AppResources.RegistrationCountry_Italy);

            Japan 
                = new MeterRegistrationCountry(
                "JP", CountryForRegistration.Japan,
                () => AppResources.RegistrationCountry_Japan);

            Latvia 
                = new MeterRegistrationCountry(
                "LV", CountryForRegistration.Latvia,
                () => AppResources.RegistrationCountry_Latvia);

            Lithuania 
                = new MeterRegistrationCountry(
                "LT", CountryForRegistration.Lithuania,
                () => AppResources.RegistrationCountry_Lithuania);

            Luxembourg 
                = new MeterRegistrationCountry(
                "LU", CountryForRegistration.Luxembourg,
                () => AppResources.RegistrationCountry_Luxembourg);

            Macedonia
                = new MeterRegistrationCountry(
                "MK", CountryForRegistration.Macedonia,
                () => AppResources.RegistrationCountry_Macedonia);

            Malaysia 
                = new MeterRegistrationCountry(
                "MY", CountryForRegistration.Malaysia,
                () => AppResources.RegistrationCountry_Malaysia);

            Mexico 
                = new MeterRegistrationCountry(
                "MX", CountryForRegistration.Mexico,
                () => AppResources.RegistrationCountry_Mexico);

            Netherlands 
                = new MeterRegistrationCountry(
                "NL", CountryForRegistration.Netherlands,
                () => AppResources.RegistrationCountry_Netherlands);

            NewZealand 
                = new MeterRegistrationCountry(
                "NZ", CountryForRegistration.NewZealand,
                () => AppResources.RegistrationCountry_NewZealand);

            Norway 
                = new MeterRegistrationCountry(
                "NO", CountryForRegistration.Norway,
                () => AppResources.RegistrationCountry_Norway);

            Pakistan 
                = new MeterRegistrationCountry(
                "PK", CountryForRegistration.Pakistan,
                () => AppResources.RegistrationCountry_Pakistan);

            Peru 
                = new MeterRegistrationCountry(
                "PE", CountryForRegistration.Peru,
                () => AppResources.RegistrationCountry_Peru);

            Philippines 
                = new MeterRegistrationCountry(
                "PH", CountryForRegistration.Philippines,
                () => AppResources.RegistrationCountry_Philippines);

            Poland 
                = new MeterRegistrationCountry(
                "PL", CountryForRegistration.Poland,
                () => AppResources.RegistrationCountry_Poland);

            Portugal 
                = new MeterRegistrationCountry(
                "PT", CountryForRegistration.Portugal,
                () => AppResources.RegistrationCountry_Portugal);

            Romania 
                = new MeterRegistrationCountry(
                "RO", CountryForRegistration.Romania,
                () => AppResources.RegistrationCountry_Romania);

            // This field is named Russia but points at CountryForRegistration.RussianFederation,
            // whose Value is "Russia". CountryName therefore returns "Russia".
            Russia 
                = new MeterRegistrationCountry(
                "RU", CountryForRegistration.RussianFederation,
                () => AppResources.RegistrationCountry_Russia);

            Serbia 
                = new MeterRegistrationCountry(
                "RS", CountryForRegistration.Serbia,
                () => AppResources.RegistrationCountry_Serbia);

            Singapore 
                = new MeterRegistrationCountry(
                "SG", CountryForRegistration.Singapore,
                () => AppResources.RegistrationCountry_Singapore);

            Slovakia 
                = new MeterRegistrationCountry(
                "SK", CountryForRegistration.Slovakia,
                () => AppResources.RegistrationCountry_Slovakia);

            Slovenia 
                = new MeterRegistrationCountry(
                "SI", CountryForRegistration.Slovenia,
                () => AppResources.RegistrationCountry_Slovenia);

            // The code is "ZA", not "SA".
            SouthAfrica 
                = new MeterRegistrationCountry(
                "ZA", CountryForRegistration.SouthAfrica,
                () => AppResources.RegistrationCountry_SouthAfrica);

            // SouthKorea points at CountryForRegistration.Korea, so CountryName returns "Korea"
            // while the code is "KR".
            SouthKorea 
                = new MeterRegistrationCountry(
                "KR", CountryForRegistration.Korea,
                () => AppResources.RegistrationCountry_SouthKorea);

            Spain 
                = new MeterRegistrationCountry(
                "ES", CountryForRegistration.Spain,
                () => AppResources.RegistrationCountry_Spain);

            Sweden 
                = new MeterRegistrationCountry(
                "SE", CountryForRegistration.Sweden,
                () => AppResources.RegistrationCountry_Sweden);

            // The code is "CH", so a lookup for "SW" or "SZ" finds nothing.
            Switzerland 
                = new MeterRegistrationCountry(
                "CH", CountryForRegistration.Switzerland,
                () => AppResources.RegistrationCountry_Switzerland);

            Taiwan 
                = new MeterRegistrationCountry(
                "TW", CountryForRegistration.Taiwan,
                () => AppResources.RegistrationCountry_Taiwan);

            Thailand 
                = new MeterRegistrationCountry(
                "TH", CountryForRegistration.Thailand,
                () => AppResources.RegistrationCountry_Thailand);

            // The code is "GB"; a lookup for "UK" returns no country.
            UnitedKingdom 
                = new MeterRegistrationCountry(
                "GB", CountryForRegistration.UnitedKingdom,
                () => AppResources.RegistrationCountry_UnitedKingdom);

            UnitedStates 
                = new MeterRegistrationCountry(
                "US", CountryForRegistration.UnitedStates,
                () => AppResources.RegistrationCountry_UnitedStates);

            Uruguay 
                = new MeterRegistrationCountry(
                "UY", CountryForRegistration.Uruguay,
                () => AppResources.RegistrationCountry_Uruguay);

            Venezuela 
                = new MeterRegistrationCountry(
                "VE", CountryForRegistration.Venezuela,
                () => AppResources.RegistrationCountry_Venezuela);

            Vietnam 
                = new MeterRegistrationCountry(
                "VN", CountryForRegistration.Vietnam,
                () => AppResources.RegistrationCountry_Vietnam);

            Lookup = new Dictionary<string, MeterRegistrationCountry>();

            // Keys are the codes. The default string comparer is ordinal and case-sensitive, so
            // "ar" does not find Argentina. ToDictionary throws on a duplicate key, so two
            // countries sharing a code would make the type initializer fail, and every later use
            // of the class would throw. A country must be yielded by All to be findable by code,
            // even if its field is assigned above.
            Lookup = All.ToDictionary(c => c._isoCode, c => c);
        }

        /// <summary>Initializes a new instance of the MeterRegistrationCountry class.</summary>
        /// <param cref="string" name="iso">The meter registration country ISO code.</param>
        /// <param cref="CountryForRegistration" name="countryForRegistration">
        /// The meter registration country instance.
        /// </param>
        /// <param cref="Func{TResult}" name="getDisplayNameFunc">The display function to execute.</param>
        internal MeterRegistrationCountry(
            string iso, 
            CountryForRegistration countryForRegistration,
            Func<string> getDisplayNameFunc)
        {
            // No argument is checked. The constructor is internal, so code in the same assembly
            // can create instances beyond the static ones. Those instances compare equal to a
            // static one whenever the codes match.
            _isoCode = iso;
            _countryForRegistration = countryForRegistration;
            _getDisplayNameFunc = getDisplayNameFunc;
        }

        /// <summary>
        /// Gets the ISO code for the country
        /// </summary>
        /// <returns> the ISO code of the current <see cref="MeterRegistrationCountry"/> object </returns>
        public string GetIsoCode()
        {
            // This is the same string that keys Lookup and drives Equals and GetHashCode. Every
            // static instance uses two uppercase letters, for example "GB" for UnitedKingdom.
            return this._isoCode;
        }

        /// <summary>
        /// This is the only field that takes part in equality and hashing. The country name and
        /// display name are ignored.
        /// </summary>
        private readonly string _isoCode;

        /// <summary>
        /// A dictionary for fast ISO 2 code => country lookup
        /// </summary>
        private static readonly IDictionary<string, MeterRegistrationCountry> Lookup;

        /// <summary>
        /// The <see cref="CountryForRegistration"/> instance for this object
        /// </summary>
        private readonly CountryForRegistration _countryForRegistration;

        /// <summary>
        /// Localized display value accessor function
        /// </summary>
        private readonly Func<string> _getDisplayNameFunc;

        /// <summary>
        /// Indicates whether the current object has the same value as the object provided.
        /// </summary>
        /// <param name="other">The object to compare to the current object.</param>
        /// <returns> <see langword="true" /> if the current 
        /// <see cref="MeterRegistrationCountry"/> object has the same value as the object provided, 
        /// otherwise, <see langword="false" />.</returns>
        public bool Equals(MeterRegistrationCountry other)
        {
            // No == operator is defined on this type, so this is a reference check against null.
            if (other == null)
            {
                return false;
            }

            // A reference-identity shortcut; the static instances are normally compared with
            // themselves.
            if (this == other)
            {
                return true;
            }

            // This resolves to the static object.Equals, which accepts null on either side and
            // then uses string equality. That comparison is ordinal and case-sensitive. Two
            // instances with code "FR" are equal even if they point at different
            // CountryForRegistration objects.
            return Equals(_isoCode, other._isoCode);
        }

        /// <summary>
        /// Indicates whether the current object has the same value as the object provided.
        /// </summary>
        /// <param name="obj">The object to compare to the current object.</param>
        /// <returns>
        /// <see langword="true" /> if the current <see cref="MeterRegistrationCountry"/> object has the 
        /// same value as the object provided, otherwise, <see langword="false" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, which keeps x.Equals(null) false.
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // A different type is never equal; for a MeterRegistrationCountry, the typed overload
            // then compares codes.
            return obj is MeterRegistrationCountry && Equals((MeterRegistrationCountry)obj);
        }

        /// <summary>
        /// Gets the hash code for the current object.
        /// </summary>
        /// <returns>A value that can be used to identify a current 
        /// <see cref="MeterRegistrationCountry"/> object.</returns>
        public override int GetHashCode()
        {
            // This must stay consistent with Equals, so it hashes the code alone. An instance
            // built with a null iso code would throw here. Every instance created in this file
            // passes a non-null code.
            return _isoCode.GetHashCode();
        }
    }
}
