/*
 * Nested helper types that support the data presenter's selection and its directly added items.
 * RangeSelectionEvaluator is built from a pivot and an end record, cell or field. It captures
 * their positions once in Initialize and then answers whether other records, fields or cells fall
 * inside the range, either in reading order (snaking) or as a rectangle. SelectedItemHolder lazily
 * owns the selected record, field and cell collections, presents them as one flat sequence ordered
 * fields, records, cells, and offers clearing, comparing, sorting and duplicate-removal helpers.
 * DataItemsCollection keeps added items as logical children of the presenter, while smaller
 * classes relay root list changes, cells-in-view notifications and drill-down state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.DataSources;

namespace Infragistics.Windows.DataPresenter
{
	public abstract partial class DataPresenterBase : Infragistics.Windows.Controls.IGControlBase, IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, Infragistics.IComplexFocusableControl
	{
		#region CellsInViewChangedNotifier

		internal partial class CellsInViewChangedNotifier : PropertyChangeNotifier
		{
			/// <summary>
			/// Raises the change with an empty property name, which under the
			/// INotifyPropertyChanged convention means any property may have changed; nothing is
			/// raised when there are no listeners.
			/// </summary>
			internal void OnCellsInViewChanged()
			{
				if (this.HasListeners)
					this.RaisePropertyChangedEvent(string.Empty);
			}
		}

		#endregion //CellsInViewChangedNotifier

		#region DataItemsCollection

		/// <summary>
		/// Collection of data items that are added directly to the data presenter.
		/// </summary>
		public class DataItemsCollection : ObservableCollection<object>
		{
			/// <summary>
			/// Owning presenter; every insert, replace, remove and clear is mirrored to it as
			/// logical child changes.
			/// </summary>
			private DataPresenterBase _dp;

			internal DataItemsCollection(DataPresenterBase dp)
			{
				this._dp = dp;
			}

			/// <summary>
			/// Removes all items from the collection.
			/// </summary>
			protected override void ClearItems()
			{
				// Logical children are detached before the base clear, because once the base has
				// cleared the items can no longer be enumerated.
				foreach (object item in this)
					this._dp.InternalRemoveLogicalChild(item);

				base.ClearItems();
			}

			/// <summary>
			/// Inserts an item into the collection at the specified index.
			/// </summary>
			protected override void InsertItem(int index, object item)
			{
				// Items added directly and a DataSource are mutually exclusive, so inserting while
				// a DataSource is set throws before the collection changes.
				if (this._dp.DataSource != null)
					throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_8"));

				base.InsertItem(index, item);

				// When the presenter's internal source is not yet this collection, the record
				// manager is re-initialized so it reads from this list; later inserts skip this.
				if (this._dp.DataSourceInternal != this)
					this._dp.InitializeRecordManagerDataSource();

				this._dp.InternalAddLogicalChild(item);
			}

			/// <summary>
			/// Moves an item to a new location in the collection.
			/// </summary>
			protected override void MoveItem(int oldIndex, int newIndex)
			{
				base.MoveItem(oldIndex, newIndex);
			}

			/// <summary>
			/// Removes the item at the specified index.
			/// </summary>
			protected override void RemoveItem(int index)
			{
				// The item is read before the base removal, since afterwards the index no longer
				// refers to it.
				object oldItem = this[index];
				base.RemoveItem(index);
				this._dp.InternalRemoveLogicalChild(oldItem);
			}

			/// <summary>
			/// Replaces the item at the specified index.
			/// </summary>
			protected override void SetItem(int index, object item)
			{
				// Replacing swaps logical children: the outgoing item is detached and the incoming
				// one attached, after the base collection has changed.
				object oldItem = this[index];
				base.SetItem(index, item);
				this._dp.InternalRemoveLogicalChild(oldItem);
				this._dp.InternalAddLogicalChild(item);
			}
		}

		#endregion //DataItemsCollection

		#region DataSourceRootListChangeListener

		/// <summary>
		/// Receives change notifications from the root data source list through weak event managers
		/// and forwards them to the presenter, keeping only a reference to that presenter.
		/// </summary>
		private class DataSourceRootListChangeListener : IWeakEventListener
		{
			private DataPresenterBase _dataPresenter;

			internal DataSourceRootListChangeListener(DataPresenterBase dataPresenter)
			{
				this._dataPresenter = dataPresenter;
			}

			/// <summary>
			/// Both CollectionChanged and ListChanged notifications lead to the same
			/// OnRootCollectionChanged call and report the event as handled; any other manager or
			/// argument type returns false.
			/// </summary>
			bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
			{
				if (managerType == typeof(CollectionChangedEventManager) && e is NotifyCollectionChangedEventArgs)
				{
					this._dataPresenter.OnRootCollectionChanged();
					return true;
				}

				if (managerType == typeof(BindingListChangedEventManager) && e is ListChangedEventArgs)
				{
					this._dataPresenter.OnRootCollectionChanged();
					return true;
				}

				return false;
			}
		}

		#endregion //DataSourceRootListChangeListener

		#region RangeSelectionEvaluator

		/// <summary>
		/// Answers membership questions for one selection range between a pivot and an end item.
		/// All positions are captured once in Initialize, so the evaluator reflects the layout as
		/// it was at construction.
		/// </summary>
		private class RangeSelectionEvaluator
		{
			#region Private Members

			private Record _pivotRecord;
			private Cell _pivotCell;
			private Field _pivotField;
			private Record _endOfRangeRecord;
			private Cell _endOfRangeCell;
			private Field _endOfRangeField;
			private bool _snaking;
			/// <summary>
			/// True when the pivot comes first. For ranges over several records this is decided by
			/// selection position; otherwise it is decided by field row.
			/// </summary>
			private bool _isPivotLessThanEnd;
			private bool _isGridView;
			private System.Windows.Controls.Orientation _gridViewOrientation;
			/// <summary>
			/// Snapshot of OverallSelectionPosition taken in Initialize. It stays zero for field
			/// ranges, which have no records.
			/// </summary>
			private long _pivotRecordPosition;
			private long _endOfRangeRecordPosition;
			private Field.FieldGridPosition _pivotFieldPosition;
			private Field.FieldGridPosition _endOfRangeFieldPosition;
			private DataPresenterBase _dataPresenter;
			/// <summary>
			/// Set only in tree view when cross-level selection is supported; fields from other
			/// layouts are translated into this layout's fields before any comparison.
			/// </summary>
			private FieldLayout _fieldLayoutToMapFieldsTo;
			private bool _useFieldPositions;
			/// <summary>
			/// When set, positions from this map replace Field.GridPosition for the endpoints and
			/// for every tested field.
			/// </summary>
			private GridFieldMap _fieldMap;

			#endregion //Private Members

			#region Constructors

			/// <summary>
			/// Record range: the pivot and end fields stay null, so IsRangeOfRecords is true and
			/// the field positions keep their defaults.
			/// </summary>
			internal RangeSelectionEvaluator(DataPresenterBase presenter, Record pivotRecord, Record record, bool snaking)
			{
				if (presenter == null)
					throw new ArgumentNullException("presenter", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (pivotRecord == null)
					throw new ArgumentNullException("pivotRecord", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (record == null)
					throw new ArgumentNullException("Record", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				this._dataPresenter = presenter;
				this._pivotRecord = pivotRecord;
				this._endOfRangeRecord = record;
				this._snaking = snaking;
				this.Initialize();
			}

			/// <summary>
			/// Cell range: the pivot and end records and fields are taken from the two cells, so
			/// record and field checks can reuse the same snapshots.
			/// </summary>
			internal RangeSelectionEvaluator(DataPresenterBase presenter, Cell pivotCell, Cell cell, bool snaking)
			{
				if (presenter == null)
					throw new ArgumentNullException("presenter", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (pivotCell == null)
					throw new ArgumentNullException("pivotCell", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (cell == null)
					throw new ArgumentNullException("Cell", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				this._dataPresenter = presenter;
				this._pivotCell = pivotCell;
				this._pivotRecord = pivotCell.Record;
				this._pivotField = pivotCell.Field;
				this._endOfRangeCell = cell;
				this._endOfRangeRecord = cell.Record;
				this._endOfRangeField = cell.Field;
				this._snaking = snaking;
				this.Initialize();
			}

			/// <summary>
			/// Field range: with no records, IsRangeOfFields is true and both record positions stay
			/// zero.
			/// </summary>
			internal RangeSelectionEvaluator(DataPresenterBase presenter, Field pivotField, Field field, bool snaking)
			{
				if (presenter == null)
					throw new ArgumentNullException("presenter", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (pivotField == null)
					throw new ArgumentNullException("pivotField", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				if (field == null)
					throw new ArgumentNullException("Field", DataPresenterBase.GetString("LE_ArgumentNullException_2"));

				this._dataPresenter = presenter;
				this._pivotField = pivotField;
				this._endOfRangeField = field;
				this._snaking = snaking;
				this.Initialize();
			}

			#endregion //Constructors

			#region Properties

			internal Cell EndOfRangeCell
			{
				get { return this._endOfRangeCell; }
			}

			internal Field EndOfRangeField
			{
				get { return this._endOfRangeField; }
			}

			internal Record EndOfRangeRecord
			{
				get { return this._endOfRangeRecord; }
			}

			internal bool IsRangeOfCells
			{
				get { return this._pivotCell != null; }
			}

			/// <summary>
			/// A cell range also sets the pivot field and record, so the field and record checks
			/// exclude cell ranges to keep the three kinds mutually exclusive.
			/// </summary>
			internal bool IsRangeOfFields
			{
				get { return this._pivotField != null && !this.IsRangeOfCells; }
			}

			internal bool IsRangeOfRecords
			{
				get { return this._pivotRecord != null && !this.IsRangeOfCells; }
			}

			internal Cell PivotCell
			{
				get { return this._pivotCell; }
			}

			internal Field PivotField
			{
				get { return this._pivotField; }
			}

			internal Record PivotRecord
			{
				get { return this._pivotRecord; }
			}

			#endregion //Properties

			#region Methods

			#region CompareFieldPositions

			/// <summary>
			/// Orders positions by row and then by column, ignoring spans: 1 when position1 comes
			/// first, -1 when it comes after, 0 for the same row and column. Example: row 0 column
			/// 2 against row 0 column 5 gives 1; row 1 column 0 against row 0 column 9 gives -1.
			/// </summary>
			internal static int CompareFieldPositions(ref Field.FieldGridPosition position1, ref Field.FieldGridPosition position2)
			{
				if (position1.Row == position2.Row)
				{
					if (position1.Column == position2.Column)
						return 0;

					if (position1.Column < position2.Column)
						return 1;

					if (position1.Column > position2.Column)
						return -1;
				}

				if (position1.Row < position2.Row)
					return 1;

				return -1;
			}

			#endregion //CompareFieldPositions

			#region IsPositionInFieldRectangle

			/// <summary>
			/// Builds the bounding rectangle from the smaller start and the larger far edge, spans
			/// included, and requires the tested field to fit wholly inside. Example: from row 0
			/// column 1 with 1x1 span through row 2 column 3 with 1x2 span gives rows 0 to 3 and
			/// columns 1 to 5, so row 1 column 4 with column span 1 fits because 4+1 &lt;= 5.
			/// </summary>
			internal static bool IsPositionInFieldRectangle(ref Field.FieldGridPosition fromPosition, ref Field.FieldGridPosition thruPosition, ref Field.FieldGridPosition testPosition)
			{
				int minRow = Math.Min(fromPosition.Row, thruPosition.Row);
				int maxRow = Math.Max(fromPosition.Row + fromPosition.RowSpan, thruPosition.Row + thruPosition.RowSpan);
				int minColumn = Math.Min(fromPosition.Column, thruPosition.Column);
				int maxColumn = Math.Max(fromPosition.Column + fromPosition.ColumnSpan, thruPosition.Column + thruPosition.ColumnSpan);

				return testPosition.Row >= minRow &&
					testPosition.Row + testPosition.RowSpan <= maxRow &&
					testPosition.Column >= minColumn &&
					testPosition.Column + testPosition.ColumnSpan <= maxColumn;
			}

			#endregion //IsPositionInFieldRectangle

			#region IsPositionInRectangularCellSlice

			/// <summary>
			/// Grid-view test for a cell range that spans several records. The first pass applies
			/// to every record and uses columns in vertical orientation or rows in horizontal
			/// orientation. The pivot and end records then get a second pass on the other axis.
			/// </summary>
			internal bool IsPositionInRectangularCellSlice(Record record, Field field)
			{
				int pivotStart, pivotSpan, endStart, endSpan, testStart, testSpan;

				Field.FieldGridPosition position = this._fieldMap != null ? this._fieldMap.GetPositionInMap(field) : field.GridPosition;

				if (this._gridViewOrientation == System.Windows.Controls.Orientation.Vertical)
				{
					pivotStart = this._pivotFieldPosition.Column;
					pivotSpan = this._pivotFieldPosition.ColumnSpan;
					endStart = this._endOfRangeFieldPosition.Column;
					endSpan = this._endOfRangeFieldPosition.ColumnSpan;
					testStart = position.Column;
					testSpan = position.ColumnSpan;
				}
				else
				{
					pivotStart = this._pivotFieldPosition.Row;
					pivotSpan = this._pivotFieldPosition.RowSpan;
					endStart = this._endOfRangeFieldPosition.Row;
					endSpan = this._endOfRangeFieldPosition.RowSpan;
					testStart = position.Row;
					testSpan = position.RowSpan;
				}

				// rangeEnd is an exclusive far edge: the larger of each endpoint's start plus
				// span.
				int rangeStart;
				int rangeEnd = Math.Max(pivotStart + pivotSpan, endStart + endSpan);

				if (pivotStart <= endStart)
					rangeStart = pivotStart;
				else
					rangeStart = endStart;

				// Example: pivot column 2 span 1 and end column 4 span 2 give the range 2 to 6, so
				// column 5 span 1 passes (5+1 <= 6) and column 6 fails.
				if (testStart < rangeStart || testStart + testSpan > rangeEnd)
					return false;

				// Only the endpoint records are narrowed further; records strictly between keep
				// every field that passed the first axis.
				if (record == this._pivotRecord || record == this._endOfRangeRecord)
				{
					if (this._gridViewOrientation == System.Windows.Controls.Orientation.Vertical)
					{
						pivotStart = this._pivotFieldPosition.Row;
						pivotSpan = this._pivotFieldPosition.RowSpan;
						endStart = this._endOfRangeFieldPosition.Row;
						endSpan = this._endOfRangeFieldPosition.RowSpan;
						testStart = position.Row;
						testSpan = position.RowSpan;
					}
					else
					{
						pivotStart = this._pivotFieldPosition.Column;
						pivotSpan = this._pivotFieldPosition.ColumnSpan;
						endStart = this._endOfRangeFieldPosition.Column;
						endSpan = this._endOfRangeFieldPosition.ColumnSpan;
						testStart = position.Column;
						testSpan = position.ColumnSpan;
					}

					// On the pivot record, if the pivot comes first, fields starting at or after
					// the pivot's start are kept; otherwise fields ending at or before the pivot's
					// far edge are kept. The end record mirrors this.
					if (record == this._pivotRecord)
					{
						if (this._isPivotLessThanEnd)
							return testStart >= pivotStart;

						return testStart + testSpan <= pivotStart + pivotSpan;
					}

					if (record == this._endOfRangeRecord)
					{
						if (this._isPivotLessThanEnd)
							return testStart + testSpan <= endStart + endSpan;

						return testStart >= endStart;
					}
				}

				return true;
			}

			#endregion //IsPositionInRectangularCellSlice

			#region IsCellInRange

			/// <summary>
			/// Decides whether the cell at the given record and field lies in a cell range; it
			/// always returns false for record or field ranges, because those leave the pivot cell
			/// null.
			/// </summary>
			internal bool IsCellInRange(Record record, Field field, bool excludePivot, bool excludeEndRange)
			{
				field = this.GetMappedField(field);

				if (record == null || field == null || this._pivotCell == null || this._endOfRangeCell == null)
					return false;

				// Endpoint cells are matched by mapped field and record identity before the
				// visibility filter, so the exclude flags alone decide them.
				if (field == this.GetMappedField(this._pivotCell.Field) && record == this._pivotCell.Record)
					return !excludePivot;

				if (field == this.GetMappedField(this._endOfRangeCell.Field) && record == this._endOfRangeCell.Record)
					return !excludeEndRange;

				// Hidden, label-only and expandable fields are never part of a cell range unless
				// they are an endpoint.
				if (field.VisibilityResolved != Visibility.Visible ||
					field.CellContentAlignmentResolved == CellContentAlignment.LabelOnly ||
					field.IsExpandableResolved)
					return false;

				// In snaking mode the endpoint records are excluded here, so true means the record
				// lies strictly between them and every remaining field of it is included.
				bool isRecordInRange = this.IsRecordInRange(record, this._snaking, this._snaking);

				if (this._snaking)
				{
					if (isRecordInRange)
						return true;

					// When the range lies within one record, snaking reduces to the reading-order
					// field test.
					if (this._pivotRecord == this._endOfRangeRecord)
						return this.IsFieldInRange(field, false, false);

					if (this._pivotRecord != record && this._endOfRangeRecord != record)
						return false;

					Field.FieldGridPosition position = this._fieldMap != null ? this._fieldMap.GetPositionInMap(field) : field.GridPosition;

					// Example: with the pivot first, the pivot record flips direction to 1 and
					// keeps fields with comparison >= 0, which are at or after the pivot. The end
					// record keeps direction -1 and comparison <= 0, which are at or before the
					// end.
					int direction;
					if (this._isPivotLessThanEnd)
						direction = -1;
					else
						direction = 1;

					int comparison;
					if (this._pivotRecord == record)
					{
						direction *= -1;
						comparison = CompareFieldPositions(ref this._pivotFieldPosition, ref position);
					}
					else
					{
						comparison = CompareFieldPositions(ref this._endOfRangeFieldPosition, ref position);
					}

					if (direction >= 0)
						return comparison >= 0;

					return comparison <= 0;
				}

				// Outside snaking the record range is inclusive, so both endpoint records pass
				// this check.
				if (!isRecordInRange)
					return false;

				// A single record, or a layout that is not grid view, uses the field range;
				// several records in grid view use the rectangular slice.
				if (this._pivotRecord == this._endOfRangeRecord || !this._isGridView)
					return this.IsFieldInRange(field, false, false);

				return this.IsPositionInRectangularCellSlice(record, field);
			}

			#endregion //IsCellInRange

			#region IsFieldInRange

			/// <summary>
			/// Field range test: endpoints are matched by identity after mapping. Other visible,
			/// non-expandable fields are tested by reading order when snaking, or by bounding
			/// rectangle otherwise.
			/// </summary>
			internal bool IsFieldInRange(Field field, bool excludePivot, bool excludeEndRange)
			{
				field = this.GetMappedField(field);

				if (field == null)
					return false;

				if (field.VisibilityResolved != Visibility.Visible || field.IsExpandableResolved)
					return false;

				if (field == this._pivotField)
					return !excludePivot;

				if (field == this._endOfRangeField)
					return !excludeEndRange;

				Field.FieldGridPosition position = this._fieldMap != null ? this._fieldMap.GetPositionInMap(field) : field.GridPosition;

				if (this._snaking)
				{
					// CompareFieldPositions returns 1 when its first argument comes first, so
					// pivotToEnd > 0 means the pivot precedes the end.
					int pivotToEnd = CompareFieldPositions(ref this._pivotFieldPosition, ref this._endOfRangeFieldPosition);
					int pivotToField = CompareFieldPositions(ref this._pivotFieldPosition, ref position);

					// Different fields at the same position as the pivot count only when pivot and
					// end share a position.
					if (pivotToEnd == 0)
						return pivotToField == 0;

					int endToField = CompareFieldPositions(ref this._endOfRangeFieldPosition, ref position);

					// Example: the pivot at row 0 column 1 and the end at row 2 column 0 include a
					// field at row 1 column 5, since the pivot precedes it (1) and the end follows
					// it (-1).
					if (pivotToEnd > 0)
						return pivotToField >= 0 && endToField <= 0;

					return pivotToField <= 0 && endToField >= 0;
				}

				return IsPositionInFieldRectangle(ref this._pivotFieldPosition, ref this._endOfRangeFieldPosition, ref position);
			}

			#endregion //IsFieldInRange

			#region IsRecordInRange

			/// <summary>
			/// Endpoints are matched by identity; any other record must lie strictly between the
			/// snapshot positions, using its current OverallSelectionPosition. Example: pivot 10
			/// and end 4 include 7 and exclude 11 and 3.
			/// </summary>
			internal bool IsRecordInRange(Record record, bool excludePivot, bool excludeEndRange)
			{
				if (record == null)
					return false;

				if (record == this._pivotRecord)
					return !excludePivot;

				if (record == this._endOfRangeRecord)
					return !excludeEndRange;

				long position = record.OverallSelectionPosition;

				if (this._isPivotLessThanEnd)
					return position > this._pivotRecordPosition && position < this._endOfRangeRecordPosition;

				return position < this._pivotRecordPosition && position > this._endOfRangeRecordPosition;
			}

			#endregion //IsRecordInRange

			#region GetMappedField

			/// <summary>
			/// Translates a field from another layout to its mapped tree field. UnMappedField, or a
			/// mapped item that is not a Field, yields null, which the callers treat as outside the
			/// range.
			/// </summary>
			private Field GetMappedField(Field field)
			{
				if (field != null && this._fieldLayoutToMapFieldsTo != null && field.Owner != this._fieldLayoutToMapFieldsTo)
				{
					FieldItem mappedField = field.MappedTreeField;

					if (mappedField == Field.UnMappedField)
						return null;

					field = mappedField as Field;
				}

				return field;
			}

			#endregion //GetMappedField

			#region Initialize

			/// <summary>
			/// Snapshots the positions, picks the layout and orientation, and loads the field map.
			/// The record's layout is assigned after the field's, so it wins when both exist.
			/// </summary>
			private void Initialize()
			{
				bool isMultipleRecordRange = false;
				FieldLayout fieldLayout = null;

				if (this._endOfRangeField != null)
					this._endOfRangeFieldPosition = this._endOfRangeField.GridPosition;

				if (this._pivotField != null)
				{
					this._pivotFieldPosition = this._pivotField.GridPosition;
					fieldLayout = this._pivotField.Owner;
				}

				if (this._endOfRangeRecord != null)
					this._endOfRangeRecordPosition = this._endOfRangeRecord.OverallSelectionPosition;

				if (this._pivotRecord != null)
				{
					this._pivotRecordPosition = this._pivotRecord.OverallSelectionPosition;
					isMultipleRecordRange = this._pivotRecord != this._endOfRangeRecord;
					fieldLayout = this._pivotRecord.FieldLayout;
				}

				// Tree view always compares field positions. With cross-level selection it maps
				// both endpoint fields onto the presenter's default layout.
				if (this._dataPresenter.IsTreeView)
				{
					this._useFieldPositions = true;

					if (this._dataPresenter.CurrentViewInternal.IsCrossLevelSelectionSupported)
					{
						fieldLayout = fieldLayout.DataPresenter.DefaultFieldLayout;
						this._fieldLayoutToMapFieldsTo = fieldLayout;

						if (this._endOfRangeField != null && this._endOfRangeField.Owner != fieldLayout)
							this._endOfRangeField = this._endOfRangeField.MappedTreeField as Field;

						// The end field is replaced whenever it belongs to another layout, while
						// the pivot field is replaced only when IsFieldMapped reports a mapping.
						if (this._pivotField != null && this._pivotField.Owner != fieldLayout && this._pivotField.IsFieldMapped)
							this._pivotField = this._pivotField.MappedTreeField as Field;
					}
				}
				else
				{
					this._useFieldPositions = !this._dataPresenter.CurrentViewInternal.IsCrossLevelSelectionSupported;
				}

				// Equal selection positions still set _isPivotLessThanEnd to true. Within one
				// record only rows are compared, so endpoints on the same row also count as
				// pivot-first.
				if (isMultipleRecordRange)
				{
					if (this._pivotRecordPosition <= this._endOfRangeRecordPosition)
						this._isPivotLessThanEnd = true;
				}
				else if (this._pivotFieldPosition != null &&
					this._endOfRangeFieldPosition != null &&
					this._pivotFieldPosition.Row <= this._endOfRangeFieldPosition.Row)
				{
					this._isPivotLessThanEnd = true;
				}

				// Without a layout or style generator, orientation keeps its default (Horizontal),
				// grid view stays false and no field map is used.
				if (fieldLayout != null)
				{
					FieldLayoutTemplateGenerator generator = fieldLayout.StyleGenerator;

					if (generator != null)
					{
						this._gridViewOrientation = generator.LogicalOrientation;

						if (generator.CellPresentation == CellPresentation.GridView)
							this._isGridView = true;

						// A field map is loaded only when positions are used and the layout does
						// not use cell presenters: the cell map for cell ranges and the label map
						// for field ranges. The endpoint positions are then re-read from it so
						// they match the positions of tested fields.
						if (this._useFieldPositions && !fieldLayout.UseCellPresenters)
						{
							if (this._pivotCell != null)
								this._fieldMap = fieldLayout.TemplateDataRecordCache.CellFieldMap;
							else if (this._pivotField != null)
								this._fieldMap = fieldLayout.TemplateDataRecordCache.LabelFieldMap;

							if (this._fieldMap != null)
							{
								if (this._endOfRangeField != null)
									this._endOfRangeFieldPosition = this._fieldMap.GetPositionInMap(this._endOfRangeField);

								if (this._pivotField != null)
									this._pivotFieldPosition = this._fieldMap.GetPositionInMap(this._pivotField);
							}
						}
					}
				}
			}

			#endregion //Initialize

			#endregion //Methods
		}

		#endregion //RangeSelectionEvaluator

		#region SelectedItemHolder

		/// <summary>
		/// Holds the selected records, fields and cells of a <see cref="DataPresenterBase"/>.
		/// </summary>
		public class SelectedItemHolder : PropertyChangeNotifier, IEnumerable<ISelectableItem>, IEnumerable
		{
			#region Private Members

			/// <summary>
			/// Each collection stays null until its public getter first runs, or until a Set method
			/// assigns one; internal members test the fields so they never force creation.
			/// </summary>
			private DataPresenterBase _dp;
			private SelectedRecordCollection _records;
			private SelectedFieldCollection _fields;
			private SelectedCellCollection _cells;

			#endregion //Private Members

			#region Constructor

			internal SelectedItemHolder(DataPresenterBase dp)
			{
				this._dp = dp;
			}

			#endregion //Constructor

			#region Public Properties

			/// <summary>
			/// Returns the owning data presenter.
			/// </summary>
			public DataPresenterBase DataPresenter
			{
				get { return this._dp; }
			}

			/// <summary>
			/// Returns the collection of selected cells.
			/// </summary>
			public SelectedCellCollection Cells
			{
				// Created on first access and bound to this holder through Initialize; the Fields
				// and Records getters follow the same pattern.
				get
				{
					if (this._cells == null)
					{
						this._cells = new SelectedCellCollection(this._dp);
						this._cells.Initialize(this);
					}

					return this._cells;
				}
			}

			/// <summary>
			/// Returns the collection of selected fields.
			/// </summary>
			public SelectedFieldCollection Fields
			{
				get
				{
					if (this._fields == null)
					{
						this._fields = new SelectedFieldCollection(this._dp);
						this._fields.Initialize(this);
					}

					return this._fields;
				}
			}

			/// <summary>
			/// Returns the collection of selected records.
			/// </summary>
			public SelectedRecordCollection Records
			{
				get
				{
					if (this._records == null)
					{
						this._records = new SelectedRecordCollection(this._dp);
						this._records.Initialize(this);
					}

					return this._records;
				}
			}

			#endregion //Public Properties

			#region Internal Properties

			/// <summary>
			/// Sums only the collections that exist; a never-accessed collection counts as zero and
			/// is not created.
			/// </summary>
			internal int Count
			{
				get
				{
					int count = 0;

					if (this._fields != null)
						count += this._fields.Count;

					if (this._records != null)
						count += this._records.Count;

					if (this._cells != null)
						count += this._cells.Count;

					return count;
				}
			}

			internal bool HasCells
			{
				get { return this._cells != null && this._cells.Count > 0; }
			}

			internal bool HasFields
			{
				get { return this._fields != null && this._fields.Count > 0; }
			}

			/// <summary>
			/// True when at least two of the three kinds have items.
			/// </summary>
			internal bool HasMixedSelection
			{
				get
				{
					int typeCount = 0;

					if (this.HasCells)
						typeCount++;

					if (this.HasRecords)
						typeCount++;

					if (this.HasFields)
						typeCount++;

					return typeCount > 1;
				}
			}

			internal bool HasRecords
			{
				get { return this._records != null && this._records.Count > 0; }
			}

			internal bool HasSelection
			{
				get { return this.HasCells || this.HasFields || this.HasRecords; }
			}

			#endregion //Internal Properties

			#region Methods

			/// <summary>
			/// Calls Clear only on collections that exist.
			/// </summary>
			internal void ClearAllSelected()
			{
				if (this._records != null)
					this._records.Clear();

				if (this._fields != null)
					this._fields.Clear();

				if (this._cells != null)
					this._cells.Clear();
			}

			/// <summary>
			/// The item is used only for its type; the whole matching collection is cleared, not
			/// just that item.
			/// </summary>
			internal void ClearItemsOfType(ISelectableItem item)
			{
				if (item is Record)
				{
					if (this.HasRecords)
						this.Records.Clear();
				}
				else if (item is Cell)
				{
					if (this.HasCells)
						this.Cells.Clear();
				}
				else if (item is Field && this.HasFields)
				{
					this.Fields.Clear();
				}
			}

			/// <summary>
			/// Equal when the same instance, both empty or null, or the same items by reference in
			/// the same order. Failing that, it compares sets of items using hashing.
			/// </summary>
			private bool CompareCollections(ICollection coll1, ICollection coll2)
			{
				if (coll1 == coll2)
					return true;

				int count1 = coll1 != null ? coll1.Count : 0;
				int count2 = coll2 != null ? coll2.Count : 0;

				if (count1 <= 0 && count2 <= 0)
					return true;

				if (count1 != count2)
					return false;

				// Fast path: a pairwise reference walk in order. Counts are already known to
				// match.
				bool sameOrder = true;
				IEnumerator enumerator2 = coll2.GetEnumerator();
				enumerator2.Reset();

				foreach (object item in coll1)
				{
					if (!enumerator2.MoveNext() || item != enumerator2.Current)
					{
						sameOrder = false;
						break;
					}
				}

				if (sameOrder)
					return true;

				// Set comparison ignores order and multiplicity once counts match. Example: [a, a,
				// b] against [a, b, b] fails the ordered walk, but both tables hold {a, b}, so the
				// result is true.
				Hashtable table1 = new Hashtable(coll1.Count);
				Hashtable table2 = new Hashtable(coll2.Count);
				object marker = new object();

				foreach (object item in coll1)
					table1[item] = marker;

				foreach (object item in coll2)
					table2[item] = marker;

				if (table1.Count != table2.Count)
					return false;

				foreach (object key in table1.Keys)
				{
					if (!table2.ContainsKey(key))
						return false;
				}

				foreach (object key in table2.Keys)
				{
					if (!table1.ContainsKey(key))
						return false;
				}

				return true;
			}

			/// <summary>
			/// Maps one flat index over fields, then records, then cells. Example: with 2 fields
			/// and 3 records, index 4 becomes 4-2=2 and returns records[2]; an index past the total
			/// returns null.
			/// </summary>
			internal ISelectableItem GetItem(int index)
			{
				int count;

				if (this._fields != null)
				{
					count = this._fields.Count;

					if (index < count)
						return this._fields[index];

					index -= count;
				}

				if (this._records != null)
				{
					count = this._records.Count;

					if (index < count)
						return this._records[index];

					index -= count;
				}

				if (this._cells != null)
				{
					count = this._cells.Count;

					if (index < count)
						return this._cells[index];
				}

				return null;
			}

			/// <summary>
			/// The null checks on the backing fields keep the lazy getters from creating empty
			/// collections just to answer false.
			/// </summary>
			internal bool IsItemInCollection(ISelectableItem item)
			{
				if (item == null)
					return false;

				bool isInCollection = false;

				if (this._records != null && ((SelectedItemCollectionBase)this.Records).Contains(item))
					isInCollection = true;
				else if (this._fields != null && ((SelectedItemCollectionBase)this.Fields).Contains(item))
					isInCollection = true;
				else if (this._cells != null && ((SelectedItemCollectionBase)this.Cells).Contains(item))
					isInCollection = true;

				return isInCollection;
			}

			/// <summary>
			/// Dispatches on the item type, including subclasses; a type that is not a record, cell
			/// or field returns false.
			/// </summary>
			internal bool IsSelectionSameForItemType(Type itemType, SelectedItemHolder selectionToCompareTo)
			{
				if (typeof(Record).IsAssignableFrom(itemType))
					return this.CompareCollections(this._records, selectionToCompareTo._records);

				if (typeof(Cell).IsAssignableFrom(itemType))
					return this.CompareCollections(this._cells, selectionToCompareTo._cells);

				return typeof(Field).IsAssignableFrom(itemType) && this.CompareCollections(this._fields, selectionToCompareTo._fields);
			}

			/// <summary>
			/// Clears each requested kind that has items through InternalClear, forwarding the
			/// reset flag, and reports whether anything was cleared.
			/// </summary>
			internal bool InternalClearSelection(bool clearCells, bool clearRecords, bool clearFields, bool resetItemSelectionStates)
			{
				bool cleared = false;

				if (clearCells && this.HasCells)
				{
					this.Cells.InternalClear(resetItemSelectionStates);
					cleared = true;
				}

				if (clearRecords && this.HasRecords)
				{
					this.Records.InternalClear(resetItemSelectionStates);
					cleared = true;
				}

				if (clearFields && this.HasFields)
				{
					this.Fields.InternalClear(resetItemSelectionStates);
					cleared = true;
				}

				return cleared;
			}

			/// <summary>
			/// Compacts the list in place, keeping one of each run of adjacent reference-equal
			/// items; non-adjacent repeats remain. Example: [a, a, b, a] becomes [a, b, a].
			/// </summary>
			internal static void RemoveDuplicateObjects(ArrayList list)
			{
				int writeIndex = 0;
				int readIndex = 0;
				int count = list.Count;

				while (readIndex < count)
				{
					// skip over adjacent duplicates
					while (readIndex + 1 < count && list[readIndex] == list[readIndex + 1])
						readIndex++;

					list[writeIndex] = list[readIndex];
					writeIndex++;
					readIndex++;
				}

				if (writeIndex < count)
					list.RemoveRange(writeIndex, count - writeIndex);
			}

			/// <summary>
			/// Removes the item from the collection matching its type, only if that collection
			/// already exists.
			/// </summary>
			internal void RemoveItemFromCollection(ISelectableItem item)
			{
				if (item is Record)
				{
					if (this._records != null)
						this._records.Remove((Record)item);
				}
				else if (item is Cell)
				{
					if (this._cells != null)
						this._cells.Remove((Cell)item);
				}
				else if (item is Field && this._fields != null)
				{
					this._fields.Remove((Field)item);
				}
			}

			/// <summary>
			/// Cells resolve their layout through their record; any other item type yields null.
			/// </summary>
			private static FieldLayout GetFieldLayoutFromItem(ISelectableItem item)
			{
				FieldLayout fieldLayout = null;

				if (item is Record)
					fieldLayout = ((Record)item).FieldLayout;
				else if (item is Cell)
					fieldLayout = ((Cell)item).Record.FieldLayout;
				else if (item is Field)
					fieldLayout = ((Field)item).Owner;

				return fieldLayout;
			}

			/// <summary>
			/// Reaches the owning presenter's holder through the item's field layout; nothing
			/// happens when the layout or presenter is missing.
			/// </summary>
			internal static void RemoveItemFromCollectionHelper(ISelectableItem item)
			{
				FieldLayout fieldLayout = GetFieldLayoutFromItem(item);

				if (fieldLayout != null)
				{
					DataPresenterBase dataPresenter = fieldLayout.DataPresenter;

					if (dataPresenter != null)
					{
						SelectedItemHolder selectedItems = dataPresenter.SelectedItems;
						selectedItems.RemoveItemFromCollection(item);
					}
				}
			}

			/// <summary>
			/// Initializes the new collection only when it has no owner yet, and raises the change
			/// even when the new value is null.
			/// </summary>
			internal void SetCells(SelectedCellCollection newCells)
			{
				this._cells = newCells;

				if (this._cells != null && this._cells.Owner == null)
					this._cells.Initialize(this);

				this.RaisePropertyChangedEvent("Cells");
			}

			internal void SetFields(SelectedFieldCollection newFields)
			{
				this._fields = newFields;

				if (this._fields != null && this._fields.Owner == null)
					this._fields.Initialize(this);

				this.RaisePropertyChangedEvent("Fields");
			}

			internal void SetRecords(SelectedRecordCollection newRecords)
			{
				this._records = newRecords;

				if (this._records != null && this._records.Owner == null)
					this._records.Initialize(this);

				this.RaisePropertyChangedEvent("Records");
			}

			#endregion //Methods

			#region IEnumerable Members

			IEnumerator<ISelectableItem> IEnumerable<ISelectableItem>.GetEnumerator()
			{
				return new SelectableItemEnumerator(this);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return new SelectableItemEnumerator(this);
			}

			#endregion //IEnumerable Members

			#region SelectionPositionSortComparer

			/// <summary>
			/// Orders selected items by position, placing nulls last; records, cells and fields
			/// each have their own rule, and mixing kinds throws.
			/// </summary>
			internal class SelectionPositionSortComparer : IComparer
			{
				internal SelectionPositionSortComparer()
				{
				}

				/// <summary>
				/// Recurses up the parent chain so ancestors are compared before the records' own
				/// Index. Example: children at index 5 and 2 whose parents sit at index 0 and 1
				/// compare by the parents first, so the index-5 child sorts first.
				/// </summary>
				internal static int CompareRecord(Record recordX, Record recordY)
				{
					Record parentX = recordX.ParentRecord;
					Record parentY = recordY.ParentRecord;

					if (parentX != null)
					{
						int result = CompareRecord(parentX, parentY);

						if (result != 0)
							return result;
					}

					return recordX.Index.CompareTo(recordY.Index);
				}

				int IComparer.Compare(object x, object y)
				{
					if (x == y)
						return 0;

					if (x == null)
						return 1;

					if (y == null)
						return -1;

					if (x is Record && y is Record)
					{
						Record recordX = (Record)x;
						Record recordY = (Record)y;

						// Records in the same layout use the parent-then-index rule; records in
						// different layouts fall back to OverallSelectionPosition.
						if (recordX.FieldLayout == recordY.FieldLayout)
							return CompareRecord(recordX, recordY);

						return recordX.OverallSelectionPosition.CompareTo(recordY.OverallSelectionPosition);
					}

					if (x is Cell && y is Cell)
					{
						Cell cellX = (Cell)x;
						Cell cellY = (Cell)y;

						// Cells sort by their records first, then by the field's IndexForCompare
						// within the same record.
						int result = ((IComparer)this).Compare(cellX.Record, cellY.Record);

						if (result == 0)
							return cellX.Field.IndexForCompare.CompareTo(cellY.Field.IndexForCompare);

						return result;
					}

					if (x is Field && y is Field)
					{
						Field fieldX = (Field)x;
						Field fieldY = (Field)y;

						return fieldX.IndexForCompare.CompareTo(fieldY.IndexForCompare);
					}

					// Reached when the two items are of different kinds, or of a kind the comparer
					// does not handle.
					throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_11"));
				}
			}

			#endregion //SelectionPositionSortComparer

			#region SelectableItemEnumerator

			/// <summary>
			/// Walks the holder live through Count and GetItem, so it follows the same fields,
			/// records, cells order and sees changes made during enumeration.
			/// </summary>
			private class SelectableItemEnumerator : IEnumerator<ISelectableItem>, IDisposable, IEnumerator
			{
				private SelectedItemHolder _selectedItemHolder;
				private int _currentPosition;
				private object _currentItem;

				/// <summary>
				/// A private sentinel lets Current tell "no current item" apart from a null item
				/// returned by GetItem.
				/// </summary>
				private static object UnsetObjectMarker = new object();

				internal SelectableItemEnumerator(SelectedItemHolder selectedItemHolder)
				{
					this._selectedItemHolder = selectedItemHolder;
					this._currentPosition = -1;
					this._currentItem = UnsetObjectMarker;
				}

				/// <summary>
				/// Disposing only resets the position; the holder itself is left untouched.
				/// </summary>
				public void Dispose()
				{
					this.Reset();
				}

				/// <summary>
				/// Throws one message before the first MoveNext (position -1) and a different one
				/// once enumeration has passed the end.
				/// </summary>
				public ISelectableItem Current
				{
					get
					{
						if (this._currentItem == UnsetObjectMarker)
						{
							if (this._currentPosition == -1)
								throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_25"));

							throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_26"));
						}

						return this._currentItem as ISelectableItem;
					}
				}

				/// <summary>
				/// Count is read again on each call, so the end point moves if the collections
				/// change.
				/// </summary>
				public bool MoveNext()
				{
					int count = this._selectedItemHolder.Count;

					if (this._currentPosition < count - 1)
					{
						this._currentPosition++;
						this._currentItem = this._selectedItemHolder.GetItem(this._currentPosition);
						return true;
					}

					// Parks the position at the count so later Current calls report past-the-end
					// rather than before-start.
					this._currentPosition = count;
					this._currentItem = UnsetObjectMarker;
					return false;
				}

				public void Reset()
				{
					this._currentPosition = -1;
					this._currentItem = UnsetObjectMarker;
				}

				object IEnumerator.Current
				{
					get { return this.Current; }
				}
			}

			#endregion //SelectableItemEnumerator
		}

		#endregion //SelectedItemHolder

		#region DrillDownStackItem

		private partial class DrillDownStackItem
		{
			private RecordListControl _recordListControl;
			private Point _recordListControlOffset;
			private Record _expandedRecord;
			private RecordPresenter _recordPresenter;
			private FrameworkElement _container;

			/// <summary>
			/// Captures one drill-down step: the record list control and its offset, the expanded
			/// record, its record presenter and the container element. The values are assigned only
			/// here.
			/// </summary>
			internal DrillDownStackItem(RecordListControl recordListControl, Point recordListControlOffset, Record expandedRecord, RecordPresenter recordPresenter, FrameworkElement container)
			{
				this._recordListControl = recordListControl;
				this._recordListControlOffset = recordListControlOffset;
				this._expandedRecord = expandedRecord;
				this._recordPresenter = recordPresenter;
				this._container = container;
			}

			internal FrameworkElement Container
			{
				get { return this._container; }
			}

			internal Record ExpandedRecord
			{
				get { return this._expandedRecord; }
			}

			internal RecordPresenter RecordPresenter
			{
				get { return this._recordPresenter; }
			}
		}

		#endregion //DrillDownStackItem
	}
}
