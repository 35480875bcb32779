using System.Windows;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The layout item of a field's label or cell in the layout manager of one record: it wraps the field's
	/// <see cref="FieldLayoutItem"/> and may give the record its own width or height (records sized individually).
	/// </summary>
	internal class CellLayoutItem : FieldLayoutItemBase, IWrapperLayoutItem
	{
		#region Member Variables

		private FieldGridBagLayoutManager _owner;
		private FieldLayoutItem _inner;
		private double? _explicitWidth;
		private double? _explicitHeight;

		#endregion //Member Variables

		#region Constructor

		internal CellLayoutItem(FieldGridBagLayoutManager owner, FieldLayoutItem inner)
			: base(inner.Field, inner.IsLabel)
		{
			this._owner = owner;
			this._inner = inner;
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Takes the explicit sizes of another record's item.
		/// </summary>
		internal void InitializeFrom(CellLayoutItem source)
		{
			if (null == source)
				return;

			this._explicitWidth = source._explicitWidth;
			this._explicitHeight = source._explicitHeight;
			this.OnSizeChanged();
		}

		private void OnSizeChanged()
		{
			if (null != this._owner)
				this._owner.InvalidateLayout();
		}

		#endregion //Methods

		#region ILayoutItem Members

		/// <summary>
		/// Returns the maximum size of the field's item.
		/// </summary>
		public override Size MaximumSize
		{
			get { return this._inner.MaximumSize; }
		}

		/// <summary>
		/// Returns the minimum size of the field's item.
		/// </summary>
		public override Size MinimumSize
		{
			get { return this._inner.MinimumSize; }
		}

		/// <summary>
		/// Returns the field's preferred size, replaced by the record's explicit width/height where set.
		/// </summary>
		public override Size PreferredSize
		{
			get
			{
				Size size = this._inner.PreferredSize;

				if (this._explicitWidth.HasValue)
					size.Width = this._explicitWidth.Value;

				if (this._explicitHeight.HasValue)
					size.Height = this._explicitHeight.Value;

				return size;
			}
		}

		/// <summary>
		/// Returns the visibility of the field's item.
		/// </summary>
		public override Visibility Visibility
		{
			get { return ((ILayoutItem)this._inner).Visibility; }
		}

		#endregion //ILayoutItem Members

		#region IWrapperLayoutItem Members

		/// <summary>
		/// Returns the field's layout item.
		/// </summary>
		public ILayoutItem InnerLayoutItem
		{
			get { return this._inner; }
		}

		/// <summary>
		/// Gets/sets the record's own width of the item (null: the field's).
		/// </summary>
		public double? ExplicitWidth
		{
			get { return this._explicitWidth; }
			set
			{
				if (this._explicitWidth != value)
				{
					this._explicitWidth = value;
					this.OnSizeChanged();
				}
			}
		}

		/// <summary>
		/// Gets/sets the record's own height of the item (null: the field's).
		/// </summary>
		public double? ExplicitHeight
		{
			get { return this._explicitHeight; }
			set
			{
				if (this._explicitHeight != value)
				{
					this._explicitHeight = value;
					this.OnSizeChanged();
				}
			}
		}

		#endregion //IWrapperLayoutItem Members
	}
}
