/*
 * Chooses the editor template for a setting by its kind and looks each one up in the container's
 * resources: Type uses EnumSettingTemplate, Int uses IntSettingTemplate, Value uses
 * ReadOnlyTemplate, Password uses PasswordSettingTemplate, and any other kind, a null item
 * included, falls through to StringSettingTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class SettingsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object propertyValue, DependencyObject container)
        {
            var selectedSetting = (SettingModel)propertyValue;
            
            // FindResource throws when a key is missing from the container's resource scope, and a
            // resource that is not a DataTemplate gives null through the as cast.
            return selectedSetting?.Kind == SettingKindModel.Type
                ? ((FrameworkElement)container).FindResource("EnumSettingTemplate") as DataTemplate
                : selectedSetting?.Kind == SettingKindModel.Int
                    ? ((FrameworkElement)container).FindResource("IntSettingTemplate") as DataTemplate
                : selectedSetting?.Kind == SettingKindModel.Value
                    ? ((FrameworkElement)container).FindResource("ReadOnlyTemplate") as DataTemplate
                : selectedSetting?.Kind == SettingKindModel.Password
                    ? ((FrameworkElement)container).FindResource("PasswordSettingTemplate") as DataTemplate
                    : ((FrameworkElement)container).FindResource("StringSettingTemplate") as DataTemplate;
        }
    }
}
