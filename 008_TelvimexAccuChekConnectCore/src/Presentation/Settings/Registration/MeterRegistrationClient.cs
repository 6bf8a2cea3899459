/*
 * Registers a user's meter with a remote service by posting a SOAP envelope and reading back a
 * response code. The constructor builds the HTTP client once, chaining the injected message
 * handlers in front of a plain HttpClientHandler. Each registration stamps a timestamp, builds an
 * authorization value by hashing the header fields and the country with SHA-256 and encrypting the
 * digest with an RSA public key embedded as a resource, fills the envelope template and posts it.
 * Send exceptions, non-success statuses and non-zero response codes come back as false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Security;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Client;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    public class MeterRegistrationClient : IMeterRegistrationClient
    {
        private readonly IHttpClient _httpClient;

        public MeterRegistrationClient(IWebClientExtensions clientExtensions, IHttpClientBuilder httpClientBuilder, IUserSettings settings)
        {
            // The address comes from a factory that reads settings.RegistrationUrl rather than
            // from a fixed Uri; the two XML media types are handed to the builder along with the
            // handler chain.
            _httpClient = httpClientBuilder.Build(CreatePipeline(clientExtensions.MessageHandlers),
                () => new Uri(settings.RegistrationUrl), new System.Collections.Generic.List<string> {"application/xml", "text/xml"});
        }

        public async Task<bool> CreateRegistrationAsync(RegisteredUser user, RegisteredProduct product, bool emailsOptIn)
        {
            // The invariant culture keeps the weekday and month names in English whatever the
            // device language. The same string goes both into the envelope header and into the
            // hashed authorization, so both must come from this single value.
            var registerDate = DateTimeWrapper.Now.ZonedDateTime.ToString("dddd, MMMM dd, yyyy h:mmtt", CultureInfo.InvariantCulture);

            // These fixed strings are likewise both sent in the header and hashed; changing one
            // changes the authorization value.
            const string registerTarget = "Target";
            const string registerSource = "RegistrationSource";
            const string registerVersion = "UpdatedVersion";

            // The hash input joins date, target, source, version and country in that order, with
            // no separators.
            var auth = GetAutheticationData(registerDate, registerTarget, registerSource, registerVersion, user.Country.CountryName);

            // An empty relative URI leaves the target to the client's configured address.
            var request = new HttpRequestMessage(HttpMethod.Post, string.Empty);
            // SOAP 1.1 carries the operation name in the SOAPAction header.
            request.Headers.Add("SOAPAction", "ReceiveRegistration");

            var content = Soap(user, product, registerDate, registerTarget, registerSource, registerVersion, auth, emailsOptIn);
            request.Content = new StringContent(content);
            // StringContent sets a text/plain Content-Type by default, so it is removed and
            // replaced with text/xml; if the new header is rejected, the call returns false before
            // anything is sent.
            request.Content.Headers.Remove("Content-Type");
            if (!request.Content.Headers.TryAddWithoutValidation("Content-Type", "text/xml; charset=utf-8"))
            {
                return false;
            }

            Logger.Log<MeterRegistrationClient>("Sending registration request to server");

            HttpResponseMessage response;

            try
            {
                // Any exception from the send, such as a network failure, is logged by its message
                // and turned into false.
                response = await _httpClient.SendAsync(request);
            }
            catch (Exception e)
            {
                Logger.Log<MeterRegistrationClient>("Error sending registration: " + e.Message);
                return false;
            }

            // HTTP error statuses fail without reading the body.
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            var responseXml = await response.Content.ReadAsStringAsync();
            // Success depends on the response code inside the SOAP body, not only on the HTTP
            // status.
            return IsSuccessfulResponseCode(responseXml);
        }

        public Task<bool> UpdateRegistrationAsync(RegisteredUser user, RegisteredProduct product, bool emailsOptIn)
        {
            // An update sends exactly the same request as a new registration, with a fresh
            // timestamp and authorization.
            return CreateRegistrationAsync(user, product, emailsOptIn);
        }

        private static bool IsSuccessfulResponseCode(string response)
        {
            try
            {
                // The dot does not match newlines, so the element must sit on one line. For
                // <ResponseCode> 0 </ResponseCode> the group captures " 0 ", whitespace removal
                // leaves "0" and the result is true; a code of 1 or a missing element gives false.
                // A null response makes Match throw, which the catch turns into false.
                var regex = new Regex("<ResponseCode.*>(.*)</ResponseCode>");
                var match = regex.Match(response);

                if (match.Success)
                {
                    return string.Equals(Regex.Replace(match.Groups[1].Captures[0].Value, @"\s", ""), "0", StringComparison.OrdinalIgnoreCase);
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the envelope template by position; any literal brace added to the template must be
        /// doubled, or String.Format throws. Names and email are escaped as XML text; the date of
        /// birth is written year/month/day from unpadded numbers, and the opt-in flag as lowercase
        /// true or false.
        /// </summary>
        private static string Soap(RegisteredUser user,
                                   RegisteredProduct product,
                                   string registerDate,
                                   string registerTarget,
                                   string registerSource,
                                   string registerVersion,
                                   string auth,
                                   bool optIn)
        {
            return String.Format(
                @"<v:Envelope xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:d=""http://www.w3.org/2001/XMLSchema"" xmlns:c=""http://schemas.xmlsoap.org/soap/encoding/"" xmlns:v=""http://schemas.xmlsoap.org/soap/envelope/"">
                <v:Header />
                <v:Body>
                    <n0:RegistrationRequest xmlns:n0=""http://registration.example/biztalk/BlueNile/5.0"">
                        <Header>
                            <RegistrationDateTime>{0}</RegistrationDateTime>
                            <RegistrationTarget>{1}</RegistrationTarget>
                            <RegistrationSource>{2}</RegistrationSource>
                            <Version>{3}</Version>
                            <Authorization>{4}</Authorization>
                        </Header>
                        <User>
                            <FirstName>{5}</FirstName>
                            <LastName>{6}</LastName>
                            <DateOfBirth>{7}/{8}/{9}</DateOfBirth>
                            <EMail>{10}</EMail>
                            <Country>{11}</Country>
                        </User>
                        <Products>
                            <Product>
                                <Name>{12}</Name>
                                <Version>{13}</Version>
                                <Model>{14}</Model>
                                <SerialNumber>{15}</SerialNumber>
                            </Product>
                        </Products>
                        <OptIns>
                            <OptIn>
                                <Text>Email Opt-in</Text>
                                <Value>{16}</Value>
                            </OptIn>
                        </OptIns>
                    </n0:RegistrationRequest>
                </v:Body>
            </v:Envelope>",
                registerDate,
                registerTarget,
                registerSource,
                registerVersion,
                auth,
                Escape(user.FirstName),
                Escape(user.LastName),
                user.DateOfBirth.Year,
                user.DateOfBirth.Month,
                user.DateOfBirth.DayOfMonth,
                Escape(user.Email),
                user.Country.CountryName,
                product.Name,
                product.Version,
                product.Model,
                product.Serial,
                optIn.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// The manifest name is built from the namespace, folder and file name; if the file is
        /// renamed or moved, GetManifestResourceStream returns null and loading the key fails.
        /// </summary>
        private const string BlueNilePublicKeyResource = "Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration.bluenilePublic.pem";

        /// <summary>
        /// SHA-256 turns the joined strings into 32 bytes, RSA with PKCS#1 v1.5 padding encrypts
        /// them, and Base64 makes the result text. The key is read from the resource on every call,
        /// and the random padding makes the output differ between calls even for the same input.
        /// </summary>
        private static string GetAutheticationData(string datetime, string target, string source, string version, string country)
        {
            return
                Convert.ToBase64String(EncryptData(Hash(datetime + target + source + version + country), GetPemPublicKey()));
        }

        private static Byte[] Hash(string stringToHash)
        {
            // BlockUpdate feeds the UTF-8 bytes, and DoFinal writes the 32-byte digest into the
            // buffer and resets the digest.
            var sha256 = new Sha256Digest();

            var bytesToHash = Encoding.UTF8.GetBytes(stringToHash);
            sha256.BlockUpdate(bytesToHash, 0, bytesToHash.Length);
            var hashedBytes = new byte[sha256.GetDigestSize()];
            sha256.DoFinal(hashedBytes, 0);

            return hashedBytes;
        }

        private static Byte[] EncryptData(Byte[] byteDataToEncrypt, AsymmetricKeyParameter key)
        {
            // RSA here encrypts one block: the input may be at most the key length in bytes minus
            // 11, which the 32-byte digest fits for common key sizes.
            var cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
            cipher.Init(true, key);
            var encryptedData = cipher.DoFinal(byteDataToEncrypt);

            return encryptedData;
        }

        // see http://www.codeproject.com/Questions/256108/using-PEM-key-format-for-rsa-encryption
        private static AsymmetricKeyParameter GetPemPublicKey()
        {
            using (var str = typeof (MeterRegistrationClient).GetTypeInfo().Assembly.GetManifestResourceStream(BlueNilePublicKeyResource))
            using (var reader = new StreamReader(str))
            {
                // Strips the PEM armor and trims; the line breaks left inside the Base64 are
                // skipped as whitespace by Convert.FromBase64String, and PublicKeyFactory parses
                // the decoded DER public key structure into a key parameter.
                var keyData = reader.ReadToEnd()
                    .Replace("-----BEGIN PUBLIC KEY-----", string.Empty)
                    .Replace("-----END PUBLIC KEY-----", string.Empty)
                    .Trim();

                return PublicKeyFactory.CreateKey(Convert.FromBase64String(keyData));
            }
        }

        private static string Escape(string input)
        {
            // XText.ToString returns the text with markup characters such as & and < replaced by
            // entities, so a name containing them stays element text.
            return new XText(input).ToString();
        }

        private static HttpMessageHandler CreatePipeline(System.Collections.Generic.IEnumerable<DelegatingHandler> handlers)
        {
            HttpMessageHandler innerHandler = new HttpClientHandler();
            // Reversing before wrapping keeps list order on the way out: with handlers [A, B], B
            // wraps the HttpClientHandler, A wraps B and is returned, so a request passes A, then
            // B, then the network handler.
            foreach (var handler in handlers.Reverse())
            {
                handler.InnerHandler = innerHandler;
                innerHandler = handler;
            }

            return innerHandler;
        }
    }
}
