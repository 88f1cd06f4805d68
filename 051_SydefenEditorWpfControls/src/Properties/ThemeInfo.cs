using System.Windows;

// The default styles of the colour picker (ColorPickerCC, ColorSliderCC) are in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
