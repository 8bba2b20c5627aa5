// Stand-in for the Enterprise Library WCF exception shielding behaviour: faults returned by a service come from its exception policy.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ExceptionShieldingAttribute : Attribute, IServiceBehavior
    {
        public ExceptionShieldingAttribute(string exceptionPolicyName)
        {
            ExceptionPolicyName = exceptionPolicyName;
        }

        public string ExceptionPolicyName { get; }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(new ExceptionShieldingErrorHandler(ExceptionPolicyName));
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private sealed class ExceptionShieldingErrorHandler : IErrorHandler
        {
            private readonly string policyName;

            public ExceptionShieldingErrorHandler(string policyName)
            {
                this.policyName = policyName;
            }

            public bool HandleError(Exception error)
            {
                return true;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                // Only a FaultException produced by the policy becomes the reply; otherwise WCF's
                // own fault stays, whereas Enterprise Library substitutes a generic fault carrying
                // the handling instance id.
                if (ExceptionPolicy.HandleException(error, policyName, out var exceptionToThrow) && exceptionToThrow is FaultException faultException)
                {
                    fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
                }
            }
        }
    }
}
