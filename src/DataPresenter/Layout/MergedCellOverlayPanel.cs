using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A panel laid over the records of a view panel that shows merged cells: for each field whose cells may be merged
	/// it finds the runs of adjacent records (among those the view panel shows) whose cells hold the same value and
	/// places a <see cref="MergedCellPresenter"/> over the cells of each run.
	/// </summary>
	internal class MergedCellOverlayPanel : Panel
	{
		#region Member Variables

		private Panel _hostPanel;
		private DataPresenterBase _dataPresenter;
		private int _measureVersion;
		private Dictionary<Field, List<MergedCellPresenter>> _presenters = new Dictionary<Field, List<MergedCellPresenter>>();

		#endregion //Member Variables

		#region Constructor

		internal MergedCellOverlayPanel(Panel hostPanel, DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(hostPanel);

			this._hostPanel = hostPanel;
			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region MeasureOverride

		/// <summary>
		/// Finds the runs of mergeable cells among the records the host panel shows and measures their presenters.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			int version = ++this._measureVersion;
			List<DataRecord> records = this.GetRecordsInHost();
			Dictionary<Field, int> used = new Dictionary<Field, int>();

			foreach (List<MergedCellPresenter> list in this._presenters.Values)
			{
				foreach (MergedCellPresenter mcp in list)
					mcp.OnMeasurePassStarted(version);
			}

			List<MergedCellPresenter> runs = new List<MergedCellPresenter>();

			for (int i = 1; i < records.Count; i++)
			{
				DataRecord dr1 = records[i - 1], dr2 = records[i];

				if (dr1.FieldLayout != dr2.FieldLayout || dr1.ParentRecord != dr2.ParentRecord)
					continue;

				foreach (Field field in dr1.FieldLayout.Fields)
				{
					if (!CanMerge(field))
						continue;

					object value;

					if (!field.ShouldCellsBeMerged(dr1, dr2, out value))
						continue;

					MergedCellPresenter mcp = this.FindRun(field, dr1, runs);

					if (null == mcp)
					{
						mcp = this.GetPresenter(field, version, used);
						mcp.AddDataRecordContext(dr1);
						mcp.Value = value;
						runs.Add(mcp);
					}

					mcp.AddDataRecordContext(dr2);
				}
			}

			foreach (List<MergedCellPresenter> list in this._presenters.Values)
			{
				foreach (MergedCellPresenter mcp in list)
				{
					Rect rect = this.GetMergedRect(mcp);

					mcp.OnMeasurePassEnded(rect.IsEmpty ? new Size(double.PositiveInfinity, double.PositiveInfinity) : rect.Size);
				}
			}

			return new Size();
		}

		#endregion //MeasureOverride

		#region ArrangeOverride

		/// <summary>
		/// Places each merged cell over the cells of its records.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (List<MergedCellPresenter> list in this._presenters.Values)
			{
				foreach (MergedCellPresenter mcp in list)
				{
					Rect rect = mcp.Visibility == Visibility.Collapsed ? Rect.Empty : this.GetMergedRect(mcp);

					if (rect.IsEmpty)
					{
						mcp.Arrange(new Rect());
						continue;
					}

					if (!mcp.IsMeasureValid || mcp.DesiredSize != rect.Size)
						mcp.Measure(rect.Size);

					mcp.Arrange(rect);
					mcp.Clip = this.GetMergedClip(mcp, rect);
				}
			}

			return finalSize;
		}

		#endregion //ArrangeOverride

		#endregion //Base Class Overrides

		#region Methods

		#region ClearMergedCells

		/// <summary>
		/// Removes all merged cell presenters (they are created again by the next measure).
		/// </summary>
		internal void ClearMergedCells()
		{
			this._presenters.Clear();
			this.InternalChildren.Clear();
			this.InvalidateMeasure();
		}

		#endregion //ClearMergedCells

		#region Private Methods

		// the cells of a field may be merged unless its mode is Never or it only merges while sorted and isn't
		private static bool CanMerge(Field field)
		{
			if (!field.IsInLayout || field.VisibilityResolved != Visibility.Visible)
				return false;

			switch (field.MergedCellModeResolved)
			{
				case MergedCellMode.Never:
					return false;
				case MergedCellMode.OnlyWhenSorted:
					return field.IsSortOrGroupBy;
				default:
					return true;
			}
		}

		// the run of the field that ends with the record, if one is being built
		private MergedCellPresenter FindRun(Field field, DataRecord lastRecord, List<MergedCellPresenter> runs)
		{
			for (int i = runs.Count - 1; i >= 0; i--)
			{
				MergedCellPresenter mcp = runs[i];

				if (mcp.Field == field && mcp.HasDataRecordContext(lastRecord))
				{
					IList<DataRecord> recordsOfRun = mcp.DataRecords;

					if (recordsOfRun.Count == 0 || recordsOfRun[recordsOfRun.Count - 1] == lastRecord)
						return mcp;
				}
			}

			return null;
		}

		// a presenter of the field not yet used in this pass, created if needed
		private MergedCellPresenter GetPresenter(Field field, int version, Dictionary<Field, int> used)
		{
			List<MergedCellPresenter> list;

			if (!this._presenters.TryGetValue(field, out list))
				this._presenters[field] = list = new List<MergedCellPresenter>();

			int index;
			used.TryGetValue(field, out index);
			used[field] = index + 1;

			if (index < list.Count)
				return list[index];

			MergedCellPresenter mcp = new MergedCellPresenter(field, version);

			list.Add(mcp);
			this.InternalChildren.Add(mcp);

			return mcp;
		}

		// the clip of a scrollable field's merged cell, arranged in the rect, to the scrollable area of its cells' panel (across
		// the records), as its cells are clipped (VirtualizingDataRecordCellPanel.GetCellClip); null where it needs none
		private Geometry GetMergedClip(MergedCellPresenter mcp, Rect rect)
		{
			Field field = mcp.Field;

			if (field.ActualFixedLocation != FixedFieldLocation.Scrollable)
				return null;

			foreach (DataRecord dr in mcp.DataRecords)
			{
				VirtualizingDataRecordCellPanel panel = GridUtilities.GetCellPanel(dr.AssociatedRecordPresenter as DataRecordPresenter, false);
				Rect scrollable = null != panel && this.IsAncestorOfHostElement(panel) ? panel.ScrollableAreaRect : Rect.Empty;

				if (scrollable.IsEmpty)
					continue;

				scrollable = panel.TransformToVisual(this).TransformBounds(scrollable);

				Rect clip = field.Owner.IsHorizontal
					? new Rect(rect.X, scrollable.Y, rect.Width, scrollable.Height)
					: new Rect(scrollable.X, rect.Y, scrollable.Width, rect.Height);

				if (clip.Contains(rect))
					return null;

				clip.Intersect(rect);

				if (clip.IsEmpty)
					return Geometry.Empty;

				clip.Offset(-rect.X, -rect.Y);

				RectangleGeometry geometry = new RectangleGeometry(clip);
				geometry.Freeze();

				return geometry;
			}

			return null;
		}

		// the union of the rectangles of the run's cells, relative to this panel
		private Rect GetMergedRect(MergedCellPresenter mcp)
		{
			Rect rect = Rect.Empty;
			Field field = mcp.Field;

			if (mcp.ActiveDataRecordCount < 2 || null == field)
				return rect;

			foreach (DataRecord dr in mcp.DataRecords)
			{
				CellValuePresenter cvp = CellValuePresenter.FromRecordAndField(dr, field);

				if (null == cvp || !cvp.IsVisible || !this.IsAncestorOfHostElement(cvp))
					continue;

				Point topLeft = cvp.TranslatePoint(new Point(), this);
				VirtualizingDataRecordCellPanel panel = Utilities.GetAncestorFromType(cvp, typeof(VirtualizingDataRecordCellPanel), true) as VirtualizingDataRecordCellPanel;

				// the cell panels are arranged after this panel: a fixed field's cell is placed with its panel's current shift
				if (null != panel)
					topLeft += panel.GetPendingShift(field);

				rect.Union(new Rect(topLeft, new Size(cvp.ActualWidth, cvp.ActualHeight)));
			}

			return rect;
		}

		// the data records shown by the host panel, in their display order
		private List<DataRecord> GetRecordsInHost()
		{
			List<DataRecord> records = new List<DataRecord>();

			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(this._hostPanel); i < count; i++)
			{
				RecordPresenter rp = VisualTreeHelper.GetChild(this._hostPanel, i) as RecordPresenter;
				DataRecord dr = null != rp && rp.Visibility == Visibility.Visible ? rp.Record as DataRecord : null;

				if (null != dr && dr.RecordType == RecordType.DataRecord && (null == this._dataPresenter || dr.DataPresenter == this._dataPresenter))
					records.Add(dr);
			}

			records.Sort(delegate(DataRecord x, DataRecord y) { return x.OverallScrollPosition.CompareTo(y.OverallScrollPosition); });

			return records;
		}

		private bool IsAncestorOfHostElement(Visual element)
		{
			return this._hostPanel.IsAncestorOf(element);
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
