/*
 * Picks a read-only template for a setting: password settings get ReadOnlyPasswordSettingTemplate,
 * and every other kind, a null item included, gets ReadOnlyTemplate, both looked up in the
 * container's resources.
 */
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class DisplaySettingsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object propertyValue, DependencyObject container)
        {
            // A non-null item that is not a SettingModel throws here.
            var selectedSetting = (SettingModel)propertyValue;

            return selectedSetting?.Kind == SettingKindModel.Password
                ? ((FrameworkElement)container).FindResource("ReadOnlyPasswordSettingTemplate") as DataTemplate
                : ((FrameworkElement)container).FindResource("ReadOnlyTemplate") as DataTemplate;
        }
    }
}
