using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Gives an element of a record (cell area, header, record selector...) the style that the data presenter's style selector
	/// for that element resolves from the field layout settings (the element's own default style when none is set).
	/// </summary>
	internal class FieldLayoutElementStyleHelper : StyleSelectorHelperBase
	{
		#region Member Variables

		private FrameworkElement _element;
		private Func<FieldLayout> _getFieldLayout;
		private Func<DataPresenterBase, StyleSelector> _getSelector;

		#endregion //Member Variables

		#region Constructor

		internal FieldLayoutElementStyleHelper(FrameworkElement element, Func<FieldLayout> getFieldLayout, Func<DataPresenterBase, StyleSelector> getSelector)
			: base(element)
		{
			this._element = element;
			this._getFieldLayout = getFieldLayout;
			this._getSelector = getSelector;

			this.InvalidateStyle();
		}

		#endregion //Constructor

		#region Style

		/// <summary>
		/// Returns the style that the data presenter's selector resolves for the element, or null.
		/// </summary>
		public override Style Style
		{
			get
			{
				// the base binds the element's style before this instance is initialized
				FieldLayout fl = null != this._getFieldLayout ? this._getFieldLayout() : null;
				DataPresenterBase dp = null != fl ? fl.DataPresenter : null;
				StyleSelector selector = null != dp ? this._getSelector(dp) : null;

				return null != selector ? selector.SelectStyle(this._element.DataContext, this._element) : null;
			}
		}

		#endregion //Style

		#region CoerceRecordSelectorVisibility

		/// <summary>
		/// Collapses the element (a record selector or the prefix area in front of the labels) when the field layout shows no
		/// record selectors.
		/// </summary>
		internal static object CoerceRecordSelectorVisibility(FieldLayout fieldLayout, object value)
		{
			if (null != fieldLayout && fieldLayout.RecordSelectorLocationResolved == RecordSelectorLocation.None)
				return KnownBoxes.VisibilityCollapsedBox;

			return value;
		}

		#endregion //CoerceRecordSelectorVisibility
	}
}
