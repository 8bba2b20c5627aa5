/*
 * Code-behind for the about window: it takes its view model from the window resources, initializes
 * it with the shell and facade from the service locator, unloads it on Unloaded, and closes on
 * Escape or mouse release.
 */
using System.Windows;
using System.Windows.Input;
using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign.ApplicationParts.About
{
   public partial class AboutDialog
   {
      public AboutDialog()
      {
         this.InitializeComponent();

         this.Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

         this.Unloaded += (s, e) => this.Model.Unload();
      }

      /// <summary>
      /// Throws if the resource keyed ViewModel is missing or not an AboutViewModel.
      /// </summary>
      public AboutViewModel Model => (AboutViewModel)this.Resources["ViewModel"];

      private void Window_KeyUp(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Escape)
         {
            this.Close();
         }
      }


      private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
      {
         this.Close();
      }
   }
}
