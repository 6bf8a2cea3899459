/*
 * Checks an HCP code against a remote SOAP authorization service. Validate builds a token: it
 * hashes date, feature id and country with SHA-256, encrypts the hash with an RSA public key read
 * from an embedded PEM resource, and Base64-encodes the result. It then posts a SOAP envelope
 * holding the escaped code and the token, and reads a response_code item from the XML reply. Only
 * a response code of 0 counts as valid. The HTTP client is built once in the constructor, with the
 * injected delegating handlers chained in front of a plain HttpClientHandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Security;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Client;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class HCPCodeValidator : IHCPCodeValidator
    {
        private const string PASPublicKeyResource = "Telvimex.AccuChekConnect.Core.Web.PASPublic.pem";
        
        private readonly IHttpClient _httpClient;
        private readonly IApplicationMetadata _metaData;

        public HCPCodeValidator(
            IWebClientExtensions clientExtensions,
            IHttpClientBuilder httpClientBuilder, 
            IUserSettings settings,
            IApplicationMetadata metaData)
        {
            // The base address is passed as a delegate reading settings.ActivationUrl, not as a
            // fixed Uri, and the client accepts only "application/xml".
            _httpClient = httpClientBuilder.Build(CreatePipeline(clientExtensions.MessageHandlers),
                () => new Uri(settings.ActivationUrl),
                new List<string>
                {
                    "application/xml"
                }
            );

            _metaData = metaData;
        }

        /// <summary>
        /// Returns the value of the first item whose key element is response_code, parsed with the
        /// invariant culture. For example,
        /// &lt;item&gt;&lt;key&gt;response_code&lt;/key&gt;&lt;value&gt;0&lt;/value&gt;&lt;/item&gt;
        /// gives 0. The result is null when no such item exists, when its value element is missing
        /// or not an integer, or when the XML is malformed.
        /// </summary>
        private static int? GetResponseCode(string response)
        {
            try
            {
                var xml = XDocument.Parse(response);
                var result = (from item in xml.Descendants("item")
                    where (from x in item.Elements("key") where x.Value == "response_code" select x).Any()
                    select (int?) int.Parse(item.Element("value").Value, System.Globalization.CultureInfo.InvariantCulture)).FirstOrDefault();
                return result;

            }
            catch
            {
                return null;
            }
        }

        private static string Soap(string code, string datetime, string featureid, string auth, string country)
        { 
            // string.Format inserts the values without escaping, so the caller must escape the
            // code first. The token is Base64, which has no XML-special characters.
            var soap = string.Format(@"<v:Envelope xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:d=""http://www.w3.org/2001/XMLSchema"" xmlns:c=""http://schemas.xmlsoap.org/soap/encoding/"" xmlns:v=""http://schemas.xmlsoap.org/soap/envelope/"">
    <v:Header />
    <v:Body>
        <urn:ota_soap_authorize xmlns=""urn:soap_server"">
            <Code>{0}</Code>
            <ActivationDateTime>{1}</ActivationDateTime>
            <FeatureID>{2}</FeatureID>
            <Authorization>{3}</Authorization>
            <Country>{4}</Country>
        </urn:ota_soap_authorize>
    </v:Body>
</v:Envelope>",
code, datetime, featureid, auth, country);

            return soap;
        }

        /// <summary>
        /// Get Authetication Data.
        /// </summary>
        /// <param name="dateTime">Date Time to send.</param>
        /// <param name="featureId">Feature id of code management.</param>
        /// <param name="country">Country code response by service.</param>
        /// <returns>Authetication Data.</returns>
        private static string GetAutheticationData(string dateTime, string featureId, string country)
        {
            // The key is read again from the embedded resource on every call.
            var keyParameter  = GetPemPublicKey();

            // The parts are joined without separators. With an empty date, "01" and country "DE",
            // the hashed text is "01DE".
            var encryptedData = EncryptData(Hash(dateTime + featureId + country), keyParameter);
            var encodedString = Convert.ToBase64String(encryptedData);

            return encodedString;
        }

        /// <summary>
        /// Hash process.
        /// </summary>
        /// <param name="stringToHash">String to hash.</param>
        /// <returns>Hash result.</returns>
        private static byte[] Hash(string stringToHash)
        {
            // Produces a 32-byte SHA-256 digest of the UTF-8 bytes.
            var digest = new Sha256Digest();
            var bytes = Encoding.UTF8.GetBytes(stringToHash);
            digest.BlockUpdate(bytes, 0, bytes.Length);
            var output = new byte[digest.GetDigestSize()];
            digest.DoFinal(output, 0);
            return output;
        }

        /// <summary>
        /// Applies the RSA cipher with PKCS#1 padding to the data.
        /// </summary>
        /// <param name="byteDataToEncrypt">Data to encrypt.</param>
        /// <param name="key">Key fot encrypt.</param>
        /// <returns>Return the encrypted data result.</returns>
        public static byte[] EncryptData(byte[] byteDataToEncrypt, AsymmetricKeyParameter key)
        {
            // RSA encrypts a single block here, so the input must be no longer than the key size
            // minus 11 bytes of PKCS#1 padding. The 32-byte hash fits any key of 512 bits or more,
            // and the padding is random, so each call yields a different token.
            var cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");

            //RSA encryption.
            cipher.Init(forEncryption: true, parameters: key);
            var byteDataArray = cipher.DoFinal(byteDataToEncrypt);

            return byteDataArray;
        }

        private static AsymmetricKeyParameter GetPemPublicKey()
        {
            // GetManifestResourceStream returns null when the resource name does not match, and
            // the StreamReader constructor then throws ArgumentNullException.
            using (var stream = typeof(HCPCodeValidator).GetTypeInfo().Assembly.GetManifestResourceStream(PASPublicKeyResource))
            using (var sr = new StreamReader(stream))
            {
                //read all text
                var text = sr.ReadToEnd();

                // remove begin and end statements of pem, i.e -----BEGIN PUBLIC KEY-----
                text = text.Replace("-----BEGIN PUBLIC KEY-----", string.Empty)
                    .Replace("-----END PUBLIC KEY-----", string.Empty).Trim();

                // next we need to convert to byte
                var data = Convert.FromBase64String(text);

                // return asymmetric parameter (RSA Public Key)
                return PublicKeyFactory.CreateKey(data);
            }
        }

        //Lets the XML library handle the escaping
        private static string Escape(string input)
        {
            // XText.ToString escapes markup characters, so "a<b&c" becomes "a&lt;b&amp;c" and
            // cannot break the envelope.
            var escapeNode = new XText(input); 
            var escapedXml = escapeNode.ToString(); 
            return escapedXml;
        }

        public async Task<bool> Validate(string hcpCode)
        {
            var countryCode = _metaData.CountryCode;
            // The same empty date, feature id "01" and country code go into both the token and the
            // envelope below.
            var autehticationString = GetAutheticationData("", "01", countryCode);

            // The request URI is empty, so the target comes from the base address the client was
            // built with.
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, string.Empty);
            httpRequestMessage.Headers.Add("SOAPAction", "ota_soap_authorize");
            var dataSoap = Soap(Escape(hcpCode), "", "01", autehticationString, countryCode);
            httpRequestMessage.Content = new StringContent(dataSoap);
            httpRequestMessage.Content.Headers.Add("ContentType", "text/xml;charset=\"utf-8\"");

            var response = await _httpClient.SendAsync(httpRequestMessage);
            var content = await response.Content.ReadAsStringAsync();
            var responseCode = GetResponseCode(content);

            // Only the parsed body decides the result. A missing, unparsable or non-zero response
            // code all give false.
            return responseCode.HasValue && responseCode.Value == 0;
        }

        private static HttpMessageHandler CreatePipeline(IEnumerable<DelegatingHandler> handlers)
        {
            HttpMessageHandler innerMessageHandler = new HttpClientHandler();
            // Reversing makes the first handler in the list the outermost. For [A, B] the chain is
            // A, then B, then HttpClientHandler.
            foreach (var handler in handlers.Reverse())
            {
                handler.InnerHandler = innerMessageHandler;
                innerMessageHandler = handler;
            }
            return innerMessageHandler;
        }
    }
}
