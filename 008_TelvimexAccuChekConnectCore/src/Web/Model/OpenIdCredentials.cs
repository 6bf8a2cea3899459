using Newtonsoft.Json;
using System;

namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    ///-<summary>
    /// Token returned from GET /accounts.getJWT endpoint  (Gigya: accounts.getJWT() /socializeAjax_getOpenIDTokens.jsp) 
    ///</summary>
    public class TokenResponse
    {
        ///-<summary>
        /// The OpenID Access Token of the user, which is used to call the AWS STS endpoint as a ticket to get JWT token.
        ///</summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        ///-<summary>
        /// Time of expiration of the token in seconds
        ///</summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        ///-<summary>
        /// The OpenID Refresh Token of the user, which could be used to refresh the old tokens
        ///</summary>
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        ///-<summary>
        /// The OpenID Id Token of the user, which could be used to login in Secure Elicensing
        ///</summary>
        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        // Not in original json 
       
        ///-<summary>
        /// Expiration time in milliseconds
        ///</summary>
        [JsonProperty("exp")]
        public long Expiration { get; set; }
    }

    ///-<summary>
    /// Summary of the STS credencials
    ///</summary>
    public class StsCredentials
    {
        ///-<summary>
        /// The STS secret access key
        ///</summary>
        [JsonProperty("SecretAccessKey")]
        public string SecretAccessKey { get; set; }

        ///-<summary>
        /// The STS session token
        ///</summary>
        [JsonProperty("SessionToken")]
        public string SessionToken { get; set; }

        ///-<summary>
        /// The STS access key id
        ///</summary>
        [JsonProperty("AccessKeyId")]
        public string AccessKeyId { get; set; }

        ///-<summary>
        /// UTC date and time of expiration, the sample value shows the ISO 8601 format that your parser should work with.
        ///</summary>
        [JsonProperty("Expiration")]
        public DateTime Expiration { get; set; }
    }

    /// <summary>
    /// Credentials response parsed from JSON; the JSON property names must match the service's
    /// field names exactly, including their case.
    /// </summary>
    public class StsCredentialsResponse
    {
        ///-<summary>
        /// The STS credentials
        ///</summary>
        [JsonProperty("awsCredentials")]
        public StsCredentials AwsCredentials { get; set; }

        ///-<summary>
        /// The AWS resources the user has access
        ///</summary>
        [JsonProperty("awsResources")]
        public string[] AwsResources { get; set; }

        ///-<summary>
        /// User's Fhir ID (gigya metadata)
        ///</summary>
        [JsonProperty("fhirId")]
        public string FhirId { get; set; }

        ///-<summary>
        /// User's ID in gigya
        ///</summary>
        [JsonProperty("gigyaId")]
        public string GigyaId { get; set; }
    }

    ///-<summary>
    /// OpenIdCredentials
    ///</summary>
    /// <returns>A Token and STS credentials</returns>
    public class OpenIdCredentials
    {
        ///-<summary>
        /// Credentials issued from STS token
        ///</summary>
        public StsCredentialsResponse StsCredentialsResponse { get; set; }

        ///-<summary>
        /// OpenId token
        ///</summary>
        public TokenResponse TokenResponse { get; set; }
    }
}
