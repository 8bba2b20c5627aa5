using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Transactions;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// Proxy to wrap an instance, all methods called upon this proxy will have a TransactionScope
    /// of a specified TransactionIsolationLevel or the same level as the caller.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class TransactionProxy<T> : RealProxy
    {
        private readonly T instance;
        private readonly TransactionIsolationLevelKind isolationLevel;

        /// <summary>
        /// Constructor is private because proxy will be created here and it has to be created using GetTransparentProxy() rather than the constructor.
        /// Use the static method <see cref="Create"/> instead.
        /// </summary>
        /// <param name="instance">Object on which function on transaction scope will be invoked.</param>
        /// <param name="isolationLevel">Isolation level to be used in the transaction.</param>
        private TransactionProxy(T instance, TransactionIsolationLevelKind isolationLevel)
            : base(typeof(T))
        {
            this.instance = instance;
            this.isolationLevel = isolationLevel;
        }

        /// <summary>
        /// Creates a proxy to wrap this instance in TransactionalScope.
        /// </summary>
        /// <param name="instance">Object on which function on transaction scope will be invoked.</param>
        /// <param name="isolationLevel">Isolation level to be used in the transaction.</param>
        /// <returns>A typed transparent proxy on which all methods calls are invoked with given isolation level transaction scope.</returns>
        internal static T Create(T instance, TransactionIsolationLevelKind isolationLevel)
        {
            TransactionProxy<T> retVal = new TransactionProxy<T>(instance, isolationLevel);
            // Calls must go through the transparent proxy, because only that routes them to
            // Invoke.
            return (T) retVal.GetTransparentProxy();
        }

        /// <summary>
        /// This method is internally invoked by .Net framewor. Wraps the actual instance function invocation in the TransactionScope, handles the isolation level.
        /// </summary>
        /// <param name="msg">Functions call arguments.</param>
        /// <returns>Result of actual functions invocation.</returns>
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage methodMessage = (IMethodCallMessage) msg;
            MethodInfo methodInfo = (MethodInfo) methodMessage.MethodBase;
            // Runs before the try block, so a validation exception reaches the caller directly
            // instead of being wrapped in a ReturnMessage.
            ClaimsValidator.ValidateClaims(methodInfo);  // will throw if invalid

            try
            {
                // ReadCommitted is the default when the kind matches no case.
                var transactionOptions = new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted };
                switch (this.isolationLevel)
                {
                    case TransactionIsolationLevelKind.InheritFromCaller:
                        // Required joins an ambient transaction, and TransactionScope throws
                        // ArgumentException if the requested isolation differs from it. Copying
                        // the ambient level avoids that.
                        if (Transaction.Current == null)
                            transactionOptions = new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted };
                        else
                            transactionOptions = new TransactionOptions { IsolationLevel = Transaction.Current.IsolationLevel };
                        break;

                    case TransactionIsolationLevelKind.ReadCommitted:
                        transactionOptions = new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted };
                        break;

                    case TransactionIsolationLevelKind.Serializable:
                        transactionOptions = new TransactionOptions { IsolationLevel = IsolationLevel.Serializable };
                        break;
                }

                // None runs the method without a new scope, inside whatever ambient transaction
                // exists.
                if (this.isolationLevel == TransactionIsolationLevelKind.None)
                {
                    return new ReturnMessage(methodInfo.Invoke(this.instance, methodMessage.InArgs), null, 0, methodMessage.LogicalCallContext, methodMessage);
                }

                using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
                {
                    object retVal = methodInfo.Invoke(this.instance, methodMessage.InArgs);
                    // Reached only when the call returns normally. An exception leaves the scope
                    // incomplete, so disposing it does not commit.
                    transactionScope.Complete();

                    return new ReturnMessage(retVal, null, 0, methodMessage.LogicalCallContext, methodMessage);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.ToString());

                // Reflection wraps the target's exception in TargetInvocationException. Unwrapping
                // it returns the original exception type to the caller.
                if (ex is TargetInvocationException && ex.InnerException != null)
                    return new ReturnMessage(ex.InnerException, msg as IMethodCallMessage);

                return new ReturnMessage(ex, msg as IMethodCallMessage);
            }
        }
    }
}
