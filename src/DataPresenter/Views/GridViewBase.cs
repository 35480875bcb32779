using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the views that show the records as rows (or columns) of cells under a header of field labels, with the
	/// nested records flattened into the same list (<see cref="GridView"/>, <see cref="TreeView"/>).
	/// </summary>
	public abstract class GridViewBase : ViewBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GridViewBase"/>.
		/// </summary>
		protected GridViewBase()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region HasLogicalOrientation

		/// <summary>
		/// Returns true: the records follow each other along the <see cref="ViewBase.LogicalOrientation"/>.
		/// </summary>
		internal protected override bool HasLogicalOrientation
		{
			get { return true; }
		}

		#endregion //HasLogicalOrientation

		#region IndentLabelsForNestedFields

		/// <summary>
		/// Returns true: the labels of nested field layouts are indented with their records.
		/// </summary>
		internal protected override bool IndentLabelsForNestedFields
		{
			get { return true; }
		}

		#endregion //IndentLabelsForNestedFields

		#region IsAddNewRecordSupported

		/// <summary>
		/// Returns true: a grid shows the add record.
		/// </summary>
		internal protected override bool IsAddNewRecordSupported
		{
			get { return true; }
		}

		#endregion //IsAddNewRecordSupported

		#region IsAutoFitHeightSupported

		/// <summary>
		/// Returns whether the records can be fitted to the height: when they are laid out side by side.
		/// </summary>
		internal protected override bool IsAutoFitHeightSupported
		{
			get { return this.LogicalOrientation == Orientation.Horizontal; }
		}

		#endregion //IsAutoFitHeightSupported

		#region IsAutoFitWidthSupported

		/// <summary>
		/// Returns whether the records can be fitted to the width: when they are stacked.
		/// </summary>
		internal protected override bool IsAutoFitWidthSupported
		{
			get { return this.LogicalOrientation == Orientation.Vertical; }
		}

		#endregion //IsAutoFitWidthSupported

		#region IsChildRecordsDisplayOrderSupported

		/// <summary>
		/// Returns true: the child records can be listed before or after their parent.
		/// </summary>
		internal protected override bool IsChildRecordsDisplayOrderSupported
		{
			get { return true; }
		}

		#endregion //IsChildRecordsDisplayOrderSupported

		#region IsFilterRecordSupported

		/// <summary>
		/// Returns true: a grid shows the filter record.
		/// </summary>
		internal protected override bool IsFilterRecordSupported
		{
			get { return true; }
		}

		#endregion //IsFilterRecordSupported

		#region IsFixedFieldsSupported

		/// <summary>
		/// Returns true: fields can be fixed at the edges of the records.
		/// </summary>
		internal protected override bool IsFixedFieldsSupported
		{
			get { return true; }
		}

		#endregion //IsFixedFieldsSupported

		#region IsFixedRecordsSupported

		/// <summary>
		/// Returns true: records can be fixed to the top or bottom of a grid.
		/// </summary>
		internal protected override bool IsFixedRecordsSupported
		{
			get { return true; }
		}

		#endregion //IsFixedRecordsSupported

		#region IsGroupBySupported

		/// <summary>
		/// Returns true: the records of a grid can be grouped.
		/// </summary>
		internal protected override bool IsGroupBySupported
		{
			get { return true; }
		}

		#endregion //IsGroupBySupported

		#region IsSummaryRecordSupported

		/// <summary>
		/// Returns true: a grid shows summary records.
		/// </summary>
		internal protected override bool IsSummaryRecordSupported
		{
			get { return true; }
		}

		#endregion //IsSummaryRecordSupported

		#region ItemsPanelType

		/// <summary>
		/// Returns the panel that lays out the flattened records: <see cref="GridViewPanelFlat"/>.
		/// </summary>
		internal protected override Type ItemsPanelType
		{
			get { return typeof(GridViewPanelFlat); }
		}

		#endregion //ItemsPanelType

		#region SupportedDataDisplayMode

		/// <summary>
		/// Returns FlattenedHierarchical: the expanded child records are listed after their parent.
		/// </summary>
		internal protected override DataDisplayMode SupportedDataDisplayMode
		{
			get { return DataDisplayMode.FlattenedHierarchical; }
		}

		#endregion //SupportedDataDisplayMode

		#region GetFixedFieldInfo

		/// <summary>
		/// Returns the scroll state across the records of the grid panel that hosts the record presenter.
		/// </summary>
		internal override FixedFieldInfo GetFixedFieldInfo(RecordPresenter rp)
		{
			GridViewPanel panel = null != rp ? VisualTreeHelper.GetParent(rp) as GridViewPanel : null;

			return null != panel ? panel.FixedFieldInfo : null;
		}

		#endregion //GetFixedFieldInfo

		#region GetFieldLayoutTemplateGenerator

		/// <summary>
		/// Returns a grid generator along the view's orientation.
		/// </summary>
		internal protected override FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout)
		{
			return new GridViewFieldLayoutTemplateGenerator(fieldLayout, this.LogicalOrientation);
		}

		#endregion //GetFieldLayoutTemplateGenerator

		#endregion //Base Class Overrides
	}
}
