// Test helper: a facade of type T whose calls the given function answers.
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

internal sealed class FacadeProxy<T> : RealProxy
{
    private readonly Func<IMethodCallMessage, object> answer;

    public FacadeProxy(Func<IMethodCallMessage, object> answer) : base(typeof(T)) => this.answer = answer;

    public T Object => (T)GetTransparentProxy();

    public override IMessage Invoke(IMessage msg)
    {
        var call = (IMethodCallMessage)msg;
        return new ReturnMessage(answer(call), null, 0, call.LogicalCallContext, call);
    }
}
