namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    /// <summary>
    /// Lists the supported countries for registration
    /// </summary>
    public sealed class CountryForRegistration
    {
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Algeria country.
        /// </summary>
        public static readonly CountryForRegistration Algeria
            = new CountryForRegistration("Algeria");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Argentina country.
        /// </summary>
        public static readonly CountryForRegistration Argentina 
            = new CountryForRegistration("Argentina");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Armenia country.
        /// </summary>
        public static readonly CountryForRegistration Armenia 
            = new CountryForRegistration("Armenia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Australia country.
        /// </summary>
        public static readonly CountryForRegistration Australia 
            = new CountryForRegistration("Australia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Austria country.
        /// </summary>
        public static readonly CountryForRegistration Austria 
            = new CountryForRegistration("Austria");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Bahrain country.
        /// </summary>
        public static readonly CountryForRegistration Bahrain
            = new CountryForRegistration("Bahrain");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Belarus country.
        /// </summary>
        public static readonly CountryForRegistration Belarus
            = new CountryForRegistration("Belarus");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Belgium country.
        /// </summary>
        public static readonly CountryForRegistration Belgium 
            = new CountryForRegistration("Belgium");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Brazil country.
        /// </summary>
        public static readonly CountryForRegistration Brazil 
            = new CountryForRegistration("Brazil");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Bulgaria country.
        /// </summary>
        public static readonly CountryForRegistration Bulgaria 
            = new CountryForRegistration("Bulgaria");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Canada country.
        /// </summary>
        public static readonly CountryForRegistration Canada 
            = new CountryForRegistration("Canada");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Chile country.
        /// </summary>
        public static readonly CountryForRegistration Chile 
            = new CountryForRegistration("Chile");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the China country.
        /// </summary>
        public static readonly CountryForRegistration China 
            = new CountryForRegistration("China");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Colombia country.
        /// </summary>
        public static readonly CountryForRegistration Colombia 
            = new CountryForRegistration("Colombia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Costa Rica country.
        /// </summary>
        public static readonly CountryForRegistration CostaRica 
            = new CountryForRegistration("Costa Rica");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Croatia country.
        /// </summary>
        public static readonly CountryForRegistration Croatia 
            = new CountryForRegistration("Croatia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Cuba country.
        /// </summary>
        public static readonly CountryForRegistration Cuba
            = new CountryForRegistration("Cuba");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Czech Republic country.
        /// </summary>
        public static readonly CountryForRegistration CzechRepublic 
            = new CountryForRegistration("Czech Republic");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Denmark country.
        /// </summary>
        public static readonly CountryForRegistration Denmark 
            = new CountryForRegistration("Denmark");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Dominican Republic country.
        /// </summary>
        public static readonly CountryForRegistration DominicanRepublic
            = new CountryForRegistration("Dominican Republic");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Ecuador country.
        /// </summary>
        public static readonly CountryForRegistration Ecuador 
            = new CountryForRegistration("Ecuador");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Egypt country.
        /// </summary>
        public static readonly CountryForRegistration Egypt
            = new CountryForRegistration("Egypt");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the El Salvador country.
        /// </summary>
        public static readonly CountryForRegistration ElSalvador 
            = new CountryForRegistration("El Salvador");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Estonia country.
        /// </summary>
        public static readonly CountryForRegistration Estonia 
            = new CountryForRegistration("Estonia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Finland country.
        /// </summary>
        public static readonly CountryForRegistration Finland 
            = new CountryForRegistration("Finland");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the France country.
        /// </summary>
        public static readonly CountryForRegistration France 
            = new CountryForRegistration("France");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Germany country.
        /// </summary>
        public static readonly CountryForRegistration Germany 
            = new CountryForRegistration("Germany");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Greece country.
        /// </summary>
        public static readonly CountryForRegistration Greece 
            = new CountryForRegistration("Greece");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Guatemala country.
        /// </summary>
        public static readonly CountryForRegistration Guatemala 
            = new CountryForRegistration("Guatemala");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Honduras country.
        /// </summary>
        public static readonly CountryForRegistration Honduras 
            = new CountryForRegistration("Honduras");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Hong Kong country.
        /// </summary>
        public static readonly CountryForRegistration HongKong 
            = new CountryForRegistration("Hong Kong");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the India country.
        /// </summary>
        public static readonly CountryForRegistration India 
            = new CountryForRegistration("India");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Indonesia country.
        /// </summary>
        public static readonly CountryForRegistration Indonesia 
            = new CountryForRegistration("Indonesia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Iraq country.
        /// </summary>
        public static readonly CountryForRegistration Iraq
            = new CountryForRegistration("Iraq");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Ireland country.
        /// </summary>
        public static readonly CountryForRegistration Ireland
            = new CountryForRegistration("Ireland");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Israel country.
        /// </summary>
        public static readonly CountryForRegistration Israel 
            = new CountryForRegistration("Israel");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Italy country.
        /// </summary>
        public static readonly CountryForRegistration Italy 
            = new CountryForRegistration("Italy");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Japan country.
        /// </summary>
        public static readonly CountryForRegistration Japan 
            = new CountryForRegistration("Japan");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Jordan country.
        /// </summary>
        public static readonly CountryForRegistration Jordan
            = new CountryForRegistration("Jordan");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Kazakhstan country.
        /// </summary>
        public static readonly CountryForRegistration Kazakhstan
            = new CountryForRegistration("Kazakhstan");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Korea country.
        /// </summary>
        public static readonly CountryForRegistration Korea 
            = new CountryForRegistration("Korea");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Kuwait country.
        /// </summary>
        public static readonly CountryForRegistration Kuwait
            = new CountryForRegistration("Kuwait");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Latvia country.
        /// </summary>
        public static readonly CountryForRegistration Latvia 
            = new CountryForRegistration("Latvia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Lebanon country.
        /// </summary>
        public static readonly CountryForRegistration Lebanon
            = new CountryForRegistration("Lebanon");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Libya country.
        /// </summary>
        public static readonly CountryForRegistration Libya
            = new CountryForRegistration("Libya");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Lithuania country.
        /// </summary>
        public static readonly CountryForRegistration Lithuania 
            = new CountryForRegistration("Lithuania");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Luxembourg country.
        /// </summary>
        public static readonly CountryForRegistration Luxembourg 
            = new CountryForRegistration("Luxembourg");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Macedonia country.
        /// </summary>
        public static readonly CountryForRegistration Macedonia                 
            = new CountryForRegistration("Macedonia");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Maghreb country.
        /// </summary>
        public static readonly CountryForRegistration Maghreb
            = new CountryForRegistration("Maghreb");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Malaysia country.
        /// </summary>
        public static readonly CountryForRegistration Malaysia 
            = new CountryForRegistration("Malaysia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Mexico country.
        /// </summary>
        public static readonly CountryForRegistration Mexico 
            = new CountryForRegistration("Mexico");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Middle East country.
        /// </summary>
        public static readonly CountryForRegistration MiddleEast 
            = new CountryForRegistration("Middle East");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Moldova country.
        /// </summary>
        public static readonly CountryForRegistration Moldova 
            = new CountryForRegistration("Moldova");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Morocco country.
        /// </summary>
        public static readonly CountryForRegistration Morocco
            = new CountryForRegistration("Morocco");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Netherlands country.
        /// </summary>
        public static readonly CountryForRegistration Netherlands 
            = new CountryForRegistration("Netherlands");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the New Zealand country.
        /// </summary>
        public static readonly CountryForRegistration NewZealand 
            = new CountryForRegistration("New Zealand");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Nicaragua country.
        /// </summary>
        public static readonly CountryForRegistration Nicaragua 
            = new CountryForRegistration("Nicaragua");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Norway country.
        /// </summary>
        public static readonly CountryForRegistration Norway 
            = new CountryForRegistration("Norway");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Oman country.
        /// </summary>
        public static readonly CountryForRegistration Oman
            = new CountryForRegistration("Oman");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Pakistan country.
        /// </summary>
        public static readonly CountryForRegistration Pakistan 
            = new CountryForRegistration("Pakistan");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Palastine country.
        /// </summary>
        public static readonly CountryForRegistration Palastine
            = new CountryForRegistration("Palastine");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Panama country.
        /// </summary>
        public static readonly CountryForRegistration Panama 
            = new CountryForRegistration("Panama");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Peru country.
        /// </summary>
        public static readonly CountryForRegistration Peru 
            = new CountryForRegistration("Peru");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Philippines country.
        /// </summary>
        public static readonly CountryForRegistration Philippines 
            = new CountryForRegistration("Philippines");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Poland country.
        /// </summary>
        public static readonly CountryForRegistration Poland 
            = new CountryForRegistration("Poland");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Portugal country.
        /// </summary>
        public static readonly CountryForRegistration Portugal 
            = new CountryForRegistration("Portugal");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Qatar country.
        /// </summary>
        public static readonly CountryForRegistration Qatar
            = new CountryForRegistration("Qatar");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Romania country.
        /// </summary>
        public static readonly CountryForRegistration Romania 
            = new CountryForRegistration("Romania");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Russian Federation country.
        /// </summary>
        public static readonly CountryForRegistration RussianFederation 
            = new CountryForRegistration("Russia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Saudi Arabia country.
        /// </summary>
        public static readonly CountryForRegistration SaudiArabia
            = new CountryForRegistration("Saudi Arabia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Serbia country.
        /// </summary>
        public static readonly CountryForRegistration Serbia 
            = new CountryForRegistration("Serbia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Singapore country.
        /// </summary>
        public static readonly CountryForRegistration Singapore 
            = new CountryForRegistration("Singapore");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Slovakia country.
        /// </summary>
        public static readonly CountryForRegistration Slovakia 
            = new CountryForRegistration("Slovakia");
        
        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Slovenia country.
        /// </summary>
        public static readonly CountryForRegistration Slovenia 
            = new CountryForRegistration("Slovenia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the South Africa country.
        /// </summary>
        public static readonly CountryForRegistration SouthAfrica 
            = new CountryForRegistration("South Africa");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Spain country.
        /// </summary>
        public static readonly CountryForRegistration Spain 
            = new CountryForRegistration("Spain");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Sweden country.
        /// </summary>
        public static readonly CountryForRegistration Sweden 
            = new CountryForRegistration("Sweden");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Switzerland country.
        /// </summary>
        public static readonly CountryForRegistration Switzerland 
            = new CountryForRegistration("Switzerland");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Syria country.
        /// </summary>
        public static readonly CountryForRegistration Syria
            = new CountryForRegistration("Syria");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Taiwan country.
        /// </summary>
        public static readonly CountryForRegistration Taiwan 
            = new CountryForRegistration("Taiwan");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Thailand country.
        /// </summary>
        public static readonly CountryForRegistration Thailand 
            = new CountryForRegistration("Thailand");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Tunisia country.
        /// </summary>
        public static readonly CountryForRegistration Tunisia
            = new CountryForRegistration("Tunisia");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Turkey country.
        /// </summary>
        public static readonly CountryForRegistration Turkey
            = new CountryForRegistration("Turkey");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Ukraine country.
        /// </summary>
        public static readonly CountryForRegistration Ukraine
            = new CountryForRegistration("Ukraine");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the UnitedArabEmerites country.
        /// </summary>
        public static readonly CountryForRegistration UnitedArabEmerites
            = new CountryForRegistration("United Arab Emerites");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the United Kingdom country.
        /// </summary>
        public static readonly CountryForRegistration UnitedKingdom 
            = new CountryForRegistration("United Kingdom");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the United States country.
        /// </summary>
        public static readonly CountryForRegistration UnitedStates 
            = new CountryForRegistration("United States");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Uruguay country.
        /// </summary>
        public static readonly CountryForRegistration Uruguay 
            = new CountryForRegistration("Uruguay");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Venezuela country.
        /// </summary>
        public static readonly CountryForRegistration Venezuela 
            = new CountryForRegistration("Venezuela");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Vietnam country.
        /// </summary>
        public static readonly CountryForRegistration Vietnam 
            = new CountryForRegistration("Vietnam");

        /// <summary>
        /// Gets the <see cref="CountryForRegistration"/> instance for the Yemen country.
        /// </summary>
        public static readonly CountryForRegistration Yemen
            = new CountryForRegistration("Yemen");

        /// <summary>Initializes a new instance of the CountryForRegistration class.</summary>
        /// <param name="value">A string representing a registration country.</param>
        private CountryForRegistration(string value) 
        {
            // Only this class can call the private constructor, so the set of instances is closed
            // to the static fields above. Value is the literal English text passed in. It is not
            // localized, and it can differ from the field name: RussianFederation holds "Russia".
            // No Equals or GetHashCode override exists, so two instances compare by reference
            // only. Value has a private setter and is assigned only here, so it stays fixed after
            // construction. Not every instance is paired with a MeterRegistrationCountry; Algeria,
            // for one, has no entry in that list.
            Value = value;
        }
        
        /// <summary>
        /// Gets the country semantic value.
        /// </summary>
        public string Value { get; private set; }
    }
}
