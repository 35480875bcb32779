// Stand-in for the maker's Infragistics.Shared library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Shared
{
	/// <summary>
	/// A resource string whose value is computed from the resources when first read. Trackers and bindings listen to its
	/// PropertyChanged (a <see cref="PropertyChangeNotifier"/>) for a change of <see cref="Value"/>.
	/// </summary>
	public class DynamicResourceString : PropertyChangeNotifier
	{
		#region Member Variables

		private Func<string> _valueProvider;
		private string _value;
		private bool _isValueCached;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DynamicResourceString"/>.
		/// </summary>
		/// <param name="valueProvider">Returns the current value of the string (looked up and formatted).</param>
		public DynamicResourceString(Func<string> valueProvider)
		{
			if (null == valueProvider)
				throw new ArgumentNullException("valueProvider");

			this._valueProvider = valueProvider;
		}

		#endregion //Constructor

		#region Value

		/// <summary>
		/// Returns the current value of the string.
		/// </summary>
		public string Value
		{
			get
			{
				if (!this._isValueCached)
				{
					this._value = this._valueProvider();
					this._isValueCached = true;
				}

				return this._value;
			}
		}

		#endregion //Value

		#region ToString

		/// <summary>
		/// Returns the value.
		/// </summary>
		public override string ToString()
		{
			return this.Value;
		}

		#endregion //ToString
	}
}
