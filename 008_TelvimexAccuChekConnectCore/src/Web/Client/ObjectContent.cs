/*
 * Sends an object as an HTTP string body by serializing it to XML with an XmlSerializer for the
 * static type T, then handing the text to StringContent.
 */
using System.Net.Http;
using System.Xml;
using System.Xml.Serialization;

namespace Telvimex.AccuChekConnect.Core.Web.Client
{
    public class ObjectContent<T> : StringContent
    {
        public ObjectContent(T content): base(SerializeContent(content))
        {
        }

        private static string SerializeContent(T content)
        {
            // The XML declaration is left out, so the body starts directly at the root element.
            var xmlSettings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (var stringWriter = new System.IO.StringWriter())
            using (var writer = XmlWriter.Create(stringWriter, xmlSettings))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, content);
                return stringWriter.ToString();
            }
        }
    }
}
