using System.Windows;

// The default styles of the product's controls (their DefaultStyleKey) are looked up in Themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
