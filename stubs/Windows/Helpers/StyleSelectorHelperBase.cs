// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Keeps the Style of an element equal to the style that a derived class resolves: the element's Style is bound to
	/// <see cref="Style"/>, and <see cref="InvalidateStyle"/> makes the binding read it again.
	/// </summary>
	public abstract class StyleSelectorHelperBase : PropertyChangeNotifier
	{
		#region Member Variables

		private FrameworkElement _element;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes the helper and binds the element's Style to <see cref="Style"/>.
		/// </summary>
		/// <param name="element">The element whose style is selected.</param>
		protected StyleSelectorHelperBase(FrameworkElement element)
		{
			if (null == element)
				throw new ArgumentNullException("element");

			this._element = element;

			Binding binding = new Binding("Style");
			binding.Source = this;
			binding.Mode = BindingMode.OneWay;
			element.SetBinding(FrameworkElement.StyleProperty, binding);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the style the element should use (null for its default style).
		/// </summary>
		public abstract Style Style { get; }

		#endregion //Properties

		#region InvalidateStyle

		/// <summary>
		/// Makes the element take the style that <see cref="Style"/> now returns.
		/// </summary>
		public void InvalidateStyle()
		{
			this.RaisePropertyChangedEvent("Style");
		}

		#endregion //InvalidateStyle
	}
}
