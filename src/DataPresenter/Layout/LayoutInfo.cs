using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The positions of the fields and field groups of a field layout, each an <see cref="ItemLayoutInfo"/> keyed by
	/// its field item. Positions are relative to the item's parent group (or to the field layout).
	/// </summary>
	internal class LayoutInfo
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private Dictionary<FieldItem, ItemLayoutInfo> _items = new Dictionary<FieldItem, ItemLayoutInfo>();

		// the items grouped by parent group, sorted by position; rebuilt when dirtied
		private Dictionary<object, List<FieldItem>> _flattenedInfo;

		#endregion //Member Variables

		#region Constructor

		internal LayoutInfo(FieldLayout fieldLayout)
		{
			this._fieldLayout = fieldLayout;
		}

		#endregion //Constructor

		#region Properties

		internal int Count
		{
			get { return this._items.Count; }
		}

		/// <summary>
		/// Returns the layout info of the field item or null if it has none.
		/// </summary>
		internal ItemLayoutInfo this[FieldItem fieldItem]
		{
			get
			{
				ItemLayoutInfo info;
				return null != fieldItem && this._items.TryGetValue(fieldItem, out info) ? info : null;
			}
		}

		internal IEnumerable<KeyValuePair<FieldItem, ItemLayoutInfo>> Items
		{
			get { return this._items; }
		}

		#endregion //Properties

		#region Methods

		#region Add

		internal void Add(FieldItem fieldItem, ItemLayoutInfo info)
		{
			this._items.Add(fieldItem, info);
			this.DirtyFlattenedInfo();
		}

		#endregion //Add

		#region Clone

		/// <summary>
		/// Returns a copy with copies of the item layout infos.
		/// </summary>
		internal LayoutInfo Clone()
		{
			LayoutInfo clone = new LayoutInfo(this._fieldLayout);

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in this._items)
				clone._items.Add(pair.Key, pair.Value.Clone());

			return clone;
		}

		#endregion //Clone

		#region ContainsKey

		internal bool ContainsKey(FieldItem fieldItem)
		{
			return null != fieldItem && this._items.ContainsKey(fieldItem);
		}

		#endregion //ContainsKey

		#region Create

		/// <summary>
		/// Returns a layout info holding the current positions of all the field items of the field layout.
		/// </summary>
		internal static LayoutInfo Create(FieldLayout fieldLayout)
		{
			LayoutInfo info = new LayoutInfo(fieldLayout);

			foreach (FieldItem fi in fieldLayout.FieldItems.GetFieldItems(true, true, true))
				info._items[fi] = ItemLayoutInfo.Create(fi, fi.ActualPosition);

			return info;
		}

		#endregion //Create

		#region DirtyFlattenedInfo

		/// <summary>
		/// Discards the cached sibling lists so they are rebuilt from the current positions.
		/// </summary>
		internal void DirtyFlattenedInfo()
		{
			this._flattenedInfo = null;
		}

		#endregion //DirtyFlattenedInfo

		#region EnsureItemDoesntOverlap

		/// <summary>
		/// Moves the siblings that overlap the item out of its way (and out of each other's way).
		/// </summary>
		/// <returns>True if any item was moved.</returns>
		internal bool EnsureItemDoesntOverlap(FieldItem fieldItem)
		{
			if (!this._items.ContainsKey(fieldItem))
				return false;

			List<FieldItem> siblings = this.GetSiblings(fieldItem.ParentFieldGroup);

			siblings.Remove(fieldItem);
			siblings.Insert(0, fieldItem);

			return this.ResolveOverlaps(siblings);
		}

		#endregion //EnsureItemDoesntOverlap

		#region EnsureItemsDontOverlap

		/// <summary>
		/// Moves items so that no two visible siblings overlap; the item whose position was set last keeps it.
		/// </summary>
		/// <returns>True if any item was moved.</returns>
		internal bool EnsureItemsDontOverlap()
		{
			bool changed = false;
			List<object> scopes = new List<object>(this.GetFlattenedInfo().Keys);

			foreach (object scope in scopes)
			{
				List<FieldItem> siblings = this.GetSiblings(scope);

				// the most recently positioned items first, then by position
				siblings.Sort(delegate(FieldItem x, FieldItem y)
				{
					int r = this._items[y].ExplicitSetPositionTimeStamp.CompareTo(this._items[x].ExplicitSetPositionTimeStamp);
					return r != 0 ? r : this.ComparePositions(x, y);
				});

				changed |= this.ResolveOverlaps(siblings);
			}

			return changed;
		}

		#endregion //EnsureItemsDontOverlap

		#region FinalizeArrangement

		/// <summary>
		/// Drops the entries of field items that no longer belong to the field layout and, when the layout has field
		/// groups, makes each group's span cover the positions of its children.
		/// </summary>
		/// <param name="hasFieldGroups">True if the field layout has field groups.</param>
		internal void FinalizeArrangement(bool hasFieldGroups)
		{
			List<FieldItem> stale = new List<FieldItem>();

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in this._items)
			{
				if (pair.Key.Owner != this._fieldLayout)
					stale.Add(pair.Key);
			}

			foreach (FieldItem fi in stale)
				this._items.Remove(fi);

			if (hasFieldGroups)
			{
				foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in this._items)
				{
					FieldGroup group = pair.Key as FieldGroup;

					if (null != group)
						this.FitGroupToChildren(group);
				}
			}

			this.DirtyFlattenedInfo();
		}

		// enlarges the group's spans to hold its (visible) children, whose positions are relative to the group
		private void FitGroupToChildren(FieldGroup group)
		{
			ItemLayoutInfo groupInfo = this[group];
			int columns = groupInfo.ColumnSpan, rows = groupInfo.RowSpan;

			foreach (FieldItem child in group.Children)
			{
				ItemLayoutInfo childInfo = this[child];

				if (null == childInfo || IsWithoutSpace(child, childInfo))
					continue;

				FieldGroup childGroup = child as FieldGroup;

				if (null != childGroup)
					this.FitGroupToChildren(childGroup);

				columns = System.Math.Max(columns, childInfo.Column + childInfo.ColumnSpan);
				rows = System.Math.Max(rows, childInfo.Row + childInfo.RowSpan);
			}

			groupInfo.SetPosition(groupInfo.Column, groupInfo.Row, columns, rows);
		}

		#endregion //FinalizeArrangement

		#region FlipFieldPositions

		/// <summary>
		/// Swaps the rows and columns of all the items (when the layout's orientation changes).
		/// </summary>
		internal void FlipFieldPositions()
		{
			foreach (ItemLayoutInfo info in this._items.Values)
				info.SetPosition(info.Row, info.Column, info.RowSpan, info.ColumnSpan);

			this.DirtyFlattenedInfo();
		}

		#endregion //FlipFieldPositions

		#region GetHiddenVisibility

		/// <summary>
		/// Returns the visibility of a field item the user hides: Hidden, keeping its space, where its AllowHiding is Hide,
		/// else Collapsed.
		/// </summary>
		internal static Visibility GetHiddenVisibility(FieldItem fieldItem)
		{
			return AllowFieldHiding.Hide == fieldItem.AllowHidingResolved ? Visibility.Hidden : Visibility.Collapsed;
		}

		#endregion //GetHiddenVisibility

		#region IsWithoutSpace

		// a hidden item gives up its space where it is (or becomes) Collapsed; a Hidden one keeps it
		private static bool IsWithoutSpace(FieldItem fieldItem, ItemLayoutInfo info)
		{
			return info.IsCollapsed && Visibility.Collapsed == (Visibility.Visible == fieldItem.Visibility ? GetHiddenVisibility(fieldItem) : fieldItem.Visibility);
		}

		#endregion //IsWithoutSpace

		#region Merge

		/// <summary>
		/// Takes the item layout infos of the other layout info: all of them if overwrite is true, else only those of
		/// field items this one doesn't have.
		/// </summary>
		internal void Merge(LayoutInfo other, bool overwrite)
		{
			if (null == other || other == this)
				return;

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in other._items)
			{
				if (overwrite || !this._items.ContainsKey(pair.Key))
					this._items[pair.Key] = pair.Value;
			}

			this.DirtyFlattenedInfo();
		}

		#endregion //Merge

		#region SynchronizeFieldVisibility

		/// <summary>
		/// Shows or hides the field items as their item layout infos say (a hidden item keeps its Hidden or Collapsed).
		/// </summary>
		internal void SynchronizeFieldVisibility()
		{
			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in this._items)
			{
				FieldItem fi = pair.Key;
				bool isCollapsed = fi.Visibility != Visibility.Visible;

				if (isCollapsed != pair.Value.IsCollapsed)
					fi.SetCurrentValue(FieldItem.VisibilityProperty, pair.Value.IsCollapsed ? GetHiddenVisibility(fi) : Visibility.Visible);
			}
		}

		#endregion //SynchronizeFieldVisibility

		#region TryGetValue

		internal bool TryGetValue(FieldItem fieldItem, out ItemLayoutInfo info)
		{
			info = null;
			return null != fieldItem && this._items.TryGetValue(fieldItem, out info);
		}

		#endregion //TryGetValue

		#region Private Methods

		private int ComparePositions(FieldItem x, FieldItem y)
		{
			ItemLayoutInfo ix = this._items[x], iy = this._items[y];
			bool horizontal = null != this._fieldLayout && this._fieldLayout.IsHorizontal;
			int r = horizontal ? ix.Column.CompareTo(iy.Column) : ix.Row.CompareTo(iy.Row);

			if (r == 0)
				r = horizontal ? ix.Row.CompareTo(iy.Row) : ix.Column.CompareTo(iy.Column);

			return r;
		}

		private Dictionary<object, List<FieldItem>> GetFlattenedInfo()
		{
			if (null == this._flattenedInfo)
			{
				Dictionary<object, List<FieldItem>> map = new Dictionary<object, List<FieldItem>>();
				List<FieldItem> rootItems = new List<FieldItem>();

				foreach (FieldItem fi in this._items.Keys)
				{
					object parent = (object)fi.ParentFieldGroup ?? RootScope;
					List<FieldItem> list;

					if (parent == RootScope)
						list = rootItems;
					else if (!map.TryGetValue(parent, out list))
						map[parent] = list = new List<FieldItem>();

					list.Add(fi);
				}

				// the items without a parent group are kept under a marker key
				map[RootScope] = rootItems;

				foreach (List<FieldItem> list in map.Values)
					list.Sort(this.ComparePositions);

				this._flattenedInfo = map;
			}

			return this._flattenedInfo;
		}

		private List<FieldItem> GetSiblings(object parent)
		{
			List<FieldItem> list;

			if (!this.GetFlattenedInfo().TryGetValue(parent ?? RootScope, out list))
				return new List<FieldItem>();

			return new List<FieldItem>(list);
		}

		private static readonly object RootScope = new object();

		// places the items in order: each item keeps its position unless it overlaps an item placed before it, in
		// which case it is moved along the layout's primary axis until it doesn't
		private bool ResolveOverlaps(List<FieldItem> items)
		{
			bool changed = false;
			bool horizontal = null != this._fieldLayout && this._fieldLayout.IsHorizontal;
			List<ItemLayoutInfo> placed = new List<ItemLayoutInfo>();

			foreach (FieldItem fi in items)
			{
				ItemLayoutInfo info = this._items[fi];

				if (IsWithoutSpace(fi, info))
					continue;

				bool moved = false;

				while (placed.Exists(delegate(ItemLayoutInfo p) { return p.Overlaps(info); }))
				{
					if (horizontal)
						info.SetPosition(info.Column, info.Row + 1, info.ColumnSpan, info.RowSpan);
					else
						info.SetPosition(info.Column + 1, info.Row, info.ColumnSpan, info.RowSpan);

					moved = true;
				}

				changed |= moved;
				placed.Add(info);
			}

			if (changed)
				this.DirtyFlattenedInfo();

			return changed;
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
