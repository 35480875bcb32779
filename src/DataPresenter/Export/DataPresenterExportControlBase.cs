using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the data presenters that copy another one (the <see cref="SourceDataPresenter"/>) in order to export or
	/// print its records: its field layouts and fields are clones of the source's, its records those of the same data,
	/// and each record takes over the state of the source's record (expanded, fixed, visibility, filtered out ...) as it
	/// is initialized.
	/// </summary>
	public abstract class DataPresenterExportControlBase : DataPresenterBase
	{
		#region Member Variables

		[ThreadStatic]
		private static FieldLayout _fieldLayoutBeingCloned;

		private DataPresenterBase _sourceDataPresenter;
		private IExportOptions _exportOptions;
		private int _reportVersion;
		private bool _bypassInitializeRecordEvent = true;
		private Dictionary<FieldItem, FieldItem> _clonedFields = new Dictionary<FieldItem, FieldItem>();
		private Dictionary<FieldLayout, FieldLayout> _clonedFieldLayouts = new Dictionary<FieldLayout, FieldLayout>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataPresenterExportControlBase"/>; <see cref="InitializeFromSource"/> makes it a
		/// copy of a data presenter.
		/// </summary>
		protected DataPresenterExportControlBase()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region IsExportControl

		internal override bool IsExportControl
		{
			get { return true; }
		}

		#endregion //IsExportControl

		#region IsSynchronousControl

		// The copy is walked right after it is set up, so nothing is deferred to the dispatcher.
		internal override bool IsSynchronousControl
		{
			get { return true; }
		}

		#endregion //IsSynchronousControl

		#region RaiseInitializeRecord

		internal override void RaiseInitializeRecord(Record record, bool reInitialize, bool sortvalueChanged)
		{
			if (!reInitialize && null != record && null != this._sourceDataPresenter)
			{
				Record sourceRecord = record.GetAssociatedRecord();

				if (null != sourceRecord)
					record.CloneAssociatedRecordSettings(sourceRecord, this._exportOptions);
			}

			if (!this._bypassInitializeRecordEvent)
				base.RaiseInitializeRecord(record, reInitialize, sortvalueChanged);
		}

		#endregion //RaiseInitializeRecord

		#endregion //Base Class Overrides

		#region Properties

		#region BypassInitializeRecordEvent

		/// <summary>
		/// Returns or sets whether the InitializeRecord event is left out for the copied records (true by default): their
		/// state is taken from the source's records instead.
		/// </summary>
		internal bool BypassInitializeRecordEvent
		{
			get { return this._bypassInitializeRecordEvent; }
			set { this._bypassInitializeRecordEvent = value; }
		}

		#endregion //BypassInitializeRecordEvent

		#region ExportOptions

		/// <summary>
		/// Returns the options of the export (which state of the source's records the copy's leave out), or null.
		/// </summary>
		internal IExportOptions ExportOptions
		{
			get { return this._exportOptions; }
		}

		#endregion //ExportOptions

		#region FieldLayoutBeingCloned

		/// <summary>
		/// Returns the field layout of the source whose clone is being set up on this thread, or null. While it is set
		/// the clone's field collection changes don't reset its state and its cross field filters are copied.
		/// </summary>
		internal static FieldLayout FieldLayoutBeingCloned
		{
			get { return _fieldLayoutBeingCloned; }
		}

		#endregion //FieldLayoutBeingCloned

		#region ReportVersion

		/// <summary>
		/// Returns a number that changes each time the copy is (re)made from its source; the maps between the copy's
		/// records and the source's are rebuilt when it does.
		/// </summary>
		internal int ReportVersion
		{
			get { return this._reportVersion; }
		}

		#endregion //ReportVersion

		#region SourceDataPresenter

		/// <summary>
		/// Returns the data presenter this one is a copy of.
		/// </summary>
		public DataPresenterBase SourceDataPresenter
		{
			get { return this._sourceDataPresenter; }
		}

		#endregion //SourceDataPresenter

		#endregion //Properties

		#region Methods

		#region CloneHelper

		/// <summary>
		/// Returns a copy of the object: a freezable's clone; for another dependency object a new object of its type with
		/// the same local values (and bindings), whose dependency object values are copied as well if
		/// <paramref name="deep"/>; an <see cref="ICloneable"/>'s clone; else the object itself.
		/// </summary>
		internal static object CloneHelper(object source, bool deep)
		{
			if (null == source)
				return null;

			Freezable freezable = source as Freezable;
			if (null != freezable)
				return freezable.Clone();

			DependencyObject d = source as DependencyObject;
			if (null != d)
			{
				DependencyObject clone = (DependencyObject)Activator.CreateInstance(source.GetType(), true);
				DataPresenterExportControlBase.CopyLocalValues(d, clone, deep);
				return clone;
			}

			ICloneable cloneable = source as ICloneable;
			if (null != cloneable)
				return cloneable.Clone();

			return source;
		}

		private static void CopyLocalValues(DependencyObject source, DependencyObject target, bool deep)
		{
			LocalValueEnumerator enumerator = source.GetLocalValueEnumerator();

			while (enumerator.MoveNext())
			{
				DependencyProperty property = enumerator.Current.Property;

				if (property.ReadOnly || property == FrameworkElement.DataContextProperty)
					continue;

				BindingBase binding = BindingOperations.GetBindingBase(source, property);

				if (null != binding)
				{
					BindingOperations.SetBinding(target, property, binding);
					continue;
				}

				object value = enumerator.Current.Value;

				if (deep && (value is DependencyObject || value is ICloneable))
					value = DataPresenterExportControlBase.CloneHelper(value, true);

				target.SetValue(property, value);
			}
		}

		#endregion //CloneHelper

		#region GetClonedField

		/// <summary>
		/// Returns the copy's field (or field group) that stands for the field of the source, or null.
		/// </summary>
		internal FieldItem GetClonedField(FieldItem sourceField)
		{
			if (null == sourceField)
				return null;

			FieldItem clone;
			if (this._clonedFields.TryGetValue(sourceField, out clone))
				return clone;

			// field groups are copied by the clone's field item synchronization: match them by name
			FieldLayout layout = this.GetClonedFieldLayout(sourceField.Owner);

			if (null != layout)
			{
				foreach (FieldItem item in layout.FieldItems.GetFieldItems(false, true, true))
				{
					if (item.Name == sourceField.Name && item.GetType() == sourceField.GetType())
					{
						this._clonedFields[sourceField] = item;
						return item;
					}
				}
			}

			return null;
		}

		#endregion //GetClonedField

		#region GetClonedFieldLayout

		/// <summary>
		/// Returns the copy's field layout that stands for the field layout of the source, or null.
		/// </summary>
		internal FieldLayout GetClonedFieldLayout(FieldLayout sourceFieldLayout)
		{
			FieldLayout clone;

			if (null != sourceFieldLayout && this._clonedFieldLayouts.TryGetValue(sourceFieldLayout, out clone))
				return clone;

			return null;
		}

		#endregion //GetClonedFieldLayout

		#region InitializeFromSource

		/// <summary>
		/// Makes this data presenter a copy of the source: its settings, its field layouts with their fields, sorting and
		/// summaries, and its data. The records then take over the state of the source's records as they are created.
		/// </summary>
		/// <param name="source">The data presenter to copy.</param>
		/// <param name="options">The options of the export, or null.</param>
		internal void InitializeFromSource(DataPresenterBase source, IExportOptions options)
		{
			GridUtilities.ValidateNotNull(source, "source");

			this._sourceDataPresenter = source;
			this._exportOptions = options;
			this._reportVersion++;
			this._clonedFields.Clear();
			this._clonedFieldLayouts.Clear();

			this.DataSource = null;
			this.FieldLayouts.Clear();

			this.FieldSettings = DataPresenterExportControlBase.CloneHelper(source.FieldSettings, true) as FieldSettings;
			this.FieldLayoutSettings = DataPresenterExportControlBase.CloneHelper(source.FieldLayoutSettings, true) as FieldLayoutSettings;

			foreach (FieldLayout sourceLayout in source.FieldLayouts)
				this.FieldLayouts.Add(this.CloneFieldLayout(sourceLayout));

			this.DataSource = source.DataSourceInternal as IEnumerable;
		}

		private FieldLayout CloneFieldLayout(FieldLayout sourceLayout)
		{
			FieldLayout clone = new FieldLayout();
			FieldLayout previousLayout = _fieldLayoutBeingCloned;

			_fieldLayoutBeingCloned = sourceLayout;

			try
			{
				DataPresenterExportControlBase.CopyLocalValues(sourceLayout, clone, true);

				clone.IsDefault = sourceLayout.IsDefault;

				if (sourceLayout.HasSettings)
					clone.Settings = DataPresenterExportControlBase.CloneHelper(sourceLayout.Settings, true) as FieldLayoutSettings;

				if (sourceLayout.HasFieldSettings)
					clone.FieldSettings = DataPresenterExportControlBase.CloneHelper(sourceLayout.FieldSettings, true) as FieldSettings;

				foreach (Field sourceField in sourceLayout.Fields)
				{
					Field clonedField = sourceField.Clone(true);

					clone.Fields.Add(clonedField);
					this._clonedFields[sourceField] = clonedField;
				}

				sourceLayout.SynchronizePrimaryFieldInfoOnClone(clone);

				foreach (FieldSortDescription sort in sourceLayout.SortedFields)
					clone.SortedFields.Add(new FieldSortDescription(sort.FieldName, sort.Direction, sort.IsGroupBy));

				SummaryDefinitionCollection summaries = sourceLayout.SummaryDefinitionsIfAllocated;

				if (null != summaries)
				{
					foreach (SummaryDefinition summary in summaries)
						clone.SummaryDefinitions.Add(DataPresenterExportControlBase.CloneHelper(summary, false) as SummaryDefinition);
				}

				// the setter copies a group owned by the field layout being cloned
				if (null != sourceLayout.CrossFieldRecordFilters)
					clone.CrossFieldRecordFilters = sourceLayout.CrossFieldRecordFilters;

				sourceLayout.CloneDragFieldLayoutInfo(clone);
				clone.OnClonedForExport(sourceLayout);
			}
			finally
			{
				_fieldLayoutBeingCloned = previousLayout;
			}

			this._clonedFieldLayouts[sourceLayout] = clone;

			return clone;
		}

		#endregion //InitializeFromSource

		#endregion //Methods
	}
}
