/*
 * Hosts a slide-out help panel. Populate finds an XML help page embedded as a WPF resource in a
 * named assembly, preferring the current UI culture, deserializes it into an OnlineHelpPage and
 * lets HelpViewModel build the articles into pnlArticles. CurrentExpandedState drives the show and
 * hide storyboards and reports every assignment through BarClicked, whether it comes from the
 * clickable bar, the close button or ExpandHelpCommand. PrintHelp parses the loaded page again
 * into a HelpPrintHelper and pulls pages from it into a FixedDocument. EnvironmentVariables and
 * the logo arguments of Populate are read later, during parsing and printing, so they must be set
 * before those steps run.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Windows.Xps;
using Ascom.Unite.Presentation.Common.Models;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades.Extensions;
using Microsoft.Win32;
using Prism.Commands;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Interaction logic for HelpControl.xaml.
    /// </summary>
    public partial class HelpControl
    {
        private const double MinContentSize = 650.0;

        // when the remining width of the help control gets under this threshold, the help control should collapse into 50/50
        private const double ThresholdWhenHelpShouldBeLessThenMAxHelpWidth = 1450;

        /// <summary>
        /// Handles article parsing, bitmap loading and the application version shown on the printed
        /// header. It is created once in the constructor and reused for every load.
        /// </summary>
        private readonly HelpViewModel viewModel;

        /// <summary>
        /// Supplies the localized Help_Title and Help_SoftwareVersion strings used in the print
        /// headers and the print job name.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.Common.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());

        private Grid parentGrid;

        private double maxHelpWidth = 800;

        /// <summary>
        /// Backing field of CurrentExpandedState; it starts as Collapsed, the enum's first value.
        /// </summary>
        private ExpandedState expandedState;

        /// <summary>
        /// Folder of the last file picked in LoadExternalFileForTest, reused as the start folder of
        /// the next dialog; it stays null until a file is loaded.
        /// </summary>
        private string initialDirectory = null;

        /// <summary>
        /// Set by Populate. A custom print logo is used only when this field and
        /// logoAndVersionAssemblyNameToUse are both non-null.
        /// </summary>
        private string logoPathToUse;

        private string logoAndVersionAssemblyNameToUse;

        public HelpControl()
        {
            InitializeComponent();

            viewModel = new HelpViewModel();

            // A bar click toggles between Collapsed and Open. In Custom it assigns Custom again,
            // which plays no animation but still raises BarClicked.
            recClickEvent.MouseLeftButtonUp += (_, args) =>
            {
                switch (CurrentExpandedState)
                {
                    case ExpandedState.Collapsed:
                        CurrentExpandedState = ExpandedState.Open;
                        break;
                    case ExpandedState.Open:
                        CurrentExpandedState = ExpandedState.Collapsed;
                        break;
                    case ExpandedState.Custom:
                        CurrentExpandedState = ExpandedState.Custom;
                        break;
                }
            };

            // Hovering the control plays the mouse-in storyboards of the two side tabs, and
            // leaving it plays the matching mouse-out ones.
            MouseEnter += (_, args) =>
            { 
                ((Storyboard)TryFindResource("helpOtherMouseIn")).Begin();
                ((Storyboard)TryFindResource("helpSystemSetupMouseIn")).Begin();
            };

            MouseLeave += (_, args) =>
            {
                ((Storyboard)TryFindResource("helpOtherMouseOut")).Begin();
                ((Storyboard)TryFindResource("helpSystemSetupMouseOut")).Begin();
            };

            // Setting DataContext to this lets the markup of these elements bind to the command
            // properties assigned below.
            btnExpandFullSize.DataContext = this;
            btnPrint.DataContext = this;
            PrintCommand = new DelegateCommand(PrintHelp);
            grdHelp.DataContext = this;
            ExpandHelpCommand = new DelegateCommand(ExpandHelp);
            LoadExternalFileForTestCommand = new DelegateCommand(LoadExternalFileForTest);
            HideCloseButtonCommand = new DelegateCommand(HideCloseButton);
        }

        /// <summary>
        /// Raised on every assignment of CurrentExpandedState, even when the value does not change,
        /// after the matching storyboards have started.
        /// </summary>
        public event OnBar_Clicked BarClicked;

        public delegate void OnBar_Clicked(ExpandedState state);

        public ICommand PrintCommand { get; set; }

        public ICommand ExpandHelpCommand { get; set; }

        /// <summary>
        /// Comma-separated list handed to HelpViewModel when a page is parsed; null or empty gives
        /// an empty array.
        /// </summary>
        public string EnvironmentVariables { get; set; }

        public ICommand LoadExternalFileForTestCommand { get; set; }

        public ICommand HideCloseButtonCommand { get; set; }

        public enum ExpandedState
        {
            Collapsed,
            Open,
            Custom
        }

        public ExpandedState CurrentExpandedState
        {
            get
            {
                return expandedState;
            }

            set
            {
                expandedState = value;
                // Collapsed and Open start the hide or show storyboard plus the arrow turn. Custom
                // only raises the event; its width animation is played by AdjustWidthIfNecessary.
                switch (expandedState)
                {
                    case ExpandedState.Collapsed:
                        {
                            ((Storyboard)TryFindResource("helpAnimationHide")).Begin();
                            ((Storyboard)TryFindResource("helpAnimationTurnArrowNormal")).Begin();
                            BarClicked?.Invoke(ExpandedState.Collapsed);
                        }

                        break;
                    case ExpandedState.Open:
                        {
                            if (expandedState == ExpandedState.Custom)
                            {
                                ((Storyboard)TryFindResource("helpOtherMouseOut")).Begin();
                                ((Storyboard)TryFindResource("helpSystemSetupMouseOut")).Begin();
                            }

                            ((Storyboard)TryFindResource("helpAnimationShow")).Begin();
                            ((Storyboard)TryFindResource("helpAnimationTurnArrow")).Begin();
                            BarClicked?.Invoke(ExpandedState.Open);
                        }

                        break;
                    case ExpandedState.Custom:
                        BarClicked?.Invoke(ExpandedState.Custom);
                        break;
                }
            }
        }

        /// <summary>
        /// Null until a page deserializes and reset by Clear; PrintHelp does nothing while it is
        /// null.
        /// </summary>
        public OnlineHelpPage CurrentOnlineHelpPage { get; set; }

        /// <summary>
        /// filePath is the base resource path without culture or .xml, because GetStream appends
        /// both. An empty filePath only clears the panel, and a null one throws at EndsWith. If no
        /// culture variant or base file exists, the exception from the last lookup leaves this
        /// method.
        /// </summary>
        public void Populate(string assemblyName, string filePath, string logoAndVersionAssemblyName = null, string logoPath = null)
        {
            logoPathToUse = logoPath;
            // Keeps only the simple name of a full assembly name: "Help.Module, Culture=neutral"
            // becomes "Help.Module".
            logoAndVersionAssemblyNameToUse = logoAndVersionAssemblyName?.Split(',')[0];

            if (filePath.EndsWith(".xml"))
            {
                throw new ArgumentException(
                    "Only pass the base filename without the .xml suffix.  For example, \"Help_Locations\" instead of \"Help_Locations.xml\"",
                    nameof(filePath));
            }

            // Clearing before the empty-path check means an empty filePath leaves an empty panel
            // and no current page.
            Clear();

            if (filePath == string.Empty)
            {
                return;
            }

            // The version printed on the header comes from the logo assembly when one is given,
            // otherwise from assemblyName. Only assemblies already loaded into the AppDomain are
            // found.
            var assembly = GetAssemblyByName(logoAndVersionAssemblyNameToUse ?? assemblyName.Split(',')[0]);
            viewModel.ApplicationVersion = viewModel.GetAssemblyVersion(assembly);

            LoadXmlFromResources(assemblyName, filePath);
        }

        /// <summary>
        /// Hides the clickable bar and the tab rectangles and shrinks the first column and last row
        /// to zero. It also forces the article area fully opaque and visible, so only the help
        /// content remains.
        /// </summary>
        public void HideCrome()
        {
            recClickEvent.Visibility = Visibility.Hidden;
            recOtherHelp.Visibility = Visibility.Hidden;
            recOtherHelpShadow.Visibility = Visibility.Hidden;
            recSystemSetupHelpShadow.Visibility = Visibility.Hidden;
            recSystemSetupHelp.Visibility = Visibility.Hidden;

            LayoutRoot.ColumnDefinitions.First().MinWidth = 0.0;
            LayoutRoot.ColumnDefinitions.First().Width = new GridLength(0);
            LayoutRoot.RowDefinitions.Last().Height = new GridLength(0);
            grdHelp.Opacity = 1.0;
            pnlArticles.Opacity = 1.0;
            pnlArticles.Visibility = Visibility.Visible;
            btnPrint.Opacity = 1.0;
        }

        /// <summary>
        /// After this, printing does nothing until the next successful load.
        /// </summary>
        public void Clear()
        {
            pnlArticles.Children.Clear();

            CurrentOnlineHelpPage = null;
            txtModule.Text = string.Empty;
        }

        /// <summary>
        /// Plays the long show animation and the arrow turn only while the state is Custom; other
        /// states are left untouched.
        /// </summary>
        public void AdjustWidthIfNecessary()
        {
            if (CurrentExpandedState == ExpandedState.Custom)
            {
                Storyboard storyboard = (Storyboard)TryFindResource("helpAnimationShowLong");
                var seekBarRemoveDoubleAnimation =
                    storyboard.Children.FirstOrDefault(da => da.Name == "helpAnimationShowLongNewWidth");
                Storyboard storyboardArrow = (Storyboard)TryFindResource("helpAnimationTurnArrow");

                storyboard.Begin();
                storyboardArrow.Begin();
            }
        }

        /// <summary>
        /// SingleOrDefault returns null when no loaded assembly has the name and throws if more
        /// than one does.
        /// </summary>
        private static Assembly GetAssemblyByName(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(assembly => assembly.GetName().Name == name);
        }

        /// <summary>
        /// Builds a relative pack URI of the form Name;component/path after dropping one leading
        /// slash. For "Help.Module" and "/Help/Help_Locations.en.xml" it requests
        /// "Help.Module;component/Help/Help_Locations.en.xml". The AssemblyName parse first reduces
        /// a full display name to its simple name.
        /// </summary>
        private static Stream GetStreamCore(string assemblyName, string filePath)
        {
            assemblyName = new AssemblyName(assemblyName).Name;
            StreamResourceInfo streamResourceInfo =
                Application.GetResourceStream(new Uri(
                    $"{assemblyName}{";component/"}{(filePath.StartsWith("/") ? filePath.Substring(1) : filePath)}",
                    UriKind.Relative));
            if (streamResourceInfo == null)
            {
                return null;
            }

            return streamResourceInfo.Stream;
        }

        private static Stream GetStream(string assemblyName, string filePath, CultureInfo cultureInfo)
        {
            // Look for the help file of the CurrentUICulture, eg Help_Locales.en-AU.xml
            // If not found look for the help file of the parent culture, eg Help_Locales.en.xml
            // If still not found look for the base file, eg Help_Locales.xml
            try
            {
                // Each fallback step relies on Application.GetResourceStream throwing when the
                // resource is absent. The last step is not caught, so its exception reaches the
                // caller.
                return GetStreamCore(
                    assemblyName,
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}.{1}.xml",
                        filePath,
                        cultureInfo.Name));
            }
            catch
            {
                try
                {
                    return GetStreamCore(
                        assemblyName,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}.{1}.xml",
                            filePath,
                            cultureInfo.Parent.Name));
                }
                catch
                {
                    return GetStreamCore(
                        assemblyName,
                        string.Format(CultureInfo.InvariantCulture, "{0}.xml", filePath));
                }
            }
        }

        /// <summary>
        /// Wraps one page element in a FixedPage sized to the printable area, lays it out and
        /// appends it to the document as a new PageContent.
        /// </summary>
        private static void AddPageElementToDocument(
            PrintDialog printDialog,
            UIElement pageElement,
            FixedDocument document)
        {
            var pageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);

            // Required size won't be known until after the Measure process below.
            document.DocumentPaginator.PageSize = pageSize;

            var fixedPage = new FixedPage { Width = pageSize.Width, Height = pageSize.Height };
            fixedPage.Children.Add(pageElement);
            // Measure, Arrange and UpdateLayout run the full layout pass on the page at the
            // printable size.
            fixedPage.Measure(pageSize);
            fixedPage.Arrange(new Rect(new Point(), pageSize));
            fixedPage.UpdateLayout();

            var pageContent = new PageContent();
            ((IAddChild)pageContent).AddChild(fixedPage);
            document.Pages.Add(pageContent);
        }

        /// <summary>
        /// Lookup errors from GetStream pass on to Populate. Parse errors are swallowed without a
        /// message because showErrors is false.
        /// </summary>
        private void LoadXmlFromResources(string assemblyName, string filePath)
        {
            using (Stream stream = GetStream(assemblyName, filePath, CultureInfo.CurrentUICulture))
            {
                ClearReadStreamAndParseArticles(stream, false);
            }
        }

        /// <summary>
        /// Clears first, so a failed deserialization leaves an empty panel and
        /// CurrentOnlineHelpPage null. A failure inside ParseArticles can leave the page set with
        /// only some articles added. Messages appear only when showErrors is true, which is the
        /// case for locally opened files.
        /// </summary>
        private void ClearReadStreamAndParseArticles(Stream stream, bool showErrors)
        {
            Clear();
            try
            {
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(OnlineHelpPage));
                CurrentOnlineHelpPage = (OnlineHelpPage)xs.Deserialize(stream);

                txtModule.Text = CurrentOnlineHelpPage.Title;

                bool anyVisible = false;
                // For example, "A,B" becomes ["A", "B"]; entries are not trimmed, so "A, B" keeps
                // the leading space.
                viewModel.EnvironmentVariables = string.IsNullOrEmpty(EnvironmentVariables)
                    ? new string[0]
                    : EnvironmentVariables.Split(',');
                viewModel.DefaultTopMargin = CurrentOnlineHelpPage.DefaultTopMargin;
                viewModel.DefaultBottomMargin = CurrentOnlineHelpPage.DefaultBottomMargin;
                // Same call as the print path in GetNextPageElement, except that no print helper
                // is given and the boolean argument is false.
                viewModel.ParseArticles(
                    CurrentOnlineHelpPage.Articles,
                    pnlArticles,
                    null,
                    1,
                    false,
                    ref anyVisible,
                    string.Empty);
            }
            catch (Exception ex)
            {
                if (showErrors)
                {
                    MessageBox.Show(ex.Message, "Error when parsing document", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// The printer dialog must be confirmed first. The auto-lock check runs after it, so a lock
        /// that sets in while the dialog is open still aborts the print.
        /// </summary>
        private void PrintHelp()
        {
            if (CurrentOnlineHelpPage == null)
            {
                return;
            }

            var printDialog = new PrintDialog();

            if (true != printDialog.ShowDialog())
            {
                return;
            }

            if (AutoLockControl.IsLocked)
            {
                AutoLockControl.ShowOperationAbortedMessageBox();
                return;
            }

            // The page height and width come from the printable area the chosen printer reports.
            var helpPrintHelper = new HelpPrintHelper(
                this.measureHelper,
                printDialog.PrintableAreaHeight,
                printDialog.PrintableAreaWidth,
                0,
                0,
                0,
                0);

            var document = new FixedDocument();
            var addHeaderAndmargins = true;
            // CurrentOnlineHelpPage is not null here, because printing returns early when no page was loaded.
            string headerText = $"{resourceManager.GetStringSafe("Help_Title")} - {CurrentOnlineHelpPage.Title}";

            // use do-while because we need at least one page, and GetNextPageElement method resets helpPrintHelper.Template
            do
            {
                UIElement pageElement = GetNextPageElement(
                    helpPrintHelper,
                    addHeaderAndmargins,
                    headerText);

                // this method must be called before helpPrintHelper.HasMorePages is acceses (to get the true value)
                AddPageElementToDocument(printDialog, pageElement, document);
                // Only the first pass asks GetNextPageElement for the header and the article
                // parse; later passes just take further pages.
                addHeaderAndmargins = false;
            }
            while (helpPrintHelper.HasMorePages);

            // printDialog.PrintDocument is different than printDialog.PrintVisual
            // printDialog.PrintDocument supports page resolution and page scaling
            printDialog.PrintDocument(
                document.DocumentPaginator,
                resourceManager.GetStringSafe("Help_Title") + " - " + CurrentOnlineHelpPage.Title);
        }

        /// <summary>
        /// On the first call it adds the header with logo, title and software version, then parses
        /// all articles into the helper. Every call returns the next page from the helper, using
        /// headerText.
        /// </summary>
        private UIElement GetNextPageElement(HelpPrintHelper helpPrintHelper, bool addFirstPageHeader, string headerText)
        {
            if (addFirstPageHeader)
            {
                // added to header
                BitmapImage bitmap = viewModel.GetBitmap("Ascom_brainPrint.png");
                // The default bitmap is replaced only when Populate received both a logo path and
                // a logo assembly name.
                if (logoPathToUse != null && logoAndVersionAssemblyNameToUse != null)
                {
                    bitmap = ResourceHelper.GetBitmap(new Uri(logoPathToUse, UriKind.Relative), logoAndVersionAssemblyNameToUse);
                }

                var swVersion = $"{resourceManager.GetStringSafe("Help_SoftwareVersion")} - {viewModel.ApplicationVersion}";
                var firstPageHeader = HelpPrintHelper.CreateFirstPageHeader(bitmap, headerText, swVersion);
                helpPrintHelper.AddUiElement(firstPageHeader, false);

                bool anyVisible = false;
                viewModel.ParseArticles(
                    CurrentOnlineHelpPage.Articles,
                    pnlArticles,
                    helpPrintHelper,
                    1,
                    true,
                    ref anyVisible,
                    string.Empty);
            }

            return helpPrintHelper.GetNextPage(headerText);
        }

        /// <summary>
        /// Ctrl+Alt must be the exact modifier set. With it, the click opens a local help file
        /// instead of collapsing the panel.
        /// </summary>
        private void ButtonCloseClick(object sender, RoutedEventArgs e)
        {
            if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
            {
                LoadExternalFileForTest();
                return;
            }

            CurrentExpandedState = ExpandedState.Collapsed;
        }

        /// <summary>
        /// Loads a local XML help file in place of the embedded one. Parse errors are shown in a
        /// message box. When the auto-lock is active, the load is aborted and the folder is not
        /// remembered.
        /// </summary>
        private void LoadExternalFileForTest()
        {
            var dlg = new OpenFileDialog();

            if (!string.IsNullOrEmpty(initialDirectory))
            {
                // save hard-drive paths!
                dlg.InitialDirectory = initialDirectory;
            }

            dlg.Filter = "Help files (*.xml)|*.xml";

            bool? result = dlg.ShowDialog();
            if (result == true && true == result)
            {
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                }
                else
                {
                    initialDirectory = System.IO.Path.GetDirectoryName(dlg.FileName);
                    LoadPageFromLocalXmlFile(new FileInfo(dlg.FileName));
                }
            }
        }

        private void LoadPageFromLocalXmlFile(FileInfo fileInfo)
        {
            using (var fileStream = fileInfo.OpenRead())
            {
                ClearReadStreamAndParseArticles(fileStream, true);
            }
        }

        /// <summary>
        /// Unlike the bar click, this moves Custom to Open, so the command always leaves the Custom
        /// state.
        /// </summary>
        private void ExpandHelp()
        {
            switch (CurrentExpandedState)
            {
                case ExpandedState.Open:
                    CurrentExpandedState = ExpandedState.Collapsed;
                    break;
                case ExpandedState.Collapsed:
                    CurrentExpandedState = ExpandedState.Open;
                    break;
                case ExpandedState.Custom:
                    CurrentExpandedState = ExpandedState.Open;
                    break;
            }
        }

        /// <summary>
        /// Hidden keeps the button's layout space, unlike Collapsed.
        /// </summary>
        private void HideCloseButton()
        {
            this.btnClose.Visibility = Visibility.Hidden;
        }
    }
}
