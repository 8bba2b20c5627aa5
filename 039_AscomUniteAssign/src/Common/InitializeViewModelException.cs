/*
 * An exception raised while a view model initializes. Besides the message and inner exception, it
 * records which view and which method failed.
 */
using System;


namespace Ascom.Unite.Assign.Common
{
    public class InitializeViewModelException : Exception
    {
        public InitializeViewModelException(string viewName, string methodName, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ViewName = viewName;
            MethodName = methodName;
        }

        public string ViewName { get; set; }
        public string MethodName { get; set; }
    }
}
