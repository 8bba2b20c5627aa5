/*
 * User control for an accordion of EHR mappings that, only in the designer, builds sample data: an
 * integration with two categories and one message field, and a mapping view model that points at
 * it. At run time the constructor stops after loading the XAML and leaves DataContext to be set
 * from outside.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class EhrMappingAccordion : UserControl
    {
        public EhrMappingAccordion()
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
                    new EhrCategoryModel { Description = "Patient Information" },
                    new EhrCategoryModel { Description = "Allergies" }
                },
                MessageFields = new ObservableCollection<MessageFieldModel>
                {
                    new MessageFieldModel { Description = "Message Field 1" }
                },
            };

            // The selected message field is the first item of the sample list, so it belongs to
            // the selected integration; the view-model categories are separate objects from the
            // model categories.
            DataContext = new EhrMappingViewModel
            {
                EhrCategories = new ObservableCollection<EhrCategoryViewModel>
                {
                    new EhrCategoryViewModel(null) { Description = "Patient Information" },
                    new EhrCategoryViewModel(null) { Description = "Allergies" }
                },
                SelectedIntegration = design,
                SelectedMessageField = design.MessageFields.FirstOrDefault(),
            };
        }
    }
}
