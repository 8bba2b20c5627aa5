/*
 * Joins an exception's message with those of its whole inner-exception chain, outermost first,
 * putting a marker line before each inner message.
 */
using System;
using System.Text;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class ExceptionExtensions
    {
        private static void AddInnerException(StringBuilder stringBuilder, Exception innerException)
        {
            // A null inner exception ends the recursion, so an exception with no inner one yields
            // only its own message.
            if (innerException == null)
                return;

            stringBuilder.AppendLine();
            stringBuilder.AppendLine("-- InnerException: --");
            stringBuilder.Append(innerException.Message);
            AddInnerException(stringBuilder, innerException.InnerException);
        }

        public static string GetAllMessages(this Exception exp)
        {
            // Reading Message here means a null exp throws.
            var builder = new StringBuilder(exp.Message);
            AddInnerException(builder, exp.InnerException);
            return builder.ToString();
        }
    }
}
