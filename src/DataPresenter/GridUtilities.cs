using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The data presenter's own helper methods (comparing values and lists, device pixel snapping, field and record
	/// look-ups, coercion callbacks of field elements) and small helper types. It derives from
	/// <see cref="CoreUtilities"/> so that the core helper types (MethodDelegate, IMeetsCriteria, EmptyEnumerable,
	/// EnumeratorCollection, MeetsCriteriaEnumerator) are reached through it as well.
	/// </summary>
	internal partial class GridUtilities : CoreUtilities
	{
		#region Constants

		// The left indent of a nested field group's label in the field chooser, per nesting level.
		private const double FieldChooserGroupIndent = 16d;

		#endregion //Constants

		#region Nested Types

		#region InvalidateStylesAsyncInfo

		/// <summary>
		/// The pending asynchronous invalidation of a field layout's generated styles: what it has to do once the
		/// dispatcher gets to it, merged from every request made before then.
		/// </summary>
		internal class InvalidateStylesAsyncInfo
		{
			internal bool _bumpVersion;
			internal bool _regenerateTemplates;
			internal bool _bumpSpecialRecordsVersion;
			internal DispatcherOperation _dispatcherOperation;
		}

		#endregion //InvalidateStylesAsyncInfo

		#region MeetsCriteria_Type

		/// <summary>
		/// Met by the items of a type (or, optionally, of a type derived from it).
		/// </summary>
		internal class MeetsCriteria_Type : IMeetsCriteria
		{
			private Type _type;
			private bool _allowSubclass;

			internal MeetsCriteria_Type(Type type, bool allowSubclass)
			{
				GridUtilities.ValidateNotNull(type, "type");

				this._type = type;
				this._allowSubclass = allowSubclass;
			}

			public bool MeetsCriteria(object item)
			{
				if (null == item)
					return false;

				return this._allowSubclass ? this._type.IsInstanceOfType(item) : item.GetType() == this._type;
			}
		}

		#endregion //MeetsCriteria_Type

		#region MeetsCriteria_RecordVisible

		/// <summary>
		/// Met by the records whose resolved visibility is not collapsed.
		/// </summary>
		internal class MeetsCriteria_RecordVisible : IMeetsCriteria
		{
			public bool MeetsCriteria(object item)
			{
				Record record = item as Record;

				return null != record && record.VisibilityResolved != Visibility.Collapsed;
			}
		}

		#endregion //MeetsCriteria_RecordVisible

		#region MeetsCriteria_FilteredInRecords

		/// <summary>
		/// Met by the records that the record filters do not filter out.
		/// </summary>
		internal class MeetsCriteria_FilteredInRecords : IMeetsCriteria
		{
			public bool MeetsCriteria(object item)
			{
				Record record = item as Record;

				return null != record && !record.InternalIsFilteredOut_Verify;
			}
		}

		#endregion //MeetsCriteria_FilteredInRecords

		#region MeetsCriteriaChain

		/// <summary>
		/// Met when both criteria are met, or, for an 'or' chain, when either one is.
		/// </summary>
		internal class MeetsCriteriaChain : IMeetsCriteria
		{
			private IMeetsCriteria _first;
			private IMeetsCriteria _second;
			private bool _or;

			internal MeetsCriteriaChain(IMeetsCriteria first, IMeetsCriteria second, bool or)
			{
				GridUtilities.ValidateNotNull(first, "first");
				GridUtilities.ValidateNotNull(second, "second");

				this._first = first;
				this._second = second;
				this._or = or;
			}

			public bool MeetsCriteria(object item)
			{
				if (this._or)
					return this._first.MeetsCriteria(item) || this._second.MeetsCriteria(item);

				return this._first.MeetsCriteria(item) && this._second.MeetsCriteria(item);
			}
		}

		#endregion //MeetsCriteriaChain

		#region MeetsCriteriaComplement

		/// <summary>
		/// Met by the items that do not meet another criteria.
		/// </summary>
		internal class MeetsCriteriaComplement : IMeetsCriteria
		{
			private IMeetsCriteria _criteria;

			internal MeetsCriteriaComplement(IMeetsCriteria criteria)
			{
				GridUtilities.ValidateNotNull(criteria, "criteria");

				this._criteria = criteria;
			}

			public bool MeetsCriteria(object item)
			{
				return !this._criteria.MeetsCriteria(item);
			}
		}

		#endregion //MeetsCriteriaComplement

		#endregion //Nested Types

		#region FieldVisibility

		/// <summary>
		/// Identifies the FieldVisibility attached property: the visibility of the field or field group that a field
		/// element stands for. An element whose Visibility is coerced by <see cref="CoerceFieldElementVisibility"/> is
		/// hidden or collapsed while this is.
		/// </summary>
		internal static readonly DependencyProperty FieldVisibilityProperty = DependencyProperty.RegisterAttached("FieldVisibility",
			typeof(Visibility), typeof(GridUtilities), new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox, OnFieldVisibilityChanged));

		private static void OnFieldVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			d.CoerceValue(UIElement.VisibilityProperty);
		}

		#endregion //FieldVisibility

		#region Methods

		#region AdjustPoint

		/// <summary>
		/// Snaps the point to the device pixels so that a line of the thickness drawn through it covers whole pixels.
		/// </summary>
		internal static Point AdjustPoint(Point point, double dpiFactor, Thickness thickness)
		{
			if (dpiFactor <= 0 || double.IsNaN(dpiFactor) || double.IsInfinity(dpiFactor))
				return point;

			double halfX = thickness.Left / 2;
			double halfY = thickness.Top / 2;

			// place the near edge of the line on a pixel boundary; the line then covers whole pixels
			return new Point(
				Math.Round((point.X - halfX) / dpiFactor) * dpiFactor + halfX,
				Math.Round((point.Y - halfY) / dpiFactor) * dpiFactor + halfY);
		}

		#endregion //AdjustPoint

		#region AreClose

		/// <summary>
		/// Returns true if the values are equal or differ only by a rounding error.
		/// </summary>
		internal static bool AreClose(double value1, double value2)
		{
			if (value1 == value2)
				return true;

			double epsilon = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131E-16;
			double delta = value1 - value2;

			return -epsilon < delta && epsilon > delta;
		}

		#endregion //AreClose

		#region AreEqual

		/// <summary>
		/// Returns true if both values are null or the first equals the second.
		/// </summary>
		internal static bool AreEqual(object x, object y)
		{
			return object.ReferenceEquals(x, y) || (null != x && x.Equals(y));
		}

		#endregion //AreEqual

		#region AreKeysEqual

		/// <summary>
		/// Returns true if the keys (property or field names) are the same: null and empty keys match each other, other
		/// keys match when they are equal ordinally.
		/// </summary>
		internal static bool AreKeysEqual(string x, string y)
		{
			if (string.IsNullOrEmpty(x))
				return string.IsNullOrEmpty(y);

			return string.Equals(x, y, StringComparison.Ordinal);
		}

		#endregion //AreKeysEqual

		#region CoerceFieldElementMargin

		/// <summary>
		/// Coerce callback of the Margin of field elements: in the field chooser, the label of a nested field group is
		/// indented by its nesting depth.
		/// </summary>
		internal static object CoerceFieldElementMargin(DependencyObject d, object value)
		{
			FieldGroupLabelPresenter groupLabel = d as FieldGroupLabelPresenter;
			FieldGroup group = null != groupLabel ? groupLabel.FieldGroup : null;

			if (null == group || !groupLabel.IsInFieldChooser || !(value is Thickness))
				return value;

			int depth = 0;

			for (FieldGroup parent = group.ParentFieldGroup; null != parent; parent = parent.ParentFieldGroup)
				depth++;

			if (depth == 0)
				return value;

			Thickness margin = (Thickness)value;
			margin.Left += depth * FieldChooserGroupIndent;

			return margin;
		}

		#endregion //CoerceFieldElementMargin

		#region CoerceFieldElementVisibility

		/// <summary>
		/// Coerce callback of the Visibility of field elements: the element is hidden while the field it stands for is
		/// (<see cref="FieldVisibilityProperty"/>), and a field group's label while its LabelVisibility is not Visible
		/// (outside the field chooser).
		/// </summary>
		internal static object CoerceFieldElementVisibility(DependencyObject d, object value)
		{
			object fieldVisibility = d.GetValue(FieldVisibilityProperty);

			if (fieldVisibility is Visibility && (Visibility)fieldVisibility != Visibility.Visible)
				return fieldVisibility;

			FieldGroupLabelPresenter groupLabel = d as FieldGroupLabelPresenter;
			FieldGroup group = null != groupLabel ? groupLabel.FieldGroup : null;

			if (null != group && !groupLabel.IsInFieldChooser && group.LabelVisibility != Visibility.Visible)
				return KnownBoxes.FromValue(group.LabelVisibility);

			return value;
		}

		#endregion //CoerceFieldElementVisibility

		#region CompareLists

		/// <summary>
		/// Returns true if both lists hold the same items in the same order (a null list is taken as empty).
		/// </summary>
		internal static bool CompareLists<T>(IEnumerable<T> x, IEnumerable<T> y) where T : class
		{
			IEnumerator<T> ex = null != x ? x.GetEnumerator() : null;
			IEnumerator<T> ey = null != y ? y.GetEnumerator() : null;

			try
			{
				while (true)
				{
					bool hasX = null != ex && ex.MoveNext();
					bool hasY = null != ey && ey.MoveNext();

					if (hasX != hasY)
						return false;

					if (!hasX)
						return true;

					if (ex.Current != ey.Current)
						return false;
				}
			}
			finally
			{
				if (null != ex)
					ex.Dispose();

				if (null != ey)
					ey.Dispose();
			}
		}

		#endregion //CompareLists

		#region CreateGridBagLayoutManager

		/// <summary>
		/// Creates the layout manager that arranges the cells (<see cref="LayoutManagerType.Record"/>) or the labels
		/// (<see cref="LayoutManagerType.Header"/>) of the field layout.
		/// </summary>
		internal static FieldGridBagLayoutManager CreateGridBagLayoutManager(FieldLayout fieldLayout, LayoutManagerType type)
		{
			GridUtilities.ValidateNotNull(fieldLayout, "fieldLayout");

			return new FieldGridBagLayoutManager(fieldLayout, type);
		}

		#endregion //CreateGridBagLayoutManager

		#region Distance

		/// <summary>
		/// Returns the distance between the points.
		/// </summary>
		internal static double Distance(Point point1, Point point2)
		{
			double dx = point2.X - point1.X;
			double dy = point2.Y - point1.Y;

			return Math.Sqrt(dx * dx + dy * dy);
		}

		#endregion //Distance

		#region Filter

		/// <summary>
		/// Returns the items that meet the criteria. The result is evaluated each time it is enumerated, so it follows the
		/// changes of the items.
		/// </summary>
		internal static IEnumerable<T> Filter<T>(IEnumerable<T> items, IMeetsCriteria criteria)
		{
			GridUtilities.ValidateNotNull(items, "items");

			return GridUtilities.FilterHelper(items, criteria);
		}

		private static IEnumerable<T> FilterHelper<T>(IEnumerable<T> items, IMeetsCriteria criteria)
		{
			foreach (T item in items)
			{
				if (null == criteria || criteria.MeetsCriteria(item))
					yield return item;
			}
		}

		#endregion //Filter

		#region FocusTrivialAncestor

		/// <summary>
		/// Gives the keyboard focus to the nearest ancestor of the element that can take it; returns true if one did.
		/// </summary>
		internal static bool FocusTrivialAncestor(DependencyObject element)
		{
			for (DependencyObject d = null != element ? Utilities.GetParent(element, true) : null; null != d; d = Utilities.GetParent(d, true))
			{
				UIElement ancestor = d as UIElement;

				if (null != ancestor && ancestor.Focusable && ancestor.IsEnabled && ancestor.IsVisible)
					return ancestor.Focus();
			}

			return false;
		}

		#endregion //FocusTrivialAncestor

		#region GetCellPanel

		/// <summary>
		/// Returns the panel of the record presenter that holds its cells, or, for <paramref name="labels"/>, the one that
		/// holds its labels (the panel in its header content, else the cell panel when the labels are shown with the cells).
		/// </summary>
		internal static VirtualizingDataRecordCellPanel GetCellPanel(DataRecordPresenter drp, bool labels)
		{
			if (null == drp)
				return null;

			if (labels)
			{
				HeaderPresenter header = Utilities.GetDescendantFromType<HeaderPresenter>(drp, true, null, typeof(RecordPresenter));
				VirtualizingDataRecordCellPanel headerPanel = null != header
					? Utilities.GetDescendantFromType<VirtualizingDataRecordCellPanel>(header, true, null, typeof(RecordPresenter))
					: null;

				if (null != headerPanel)
					return headerPanel;
			}

			VirtualizingDataRecordCellPanel panel = drp.AssociatedVirtualizingDataRecordCellPanel;

			if (null == panel)
				panel = Utilities.GetDescendantFromType<VirtualizingDataRecordCellPanel>(drp, true, null, typeof(HeaderPresenter), typeof(RecordPresenter));

			return panel;
		}

		#endregion //GetCellPanel

		#region GetConvertedCollection

		/// <summary>
		/// Returns a read-only collection of the items of the source converted by the converter.
		/// </summary>
		/// <param name="source">The items, of type <typeparamref name="TSource"/>.</param>
		/// <param name="count">The number of items in the source.</param>
		/// <param name="converter">Converts an item.</param>
		internal static ICollection<TDest> GetConvertedCollection<TSource, TDest>(IEnumerable source, int count, Converter<TSource, TDest> converter)
		{
			GridUtilities.ValidateNotNull(source, "source");
			GridUtilities.ValidateNotNull(converter, "converter");

			return new EnumeratorCollection<TDest>(GridUtilities.ConvertHelper<TSource, TDest>(source, converter), count);
		}

		private static IEnumerable<TDest> ConvertHelper<TSource, TDest>(IEnumerable source, Converter<TSource, TDest> converter)
		{
			foreach (object item in source)
				yield return converter((TSource)item);
		}

		#endregion //GetConvertedCollection

		#region GetCount

		/// <summary>
		/// Returns the number of items (the Count of a collection, else by enumerating).
		/// </summary>
		internal static int GetCount(IEnumerable items)
		{
			ICollection collection = items as ICollection;

			if (null != collection)
				return collection.Count;

			return GridUtilities.GetCountNonOptimized(items);
		}

		#endregion //GetCount

		#region GetCountNonOptimized

		/// <summary>
		/// Returns the number of items that enumerating gives (e.g. the live items of a weak list).
		/// </summary>
		internal static int GetCountNonOptimized(IEnumerable items)
		{
			if (null == items)
				return 0;

			int count = 0;

			foreach (object item in items)
				count++;

			return count;
		}

		#endregion //GetCountNonOptimized

		#region GetExpansionIndicator

		/// <summary>
		/// Returns the expansion indicator in the template of the record presenter (not those of nested records), or null.
		/// </summary>
		internal static ExpansionIndicator GetExpansionIndicator(DependencyObject recordPresenter)
		{
			return Utilities.GetDescendantFromType<ExpansionIndicator>(recordPresenter, true, null, typeof(RecordPresenter));
		}

		#endregion //GetExpansionIndicator

		#region GetField

		/// <summary>
		/// Returns the field of the field layout with the name; null (or an exception, if <paramref name="throwIfNotFound"/>)
		/// when there is none.
		/// </summary>
		internal static Field GetField(FieldLayout fieldLayout, string name, bool throwIfNotFound)
		{
			GridUtilities.ValidateNotNull(fieldLayout, "fieldLayout");

			return GridUtilities.GetField(fieldLayout.Fields, name, throwIfNotFound);
		}

		/// <summary>
		/// Returns the field of the collection with the name; null (or an exception, if <paramref name="throwIfNotFound"/>)
		/// when there is none.
		/// </summary>
		internal static Field GetField(FieldCollection fields, string name, bool throwIfNotFound)
		{
			int index = null != fields ? fields.IndexOf(name) : -1;

			if (index >= 0)
				return fields[index];

			if (throwIfNotFound)
				throw new ArgumentException(string.Format("There is no field named '{0}'.", name), "name");

			return null;
		}

		#endregion //GetField

		#region GetFieldFromControl

		/// <summary>
		/// Returns the field or field group that a cell element (cell value presenter, label, cell presenter, group
		/// label) stands for, or null.
		/// </summary>
		internal static FieldItem GetFieldFromControl(DependencyObject control)
		{
			CellValuePresenter cvp = control as CellValuePresenter;
			if (null != cvp)
				return cvp.Field;

			LabelPresenter label = control as LabelPresenter;
			if (null != label)
				return label.Field;

			FieldGroupLabelPresenter groupLabel = control as FieldGroupLabelPresenter;
			if (null != groupLabel)
				return groupLabel.FieldGroup;

			CellPresenter cp = control as CellPresenter;
			if (null != cp)
				return cp.FieldItem;

			return null;
		}

		#endregion //GetFieldFromControl

		#region GetFieldLayout

		/// <summary>
		/// Returns the field layout of a selectable item (cell, record or field), or null.
		/// </summary>
		internal static FieldLayout GetFieldLayout(ISelectableItem item)
		{
			Cell cell = item as Cell;
			if (null != cell)
				return null != cell.Record ? cell.Record.FieldLayout : (null != cell.Field ? cell.Field.Owner : null);

			Record record = item as Record;
			if (null != record)
				return record.FieldLayout;

			FieldItem field = item as FieldItem;
			if (null != field)
				return field.Owner;

			return null;
		}

		/// <summary>
		/// Returns the field layout of the first context given: the record's, the field's, the collection's or the
		/// record manager's.
		/// </summary>
		internal static FieldLayout GetFieldLayout(Record recordContext, Field fieldContext, RecordCollectionBase recordsContext, RecordManager recordManagerContext)
		{
			FieldLayout fieldLayout = null;

			if (null != recordContext)
				fieldLayout = recordContext.FieldLayout;

			if (null == fieldLayout && null != fieldContext)
				fieldLayout = fieldContext.Owner;

			if (null == fieldLayout && null != recordsContext)
				fieldLayout = recordsContext.FieldLayout;

			if (null == fieldLayout && null != recordManagerContext)
				fieldLayout = recordManagerContext.FieldLayout;

			return fieldLayout;
		}

		#endregion //GetFieldLayout

		#region GetFieldRecordManager

		/// <summary>
		/// Returns the record manager of the records whose cells the element (a cell or label of the field) belongs to:
		/// that of the record of the record presenter holding the element; else, if <paramref name="useRootIfNotFound"/>,
		/// the data presenter's root record manager.
		/// </summary>
		internal static RecordManager GetFieldRecordManager(DependencyObject element, FieldItem fieldItem, bool useRootIfNotFound)
		{
			RecordPresenter rp = null != element
				? Utilities.GetAncestorFromType(element, typeof(RecordPresenter), true) as RecordPresenter
				: null;

			Record record = null != rp ? rp.Record : null;
			RecordManager rm = null != record ? record.RecordManager : null;

			if (null == rm && useRootIfNotFound && null != fieldItem)
			{
				FieldLayout fl = fieldItem.Owner;
				DataPresenterBase dp = null != fl ? fl.DataPresenter : null;

				if (null != dp)
					rm = dp.RecordManager;
			}

			return rm;
		}

		#endregion //GetFieldRecordManager

		#region GetFields

		/// <summary>
		/// Returns the fields of the field layout, or null.
		/// </summary>
		internal static FieldCollection GetFields(FieldLayout fieldLayout)
		{
			return null != fieldLayout ? fieldLayout.Fields : null;
		}

		#endregion //GetFields

		#region GetParentCollection

		/// <summary>
		/// Returns the root of the group-by hierarchy the collection belongs to: the collection that holds the top
		/// group-by records (or the data records) of its record manager.
		/// </summary>
		internal static RecordCollectionBase GetParentCollection(RecordCollectionBase records)
		{
			RecordCollectionBase collection = records;

			while (null != collection)
			{
				GroupByRecord parentGroup = collection.ParentRecord as GroupByRecord;

				if (null == parentGroup || null == parentGroup.ParentCollection)
					break;

				collection = parentGroup.ParentCollection;
			}

			return collection;
		}

		#endregion //GetParentCollection

		#region GetSyncLockedCount

		/// <summary>
		/// Returns the count of the collection, read while holding its SyncRoot.
		/// </summary>
		internal static int GetSyncLockedCount(ICollection collection)
		{
			if (null == collection)
				return 0;

			lock (collection.SyncRoot)
			{
				return collection.Count;
			}
		}

		#endregion //GetSyncLockedCount

		#region GetView

		/// <summary>
		/// Returns the current view of the data presenter that shows the field, or null.
		/// </summary>
		internal static ViewBase GetView(FieldItem field)
		{
			FieldLayout fl = null != field ? field.Owner : null;
			DataPresenterBase dp = null != fl ? fl.DataPresenter : null;

			return null != dp ? dp.CurrentViewInternal : null;
		}

		#endregion //GetView

		#region HasLocalSettings

		/// <summary>
		/// Returns true if any writable dependency property of a settings object other than the DataContext (which its
		/// owner pushes to it) has a local value.
		/// </summary>
		internal static bool HasLocalSettings(DependencyObject settings)
		{
			LocalValueEnumerator enumerator = settings.GetLocalValueEnumerator();

			while (enumerator.MoveNext())
			{
				DependencyProperty property = enumerator.Current.Property;

				if (property != FrameworkElement.DataContextProperty && !property.ReadOnly)
					return true;
			}

			return false;
		}

		#endregion //HasLocalSettings

		#region HasItems

		/// <summary>
		/// Returns true if the items are not null and there is at least one.
		/// </summary>
		internal static bool HasItems(IEnumerable items)
		{
			if (null == items)
				return false;

			ICollection collection = items as ICollection;

			if (null != collection)
				return collection.Count > 0;

			IEnumerator enumerator = items.GetEnumerator();

			try
			{
				return enumerator.MoveNext();
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;

				if (null != disposable)
					disposable.Dispose();
			}
		}

		#endregion //HasItems

		#region IncludesFixedButton

		/// <summary>
		/// Returns true if the fixed field UI shows a fixing button.
		/// </summary>
		internal static bool IncludesFixedButton(FixedFieldUIType fixedUIType)
		{
			return fixedUIType == FixedFieldUIType.ButtonAndSplitter;
		}

		#endregion //IncludesFixedButton

		#region IsAddRecordTemplate

		/// <summary>
		/// Returns true if the record is the template add record (the record in which a new record is entered).
		/// </summary>
		internal static bool IsAddRecordTemplate(Record record)
		{
			DataRecord dataRecord = record as DataRecord;

			return null != dataRecord && dataRecord.IsAddRecordTemplate;
		}

		#endregion //IsAddRecordTemplate

		#region IsLabelAboveBelowCell

		/// <summary>
		/// Returns true if the alignment places the label above or below the value.
		/// </summary>
		internal static bool IsLabelAboveBelowCell(CellContentAlignment alignment)
		{
			string name = alignment.ToString();

			return name.StartsWith("LabelAbove", StringComparison.Ordinal) || name.StartsWith("LabelBelow", StringComparison.Ordinal);
		}

		#endregion //IsLabelAboveBelowCell

		#region IsLabelLeftRightCell

		/// <summary>
		/// Returns true if the alignment places the label to the left or the right of the value.
		/// </summary>
		internal static bool IsLabelLeftRightCell(CellContentAlignment alignment)
		{
			string name = alignment.ToString();

			return name.StartsWith("LabelLeft", StringComparison.Ordinal) || name.StartsWith("LabelRight", StringComparison.Ordinal);
		}

		#endregion //IsLabelLeftRightCell

		#region IsNullOrEmpty

		/// <summary>
		/// Returns true for null, DBNull and the empty string.
		/// </summary>
		internal static bool IsNullOrEmpty(object value)
		{
			return null == value || value is DBNull || (value is string && ((string)value).Length == 0);
		}

		#endregion //IsNullOrEmpty

		#region IsObjectOfType

		/// <summary>
		/// Returns true if the value is of the type (or of the underlying type of a nullable type).
		/// </summary>
		internal static bool IsObjectOfType(object value, Type type)
		{
			if (null == value || null == type)
				return false;

			return type.IsInstanceOfType(value) || CoreUtilities.GetUnderlyingType(type).IsInstanceOfType(value);
		}

		#endregion //IsObjectOfType

		#region IsRecordOfType

		/// <summary>
		/// Returns true if the record is not null and of the record type.
		/// </summary>
		internal static bool IsRecordOfType(Record record, RecordType recordType)
		{
			return null != record && record.RecordType == recordType;
		}

		#endregion //IsRecordOfType

		#region IsVariableHeightRecordMode

		/// <summary>
		/// Returns true if, in the sizing mode, each record has its own size (and so its own cell layout).
		/// </summary>
		internal static bool IsVariableHeightRecordMode(DataRecordSizingMode mode)
		{
			switch (mode)
			{
				case DataRecordSizingMode.SizedToContentAndFixed:
				case DataRecordSizingMode.SizedToContentAndIndividuallySizable:
				case DataRecordSizingMode.IndividuallySizable:
					return true;
				default:
					return false;
			}
		}

		#endregion //IsVariableHeightRecordMode

		#region LogDebuggerError

		/// <summary>
		/// Writes an error message to the attached debugger's output.
		/// </summary>
		internal static void LogDebuggerError(string message)
		{
			GridUtilities.LogDebugger(0, "Error", message);
		}

		#endregion //LogDebuggerError

		#region LogDebuggerWarning

		/// <summary>
		/// Writes a warning message to the attached debugger's output.
		/// </summary>
		internal static void LogDebuggerWarning(string message)
		{
			GridUtilities.LogDebugger(1, "Warning", message);
		}

		private static void LogDebugger(int level, string kind, string message)
		{
			if (Debugger.IsLogging())
				Debugger.Log(level, "DataPresenter", string.Format("DataPresenter {0}: {1}{2}", kind, message, Environment.NewLine));
		}

		#endregion //LogDebuggerWarning

		#region MoveFixedRecords

		/// <summary>
		/// Moves the records fixed to the top to the start of the array and those fixed to the bottom to its end, keeping
		/// the order of the records within each group.
		/// </summary>
		internal static void MoveFixedRecords(Record[] records)
		{
			if (null == records || records.Length < 2)
				return;

			List<Record> top = null;
			List<Record> bottom = null;
			int next = 0;

			for (int i = 0; i < records.Length; i++)
			{
				Record record = records[i];
				FixedRecordLocation location = null != record ? record.FixedLocation : FixedRecordLocation.Scrollable;

				if (location == FixedRecordLocation.FixedToTop)
					(top ?? (top = new List<Record>())).Add(record);
				else if (location == FixedRecordLocation.FixedToBottom)
					(bottom ?? (bottom = new List<Record>())).Add(record);
				else
					records[next++] = record;
			}

			if (null == top && null == bottom)
				return;

			int topCount = null != top ? top.Count : 0;

			// shift the scrollable records behind the top fixed ones
			if (topCount > 0)
			{
				Array.Copy(records, 0, records, topCount, next);
				top.CopyTo(records, 0);
			}

			if (null != bottom)
				bottom.CopyTo(records, topCount + next);
		}

		#endregion //MoveFixedRecords

		#region NotifyCalcAdapter

		/// <summary>
		/// Tells the data presenter's calculation adapter, if it has one, that a property of the item changed.
		/// </summary>
		internal static void NotifyCalcAdapter(DataPresenterBase dataPresenter, object item, string propertyName, object extraInfo)
		{
			ITypedPropertyChangeListener<object, string> listener = null != dataPresenter ? dataPresenter._calculationAdapter : null;

			if (null != listener)
				listener.OnPropertyValueChanged(item, propertyName, extraInfo);
		}

		#endregion //NotifyCalcAdapter

		#region NotifyCollectionChangedEventArgs_Reset

		private static readonly NotifyCollectionChangedEventArgs _resetArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);

		/// <summary>
		/// A shared <see cref="NotifyCollectionChangedEventArgs"/> of a Reset.
		/// </summary>
		internal static NotifyCollectionChangedEventArgs NotifyCollectionChangedEventArgs_Reset
		{
			get { return _resetArgs; }
		}

		#endregion //NotifyCollectionChangedEventArgs_Reset

		#region RemoveAll

		/// <summary>
		/// Returns the array without the items equal to the value (the array itself when it holds none).
		/// </summary>
		internal static T[] RemoveAll<T>(T[] array, T value)
		{
			if (null == array)
				return null;

			List<T> list = new List<T>(array);

			if (CoreUtilities.RemoveAll(list, value) == 0)
				return array;

			return list.ToArray();
		}

		#endregion //RemoveAll

		#region RoundToIntegralDevicePixel

		/// <summary>
		/// Rounds the value (in device independent units) to a whole number of device pixels.
		/// </summary>
		/// <param name="dpiFactor">The size of a device pixel in device independent units.</param>
		/// <param name="value">The value to round.</param>
		internal static double RoundToIntegralDevicePixel(double dpiFactor, double value)
		{
			if (dpiFactor <= 0 || double.IsNaN(dpiFactor) || double.IsInfinity(dpiFactor))
				return value;

			return Math.Round(value / dpiFactor) * dpiFactor;
		}

		#endregion //RoundToIntegralDevicePixel

		#region SetCurrentValueIfSourceDefault

		/// <summary>
		/// Sets the current value of the property unless it gets its value from somewhere else than its default (a local
		/// value, a binding, a style, inheritance ...).
		/// </summary>
		internal static void SetCurrentValueIfSourceDefault(DependencyObject d, DependencyProperty property, object value)
		{
			if (null == d || null == property)
				return;

			ValueSource source = DependencyPropertyHelper.GetValueSource(d, property);

			if (source.BaseValueSource == BaseValueSource.Default && !source.IsExpression)
				d.SetCurrentValue(property, value);
		}

		#endregion //SetCurrentValueIfSourceDefault

		#region ShouldSerialize

		/// <summary>
		/// Returns true if any writable dependency property of the object has a local value that should be serialized.
		/// </summary>
		internal static bool ShouldSerialize(DependencyObject d)
		{
			if (null == d)
				return false;

			LocalValueEnumerator enumerator = d.GetLocalValueEnumerator();

			while (enumerator.MoveNext())
			{
				DependencyProperty property = enumerator.Current.Property;

				if (!property.ReadOnly && Utilities.ShouldSerialize(property, d))
					return true;
			}

			return false;
		}

		#endregion //ShouldSerialize

		#region SuppressBringIntoView

		/// <summary>
		/// Keeps elements of the type from asking their scrolling ancestors to bring them into view (e.g. when they get
		/// the focus); requests for their descendants still go through.
		/// </summary>
		internal static void SuppressBringIntoView(Type type)
		{
			EventManager.RegisterClassHandler(type, FrameworkElement.RequestBringIntoViewEvent,
				new RequestBringIntoViewEventHandler(OnSuppressedRequestBringIntoView));
		}

		private static void OnSuppressedRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			if (e.TargetObject == sender)
				e.Handled = true;
		}

		#endregion //SuppressBringIntoView

		#region ToArray

		/// <summary>
		/// Copies the items into a new array (empty for null).
		/// </summary>
		internal static T[] ToArray<T>(IEnumerable<T> items)
		{
			return null != items ? new List<T>(items).ToArray() : new T[0];
		}

		#endregion //ToArray

		#region ToList

		/// <summary>
		/// Copies the items, which must be of type <typeparamref name="T"/>, into a new list, skipping null items unless
		/// <paramref name="includeNulls"/>.
		/// </summary>
		internal static List<T> ToList<T>(IEnumerable items, bool includeNulls)
		{
			List<T> list = new List<T>();

			if (null == items)
				return list;

			foreach (object item in items)
			{
				if (null != item || includeNulls)
					list.Add((T)item);
			}

			return list;
		}

		#endregion //ToList

		#region ToString

		/// <summary>
		/// Returns the text of the value (a label); the fallback when the value is null, an element or empty text.
		/// </summary>
		internal static string ToString(object value, string fallback)
		{
			string text = value as string;

			if (null == text && null != value && !(value is DependencyObject))
				text = value.ToString();

			return string.IsNullOrEmpty(text) ? fallback : text;
		}

		#endregion //ToString

		#region ValidateNonNegativeInt

		/// <summary>
		/// Validate callback of integer dependency properties that can't be negative.
		/// </summary>
		internal static bool ValidateNonNegativeInt(object value)
		{
			return value is int && (int)value >= 0;
		}

		#endregion //ValidateNonNegativeInt

		#endregion //Methods
	}
}
