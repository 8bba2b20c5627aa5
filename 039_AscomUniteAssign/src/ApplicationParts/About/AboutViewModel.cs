/*
 * Exposes the executing assembly's informational version as a bindable Version property, filled
 * when the view model is initialized with the shell and facade.
 */
using System.Reflection;
using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign.ApplicationParts.About
{
   public class AboutViewModel : ViewModelBase
   {
      private string _version;

      public AboutViewModel()
      {
         // In the designer Initialize is not called, so the version is loaded here to show a value
         // at design time.
         if (this.InDesignMode)
         {
            this.LoadVersionInformation();
         }
      }

      public override void Initialize(IShellViewModel svm, Data.IUniteFacade facade)
      {
         base.Initialize(svm, facade);

         this.LoadVersionInformation();
      }

      public override void Unload()
      {
         base.Unload();
      }

      public string Version
      {
         get => this._version;

         set => this.SetProperty(ref this._version, value);
      }

      private void LoadVersionInformation()
      {
         var assembly = Assembly.GetExecutingAssembly();

         // Only the first matching attribute is read; if the assembly has none, Version stays
         // null.
         var attributesArray = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
         if (attributesArray != null && attributesArray.Length > 0)
         {
            var attribute = attributesArray[0] as AssemblyInformationalVersionAttribute;
            if (attribute != null)
            {
               this.Version = attribute.InformationalVersion;
            }
         }
      }
   }
}
