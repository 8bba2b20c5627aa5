/*
 * User control that, only in the designer, gets a category view model built with a null argument
 * as its DataContext before its XAML loads.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class EhrElementDataGrid : UserControl
    {
        public EhrElementDataGrid()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = new EhrCategoryViewModel(null);
            }

            InitializeComponent();
        }
    }
}
