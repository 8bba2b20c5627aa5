/*
 * Parameterless delegate types for a failed login and a successful login.
 */
namespace Presentation.WPF.ConfigTool.ViewModels
{
    public delegate void LoginError();

    public delegate void LogdIn();
}
