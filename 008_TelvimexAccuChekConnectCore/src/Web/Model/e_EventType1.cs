namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="e_EventType", Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public enum e_EventType1 {
        
        Exercise,
        
        High_bG,
        
        Low_bG,
        
        Insulin,
        
        Breakfast,
        
        Lunch,
        
        Dinner,
        
        Bedtime,
    }
}
