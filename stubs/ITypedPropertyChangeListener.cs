// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
namespace Infragistics
{
	/// <summary>
	/// Receives notifications that a property of an object changed, with a context value.
	/// </summary>
	/// <typeparam name="TItem">The type of the object whose property changed.</typeparam>
	/// <typeparam name="TProperty">The type that identifies the property.</typeparam>
	public interface ITypedPropertyChangeListener<TItem, TProperty>
	{
		/// <summary>
		/// Called when the property of the item changed.
		/// </summary>
		/// <param name="item">The object whose property changed.</param>
		/// <param name="property">The property that changed.</param>
		/// <param name="extraInfo">Extra information about the change, or null.</param>
		void OnPropertyValueChanged(TItem item, TProperty property, object extraInfo);
	}
}
