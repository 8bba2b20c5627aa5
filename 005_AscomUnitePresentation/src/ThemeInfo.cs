using System.Windows;

// The default styles of the custom controls (Watermark, SearchTextBox, FilterTextBox, MultiSelectionBox, PopupDialog, SunkenBorder) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
