/*
 * Lists device types with their categories and forwards user actions to the view model that MEF
 * injects as the DataContext. Dragged items carrying "DeviceType" data are added through the view
 * model's AddCommand, and the list then scrolls to its end. Each row's button asks the view model
 * to delete that row's model.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views {
    /// <summary>
    /// Interaction logic for DeviceTypeWithCategories.xaml
    /// </summary>
    [ViewExport("DeviceTypeWithCategories")]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public partial class DeviceTypeWithCategories : System.Windows.Controls.UserControl {
        
        public DeviceTypeWithCategories() {
            this.InitializeComponent();
        }
        
        [System.ComponentModel.Composition.Import()]
        public Ascom.Unite.Presentation.SystemSetup.ViewModels.DeviceTypeWithCategoriesViewModel ViewModel {
            get {
                // Yields null when DataContext holds any other type.
                return this.DataContext as Ascom.Unite.Presentation.SystemSetup.ViewModels.DeviceTypeWithCategoriesViewModel;
            }
            set {
                this.DataContext = value;
            }
        }
        
        private void ButtonClick(object sender, System.EventArgs e) {
            System.Windows.Controls.Button senderButton = sender as System.Windows.Controls.Button;
            if ((senderButton != null)) {
                // The row's UI wrapper is taken from the button's DataContext, and only its
                // wrapped Model is passed on for deletion.
                Ascom.Unite.Presentation.SystemSetup.Models.DeviceTypeWithCategoryUiModel dataContext = ((Ascom.Unite.Presentation.SystemSetup.Models.DeviceTypeWithCategoryUiModel)(senderButton.DataContext));
                this.ViewModel.ExecuteDeleteClick(dataContext.Model);
            }
        }
        
        private void Border_Drop(object sender, System.Windows.DragEventArgs e) {
            if (e.Data.GetDataPresent("DeviceType")) {
                ViewModel.AddCommand.Execute(e.Data.GetData("DeviceType") as Models.DeviceTypeUiModel);
                DeviceItemScroller.ScrollToEnd();
            }
        }

        private void Border_DragEnter(object sender, System.Windows.DragEventArgs e) {
            // Shows no drop effect for drags without DeviceType data or whose source is this
            // border itself.
            if (!e.Data.GetDataPresent("DeviceType") ||
                sender == e.Source) {
                e.Effects = System.Windows.DragDropEffects.None;
            }
        }
        
        private void ScrollViewerPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollviewer = (System.Windows.Controls.ScrollViewer)sender;
            // A positive Delta (wheel rolled away from the user) lowers the offset, so 120 scrolls
            // up 120 units; marking it handled stops the following MouseWheel event.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
