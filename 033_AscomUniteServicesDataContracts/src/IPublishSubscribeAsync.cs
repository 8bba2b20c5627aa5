namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>Service interface that defines the publish-subscribe service operations.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Namespaces.UniteServiceNamespace, Name = "IPublishSubscribe")]
    public interface IPublishSubscribeAsync
    {
        # region methods for async/await usage

        /// <summary>Subscribes the caller to a topic.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, IsOneWay = true)]
        System.IAsyncResult BeginSubscribe(string topic, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends the asynchronous subscribe call.</summary>
        void EndSubscribe(System.IAsyncResult result);

        /// <summary>Publishes content to a topic.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, IsOneWay = true)]
        System.IAsyncResult BeginPublish(string topic, string content, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends the asynchronous publish call.</summary>
        void EndPublish(System.IAsyncResult result);

        # endregion methods for async/await usage
    }
}
