/*
 * Holds the service claim type and service claim values as compile-time constants, so they can be
 * used as attribute arguments, which C# requires to be constant.
 */
namespace Ascom.Unite.Services.Authorization
{
    /// <summary>
    /// Claim type and values for the RequireClaim attributes of the service contracts.
    /// </summary>
    public static class ClaimConstants
    {
        /// <summary>
        /// ResourceId holds the same literal as SystemSetup.Claims.WebService, so a claim type
        /// matched through either constant is the same one.
        /// </summary>
        public static class Service
        {
            /// <summary>
            /// The claim type of the service claims (AscomClaimTypes.Service).
            /// </summary>
            public const string ResourceId = "urn:claim:unite/service";

            /// <summary>
            /// Each value spells its own identifier. AssignmentActivate matches the
            /// UserAssignmentFunction member of that name, and LocationRead matches
            /// ServiceClaims.GroupValues.LocationRead, so both places produce identical strings.
            /// </summary>
            public const string AssignmentActivate = "AssignmentActivate";
            public const string CatchNetProcedureRead = "CatchNetProcedureRead";
            public const string CatchNetProcedureWrite = "CatchNetProcedureWrite";
            /// <summary>
            /// Events, event elements and event kinds each come as a Create, Delete, Read and
            /// Update set; CatchNet procedures and integration templates have only Read and Write.
            /// </summary>
            public const string EventCreate = "EventCreate";
            public const string EventDelete = "EventDelete";
            public const string EventElementCreate = "EventElementCreate";
            public const string EventElementDelete = "EventElementDelete";
            public const string EventElementRead = "EventElementRead";
            public const string EventElementUpdate = "EventElementUpdate";
            public const string EventKindCreate = "EventKindCreate";
            public const string EventKindDelete = "EventKindDelete";
            public const string EventKindRead = "EventKindRead";
            public const string EventKindUpdate = "EventKindUpdate";
            public const string EventRead = "EventRead";
            public const string EventUpdate = "EventUpdate";
            /// <summary>
            /// Integrations add the Build, Rebuild, Reset and TearDown values beside the usual
            /// Create, Read, Update and Delete.
            /// </summary>
            public const string IntegrationBuild = "IntegrationBuild";
            public const string IntegrationCreate = "IntegrationCreate";
            public const string IntegrationDelete = "IntegrationDelete";
            public const string IntegrationRead = "IntegrationRead";
            public const string IntegrationRebuild = "IntegrationRebuild";
            public const string IntegrationReset = "IntegrationReset";
            public const string IntegrationTearDown = "IntegrationTearDown";
            public const string IntegrationTemplateRead = "IntegrationTemplateRead";
            public const string IntegrationTemplateWrite = "IntegrationTemplateWrite";
            public const string IntegrationUpdate = "IntegrationUpdate";
            public const string LocationConditionRead = "LocationConditionRead";
            public const string LocationRead = "LocationRead";
        }
    }
}
