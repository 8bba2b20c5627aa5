/*
 * Carries one pub/sub message as four settable strings (topic, plain content, JSON content and
 * originator id), with no validation.
 */
namespace Ascom.Unite.DuplexServices.Common
{
    #region Using                                                                


    #endregion

    public class PubSubMessage
    {
        public string Topic { get; set; }
        public string Content { get; set; }
        public string JsonContent { get; set; }
        public string OriginatorId { get; set; }
    }
}
