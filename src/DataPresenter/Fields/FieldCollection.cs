using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The fields of a <see cref="FieldLayout"/>, by position and by <see cref="FieldItem.Name"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">Adding a <see cref="Field"/> makes the field layout its owner. Every change raises
	/// CollectionChanged and bumps the <see cref="Version"/>, which code that caches fields (by name, by property
	/// descriptor, the primary field...) compares to know when to look again. The collection also keeps, computed on
	/// demand, the counts of the expandable, unbound, merging and history tracking fields.</para>
	/// </remarks>
	/// <seealso cref="FieldLayout.Fields"/>
	public class FieldCollection : ObservableCollection<Field>
	{
		#region Private Members

		private FieldLayout _owner;
		private int _version;
		private Dictionary<string, int> _nameMap;

		private int? _expandableFieldsCount;
		private int? _notCollapsedExpandableFieldsCount;
		private int? _mergedCellFieldCount;
		private List<Field> _unboundFields;
		private int? _unboundFieldsWithFormulasCount;
		private List<Field> _fieldsWithDataValueChangedScopeSetToAllRecords;

		#endregion //Private Members

		#region Constructor

		internal FieldCollection(FieldLayout owner)
		{
			this._owner = owner;
		}

		#endregion //Constructor

		#region Properties

		#region ExpandableFieldsCount

		// The number of fields whose IsExpandableResolved is true.
		internal int ExpandableFieldsCount
		{
			get
			{
				this.VerifyExpandableCounts();
				return this._expandableFieldsCount.Value;
			}
		}

		#endregion //ExpandableFieldsCount

		#region FieldsWithDataValueChangedScopeSetToAllRecords

		// The fields that track data value changes (DataValueChangedNotificationsActiveResolved) for all records,
		// not only for those in view: their history starts when a record is initialized.
		internal List<Field> FieldsWithDataValueChangedScopeSetToAllRecords
		{
			get
			{
				if (null == this._fieldsWithDataValueChangedScopeSetToAllRecords)
				{
					List<Field> list = new List<Field>();

					foreach (Field field in this)
					{
						if (field.DataValueChangedNotificationsActiveResolved &&
							field.DataValueChangedScopeResolved == DataValueChangedScope.AllRecords)
							list.Add(field);
					}

					this._fieldsWithDataValueChangedScopeSetToAllRecords = list;
				}

				return this._fieldsWithDataValueChangedScopeSetToAllRecords;
			}
		}

		#endregion //FieldsWithDataValueChangedScopeSetToAllRecords

		#region MergedCellFieldCount

		// The number of fields whose cells may be merged (MergedCellModeResolved other than Never).
		internal int MergedCellFieldCount
		{
			get
			{
				if (!this._mergedCellFieldCount.HasValue)
				{
					int count = 0;

					foreach (Field field in this)
					{
						if (field.MergedCellModeResolved != MergedCellMode.Never)
							count++;
					}

					this._mergedCellFieldCount = count;
				}

				return this._mergedCellFieldCount.Value;
			}
		}

		#endregion //MergedCellFieldCount

		#region NotCollapsedExpandableFieldsCount

		// The number of expandable fields that are not collapsed.
		internal int NotCollapsedExpandableFieldsCount
		{
			get
			{
				this.VerifyExpandableCounts();
				return this._notCollapsedExpandableFieldsCount.Value;
			}
		}

		#endregion //NotCollapsedExpandableFieldsCount

		#region RecordsThatSkippedINPC

		// The number of records whose data item's property change notifications were not hooked while the fields were
		// being built; reset when the fields are regenerated.
		internal int RecordsThatSkippedINPC
		{
			get;
			set;
		}

		#endregion //RecordsThatSkippedINPC

		#region UnboundFields

		// The fields whose BindingType is Unbound, in collection order.
		internal List<Field> UnboundFields
		{
			get
			{
				if (null == this._unboundFields)
				{
					List<Field> list = new List<Field>();

					foreach (Field field in this)
					{
						if (field.BindingType == BindingType.Unbound)
							list.Add(field);
					}

					this._unboundFields = list;
				}

				return this._unboundFields;
			}
		}

		#endregion //UnboundFields

		#region UnboundFieldsCount

		// The number of fields whose BindingType is Unbound.
		internal int UnboundFieldsCount
		{
			get { return this.UnboundFields.Count; }
		}

		#endregion //UnboundFieldsCount

		#region UnboundFieldsWithFormulasCount

		// The number of unbound fields whose calculation settings have a formula.
		internal int UnboundFieldsWithFormulasCount
		{
			get
			{
				if (!this._unboundFieldsWithFormulasCount.HasValue)
				{
					int count = 0;

					foreach (Field field in this.UnboundFields)
					{
						if (field.HasFormula)
							count++;
					}

					this._unboundFieldsWithFormulasCount = count;
				}

				return this._unboundFieldsWithFormulasCount.Value;
			}
		}

		#endregion //UnboundFieldsWithFormulasCount

		#region Version

		// Bumped on every change of the fields, their order, names or binding.
		internal int Version
		{
			get { return this._version; }
		}

		#endregion //Version

		#endregion //Properties

		#region Methods

		#region BumpVersion

		// Invalidates everything derived from the fields.
		internal void BumpVersion()
		{
			this._version++;
			this._nameMap = null;
			this._expandableFieldsCount = null;
			this._notCollapsedExpandableFieldsCount = null;
			this._mergedCellFieldCount = null;
			this._unboundFields = null;
			this._unboundFieldsWithFormulasCount = null;
			this._fieldsWithDataValueChangedScopeSetToAllRecords = null;
		}

		#endregion //BumpVersion

		#region CopyFieldsRecursively

		// Copies into this collection the fields of the field items (including those nested in field groups) that it
		// does not hold yet; each one is inserted after the field that precedes it in the field items.
		internal void CopyFieldsRecursively(FieldItemCollection fieldItems)
		{
			if (null == fieldItems)
				return;

			int insertAt = 0;

			foreach (FieldItem item in fieldItems.GetFieldItems(true, false, true))
			{
				Field field = item as Field;

				if (null == field)
					continue;

				int index = this.IndexOf(field);

				if (index < 0)
				{
					this.Insert(insertAt, field);
					insertAt++;
				}
				else
					insertAt = index + 1;
			}
		}

		#endregion //CopyFieldsRecursively

		#region DirtyMergedCellFieldCache

		// Called when a merged cell setting changed.
		internal void DirtyMergedCellFieldCache()
		{
			this._mergedCellFieldCount = null;
		}

		#endregion //DirtyMergedCellFieldCache

		#region GetFieldFromPropertyDescriptor

		// Returns the field that is bound by name to the property the descriptor describes, or null.
		internal Field GetFieldFromPropertyDescriptor(PropertyDescriptor propertyDescriptor)
		{
			if (null == propertyDescriptor)
				return null;

			int index = this.IndexOf(propertyDescriptor.Name);

			if (index >= 0 && this[index].DoesPropertyMatch(propertyDescriptor))
				return this[index];

			// more than one field may have the name
			foreach (Field field in this)
			{
				if (field.DoesPropertyMatch(propertyDescriptor))
					return field;
			}

			return null;
		}

		#endregion //GetFieldFromPropertyDescriptor

		#region GetFirstFieldVisibleInCellArea

		// Returns the first field whose cells are shown in the cell area, or null.
		internal Field GetFirstFieldVisibleInCellArea()
		{
			foreach (Field field in this)
			{
				if (field.VisibilityInCellArea == Visibility.Visible)
					return field;
			}

			return null;
		}

		#endregion //GetFirstFieldVisibleInCellArea

		#region GetGroupByFields

		// Returns the fields the records are grouped by, following the group by descriptions of the owner's
		// SortedFields: outermost first for Ascending, innermost first for Descending. Collapsed fields are left out
		// unless includeCollapsed is true.
		internal IEnumerable<Field> GetGroupByFields(bool includeCollapsed, GroupBySortOrder order)
		{
			List<Field> list = new List<Field>();

			if (null != this._owner && this._owner.HasSortedFields)
			{
				FieldSortDescriptionCollection sortedFields = this._owner.SortedFields;

				for (int i = 0, count = sortedFields.Count; i < count; i++)
				{
					FieldSortDescription fsd = sortedFields[i];
					Field field = null != fsd ? fsd.Field : null;

					if (null == field || !fsd.IsGroupBy || !this.Contains(field))
						continue;

					if (!includeCollapsed && field.VisibilityResolved == Visibility.Collapsed)
						continue;

					list.Add(field);
				}
			}

			if (order == GroupBySortOrder.Descending)
				list.Reverse();

			return list;
		}

		#endregion //GetGroupByFields

		#region GetItems

		// Returns the fields as field items.
		internal IEnumerable<FieldItem> GetItems()
		{
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}

		#endregion //GetItems

		#region IndexOf

		/// <summary>
		/// Returns the index of the first field with the specified name, or -1.
		/// </summary>
		/// <param name="name">The <see cref="FieldItem.Name"/> to look for (case sensitive).</param>
		public int IndexOf(string name)
		{
			if (null == name)
				return -1;

			if (null == this._nameMap)
			{
				Dictionary<string, int> map = new Dictionary<string, int>(StringComparer.Ordinal);

				for (int i = 0, count = this.Count; i < count; i++)
				{
					string fieldName = this[i].Name;

					if (null != fieldName && !map.ContainsKey(fieldName))
						map[fieldName] = i;
				}

				this._nameMap = map;
			}

			int index;
			return this._nameMap.TryGetValue(name, out index) ? index : -1;
		}

		#endregion //IndexOf

		#region OnFieldFormulaChanged

		// Called when the formula of a field's calculation settings changed.
		internal void OnFieldFormulaChanged(Field field)
		{
			this._unboundFieldsWithFormulasCount = null;
		}

		#endregion //OnFieldFormulaChanged

		#region OnFieldIsUnboundChanged

		// Called when fields became bound or unbound.
		internal void OnFieldIsUnboundChanged()
		{
			this.BumpVersion();
		}

		#endregion //OnFieldIsUnboundChanged

		#region OnFieldNameChanged

		// Called by a field item of the owner before its cached name changes: lookups by name must be redone.
		internal void OnFieldNameChanged(FieldItem fieldItem, string newName, string oldName)
		{
			if (fieldItem is Field && this.Contains((Field)fieldItem))
				this.BumpVersion();
		}

		#endregion //OnFieldNameChanged

		#region OnIsExpandableFieldInvalidated

		// Called when a field's IsExpandableResolved or visibility changed.
		internal void OnIsExpandableFieldInvalidated(Field field)
		{
			this._expandableFieldsCount = null;
			this._notCollapsedExpandableFieldsCount = null;
		}

		#endregion //OnIsExpandableFieldInvalidated

		#region RefreshDataValueChangedCounts

		// Called when a data value changed setting changed.
		internal void RefreshDataValueChangedCounts()
		{
			this._fieldsWithDataValueChangedScopeSetToAllRecords = null;
		}

		#endregion //RefreshDataValueChangedCounts

		#region ShouldSerialize

		/// <summary>
		/// Returns true if the collection holds a field that was not auto-generated or whose settings must be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			foreach (Field field in this)
			{
				if (field.ShouldSerialize())
					return true;
			}

			return false;
		}

		#endregion //ShouldSerialize

		#region SynchronizeOrder

		// Orders the fields of this collection as they appear in the specified items (fields of the collection that
		// are not in the items keep their relative order after them).
		internal void SynchronizeOrder(IEnumerable<FieldItem> orderedItems)
		{
			if (null == orderedItems)
				return;

			int target = 0;

			foreach (FieldItem item in orderedItems)
			{
				Field field = item as Field;

				if (null == field)
					continue;

				int index = this.IndexOf(field);

				if (index < target)
					continue;

				if (index != target)
					this.Move(index, target);

				target++;
			}
		}

		#endregion //SynchronizeOrder

		#endregion //Methods

		#region Base Class Overrides

		#region InsertItem

		/// <summary>
		/// Inserts a field and makes the owning field layout its owner.
		/// </summary>
		protected override void InsertItem(int index, Field item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			if (this.Contains(item))
				throw new InvalidOperationException("The field is already in the collection.");

			if (null != this._owner)
				item.Initialize(this._owner);

			base.InsertItem(index, item);
		}

		#endregion //InsertItem

		#region OnCollectionChanged

		/// <summary>
		/// Invalidates what is derived from the fields, then raises CollectionChanged.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			this.BumpVersion();

			base.OnCollectionChanged(e);
		}

		#endregion //OnCollectionChanged

		#region SetItem

		/// <summary>
		/// Replaces the field at the specified index.
		/// </summary>
		protected override void SetItem(int index, Field item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			if (this.IndexOf(item) >= 0 && this[index] != item)
				throw new InvalidOperationException("The field is already in the collection.");

			if (null != this._owner)
				item.Initialize(this._owner);

			base.SetItem(index, item);
		}

		#endregion //SetItem

		#endregion //Base Class Overrides

		#region Private Methods

		#region VerifyExpandableCounts

		private void VerifyExpandableCounts()
		{
			if (this._expandableFieldsCount.HasValue && this._notCollapsedExpandableFieldsCount.HasValue)
				return;

			int expandable = 0;
			int notCollapsed = 0;

			foreach (Field field in this)
			{
				if (!field.IsExpandableResolved)
					continue;

				expandable++;

				if (field.VisibilityResolved != Visibility.Collapsed)
					notCollapsed++;
			}

			this._expandableFieldsCount = expandable;
			this._notCollapsedExpandableFieldsCount = notCollapsed;
		}

		#endregion //VerifyExpandableCounts

		#endregion //Private Methods
	}
}
