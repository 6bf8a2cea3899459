namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_SyncChangeType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.sync.new")]
        cdfsyncnew,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.sync.updated")]
        cdfsyncupdated,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.sync.deleted")]
        cdfsyncdeleted,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.sync.change.down")]
        cdfsyncchangedown,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.sync.undeleted")]
        cdfsyncundeleted,
    }
}
