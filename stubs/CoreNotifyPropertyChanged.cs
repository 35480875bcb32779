// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics
{
	/// <summary>
	/// Marks a type that raises <see cref="INotifyPropertyChanged.PropertyChanged"/> for its own properties.
	/// </summary>
	/// <remarks>
	/// <para class="body">An interface (not a class) so that it can be listed beside the base class that partial pieces
	/// of a type declare, e.g. FieldLayout, whose PropertyChanged comes from <see cref="DependencyObjectNotifier"/>.</para>
	/// </remarks>
	public interface CoreNotifyPropertyChanged : INotifyPropertyChanged
	{
	}
}
