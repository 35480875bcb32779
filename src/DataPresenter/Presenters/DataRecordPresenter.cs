using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Presents a <see cref="Infragistics.Windows.DataPresenter.DataRecord"/>: its record selector, its expansion indicator and its
	/// cells in a <see cref="DataRecordCellArea"/>; for a <see cref="HeaderRecord"/>, the header of its field layout.
	/// </summary>
	/// <seealso cref="DataRecordCellArea"/>
	/// <seealso cref="VirtualizingDataRecordCellPanel"/>
	public class DataRecordPresenter : RecordPresenter
	{
		#region Constructor

		static DataRecordPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DataRecordPresenter), new FrameworkPropertyMetadata(typeof(DataRecordPresenter)));
		}

		/// <summary>
		/// Initializes a new <see cref="DataRecordPresenter"/>
		/// </summary>
		public DataRecordPresenter()
		{
		}

		#endregion //Constructor

		#region Properties

		#region DataRecord

		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.DataRecord"/> that the presenter shows.
		/// </summary>
		public DataRecord DataRecord
		{
			get { return this.Record as DataRecord; }
		}

		#endregion //DataRecord

		#region AssociatedVirtualizingDataRecordCellPanel

		/// <summary>
		/// Returns the panel that holds the cells of the record (the content of its cell area), or null.
		/// </summary>
		internal VirtualizingDataRecordCellPanel AssociatedVirtualizingDataRecordCellPanel
		{
			get
			{
				RecordCellAreaBase area = this.CellArea;

				return null != area ? area.Content as VirtualizingDataRecordCellPanel : null;
			}
		}

		#endregion //AssociatedVirtualizingDataRecordCellPanel

		#region AutoFitCellAreaHeight / AutoFitCellAreaWidth

		/// <summary>
		/// Returns the height the cells get when the field layout fits its cells to the height in view: that of the cell panel,
		/// kept per nesting depth in the field layout's template record cache for the times the panel isn't laid out.
		/// </summary>
		internal double AutoFitCellAreaHeight
		{
			get { return this.GetAutoFitCellAreaExtent(false); }
		}

		/// <summary>
		/// Returns the width the cells get when the field layout fits its cells to the width in view: that of the cell panel,
		/// kept per nesting depth in the field layout's template record cache for the times the panel isn't laid out.
		/// </summary>
		internal double AutoFitCellAreaWidth
		{
			get { return this.GetAutoFitCellAreaExtent(true); }
		}

		private double GetAutoFitCellAreaExtent(bool width)
		{
			FrameworkElement panel = this.AssociatedVirtualizingDataRecordCellPanel;
			Record record = this.Record;
			FieldLayout fl = this.FieldLayout;
			Internal.TemplateDataRecordCache cache = null != fl && null != record ? fl.TemplateDataRecordCache : null;

			double extent = null == panel ? 0 : width ? panel.ActualWidth : panel.ActualHeight;

			if (extent > 0)
			{
				if (null != cache)
				{
					if (width)
						cache.SetCachedAutoFitWidth(record, extent);
					else
						cache.SetCachedAutoFitHeight(record, extent);
				}

				return extent;
			}

			double? cached = null == cache ? null : width ? cache.GetCachedAutoFitWidth(record) : cache.GetCachedAutoFitHeight(record);

			if (cached.HasValue)
				return cached.Value;

			return width ? this.ActualWidth : this.ActualHeight;
		}

		#endregion //AutoFitCellAreaHeight / AutoFitCellAreaWidth

		#endregion //Properties

		#region Methods

		#region GetChildCellValuePresenters

		/// <summary>
		/// Returns the cell value presenters of the record's cells (not those of nested records).
		/// </summary>
		internal CellValuePresenter[] GetChildCellValuePresenters()
		{
			List<CellValuePresenter> list = new List<CellValuePresenter>();
			RecordCellAreaBase area = this.CellArea;

			if (null != area)
				AddCellValuePresenters(area, list);

			return list.ToArray();
		}

		private static void AddCellValuePresenters(DependencyObject parent, List<CellValuePresenter> list)
		{
			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(parent); i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				CellValuePresenter cvp = child as CellValuePresenter;

				if (null != cvp)
					list.Add(cvp);
				else if (!(child is RecordPresenter))
					AddCellValuePresenters(child, list);
			}
		}

		#endregion //GetChildCellValuePresenters

		#endregion //Methods
	}
}
