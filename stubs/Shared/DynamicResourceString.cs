// Stand-in for the maker's Infragistics.Shared library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Shared
{
	/// <summary>
	/// A resource string whose value is computed from the current resources and that raises PropertyChanged for
	/// <see cref="Value"/> when it changes (e.g. after the resources or the culture changed), so a binding to it follows.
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

		#region Refresh

		/// <summary>
		/// Computes the value again and raises PropertyChanged for <see cref="Value"/> if it changed.
		/// </summary>
		public void Refresh()
		{
			string oldValue = this._value;
			bool wasCached = this._isValueCached;

			this._value = this._valueProvider();
			this._isValueCached = true;

			if (!wasCached || !string.Equals(oldValue, this._value, StringComparison.Ordinal))
				this.RaisePropertyChangedEvent("Value");
		}

		#endregion //Refresh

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
