using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Linq;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	public class ExceptionHelper
	{
		/// <summary>
		/// Gets the innermost exception, by recursive requests to inner exception.
		/// </summary>
		/// <param name="exception">Exception from which to find the inner exception.</param>
		/// <returns>Innermost exception.</returns>
		public static Exception GetInnermostException(Exception exception)
		{
			// If the argument has no inner exception, it is returned itself. Only InnerException
			// is followed, so an AggregateException yields only its first inner chain.
			Exception innerException = exception;
			while (innerException.InnerException != null)
			{
				innerException = innerException.InnerException;
			}

			return innerException;
		}
	}
}
