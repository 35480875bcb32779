using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the views of a <see cref="DataPresenterBase"/>: a view says what the data presenter supports while it
	/// shows its records through it (grouping, add record, fixing, auto fit ...), which panel lays the records out and
	/// how the field layouts are generated.
	/// </summary>
	public abstract partial class ViewBase : DependencyObject
	{
		#region Member Variables

		private EventHandler<ViewStateChangedEventArgs> _stateChanged;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ViewBase"/>.
		/// </summary>
		protected ViewBase()
		{
		}

		#endregion //Constructor

		#region Events

		#region StateChanged

		/// <summary>
		/// Occurs when a change of the view's state asks the data presenter to refresh its layout.
		/// </summary>
		internal event EventHandler<ViewStateChangedEventArgs> StateChanged
		{
			add { this._stateChanged += value; }
			remove { this._stateChanged -= value; }
		}

		#endregion //StateChanged

		#endregion //Events

		#region Properties

		#region DefaultAutoArrangeCells

		/// <summary>
		/// Returns how the cells are arranged when the settings leave it at Default (Default: along the logical orientation).
		/// </summary>
		internal protected virtual AutoArrangeCells DefaultAutoArrangeCells
		{
			get { return AutoArrangeCells.Default; }
		}

		#endregion //DefaultAutoArrangeCells

		#region DefaultAutoFit

		/// <summary>
		/// Returns whether the records are fitted to the data presenter's size when its AutoFit is not set.
		/// </summary>
		internal protected virtual bool DefaultAutoFit
		{
			get { return false; }
		}

		#endregion //DefaultAutoFit

		#region DefaultCellClickAction

		/// <summary>
		/// Returns the action of a click on a cell when the settings leave it at Default.
		/// </summary>
		internal protected virtual CellClickAction DefaultCellClickAction
		{
			get { return CellClickAction.Default; }
		}

		#endregion //DefaultCellClickAction

		#region DefaultCellContentAlignment

		/// <summary>
		/// Returns the alignment of label and value in the cells when the settings leave it at Default.
		/// </summary>
		internal protected virtual CellContentAlignment DefaultCellContentAlignment
		{
			get { return CellContentAlignment.Default; }
		}

		#endregion //DefaultCellContentAlignment

		#region DefaultDataRecordSizingMode

		/// <summary>
		/// Returns how the data records are sized when the settings leave it at Default.
		/// </summary>
		internal protected virtual DataRecordSizingMode DefaultDataRecordSizingMode
		{
			get { return DataRecordSizingMode.SizedToContentAndFixed; }
		}

		#endregion //DefaultDataRecordSizingMode

		#region DefaultLabelClickAction

		/// <summary>
		/// Returns the action of a click on a field label when the settings leave it at Default.
		/// </summary>
		internal protected virtual LabelClickAction DefaultLabelClickAction
		{
			get { return LabelClickAction.Default; }
		}

		#endregion //DefaultLabelClickAction

		#region DefaultLabelLocation

		/// <summary>
		/// Returns where the field labels are shown when the settings leave it at Default.
		/// </summary>
		internal protected virtual LabelLocation DefaultLabelLocation
		{
			get { return LabelLocation.SeparateHeader; }
		}

		#endregion //DefaultLabelLocation

		#region DefaultShouldCollapseCards

		/// <summary>
		/// Returns whether the cards of the records start collapsed.
		/// </summary>
		internal virtual bool DefaultShouldCollapseCards
		{
			get { return false; }
		}

		#endregion //DefaultShouldCollapseCards

		#region HorizontalScrollBarVisibility

		/// <summary>
		/// Returns the visibility of the data presenter's horizontal scroll bar in this view.
		/// </summary>
		internal protected virtual ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return ScrollBarVisibility.Auto; }
		}

		#endregion //HorizontalScrollBarVisibility

		#region HasLogicalOrientation

		/// <summary>
		/// Returns whether the view lays the records out along one orientation (see <see cref="LogicalOrientation"/>).
		/// </summary>
		internal protected virtual bool HasLogicalOrientation
		{
			get { return false; }
		}

		#endregion //HasLogicalOrientation

		#region IndentLabelsForNestedFields

		/// <summary>
		/// Returns whether the labels of nested field layouts are indented with their records.
		/// </summary>
		internal protected virtual bool IndentLabelsForNestedFields
		{
			get { return false; }
		}

		#endregion //IndentLabelsForNestedFields

		#region InterRecordSpacingX

		/// <summary>
		/// Returns the horizontal space between neighbouring records.
		/// </summary>
		internal protected virtual double InterRecordSpacingX
		{
			get { return 0; }
		}

		#endregion //InterRecordSpacingX

		#region InterRecordSpacingY

		/// <summary>
		/// Returns the vertical space between neighbouring records.
		/// </summary>
		internal protected virtual double InterRecordSpacingY
		{
			get { return 0; }
		}

		#endregion //InterRecordSpacingY

		#region IsAddNewRecordSupported

		/// <summary>
		/// Returns whether the view can show the add record.
		/// </summary>
		internal protected virtual bool IsAddNewRecordSupported
		{
			get { return false; }
		}

		#endregion //IsAddNewRecordSupported

		#region IsAutoFitHeightSupported

		/// <summary>
		/// Returns whether the records can be fitted to the height of the data presenter.
		/// </summary>
		internal protected virtual bool IsAutoFitHeightSupported
		{
			get { return false; }
		}

		#endregion //IsAutoFitHeightSupported

		#region IsAutoFitWidthSupported

		/// <summary>
		/// Returns whether the records can be fitted to the width of the data presenter.
		/// </summary>
		internal protected virtual bool IsAutoFitWidthSupported
		{
			get { return false; }
		}

		#endregion //IsAutoFitWidthSupported

		#region IsChildRecordsDisplayOrderSupported

		/// <summary>
		/// Returns whether the child records can be shown before their parent (else they always follow it).
		/// </summary>
		internal protected virtual bool IsChildRecordsDisplayOrderSupported
		{
			get { return false; }
		}

		#endregion //IsChildRecordsDisplayOrderSupported

		#region IsCrossLevelSelectionSupported

		/// <summary>
		/// Returns whether records (and cells) of different levels can be selected together.
		/// </summary>
		internal protected virtual bool IsCrossLevelSelectionSupported
		{
			get { return false; }
		}

		#endregion //IsCrossLevelSelectionSupported

		#region IsEmptyCellCollapsingSupported

		/// <summary>
		/// Returns whether the cells that hold no value can be collapsed.
		/// </summary>
		internal protected virtual bool IsEmptyCellCollapsingSupported
		{
			get { return false; }
		}

		#endregion //IsEmptyCellCollapsingSupported

		#region IsFilterRecordSupported

		/// <summary>
		/// Returns whether the view shows the filter record.
		/// </summary>
		internal protected virtual bool IsFilterRecordSupported
		{
			get { return false; }
		}

		#endregion //IsFilterRecordSupported

		#region IsFixedFieldsSupported

		/// <summary>
		/// Returns whether fields can be fixed at the near or far edge of the records.
		/// </summary>
		internal protected virtual bool IsFixedFieldsSupported
		{
			get { return false; }
		}

		#endregion //IsFixedFieldsSupported

		#region IsFixedRecordsSupported

		/// <summary>
		/// Returns whether records can be fixed to the top or bottom of the view.
		/// </summary>
		internal protected virtual bool IsFixedRecordsSupported
		{
			get { return false; }
		}

		#endregion //IsFixedRecordsSupported

		#region IsFixingSupportedForNestedRecords

		/// <summary>
		/// Returns whether nested records can be fixed as well as root records.
		/// </summary>
		internal protected virtual bool IsFixingSupportedForNestedRecords
		{
			get { return false; }
		}

		#endregion //IsFixingSupportedForNestedRecords

		#region IsGroupBySupported

		/// <summary>
		/// Returns whether the records can be grouped.
		/// </summary>
		internal protected virtual bool IsGroupBySupported
		{
			get { return false; }
		}

		#endregion //IsGroupBySupported

		#region IsLogicalFieldHeightResizingAllowed

		/// <summary>
		/// Returns whether the fields (and records) can be resized along the logical height of the records.
		/// </summary>
		internal protected virtual bool IsLogicalFieldHeightResizingAllowed
		{
			get { return true; }
		}

		#endregion //IsLogicalFieldHeightResizingAllowed

		#region IsLogicalFieldWidthResizingAllowed

		/// <summary>
		/// Returns whether the fields can be resized along the logical width of the records.
		/// </summary>
		internal protected virtual bool IsLogicalFieldWidthResizingAllowed
		{
			get { return true; }
		}

		#endregion //IsLogicalFieldWidthResizingAllowed

		#region IsNestedPanelsSupported

		/// <summary>
		/// Returns whether child records are shown in panels nested in their parent's presenter.
		/// </summary>
		internal protected virtual bool IsNestedPanelsSupported
		{
			get { return false; }
		}

		#endregion //IsNestedPanelsSupported

		#region IsPanningModeSupported

		/// <summary>
		/// Returns whether the records can be scrolled by touch panning.
		/// </summary>
		internal protected virtual bool IsPanningModeSupported
		{
			get { return true; }
		}

		#endregion //IsPanningModeSupported

		#region IsSummaryRecordSupported

		/// <summary>
		/// Returns whether the view shows summary records.
		/// </summary>
		internal protected virtual bool IsSummaryRecordSupported
		{
			get { return false; }
		}

		#endregion //IsSummaryRecordSupported

		#region IsTreeView

		/// <summary>
		/// Returns whether the view shows the records as a tree.
		/// </summary>
		internal virtual bool IsTreeView
		{
			get { return false; }
		}

		#endregion //IsTreeView

		#region ItemsPanelType

		/// <summary>
		/// Returns the type of the panel that lays the records out (a non-abstract <see cref="Panel"/>).
		/// </summary>
		internal protected abstract Type ItemsPanelType { get; }

		#endregion //ItemsPanelType

		#region LevelIndentationResolved

		/// <summary>
		/// Returns the distance each nesting level of records is indented by.
		/// </summary>
		internal virtual double LevelIndentationResolved
		{
			get { return 0; }
		}

		#endregion //LevelIndentationResolved

		#region LogicalOrientation

		/// <summary>
		/// Returns the orientation along which the records follow each other.
		/// </summary>
		internal protected virtual Orientation LogicalOrientation
		{
			get { return Orientation.Vertical; }
		}

		#endregion //LogicalOrientation

		#region SupportedDataDisplayMode

		/// <summary>
		/// Returns how the view shows nested data.
		/// </summary>
		internal protected virtual DataDisplayMode SupportedDataDisplayMode
		{
			get { return DataDisplayMode.Disabled; }
		}

		#endregion //SupportedDataDisplayMode

		#region VerticalScrollBarVisibility

		/// <summary>
		/// Returns the visibility of the data presenter's vertical scroll bar in this view.
		/// </summary>
		internal protected virtual ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return ScrollBarVisibility.Auto; }
		}

		#endregion //VerticalScrollBarVisibility

		#endregion //Properties

		#region Methods

		#region GetFieldLayoutTemplateGenerator

		/// <summary>
		/// Returns the generator of the layout of the field layout in this view.
		/// </summary>
		internal protected abstract FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout);

		#endregion //GetFieldLayoutTemplateGenerator

		#region GetFixedFieldInfo

		/// <summary>
		/// Returns the scroll state across the records shared by the record presenters of the panel that hosts the
		/// presenter (fixed fields stay in place as the other cells scroll by it), or null if the view doesn't fix fields.
		/// </summary>
		internal virtual FixedFieldInfo GetFixedFieldInfo(RecordPresenter rp)
		{
			return null;
		}

		#endregion //GetFixedFieldInfo

		#region RaiseViewStateChanged

		/// <summary>
		/// Raises <see cref="StateChanged"/>, asking the data presenter to refresh what the action says.
		/// </summary>
		protected void RaiseViewStateChanged(ViewStateChangedEventArgs args)
		{
			EventHandler<ViewStateChangedEventArgs> handler = this._stateChanged;

			if (null != handler)
				handler(this, args);
		}

		#endregion //RaiseViewStateChanged

		#region SetBinding

		/// <summary>
		/// Binds the dependency property of the view.
		/// </summary>
		public BindingExpressionBase SetBinding(DependencyProperty dp, BindingBase binding)
		{
			return BindingOperations.SetBinding(this, dp, binding);
		}

		#endregion //SetBinding

		#endregion //Methods
	}
}
