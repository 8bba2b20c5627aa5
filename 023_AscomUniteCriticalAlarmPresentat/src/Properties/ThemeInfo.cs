using System.Windows;

// Generic.xaml (AlarmViewSelector template) lives in this assembly; there are no theme-specific dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
