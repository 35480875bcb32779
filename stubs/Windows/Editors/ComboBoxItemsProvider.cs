// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Editors
{
	#region ComboBoxItemsProvider

	/// <summary>
	/// The items a <see cref="XamComboEditor"/> picks from: <see cref="ItemsSource"/>, with <see cref="ValuePath"/> giving an
	/// item's value and <see cref="DisplayMemberPath"/> its display text. One provider can serve many editors (e.g. all the
	/// cells of a field), which then map values to display text and back through it.
	/// </summary>
	public class ComboBoxItemsProvider : DependencyObject
	{
		#region Constructor

		/// <summary>
		/// Creates a provider without items.
		/// </summary>
		public ComboBoxItemsProvider()
		{
		}

		#endregion //Constructor

		#region Properties

		#region DisplayMemberPath

		/// <summary>
		/// Identifies the <see cref="DisplayMemberPath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath",
			typeof(string), typeof(ComboBoxItemsProvider), new PropertyMetadata(null, new PropertyChangedCallback(ComboBoxItemsProvider.OnItemsPropertyChanged)));

		/// <summary>
		/// The path (property names separated by '.') from an item to its display text; null for the item itself.
		/// </summary>
		public string DisplayMemberPath
		{
			get { return (string)this.GetValue(ComboBoxItemsProvider.DisplayMemberPathProperty); }
			set { this.SetValue(ComboBoxItemsProvider.DisplayMemberPathProperty, value); }
		}

		#endregion //DisplayMemberPath

		#region ItemsSource

		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
			typeof(IEnumerable), typeof(ComboBoxItemsProvider), new PropertyMetadata(null, new PropertyChangedCallback(ComboBoxItemsProvider.OnItemsPropertyChanged)));

		/// <summary>
		/// The items to pick from.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)this.GetValue(ComboBoxItemsProvider.ItemsSourceProperty); }
			set { this.SetValue(ComboBoxItemsProvider.ItemsSourceProperty, value); }
		}

		#endregion //ItemsSource

		#region ValuePath

		/// <summary>
		/// Identifies the <see cref="ValuePath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register("ValuePath",
			typeof(string), typeof(ComboBoxItemsProvider), new PropertyMetadata(null, new PropertyChangedCallback(ComboBoxItemsProvider.OnItemsPropertyChanged)));

		/// <summary>
		/// The path (property names separated by '.') from an item to its value; null for the item itself.
		/// </summary>
		public string ValuePath
		{
			get { return (string)this.GetValue(ComboBoxItemsProvider.ValuePathProperty); }
			set { this.SetValue(ComboBoxItemsProvider.ValuePathProperty, value); }
		}

		#endregion //ValuePath

		#region ItemsChanged

		/// <summary>
		/// Raised when the items or the paths change.
		/// </summary>
		public event EventHandler ItemsChanged;

		private static void OnItemsPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxItemsProvider provider = (ComboBoxItemsProvider)target;

			EventHandler handler = provider.ItemsChanged;
			if (handler != null)
				handler(provider, EventArgs.Empty);
		}

		#endregion //ItemsChanged

		#endregion //Properties

		#region Methods

		#region GetItemValue / GetItemDisplayText

		/// <summary>
		/// The value of an item (by <see cref="ValuePath"/>).
		/// </summary>
		public object GetItemValue(object item)
		{
			return ComboBoxItemsProvider.Evaluate(item, this.ValuePath);
		}

		/// <summary>
		/// The display text of an item (by <see cref="DisplayMemberPath"/>).
		/// </summary>
		public string GetItemDisplayText(object item, IFormatProvider provider)
		{
			return ValueConversionHelper.ToText(ComboBoxItemsProvider.Evaluate(item, this.DisplayMemberPath), null, provider);
		}

		private static object Evaluate(object item, string path)
		{
			if (item == null || string.IsNullOrEmpty(path))
				return item;

			object current = item;

			foreach (string name in path.Split('.'))
			{
				if (current == null)
					return null;

				PropertyDescriptor property = TypeDescriptor.GetProperties(current).Find(name.Trim(), false);
				if (property == null)
					return null;

				current = property.GetValue(current);
			}

			return current;
		}

		#endregion //GetItemValue / GetItemDisplayText

		#region FindItemByValue / FindItemByDisplayText

		/// <summary>
		/// The first item whose value equals the value (compared after converting to the item value's type), or null.
		/// </summary>
		public object FindItemByValue(object value, IFormatProvider provider, out bool found)
		{
			found = false;
			IEnumerable items = this.ItemsSource;

			if (items == null)
				return null;

			foreach (object item in items)
			{
				object itemValue = this.GetItemValue(item);

				if (object.Equals(itemValue, value) || (itemValue != null && value != null && !(value is DBNull)
					&& ValueConversionHelper.Compare(itemValue, value, provider) == 0 && ComboBoxItemsProvider.IsSameKind(itemValue, value)))
				{
					found = true;
					return item;
				}
			}

			return null;
		}

		private static bool IsSameKind(object itemValue, object value)
		{
			return itemValue.GetType() == value.GetType() || Infragistics.Windows.Utilities.IsNumericType(itemValue.GetType()) == Infragistics.Windows.Utilities.IsNumericType(value.GetType());
		}

		/// <summary>
		/// The first item whose display text equals the text (ignoring case), or null.
		/// </summary>
		public object FindItemByDisplayText(string text, IFormatProvider provider, out bool found)
		{
			found = false;
			IEnumerable items = this.ItemsSource;

			if (items == null || text == null)
				return null;

			CultureInfo culture = ValueConversionHelper.GetCulture(provider);

			foreach (object item in items)
			{
				if (string.Compare(this.GetItemDisplayText(item, provider), text, true, culture) == 0)
				{
					found = true;
					return item;
				}
			}

			return null;
		}

		#endregion //FindItemByValue / FindItemByDisplayText

		#region TryGetDisplayText / TryGetValue

		/// <summary>
		/// The display text of the item whose value is the value; false if no item has it.
		/// </summary>
		public bool TryGetDisplayText(object value, IFormatProvider provider, out string displayText)
		{
			bool found;
			object item = this.FindItemByValue(value, provider, out found);

			displayText = found ? this.GetItemDisplayText(item, provider) : null;
			return found;
		}

		/// <summary>
		/// The value of the item whose display text is the text; false if no item has it.
		/// </summary>
		public bool TryGetValue(string displayText, IFormatProvider provider, out object value)
		{
			bool found;
			object item = this.FindItemByDisplayText(displayText, provider, out found);

			value = found ? this.GetItemValue(item) : null;
			return found;
		}

		#endregion //TryGetDisplayText / TryGetValue

		#endregion //Methods
	}

	#endregion //ComboBoxItemsProvider
}
