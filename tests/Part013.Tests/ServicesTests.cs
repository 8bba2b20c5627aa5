/*
 * Covers server-side service plumbing: exception shielding and mapping to typed WCF faults,
 * password hashing, claim checks on contract methods, and notification publishing, both in process
 * inside ambient transactions and over the message bus. IGuardedService and GuardedService give
 * ServiceFactory's proxy methods that carry RequireClaim attributes, and ShieldedService gives
 * HostConfiguration a policy name through its ExceptionShielding attribute. The claim tests
 * replace Thread.CurrentPrincipal and put the previous principal back in finally blocks. The
 * publishing tests subscribe before they publish and wait at most five seconds for a delivery.
 */
using System;
using System.Security.Claims;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using Ascom.Unite.DuplexServices.Facades;
using Ascom.Unite.MessageQueue;
using Ascom.Unite.Services;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Services.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Newtonsoft.Json;
using Xunit;
using ExceptionMapper = Ascom.Unite.Services.ExceptionMapper;
using LocationInUseReason = Ascom.Unite.Services.Exceptions.LocationInUseReason;

namespace Part013.Tests
{
    /// <summary>
    /// The attributes on these methods are what the proxy checks; they differ only in the third
    /// argument, and the test below shows that UserRead alone passes ReadOrUpdate but not
    /// ReadAndUpdate.
    /// </summary>
    public interface IGuardedService
    {
        [RequireClaim("urn:claim:unite/service", "UserRead, UserUpdate")]
        string ReadAndUpdate();

        [RequireClaim("urn:claim:unite/service", "UserRead, UserUpdate", true)]
        string ReadOrUpdate();
    }

    /// <summary>
    /// Both methods return a constant, so a "done" result shows that the claim check let the call
    /// through.
    /// </summary>
    public class GuardedService : IGuardedService
    {
        public string ReadAndUpdate() => "done";

        public string ReadOrUpdate() => "done";
    }

    /// <summary>
    /// HostConfiguration.Configure reads this policy name, and the ExceptionPolicy calls below use
    /// it.
    /// </summary>
    [ExceptionShielding("Part013Policy")]
    public class ShieldedService
    {
    }

    public class ServicesTests
    {
        [Fact]
        public void HostConfiguration_ShieldsExceptionsAsTypedFaults()
        {
            // Configure sets up the shielding policy named on the attribute; the final assertion
            // shows that an object without the attribute is refused with ArgumentException.
            HostConfiguration.Configure(new ShieldedService());

            // The out parameter receives the exception that replaces the handled one, and here
            // that is the typed fault.
            ExceptionPolicy.HandleException(new LocationInUseException(
                LocationInUseReason.Reserved, LocationInUseOperation.Delete, new[] { 1 }, new[] { 2 }, new[] { 3 }, "in use"), "Part013Policy", out var location);
            ExceptionPolicy.HandleException(new MessagingGroupMaxNoOfMembersException("full"), "Part013Policy", out var members);
            // DataLinkMissingException has no fault type of its own, so it comes out as a plain
            // FaultException<ServiceFault>, as asserted below.
            ExceptionPolicy.HandleException(new DataLinkMissingException(), "Part013Policy", out var unknown);

            var detail = Assert.IsType<FaultException<LocationInUseServiceFault>>(location).Detail;
            // LocationInUseOperation.Delete maps to the contract's LocationOperation.Delete, and
            // the third id array, { 3 }, becomes IntegrationIds.
            Assert.Equal(LocationOperation.Delete, detail.Operation);
            Assert.Equal(new[] { 3 }, detail.IntegrationIds);
            // Each shielded fault carries a handling-instance id that is not empty.
            Assert.NotEqual(Guid.Empty, detail.HandlingInstanceId);
            Assert.IsType<FaultException<MessagingGroupMaxNoOfMembersServiceFault>>(members);
            Assert.IsType<FaultException<ServiceFault>>(unknown);
            Assert.Throws<ArgumentException>(() => HostConfiguration.Configure(new object()));
        }

        [Fact]
        public void ExceptionMapper_MapsExceptionToItsFaultAndUnknownToDefault()
        {
            // The mapper is called directly here, with no policy in between, to check each field
            // translation on its own.
            var location = ExceptionMapper.MapExceptionToServiceFault(new LocationInUseException(
                LocationInUseReason.ExistsEnabled, LocationInUseOperation.Deletion, new[] { 1 }, new[] { 2 }, new[] { 3 }, "in use"));
            var faultException = (FaultException<LocationInUseServiceFault>)ExceptionMapper.MapExceptionToFaultException(new LocationInUseException(
                LocationInUseReason.Exists, LocationInUseOperation.LocationMove, new int[0], new int[0], new int[0], "in use"));
            var notFound = ExceptionMapper.MapExceptionToServiceFault(new ItemNotFoundException("gone") { Name = "Event 7" });

            var inUse = Assert.IsType<LocationInUseServiceFault>(location);
            // ExistsEnabled becomes EnabledLocationConditions and Deletion becomes Delete, and the
            // second id array, { 2 }, becomes LocationIds.
            Assert.Equal(Ascom.Unite.Services.DataContracts.ServiceFaults.LocationInUseReason.EnabledLocationConditions, inUse.Reason);
            Assert.Equal(LocationOperation.Delete, inUse.Operation);
            Assert.Equal(new[] { 2 }, inUse.LocationIds);
            Assert.Equal(LocationOperation.Move, faultException.Detail.Operation);
            Assert.Equal("Event 7", Assert.IsType<ItemNotFoundServiceFault>(notFound).Name);
            Assert.IsType<UserAssignmentVersionFault>(ExceptionMapper.MapExceptionToServiceFault(new UserAssignmentVersionException("old")));
            // GetType is compared so that only the base ServiceFault passes and any derived fault
            // fails.
            Assert.Equal(typeof(ServiceFault), ExceptionMapper.MapExceptionToServiceFault(new InvalidOperationException()).GetType());
            Assert.Equal(typeof(ServiceFault), ExceptionMapper.MapExceptionToServiceFault(new DataLinkMissingException()).GetType());
        }

        [Fact]
        public void HashHelper_HashesAsPkcs5AndCrypt3()
        {
            // Expected values from Python's hashlib.pbkdf2_hmac("sha1", ..., 1337, 32) and crypt.crypt.
            Assert.Equal("Fh4c7+li5eIHlewIgyFiN+0dahm4q8tfgS71h90jNMs=",
                HashHelper.ByteArrayToString(HashHelper.GeneratePkcs5Hash(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 }, "secret")));
            // The two-character salt comes first, and the expected crypt result starts with that
            // salt.
            Assert.Equal("abJnggxhB/yWI", HashHelper.GenerateCrypt3Hash("ab", "password"));
        }

        [Fact]
        public void ClaimsValidator_AllowsAndRefusesThroughTheServiceProxy()
        {
            // The proxy loads GuardedService by its full type name from the test assembly and
            // checks the caller's claims before each call reaches it.
            var service = ServiceFactory.CreateExternalService<IGuardedService>(typeof(GuardedService).FullName, "Part013.Tests.dll", null);
            // The principal is saved so that the finally block can restore it, because the claim
            // checks read the thread's principal.
            var previous = Thread.CurrentPrincipal;
            try
            {
                // Scoped values ("@*") count as the plain claim value.
                Thread.CurrentPrincipal = Principal("UserRead@*", "UserUpdate");
                Assert.Equal("done", service.ReadAndUpdate());

                // With only UserRead, the any-of method passes and the all-of method is refused.
                Thread.CurrentPrincipal = Principal("UserRead");
                Assert.Equal("done", service.ReadOrUpdate());
                Assert.Throws<SecurityAccessDeniedException>(() => service.ReadAndUpdate());

                // A principal with no claims at all is refused even by the any-of method.
                Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity());
                Assert.Throws<SecurityAccessDeniedException>(() => service.ReadOrUpdate());
            }
            finally
            {
                Thread.CurrentPrincipal = previous;
            }
        }

        [Fact]
        public void ClaimsValidator_RefusesSourceTopologyImportToAReader()
        {
            // The real service contract is checked directly through ValidateClaims on its
            // MethodInfo, without a proxy.
            var contract = typeof(Ascom.Unite.Services.DataContracts.ISourceTopologyService);
            var previous = Thread.CurrentPrincipal;
            try
            {
                Thread.CurrentPrincipal = Principal("SourceTopologyRead");
                // SourceTopologyRead alone passes the read method, while both import methods stay
                // refused until SourceTopologyCreate is added below.
                ClaimsValidator.ValidateClaims(contract.GetMethod("GetSourceHosts"));
                Assert.Throws<SecurityAccessDeniedException>(() => ClaimsValidator.ValidateClaims(contract.GetMethod("ImportSourceOrganization")));
                Assert.Throws<SecurityAccessDeniedException>(() => ClaimsValidator.ValidateClaims(contract.GetMethod("ImportSourceOrganizationToDepartment")));

                Thread.CurrentPrincipal = Principal("SourceTopologyRead", "SourceTopologyCreate");
                ClaimsValidator.ValidateClaims(contract.GetMethod("ImportSourceOrganization"));
                ClaimsValidator.ValidateClaims(contract.GetMethod("ImportSourceOrganizationToDepartment"));
            }
            finally
            {
                Thread.CurrentPrincipal = previous;
            }
        }

        /// <summary>
        /// Builds an authenticated identity (authentication type "Test") with a name claim and one
        /// claim per value, all of the claim type that RequireClaim names.
        /// </summary>
        private static ClaimsPrincipal Principal(params string[] values)
        {
            var identity = new ClaimsIdentity("Test");
            identity.AddClaim(new Claim(ClaimTypes.Name, "nurse"));
            foreach (var value in values)
            {
                identity.AddClaim(new Claim("urn:claim:unite/service", value));
            }

            return new ClaimsPrincipal(identity);
        }

        [Fact]
        public async Task PublishClientInProcess_DeliversToSubscriberOnlyWhenTheTransactionCommits()
        {
            // Two ids let the subscriber show which of the two publishes reached it.
            var rolledBack = Guid.NewGuid();
            var committed = Guid.NewGuid();
            var received = new TaskCompletionSource<Guid>();
            // The handler completes the task with the first id it sees; TrySetResult ignores any
            // later id.
            PubSubClientInProcess.Instance.Subscribe(PingNotification.PingTopic, data => received.TrySetResult(PingNotification.Parse(data).MessageId), false);

            // The scope is disposed without Complete, so the transaction rolls back and this
            // publish must never be delivered.
            using (new TransactionScope())
            using (var client = new PublishClientInProcess())
            {
                client.Publish(PingNotification.Ping(Guid.NewGuid(), rolledBack));
            }

            using (var scope = new TransactionScope())
            {
                using (var client = new PublishClientInProcess())
                {
                    client.Publish(PingNotification.Ping(Guid.NewGuid(), committed));
                    // This gives a delivery time to arrive before the test asserts that none came
                    // while the transaction is still open.
                    Thread.Sleep(200);
                    Assert.False(received.Task.IsCompleted);
                }

                // Complete followed by disposal commits the transaction, and only after that may
                // the ping be delivered.
                scope.Complete();
            }

            // WhenAny against a five-second delay makes a missing delivery fail the test instead
            // of hanging it.
            Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(5000)));
            // Getting the committed id, rather than the rolled-back one, shows that the first
            // publish was discarded.
            Assert.Equal(committed, received.Task.Result);
        }

        [Fact]
        public async Task PublishClientInProcess_SendsTheOriginatorOfThePublishingUser()
        {
            var messageId = Guid.NewGuid();
            var received = new TaskCompletionSource<string>();
            // Subscribers that other tests added to the shared instance also receive this ping, so
            // this handler ignores every ping except its own.
            PubSubClientInProcess.Instance.Subscribe(PingNotification.PingTopic, data =>
            {
                if (PingNotification.Parse(data).MessageId == messageId)
                {
                    received.TrySetResult(data.OriginatorId);
                }
            }, false);

            var previous = Thread.CurrentPrincipal;
            try
            {
                using (var scope = new TransactionScope())
                {
                    var identity = new ClaimsIdentity("Test");
                    // The Hash claim is the value that arrives as the notification's OriginatorId.
                    identity.AddClaim(new Claim(ClaimTypes.Hash, "nurse-hash"));
                    Thread.CurrentPrincipal = new ClaimsPrincipal(identity);
                    using (var client = new PublishClientInProcess())
                    {
                        client.Publish(PingNotification.Ping(Guid.NewGuid(), messageId));
                    }

                    // The transaction commits after the request's user has gone.
                    Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity());
                    scope.Complete();
                }
            }
            finally
            {
                Thread.CurrentPrincipal = previous;
            }

            Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(5000)));
            // "nurse-hash" shows that the originator was taken when Publish ran, because the
            // principal present at commit has no claims.
            Assert.Equal("nurse-hash", received.Task.Result);
        }

        [Fact(Timeout = 30000)]
        public async Task PublishMessageQueueClient_PublishesNotificationToSubscriber()
        {
            // A unique exchange name keeps this run from sharing an exchange with other runs.
            var exchange = Utils.GetUniqueName("part013.notifications");
            var messageId = Guid.NewGuid();
            using (var connection = new MessageBusConnection())
            using (var subscriber = new PubSubQueue(exchange, connection, new TypedJsonSerializer(), new[] { PingNotification.PingTopic }))
            using (var client = new PublishMessageQueueClient(connection, exchange))
            {
                // Dequeue starts before Publish, so the subscriber is already waiting, for up to
                // 10000, when the message goes out.
                var received = subscriber.Dequeue<IEntityNotification>(CancellationToken.None, 10000);
                client.Publish(PingNotification.Ping(Guid.NewGuid(), messageId));

                var result = await received;
                // A result without a value means nothing arrived within the wait.
                Assert.True(result.HasValue);
                Assert.Equal(messageId, Assert.IsType<PingNotification>(result.Value.Result).MessageId);
                // Removes the exchange that was created for this test.
                subscriber.DeleteExchange();
            }
        }

        /// <summary>
        /// Reads what PublishMessageQueueClient writes: JSON with type names.
        /// </summary>
        private class TypedJsonSerializer : ISerializer
        {
            /// <summary>
            /// TypeNameHandling.All reads the type names, so Deserialize&lt;IEntityNotification&gt;
            /// can return the concrete PingNotification that the test checks.
            /// </summary>
            private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

            public T Deserialize<T>(string str) => JsonConvert.DeserializeObject<T>(str, Settings);

            public string Serialize<T>(T obj) => JsonConvert.SerializeObject(obj, Settings);
        }
    }
}
