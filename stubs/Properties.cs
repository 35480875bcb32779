// Stand-in for the maker's shared libraries: a small working replacement written from this project's callers.
using System.Runtime.CompilerServices;
using System.Windows;

[assembly: InternalsVisibleTo("InfragisticsWPF.DataPresenter")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
