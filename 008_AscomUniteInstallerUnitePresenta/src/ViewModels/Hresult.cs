/*
 * HRESULT success test: a non-negative status, with the severity bit clear, succeeds.
 */
namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	internal class Hresult
	{
		public static bool Succeeded(int status)
		{
			return (status >= 0);
		}
	}
}
