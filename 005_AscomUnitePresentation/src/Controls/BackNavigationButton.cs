/*
 * Replaces the button's template text with a localized exit label and, when a service locator is
 * set up, makes a click navigate the ContentRegion to the ApplicationList view. All of this runs
 * when the template is applied, inside a try block whose catch ignores any exception.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Controls
{
    public class BackNavigationButton : Button
    {
        public override void OnApplyTemplate()
        {
            try
            {
                base.OnApplyTemplate();

                var resourceManager = new ResourceManager("Ascom.Unite.Presentation.Resources.LocalizationResource",
                                                          Assembly.GetExecutingAssembly());
                
                var titleTextBox = this.GetTemplateChild("ContentText") as TextBlock;
                // The label is looked up in the LocalizationResource resources for the current UI
                // culture.
                titleTextBox.Text = resourceManager.GetString("Global_Exit", Thread.CurrentThread.CurrentUICulture);

                if (ServiceLocator.IsLocationProviderSet)
                {
                    var regionManger = ServiceLocator.Current.GetInstance<IRegionManager>();

                    Click +=
                        (sender, args) => { regionManger.RequestNavigate("ContentRegion", "ApplicationList"); };
                }
            }
            catch (Exception)
            {}
        }
    }
}
