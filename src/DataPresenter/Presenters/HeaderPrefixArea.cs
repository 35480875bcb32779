using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The area in front of the labels of a field layout's header, above the record selectors of the records.
	/// </summary>
	/// <seealso cref="RecordPrefixArea"/>
	/// <seealso cref="HeaderLabelArea"/>
	public class HeaderPrefixArea : RecordPrefixArea
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;

		#endregion //Member Variables

		#region Constructor

		static HeaderPrefixArea()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderPrefixArea), new FrameworkPropertyMetadata(typeof(HeaderPrefixArea)));
		}

		/// <summary>
		/// Initializes a new <see cref="HeaderPrefixArea"/>
		/// </summary>
		public HeaderPrefixArea()
		{
			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalHeaderPrefixAreaStyleSelector);
		}

		#endregion //Constructor

		#region OnFieldLayoutChanged

		internal override void OnFieldLayoutChanged()
		{
			base.OnFieldLayoutChanged();

			if (null != this._styleHelper)
				this._styleHelper.InvalidateStyle();
		}

		#endregion //OnFieldLayoutChanged
	}
}
