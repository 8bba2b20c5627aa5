using Ascom.Unite.Presentation.Facades.Models;
using System;

namespace Ascom.Unite.Presentation.ViewModels
{
    /// <summary>
    /// Provides event arguments for the receiver that a message is received.
    /// </summary>
    public class UniteMessageSendEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UniteMessageSendEventArgs"/> class.
        /// </summary>
        /// <param name="isSent">Indicates whether or not the message is sent.</param>
        /// <param name="messageModel">Unit message model.</param>
        public UniteMessageSendEventArgs(bool isSent, UniteMessageModel messageModel)
        {
            // When isSent is false the model holds the draft that failed, not a server result.
            IsSent = isSent;
            MessageModel = messageModel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether or not a message is sent.
        /// </summary>
        public bool IsSent { get; set; }

        /// <summary>
        /// Gets the unit message model.
        /// </summary>
        public UniteMessageModel MessageModel { get; set; }

        #endregion
    }
}
