/*
 * Gives code in this assembly the app's command-line arguments.
 */
namespace Ascom.Unite.Assign
{
   internal interface ICommandLineParameterApp
   {
      string[] CommandLineParameters { get; }
   }
}
