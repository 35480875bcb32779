using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The sort criteria of a <see cref="FieldLayout"/>: an ordered collection of <see cref="FieldSortDescription"/>
	/// objects, the group by descriptions first, followed by the descriptions that only sort.
	/// </summary>
	/// <remarks>
	/// <para class="body">A field has at most one group by description and one sort-only description: adding a
	/// description for a field replaces the existing one of the same kind. A group by description is always kept among
	/// the leading group by descriptions, and a sort-only description after them. Each change raises <see cref="ObservableCollection{T}.CollectionChanged"/>
	/// (one Reset for the changes made between <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>), and a change of
	/// the group by fields or their order raises PropertyChanged for <see cref="CountOfGroupByFields"/>, on which the
	/// field layout bumps its GroupByVersion. Each change also sets the sort and group by state of the fields.</para>
	/// </remarks>
	/// <seealso cref="FieldLayout.SortedFields"/>
	public class FieldSortDescriptionCollection : ObservableCollection<FieldSortDescription>
	{
		#region Private Members

		private FieldLayout _owner;
		private int _updateCount;
		private bool _changedDuringUpdate;
		private int _countOfGroupByFields;
		private bool _groupByChangedDuringUpdate;
		private List<FieldSortDescription> _lastGroupBySnapshot = new List<FieldSortDescription>();

		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new collection owned by the specified field layout, holding the specified descriptions.
		/// </summary>
		/// <param name="owner">The field layout whose records are sorted by the descriptions.</param>
		/// <param name="list">The initial descriptions.</param>
		public FieldSortDescriptionCollection(FieldLayout owner, List<FieldSortDescription> list)
			: base(list ?? new List<FieldSortDescription>())
		{
			this._owner = owner;
			this.VerifyGroupByState(false);
		}

		#endregion //Constructor

		#region Properties

		#region CountOfGroupByFields

		/// <summary>
		/// Returns the number of descriptions whose <see cref="FieldSortDescription.IsGroupBy"/> is true; they are
		/// the first ones in the collection.
		/// </summary>
		public int CountOfGroupByFields
		{
			get { return this._countOfGroupByFields; }
		}

		#endregion //CountOfGroupByFields

		#region GroupbyVersion

		// The owner's GroupByVersion, bumped whenever the group by fields or their order change.
		internal int GroupbyVersion
		{
			get { return null != this._owner ? this._owner.GroupByVersion : 0; }
		}

		#endregion //GroupbyVersion

		#endregion //Properties

		#region Methods

		#region BeginUpdate

		/// <summary>
		/// Suspends the change notifications until the matching <see cref="EndUpdate"/>.
		/// </summary>
		public void BeginUpdate()
		{
			this._updateCount++;
		}

		#endregion //BeginUpdate

		#region ClearNonGroupByFields

		/// <summary>
		/// Removes every description that sorts without grouping, keeping the group by descriptions.
		/// </summary>
		public void ClearNonGroupByFields()
		{
			this.BeginUpdate();
			try
			{
				for (int i = this.Count - 1; i >= 0; i--)
				{
					if (!this[i].IsGroupBy)
						this.RemoveAt(i);
				}
			}
			finally
			{
				this.EndUpdate();
			}
		}

		#endregion //ClearNonGroupByFields

		#region CloneNonGroupBy

		// Returns copies of the descriptions that sort without grouping, in order (for undo).
		internal FieldSortDescription[] CloneNonGroupBy()
		{
			List<FieldSortDescription> list = new List<FieldSortDescription>();

			foreach (FieldSortDescription fsd in this)
			{
				if (!fsd.IsGroupBy)
					list.Add(fsd.Clone());
			}

			return list.ToArray();
		}

		#endregion //CloneNonGroupBy

		#region Contains

		/// <summary>
		/// Returns true if the collection holds a description for the field whose group by state is the one specified.
		/// </summary>
		/// <param name="field">The field to look for.</param>
		/// <param name="isGroupBy">True to look for a group by description, false for a sort-only one.</param>
		public bool Contains(Field field, bool isGroupBy)
		{
			FieldSortDescription fsd;
			return this.TryGetValue(field, isGroupBy, out fsd) >= 0;
		}

		#endregion //Contains

		#region EndUpdate

		/// <summary>
		/// Resumes the change notifications suspended by <see cref="BeginUpdate"/>; if anything changed meanwhile a
		/// Reset notification is raised.
		/// </summary>
		public void EndUpdate()
		{
			if (this._updateCount == 0)
				return;

			this._updateCount--;

			if (this._updateCount == 0 && this._changedDuringUpdate)
			{
				this._changedDuringUpdate = false;
				this.VerifyGroupByState(true);
				this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
				this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));

				if (this._groupByChangedDuringUpdate)
				{
					this._groupByChangedDuringUpdate = false;
					this.OnPropertyChanged(new PropertyChangedEventArgs("CountOfGroupByFields"));
				}

				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		#endregion //EndUpdate

		#region OnOwnerInitialized

		// Called once the owning field layout has its fields: binds the descriptions that were created with a field
		// name only (e.g. in XAML) to the field of that name.
		internal void OnOwnerInitialized()
		{
			if (null == this._owner)
				return;

			FieldCollection fields = this._owner.Fields;
			bool resolved = false;

			foreach (FieldSortDescription fsd in this)
			{
				if (null != fsd.Field || string.IsNullOrEmpty(fsd.FieldName))
					continue;

				int index = fields.IndexOf(fsd.FieldName);

				if (index >= 0)
				{
					fsd.ResolveField(fields[index]);
					resolved = true;
				}
			}

			if (resolved)
			{
				this.RemoveDuplicateFields();
				this.VerifyGroupByState(true);
				this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}

			this.SetFieldsSortStatus();
		}

		#endregion //OnOwnerInitialized

		#region TryGetValue

		/// <summary>
		/// Looks for the description of a field.
		/// </summary>
		/// <param name="field">The field to look for.</param>
		/// <param name="isGroupBy">True to look only at the group by descriptions, false only at the sort-only ones, null at both.</param>
		/// <param name="sortDescription">Receives the description found, or null.</param>
		/// <returns>The index of the description found, or -1.</returns>
		public int TryGetValue(Field field, bool? isGroupBy, out FieldSortDescription sortDescription)
		{
			sortDescription = null;

			if (null == field)
				return -1;

			for (int i = 0, count = this.Count; i < count; i++)
			{
				FieldSortDescription fsd = this[i];

				if (null == fsd || !IsForField(fsd, field))
					continue;

				if (isGroupBy.HasValue && fsd.IsGroupBy != isGroupBy.Value)
					continue;

				sortDescription = fsd;
				return i;
			}

			return -1;
		}

		#endregion //TryGetValue

		#endregion //Methods

		#region Base Class Overrides

		#region ClearItems

		/// <summary>
		/// Removes every description.
		/// </summary>
		protected override void ClearItems()
		{
			this.CheckReentrancy();
			this.Items.Clear();
			this.VerifyGroupByState(true);
			this.RaiseCountAndIndexerChanged();
			this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		#endregion //ClearItems

		#region InsertItem

		/// <summary>
		/// Inserts a description, replacing any description of the same field and kind and keeping the group by descriptions first.
		/// </summary>
		protected override void InsertItem(int index, FieldSortDescription item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			this.CheckReentrancy();

			this.ResolveField(item);

			// a field is described once by each kind: take out a previous description of it of the same kind
			int existing = this.IndexOfField(item);
			if (existing >= 0)
			{
				FieldSortDescription removed = this.Items[existing];
				this.Items.RemoveAt(existing);
				this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, existing));

				if (existing < index)
					index--;
			}

			// group by descriptions precede the sort-only ones
			int groupByCount = 0;
			foreach (FieldSortDescription fsd in this.Items)
			{
				if (fsd.IsGroupBy)
					groupByCount++;
			}

			if (item.IsGroupBy)
				index = Math.Min(Math.Max(0, index), groupByCount);
			else
				index = Math.Min(Math.Max(groupByCount, index), this.Items.Count);

			this.Items.Insert(index, item);
			this.VerifyGroupByState(true);
			this.RaiseCountAndIndexerChanged();
			this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		#endregion //InsertItem

		#region MoveItem

		/// <summary>
		/// Moves a description within its part of the collection (group by or sort-only).
		/// </summary>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			this.CheckReentrancy();

			FieldSortDescription item = this.Items[oldIndex];
			int groupByCount = this._countOfGroupByFields;

			if (item.IsGroupBy)
				newIndex = Math.Min(Math.Max(0, newIndex), groupByCount - 1);
			else
				newIndex = Math.Min(Math.Max(groupByCount, newIndex), this.Items.Count - 1);

			if (newIndex == oldIndex)
				return;

			this.Items.RemoveAt(oldIndex);
			this.Items.Insert(newIndex, item);
			this.VerifyGroupByState(true);
			this.RaiseIndexerChanged();
			this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
		}

		#endregion //MoveItem

		#region OnCollectionChanged

		/// <summary>
		/// Raises CollectionChanged unless the notifications are suspended by <see cref="BeginUpdate"/>.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (this._updateCount > 0)
			{
				this._changedDuringUpdate = true;
				return;
			}

			base.OnCollectionChanged(e);
		}

		#endregion //OnCollectionChanged

		#region OnPropertyChanged

		/// <summary>
		/// Raises PropertyChanged unless the notifications are suspended by <see cref="BeginUpdate"/>.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this._updateCount > 0)
			{
				this._changedDuringUpdate = true;
				return;
			}

			base.OnPropertyChanged(e);
		}

		#endregion //OnPropertyChanged

		#region RemoveItem

		/// <summary>
		/// Removes the description at the specified index.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			this.CheckReentrancy();

			FieldSortDescription item = this.Items[index];
			this.Items.RemoveAt(index);
			this.VerifyGroupByState(true);
			this.RaiseCountAndIndexerChanged();
			this.RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
		}

		#endregion //RemoveItem

		#region SetItem

		/// <summary>
		/// Replaces the description at the specified index.
		/// </summary>
		protected override void SetItem(int index, FieldSortDescription item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			this.BeginUpdate();
			try
			{
				this.RemoveItem(index);
				this.InsertItem(index, item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		#endregion //SetItem

		#endregion //Base Class Overrides

		#region Private Methods

		#region IndexOfField

		private int IndexOfField(FieldSortDescription item)
		{
			for (int i = 0, count = this.Items.Count; i < count; i++)
			{
				FieldSortDescription fsd = this.Items[i];

				if (fsd == item)
					return i;

				if (fsd.IsGroupBy != item.IsGroupBy)
					continue;

				if (null != item.Field)
				{
					if (IsForField(fsd, item.Field))
						return i;
				}
				else if (null == fsd.Field && !string.IsNullOrEmpty(item.FieldName) && fsd.FieldName == item.FieldName)
					return i;
			}

			return -1;
		}

		#endregion //IndexOfField

		#region IsForField

		private static bool IsForField(FieldSortDescription fsd, Field field)
		{
			if (null != fsd.Field)
				return fsd.Field == field;

			return !string.IsNullOrEmpty(fsd.FieldName) && fsd.FieldName == field.Name;
		}

		#endregion //IsForField

		#region RaiseChanged

		private void RaiseChanged(NotifyCollectionChangedEventArgs e)
		{
			this.OnCollectionChanged(e);
		}

		#endregion //RaiseChanged

		#region RaiseCountAndIndexerChanged

		private void RaiseCountAndIndexerChanged()
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			this.RaiseIndexerChanged();
		}

		private void RaiseIndexerChanged()
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
		}

		#endregion //RaiseCountAndIndexerChanged

		#region RemoveDuplicateFields

		// After names were resolved two descriptions of the same kind may denote the same field: keep the first.
		private void RemoveDuplicateFields()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				Field field = this.Items[i].Field;
				FieldSortDescription first;

				if (null == field)
					continue;

				if (this.TryGetValue(field, this.Items[i].IsGroupBy, out first) < i)
				{
					this.Items.RemoveAt(i);
					i--;
				}
			}
		}

		#endregion //RemoveDuplicateFields

		#region ResolveField

		// Binds a description given by name to the owner's field of that name, when the owner has it.
		private void ResolveField(FieldSortDescription item)
		{
			if (null != item.Field || null == this._owner || string.IsNullOrEmpty(item.FieldName))
				return;

			FieldCollection fields = this._owner.FieldsIfAllocated;

			if (null == fields)
				return;

			int index = fields.IndexOf(item.FieldName);

			if (index >= 0)
				item.ResolveField(fields[index]);
		}

		#endregion //ResolveField

		#region SetFieldsSortStatus

		// Sets the sort and group by state of each of the owner's fields from its description.
		private void SetFieldsSortStatus()
		{
			FieldCollection fields = null != this._owner ? this._owner.FieldsIfAllocated : null;

			if (null == fields)
				return;

			foreach (Field field in fields)
			{
				FieldSortDescription fsd;
				this.TryGetValue(field, false, out fsd);
				SetSortStatus(field, false, fsd);
				this.TryGetValue(field, true, out fsd);
				SetSortStatus(field, true, fsd);
			}
		}

		// Sets the field's SortStatus from its sort-only description, or its SortStatusGroupBy and IsGroupBy from its group
		// by description (null if it has none of that kind); the field raises PropertyChanged for each that changed (the
		// labels listen to it).
		internal static void SetSortStatus(Field field, bool isGroupBy, FieldSortDescription fsd)
		{
			SortStatus status = null == fsd ? SortStatus.NotSorted
				: (ListSortDirection.Descending == fsd.Direction ? SortStatus.Descending : SortStatus.Ascending);

			if (!isGroupBy)
			{
				if (field.SortStatus != status)
					field.SortStatus = status;
			}
			else
			{
				if (field.SortStatusGroupBy != status)
					field.SortStatusGroupBy = status;

				if (field.IsGroupBy != (null != fsd))
					field.SetIsGroupBy(null != fsd);
			}
		}

		#endregion //SetFieldsSortStatus

		#region VerifyGroupByState

		// Recounts the group by descriptions and, once no update is pending, sets the fields' sort state. When the group
		// by fields or their order changed, raises PropertyChanged for CountOfGroupByFields (at EndUpdate during an update).
		private void VerifyGroupByState(bool notify)
		{
			List<FieldSortDescription> groupBys = new List<FieldSortDescription>();

			foreach (FieldSortDescription fsd in this.Items)
			{
				if (fsd.IsGroupBy)
					groupBys.Add(fsd);
			}

			bool changed = groupBys.Count != this._lastGroupBySnapshot.Count;

			for (int i = 0; !changed && i < groupBys.Count; i++)
				changed = groupBys[i] != this._lastGroupBySnapshot[i];

			this._lastGroupBySnapshot = groupBys;
			this._countOfGroupByFields = groupBys.Count;

			if (!notify)
				return;

			if (this._updateCount > 0)
			{
				this._groupByChangedDuringUpdate |= changed;
				return;
			}

			this.SetFieldsSortStatus();

			if (changed)
				this.OnPropertyChanged(new PropertyChangedEventArgs("CountOfGroupByFields"));
		}

		#endregion //VerifyGroupByState

		#endregion //Private Methods
	}
}
