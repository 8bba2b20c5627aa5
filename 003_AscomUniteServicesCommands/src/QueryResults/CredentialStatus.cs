using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    /// <summary>
    /// Credential verification results
    /// </summary>
    [DataContract]
    public enum CredentialStatus : int
    {
        /// <summary>
        /// Unite server successfully verified the credentials.
        /// </summary>
        [EnumMember]
        Ok = 0,

        /// <summary>
        /// Unite server encountered a general error while verifying the credentials.
        /// </summary>
        [EnumMember]
        UnknownServerError = 1,

        /// <summary>
        /// The specified password or user name is incorrect.
        /// </summary>
        [EnumMember]
        BadUserNameOrPassword = 2,

        /// <summary>
        /// The specified user account is blocked.
        /// </summary>
        [EnumMember]
        UserBlocked = 3,

        /// <summary>
        /// Unite Service was unable to establish a connection with the database.
        /// This might indicate network problems, proper database server settings (e.g. open port), or even a not running database server.
        /// </summary>
        [EnumMember]
        DatabaseConnectionError = 4,

        /// <summary>
        /// Unite Service encountered a database credentials error while verifying the credentials.
        /// This might indicate that currently saved Unite database credentials are invalid (e.g wrong database user/password).
        /// </summary>
        [EnumMember]
        DatabaseCredentialsError = 5,

        /// <summary>
        /// Server encountered unexpected database error.
        /// </summary>
        [EnumMember]
        DatabaseUnexpectedError = 6,

        /// <summary>
        /// Unite service encountered database migration issues.
        /// </summary>
        [EnumMember]
        DatabaseMigrationsError = 7,

        /// <summary>
        /// Unite service encountered error while trying to offload authentication to Active Directory
        /// </summary>
        [EnumMember]
        ActiveDirectoryAuthenticateError = 8,

        /// <summary>
        /// Unite service encownter time difference between Unite server and client machine
        /// </summary>
        [EnumMember]
        TimeSkewError = 9,

        /// <summary>
        /// Client encounter bad Unite server Url error.
        /// </summary>
        [EnumMember]
        BadServerUrl = 10,

        /// <summary>
        /// OpenId setting incorrect
        /// </summary>
        [EnumMember]
        OpenIdSettingsMissing = 100,

        /// <summary>
        /// OpenId setting invalid issuer
        /// </summary>
        [EnumMember]
        OpenIdInvalidIssuer = 101,

        /// <summary>
        /// OpenId cannot decode JWT token
        /// </summary>
        [EnumMember]
        OpenIdCannotDecodeJwt = 102,

        /// <summary>
        /// OpenId received invalid JWT token
        /// </summary>
        [EnumMember]
        OpenIdInvalidJwt = 103,

        /// <summary>
        /// OpenId received invalid JWT Subject
        /// </summary>
        [EnumMember]
        OpenIdInvalidSubject = 104,

        /// <summary>
        /// OpenId application uses invalid access rights group value
        /// </summary>
        [EnumMember]
        OpenIdInvalidAccessRightsGroupValue = 105,

        /// <summary>
        /// OpenId application uses invalid access rights group value type
        /// </summary>
        [EnumMember]
        OpenIdInvalidAccessRightsGroupValueType = 106,

        /// <summary>
        /// OpenId application setting invalid access rights group field type
        /// </summary>
        [EnumMember]
        OpenIdInvalidAccessRightsGroupFieldSetting = 107,

        /// <summary>
        /// OpenId application setting invalid organization ids value
        /// </summary>
        [EnumMember]
        OpenIdInvalidOrganizationIdsValue = 108,

        /// <summary>
        /// OpenId application setting invalid organization ids value type
        /// </summary>
        [EnumMember]
        OpenIdInvalidOrganizationIdsValueType = 109,

        /// <summary>
        /// OpenId application setting invalid organization ids field type
        /// </summary>
        [EnumMember]
        OpenIdInvalidOrganizationIdsFieldSetting = 110,

        /// <summary>
        /// OpenId application setting used invalid organization id
        /// </summary>
        [EnumMember]
        OpenIdInvalidOrganizationIdTypeSetting = 111,

        /// <summary>
        /// OpenId JWT token has expired
        /// </summary>
        [EnumMember]
        OpenIdTokenExpired = 112,

        /// <summary>
        /// OpenId configuration retriever timeout
        /// </summary>
        [EnumMember]
        OpenIdConnectConfigurationTimeOut = 113,

        /// <summary>
        /// OpenId integration is not enabled
        /// </summary>
        [EnumMember]
        OpenIdIntegrationIsDisabled = 114,

        /// <summary>
        /// OpenId Invalid JWT token Aud
        /// </summary>
        [EnumMember]
        OpenIdInvalidJwtAud = 115,

        /// <summary>
        /// OpenId used username claim did not exist in the payload
        /// </summary>
        [EnumMember]
        OpenIdUsernameClaimNotPresent = 116,

        /// <summary>
        /// Openid application setting used invalid competence credentials value type
        /// </summary>
        [EnumMember]
        OpenIdInvalidComptenceCredentialsValueType = 117,

        [EnumMember]
        OpenIdFailedToRetrieveJwks = 118,

        [EnumMember]
        OpenIdSubjectNotConfigured = 119,

        [EnumMember]
        OpenIdSubjectAlreadyInUse = 120,

        [EnumMember]
        OpenIdInternalError = 121,

        [EnumMember]
        OpenIdNoMatchingSubjectError = 122,

        [EnumMember]
        OpenIdJwksException = 123,

        [EnumMember]
        OpenIdTechnicalIssue = 124,

        /// <summary>
        /// Other names the client uses for the members above; without EnumMember they
        /// serialize under the names above.
        /// </summary>
        Fail = UnknownServerError,
        InvalidUserNameOrPassword = BadUserNameOrPassword,
        TemporarilyBlocked = UserBlocked,
        ActiveDirectoryAuthenticationError = ActiveDirectoryAuthenticateError,
        TimeSkewIssue = TimeSkewError,
        URLDoesNotMatchCertificate = BadServerUrl,
        OpenIdInvalidConfiguration = OpenIdSettingsMissing,
        OpenIdIssuerNotConfigured = OpenIdInvalidIssuer,
        OpenIdInvalidToken = OpenIdInvalidJwt,
        OpenIdFailedToLoadMetadata = OpenIdConnectConfigurationTimeOut,
        OpenIdInvalidAudience = OpenIdInvalidJwtAud,
    }
}
