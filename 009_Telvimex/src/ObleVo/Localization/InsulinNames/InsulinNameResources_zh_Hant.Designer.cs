namespace Telvimex.ObleVo.Localization.InsulinNames {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class InsulinNameResources_zh_Hant {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InsulinNameResources_zh_Hant() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
					var type = typeof(InsulinNameResources_zh_Hant);
					var typeInfo = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(type);
					var assembly = typeInfo.Assembly;
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telvimex.ObleVo.Localization.InsulinNames.InsulinNameResources.zh-Hant", assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Insulin0 {
            get {
                return ResourceManager.GetString("Insulin0", resourceCulture);
            }
        }
        

        internal static string Insulin1000 {
            get {
                return ResourceManager.GetString("Insulin1000", resourceCulture);
            }
        }
        

        internal static string Insulin1001 {
            get {
                return ResourceManager.GetString("Insulin1001", resourceCulture);
            }
        }
        

        internal static string Insulin1002 {
            get {
                return ResourceManager.GetString("Insulin1002", resourceCulture);
            }
        }
        

        internal static string Insulin1003 {
            get {
                return ResourceManager.GetString("Insulin1003", resourceCulture);
            }
        }
        

        internal static string Insulin1004 {
            get {
                return ResourceManager.GetString("Insulin1004", resourceCulture);
            }
        }
        

        internal static string Insulin1005 {
            get {
                return ResourceManager.GetString("Insulin1005", resourceCulture);
            }
        }
        

        internal static string Insulin1006 {
            get {
                return ResourceManager.GetString("Insulin1006", resourceCulture);
            }
        }
        

        internal static string Insulin1007 {
            get {
                return ResourceManager.GetString("Insulin1007", resourceCulture);
            }
        }
        

        internal static string Insulin1008 {
            get {
                return ResourceManager.GetString("Insulin1008", resourceCulture);
            }
        }
        

        internal static string Insulin1009 {
            get {
                return ResourceManager.GetString("Insulin1009", resourceCulture);
            }
        }
        

        internal static string Insulin1010 {
            get {
                return ResourceManager.GetString("Insulin1010", resourceCulture);
            }
        }
        

        internal static string Insulin1011 {
            get {
                return ResourceManager.GetString("Insulin1011", resourceCulture);
            }
        }
        

        internal static string Insulin1012 {
            get {
                return ResourceManager.GetString("Insulin1012", resourceCulture);
            }
        }
        

        internal static string Insulin1013 {
            get {
                return ResourceManager.GetString("Insulin1013", resourceCulture);
            }
        }
        

        internal static string Insulin1014 {
            get {
                return ResourceManager.GetString("Insulin1014", resourceCulture);
            }
        }
        

        internal static string Insulin2000 {
            get {
                return ResourceManager.GetString("Insulin2000", resourceCulture);
            }
        }
        

        internal static string Insulin2001 {
            get {
                return ResourceManager.GetString("Insulin2001", resourceCulture);
            }
        }
        

        internal static string Insulin2002 {
            get {
                return ResourceManager.GetString("Insulin2002", resourceCulture);
            }
        }
        

        internal static string Insulin2003 {
            get {
                return ResourceManager.GetString("Insulin2003", resourceCulture);
            }
        }
        

        internal static string Insulin2004 {
            get {
                return ResourceManager.GetString("Insulin2004", resourceCulture);
            }
        }
        

        internal static string Insulin2005 {
            get {
                return ResourceManager.GetString("Insulin2005", resourceCulture);
            }
        }
        

        internal static string Insulin2006 {
            get {
                return ResourceManager.GetString("Insulin2006", resourceCulture);
            }
        }
        

        internal static string Insulin2007 {
            get {
                return ResourceManager.GetString("Insulin2007", resourceCulture);
            }
        }
        

        internal static string Insulin2008 {
            get {
                return ResourceManager.GetString("Insulin2008", resourceCulture);
            }
        }
        

        internal static string Insulin2009 {
            get {
                return ResourceManager.GetString("Insulin2009", resourceCulture);
            }
        }
        

        internal static string Insulin2010 {
            get {
                return ResourceManager.GetString("Insulin2010", resourceCulture);
            }
        }
        

        internal static string Insulin2011 {
            get {
                return ResourceManager.GetString("Insulin2011", resourceCulture);
            }
        }
        

        internal static string Insulin2012 {
            get {
                return ResourceManager.GetString("Insulin2012", resourceCulture);
            }
        }
        

        internal static string Insulin3000 {
            get {
                return ResourceManager.GetString("Insulin3000", resourceCulture);
            }
        }
        

        internal static string Insulin3001 {
            get {
                return ResourceManager.GetString("Insulin3001", resourceCulture);
            }
        }
        

        internal static string Insulin3002 {
            get {
                return ResourceManager.GetString("Insulin3002", resourceCulture);
            }
        }
        

        internal static string Insulin3003 {
            get {
                return ResourceManager.GetString("Insulin3003", resourceCulture);
            }
        }
        

        internal static string Insulin3004 {
            get {
                return ResourceManager.GetString("Insulin3004", resourceCulture);
            }
        }
        

        internal static string Insulin3005 {
            get {
                return ResourceManager.GetString("Insulin3005", resourceCulture);
            }
        }
        

        internal static string Insulin3006 {
            get {
                return ResourceManager.GetString("Insulin3006", resourceCulture);
            }
        }
        

        internal static string Insulin3007 {
            get {
                return ResourceManager.GetString("Insulin3007", resourceCulture);
            }
        }
        

        internal static string Insulin3008 {
            get {
                return ResourceManager.GetString("Insulin3008", resourceCulture);
            }
        }
        

        internal static string Insulin3009 {
            get {
                return ResourceManager.GetString("Insulin3009", resourceCulture);
            }
        }
        

        internal static string Insulin3010 {
            get {
                return ResourceManager.GetString("Insulin3010", resourceCulture);
            }
        }
        

        internal static string Insulin3011 {
            get {
                return ResourceManager.GetString("Insulin3011", resourceCulture);
            }
        }
        

        internal static string Insulin3012 {
            get {
                return ResourceManager.GetString("Insulin3012", resourceCulture);
            }
        }
        

        internal static string Insulin3013 {
            get {
                return ResourceManager.GetString("Insulin3013", resourceCulture);
            }
        }
        

        internal static string Insulin3014 {
            get {
                return ResourceManager.GetString("Insulin3014", resourceCulture);
            }
        }
        

        internal static string Insulin3015 {
            get {
                return ResourceManager.GetString("Insulin3015", resourceCulture);
            }
        }
        

        internal static string Insulin3016 {
            get {
                return ResourceManager.GetString("Insulin3016", resourceCulture);
            }
        }
        

        internal static string Insulin3017 {
            get {
                return ResourceManager.GetString("Insulin3017", resourceCulture);
            }
        }
        

        internal static string Insulin3018 {
            get {
                return ResourceManager.GetString("Insulin3018", resourceCulture);
            }
        }
        

        internal static string Insulin3019 {
            get {
                return ResourceManager.GetString("Insulin3019", resourceCulture);
            }
        }
        

        internal static string Insulin3020 {
            get {
                return ResourceManager.GetString("Insulin3020", resourceCulture);
            }
        }
        

        internal static string Insulin3021 {
            get {
                return ResourceManager.GetString("Insulin3021", resourceCulture);
            }
        }
        

        internal static string Insulin3022 {
            get {
                return ResourceManager.GetString("Insulin3022", resourceCulture);
            }
        }
        

        internal static string Insulin3023 {
            get {
                return ResourceManager.GetString("Insulin3023", resourceCulture);
            }
        }
        

        internal static string Insulin3024 {
            get {
                return ResourceManager.GetString("Insulin3024", resourceCulture);
            }
        }
        

        internal static string Insulin3025 {
            get {
                return ResourceManager.GetString("Insulin3025", resourceCulture);
            }
        }
        

        internal static string Insulin3026 {
            get {
                return ResourceManager.GetString("Insulin3026", resourceCulture);
            }
        }
        

        internal static string Insulin3027 {
            get {
                return ResourceManager.GetString("Insulin3027", resourceCulture);
            }
        }
        

        internal static string Insulin3028 {
            get {
                return ResourceManager.GetString("Insulin3028", resourceCulture);
            }
        }
        

        internal static string Insulin3029 {
            get {
                return ResourceManager.GetString("Insulin3029", resourceCulture);
            }
        }
        

        internal static string Insulin3030 {
            get {
                return ResourceManager.GetString("Insulin3030", resourceCulture);
            }
        }
        

        internal static string Insulin3031 {
            get {
                return ResourceManager.GetString("Insulin3031", resourceCulture);
            }
        }
        

        internal static string Insulin3032 {
            get {
                return ResourceManager.GetString("Insulin3032", resourceCulture);
            }
        }
        

        internal static string Insulin3033 {
            get {
                return ResourceManager.GetString("Insulin3033", resourceCulture);
            }
        }
        

        internal static string Insulin3034 {
            get {
                return ResourceManager.GetString("Insulin3034", resourceCulture);
            }
        }
        

        internal static string Insulin3035 {
            get {
                return ResourceManager.GetString("Insulin3035", resourceCulture);
            }
        }
        

        internal static string Insulin3036 {
            get {
                return ResourceManager.GetString("Insulin3036", resourceCulture);
            }
        }
        

        internal static string Insulin3037 {
            get {
                return ResourceManager.GetString("Insulin3037", resourceCulture);
            }
        }
        

        internal static string Insulin3038 {
            get {
                return ResourceManager.GetString("Insulin3038", resourceCulture);
            }
        }
        

        internal static string Insulin3039 {
            get {
                return ResourceManager.GetString("Insulin3039", resourceCulture);
            }
        }
        

        internal static string Insulin3040 {
            get {
                return ResourceManager.GetString("Insulin3040", resourceCulture);
            }
        }
        

        internal static string Insulin3041 {
            get {
                return ResourceManager.GetString("Insulin3041", resourceCulture);
            }
        }
        

        internal static string Insulin3042 {
            get {
                return ResourceManager.GetString("Insulin3042", resourceCulture);
            }
        }
        

        internal static string Insulin3043 {
            get {
                return ResourceManager.GetString("Insulin3043", resourceCulture);
            }
        }
        

        internal static string Insulin3044 {
            get {
                return ResourceManager.GetString("Insulin3044", resourceCulture);
            }
        }
        

        internal static string Insulin3045 {
            get {
                return ResourceManager.GetString("Insulin3045", resourceCulture);
            }
        }
        

        internal static string Insulin3046 {
            get {
                return ResourceManager.GetString("Insulin3046", resourceCulture);
            }
        }
        

        internal static string Insulin3047 {
            get {
                return ResourceManager.GetString("Insulin3047", resourceCulture);
            }
        }
        

        internal static string Insulin3048 {
            get {
                return ResourceManager.GetString("Insulin3048", resourceCulture);
            }
        }
        

        internal static string Insulin3049 {
            get {
                return ResourceManager.GetString("Insulin3049", resourceCulture);
            }
        }
        

        internal static string Insulin3050 {
            get {
                return ResourceManager.GetString("Insulin3050", resourceCulture);
            }
        }
        

        internal static string Insulin3051 {
            get {
                return ResourceManager.GetString("Insulin3051", resourceCulture);
            }
        }
        

        internal static string Insulin3052 {
            get {
                return ResourceManager.GetString("Insulin3052", resourceCulture);
            }
        }
        

        internal static string Insulin3053 {
            get {
                return ResourceManager.GetString("Insulin3053", resourceCulture);
            }
        }
        

        internal static string Insulin3054 {
            get {
                return ResourceManager.GetString("Insulin3054", resourceCulture);
            }
        }
        

        internal static string Insulin4000 {
            get {
                return ResourceManager.GetString("Insulin4000", resourceCulture);
            }
        }
        

        internal static string Insulin4001 {
            get {
                return ResourceManager.GetString("Insulin4001", resourceCulture);
            }
        }
        

        internal static string Insulin4002 {
            get {
                return ResourceManager.GetString("Insulin4002", resourceCulture);
            }
        }
        

        internal static string Insulin4003 {
            get {
                return ResourceManager.GetString("Insulin4003", resourceCulture);
            }
        }
        

        internal static string Insulin4004 {
            get {
                return ResourceManager.GetString("Insulin4004", resourceCulture);
            }
        }
        

        internal static string Insulin4005 {
            get {
                return ResourceManager.GetString("Insulin4005", resourceCulture);
            }
        }
        

        internal static string Insulin4006 {
            get {
                return ResourceManager.GetString("Insulin4006", resourceCulture);
            }
        }
        

        internal static string Insulin4007 {
            get {
                return ResourceManager.GetString("Insulin4007", resourceCulture);
            }
        }
        

        internal static string Insulin4008 {
            get {
                return ResourceManager.GetString("Insulin4008", resourceCulture);
            }
        }
        

        internal static string Insulin4009 {
            get {
                return ResourceManager.GetString("Insulin4009", resourceCulture);
            }
        }
        

        internal static string Insulin4010 {
            get {
                return ResourceManager.GetString("Insulin4010", resourceCulture);
            }
        }
        

        internal static string Insulin4011 {
            get {
                return ResourceManager.GetString("Insulin4011", resourceCulture);
            }
        }
        

        internal static string Insulin4012 {
            get {
                return ResourceManager.GetString("Insulin4012", resourceCulture);
            }
        }
        

        internal static string Insulin4013 {
            get {
                return ResourceManager.GetString("Insulin4013", resourceCulture);
            }
        }
        

        internal static string Insulin5000 {
            get {
                return ResourceManager.GetString("Insulin5000", resourceCulture);
            }
        }
        

        internal static string Insulin5001 {
            get {
                return ResourceManager.GetString("Insulin5001", resourceCulture);
            }
        }
        

        internal static string Insulin5002 {
            get {
                return ResourceManager.GetString("Insulin5002", resourceCulture);
            }
        }
        

        internal static string Insulin5003 {
            get {
                return ResourceManager.GetString("Insulin5003", resourceCulture);
            }
        }
        

        internal static string Insulin5004 {
            get {
                return ResourceManager.GetString("Insulin5004", resourceCulture);
            }
        }
        

        internal static string Insulin5005 {
            get {
                return ResourceManager.GetString("Insulin5005", resourceCulture);
            }
        }
        

        internal static string Insulin5006 {
            get {
                return ResourceManager.GetString("Insulin5006", resourceCulture);
            }
        }
        

        internal static string Insulin5007 {
            get {
                return ResourceManager.GetString("Insulin5007", resourceCulture);
            }
        }
        

        internal static string Insulin5008 {
            get {
                return ResourceManager.GetString("Insulin5008", resourceCulture);
            }
        }
        

        internal static string Insulin5009 {
            get {
                return ResourceManager.GetString("Insulin5009", resourceCulture);
            }
        }
        

        internal static string Insulin5010 {
            get {
                return ResourceManager.GetString("Insulin5010", resourceCulture);
            }
        }
        

        internal static string Insulin5011 {
            get {
                return ResourceManager.GetString("Insulin5011", resourceCulture);
            }
        }
        

        internal static string Insulin5012 {
            get {
                return ResourceManager.GetString("Insulin5012", resourceCulture);
            }
        }
        

        internal static string Insulin5013 {
            get {
                return ResourceManager.GetString("Insulin5013", resourceCulture);
            }
        }
        

        internal static string Insulin5014 {
            get {
                return ResourceManager.GetString("Insulin5014", resourceCulture);
            }
        }
        

        internal static string Insulin5015 {
            get {
                return ResourceManager.GetString("Insulin5015", resourceCulture);
            }
        }
        

        internal static string Insulin5016 {
            get {
                return ResourceManager.GetString("Insulin5016", resourceCulture);
            }
        }
        

        internal static string Insulin5017 {
            get {
                return ResourceManager.GetString("Insulin5017", resourceCulture);
            }
        }
        

        internal static string Insulin5018 {
            get {
                return ResourceManager.GetString("Insulin5018", resourceCulture);
            }
        }
        

        internal static string Insulin5019 {
            get {
                return ResourceManager.GetString("Insulin5019", resourceCulture);
            }
        }
        

        internal static string Insulin6000 {
            get {
                return ResourceManager.GetString("Insulin6000", resourceCulture);
            }
        }
    }
}
