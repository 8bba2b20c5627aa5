/*
 * Exception that carries only a message, passed on to ApplicationException.
 */
using System;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	public class UspClassNotFoundException : ApplicationException
	{
		public UspClassNotFoundException(string message)
			: base(message)
		{
		}
	}
}
