// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit): assembly attributes. The XAML
// namespace below is the one the program's XAML declares as xctk; the default style of the
// up-down control lives in Themes/Generic.xaml of this assembly.

using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
