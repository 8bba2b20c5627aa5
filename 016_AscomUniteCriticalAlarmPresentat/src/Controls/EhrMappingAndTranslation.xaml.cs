/*
 * Designer-only sample data for the mapping and translation control: at run time the constructor
 * returns right after loading the XAML, and the designer gets a mapping view model over an
 * integration with one category and one message field.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class EhrMappingAndTranslation : UserControl
    {
        public EhrMappingAndTranslation()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            var design = new EhrIntegrationModel
            {
                EhrCategories = new ObservableCollection<EhrCategoryModel>
                {
                    new EhrCategoryModel { Description = "Custom" }
                },
                MessageFields = new ObservableCollection<MessageFieldModel>
                {
                    new MessageFieldModel { Description = "Message Field 1" }
                }
            };

            // Casting null to IntegrationsViewModel binds the call to the constructor that takes
            // that type; the selected message field is a new object, not the one in the
            // integration's list.
            DataContext = new EhrMappingViewModel((IntegrationsViewModel)null)
                          {
                              SelectedIntegration = design,
                              SelectedMessageField = new MessageFieldModel { Description = "Message Field1" },
                          };
        }
    }
}
