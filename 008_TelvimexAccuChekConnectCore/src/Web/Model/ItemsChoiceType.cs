namespace Telvimex.AccuChekConnect.Core.Web.Model {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1", IncludeInSchema=false)]
    public enum ItemsChoiceType {
        
        Date,
        
        DateTime,
        
        Day,
        
        Hour,
        
        Minute,
        
        Month,
        
        Second,
        
        Time,
        
        Year,
    }
}
