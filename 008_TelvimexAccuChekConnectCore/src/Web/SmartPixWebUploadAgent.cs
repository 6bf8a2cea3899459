/*
 * Uploads one queued web record to an Amazon S3 bucket as a JSON bundle, using temporary session
 * credentials stored as JSON in the association's secret. The bucket and region come from the
 * first AWS resource string in those credentials. The record is converted by the FHIR converter
 * and written with KMS server-side encryption and metadata. An expired-token error from S3
 * triggers a token refresh and returns AuthExpired, so the base queue loop stops and keeps the
 * record; every outcome other than an OK status reports Failure.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web.Converters;
using Telvimex.AccuChekConnect.Core.Web.FhirAppKit;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.Logging;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class SmartPixWebUploadAgent : AbstractWebUploadAgent
    {
        private readonly IWebAssociationManager _webAssociationManager;
        private readonly IUserSettings _userSettings;
        private readonly OpenIdLoginManager _loginManager;
        private readonly WebRecordToFhirConverter _fhirConverter;

        public SmartPixWebUploadAgent(IWebAssociationManager webAssociationManager, IUserSettings userSettings,
            WebRecordRepository webRepo, INetworkMonitor networkMonitor, OpenIdLoginManager loginManager,
            WebRecordToFhirConverter fhirConverter)
            : base(webAssociationManager, webRepo, networkMonitor)
        {
            _webAssociationManager = webAssociationManager;
            _userSettings = userSettings;
            _loginManager = loginManager;
            _fhirConverter = fhirConverter;
        }

        protected override SendDataToWebResponse SendWebRecord(WebRecord webRecord)
        {
            SendDataToWebResponse responseValue = new SendDataToWebResponse()
            {
                Response = SendDataToWebResponse.WebResponse.Failure
            };

            // Parsed before the try block, so an exception while reading the secret or the
            // resource string goes to the caller, where ManageWebRecordQueue drops the record.
            OpenIdCredentials secret = JsonConvert.DeserializeObject<OpenIdCredentials>(_webAssociationManager.Association.ServerCredentials.Secret);
            StsCredentialsResponse credentials = secret.StsCredentialsResponse;
            // The resource string is split on colons: the last field names the bucket and the
            // fourth field (index 3) names the region, which falls back to us-east-1 when empty.
            var bucketName = credentials.AwsResources[0].Split(':').Last().Trim();
            var region = credentials.AwsResources[0].Split(':')[3].Trim();

            if (string.IsNullOrEmpty(region))
            {
                region = "us-east-1";
            }

            RegionEndpoint regionEndpoint = RegionEndpoint.GetBySystemName(region);

            try
            {
                IAmazonS3 client = new AmazonS3Client(
                    new SessionAWSCredentials(credentials.AwsCredentials.AccessKeyId, credentials.AwsCredentials.SecretAccessKey,                                     credentials.AwsCredentials.SessionToken), regionEndpoint);

                Bundle bundle = _fhirConverter.TransformToFhir(webRecord, secret.StsCredentialsResponse.FhirId);
                var fileName = bundle.Id + ".json";
                using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(bundle.ToJson())))
                {
                    PutObjectRequest request = new PutObjectRequest
                    {
                        BucketName = bucketName,
                        Key = fileName,
                        InputStream = stream,
                        ServerSideEncryptionMethod = ServerSideEncryptionMethod.AWSKMS,
                        ServerSideEncryptionKeyManagementServiceKeyId = _userSettings.AwsKmsIdKey,
                    };
                    request.Metadata.Add("timestamp", DateTime.Now.ToUniversalTime().ToString("o"));
                    request.Metadata.Add("gigyaId", credentials.GigyaId);
                    request.Metadata.Add("apiKey", _loginManager.ApiKey);
                    request.Metadata.Add("version", "1"); // NOTE this could change with a new Bundle serialization
                    // Blocks on the async upload, so a failure surfaces wrapped in an
                    // AggregateException.
                    PutObjectResponse response = client.PutObjectAsync(request).Result;
                    // Only HTTP 200 counts as success; any other status keeps the default Failure,
                    // which makes the caller delete the record.
                    if (HttpStatusCode.OK.Equals(response.HttpStatusCode))
                    {
                        responseValue.Response = SendDataToWebResponse.WebResponse.Success;
                    }
                }
            }
            catch (AggregateException e)
            {
                var exceptions = e.InnerExceptions.OfType<AmazonS3Exception>();

                var result = exceptions.FirstOrDefault();
                // Only the first S3 exception is inspected; any other aggregate error falls
                // through and returns Failure.
                if ("ExpiredToken".Equals(result?.ErrorCode))
                {
                    string refreshToken = secret.TokenResponse.RefreshToken;
                    // Waits for the refresh to finish before returning AuthExpired, which leaves
                    // the record queued for a later run.
                    _loginManager.RefreshWithToken(refreshToken).Wait();
                    responseValue.Response = SendDataToWebResponse.WebResponse.AuthExpired;
                    return responseValue;
                }
            }

            return responseValue;
        }

        /// <summary>
        /// Always reports success without doing any work; for this agent the refresh happens inside
        /// SendWebRecord when the token has expired.
        /// </summary>
        public override bool TryRefreshCredentials()
        {
            return true;
        }
    }
}
