using System.Windows;

// The default styles of the controls (SydefenComponentControlTemplate, BoarderAndRoundCornerContainerControl,
// DataListEditor, AdornedControl, SwitcherControl) are in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
