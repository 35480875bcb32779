using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The field layouts of a <see cref="DataPresenterBase"/>: the ones defined by the application and the ones the
	/// data presenter creates for data items that none of them matches.
	/// </summary>
	/// <remarks>
	/// <para class="body">Adding a <see cref="FieldLayout"/> makes the data presenter its owner. The collection also
	/// finds the field layout for a data item (<see cref="GetDefaultLayoutForItem(object, IEnumerable, RecordCollectionBase, PropertyDescriptorProvider)"/>),
	/// shares the property descriptor providers among the field layouts and forwards data source and metadata changes
	/// to them.</para>
	/// </remarks>
	/// <seealso cref="DataPresenterBase.FieldLayouts"/>
	public class FieldLayoutCollection : ObservableCollection<FieldLayout>
	{
		#region Private Members

		private DataPresenterBase _presenter;
		private List<PropertyDescriptorProvider> _providers = new List<PropertyDescriptorProvider>();
		private RecordCollectionBase _templateDataRecords;
		private RecordCollectionBase _templateGroupByRecords;

		#endregion //Private Members

		#region Constructor

		internal FieldLayoutCollection(DataPresenterBase presenter)
		{
			this._presenter = presenter;
		}

		#endregion //Constructor

		#region Properties

		#region TemplateDataRecords

		// Holds the template data records of the field layouts (records used to generate and measure templates).
		internal RecordCollectionBase TemplateDataRecords
		{
			get
			{
				if (null == this._templateDataRecords)
					this._templateDataRecords = new DataRecordCollection(null, this._presenter.RecordManager, null, false);

				return this._templateDataRecords;
			}
		}

		#endregion //TemplateDataRecords

		#region TemplateGroupByRecords

		// Holds the template group by records of the field layouts.
		internal RecordCollectionBase TemplateGroupByRecords
		{
			get
			{
				if (null == this._templateGroupByRecords)
					this._templateGroupByRecords = new GroupByRecordCollection(null, this._presenter.RecordManager, null);

				return this._templateGroupByRecords;
			}
		}

		#endregion //TemplateGroupByRecords

		#endregion //Properties

		#region Methods

		#region BumpLayoutVersions

		// Invalidates the layout items of every field layout (e.g. after the theme changed).
		internal void BumpLayoutVersions()
		{
			foreach (FieldLayout fl in this)
				fl.BumpLayoutItemVersion(true);
		}

		#endregion //BumpLayoutVersions

		#region BumpSortVersions

		// Makes every field layout sort its records again.
		internal void BumpSortVersions()
		{
			foreach (FieldLayout fl in this)
				fl.BumpSortVersion();
		}

		#endregion //BumpSortVersions

		#region GetDefaultLayoutForItem

		// Returns the field layout to use for a data item (or, when the item is null, for the items of the list):
		// a layout whose key is the item's source, else one whose key is the name of the list, else one whose
		// fields fit the item; the layout must belong to the level of the parent collection. When none fits a new
		// layout is created and added. Returns null when the item and the list give no properties.
		internal FieldLayout GetDefaultLayoutForItem(object item, IEnumerable containingList, RecordCollectionBase parentCollection)
		{
			return this.GetDefaultLayoutForItem(item, containingList, parentCollection, null);
		}

		internal FieldLayout GetDefaultLayoutForItem(object item, IEnumerable containingList, RecordCollectionBase parentCollection,
			PropertyDescriptorProvider provider)
		{
			if (null == provider)
				provider = this.GetPropertyDescriptorProvider(item, containingList);

			if (null == provider)
				return null;

			ExpandableFieldRecord parentRecord = null != parentCollection ? parentCollection.ParentRecord as ExpandableFieldRecord : null;
			Field parentField = null != parentRecord ? parentRecord.Field : null;
			FieldLayout parentFieldLayout = null != parentField ? parentField.Owner : null;

			FieldLayout matchByName = null;
			FieldLayout compatible = null;

			foreach (FieldLayout fl in this)
			{
				if (!IsLayoutForLevel(fl, parentFieldLayout, parentField))
					continue;

				if (fl.DoesProviderMatchKeyExactly(provider))
					return fl;

				if (null == matchByName && fl.DoesProviderMatchKeyByName(provider))
				{
					matchByName = fl;
					continue;
				}

				// a layout whose key must match is only used for the items its key names
				if (null != fl.Key && fl.KeyMatchingEnforced)
					continue;

				if ((null == compatible || (fl.IsDefault && !compatible.IsDefault)) &&
					fl.IsListObjectCompatible(item, containingList, false, provider))
					compatible = fl;
			}

			if (null != matchByName)
				return matchByName;

			if (null != compatible)
				return compatible;

			FieldLayout newLayout = new FieldLayout(true);
			this.Add(newLayout);

			return newLayout;
		}

		#endregion //GetDefaultLayoutForItem

		#region GetDefaultFieldLayout

		/// <summary>
		/// Returns the field layout used for the root data items when none was assigned: the one marked as
		/// <see cref="FieldLayout.IsDefault"/>, else the first one that has no parent layout, else the first one.
		/// </summary>
		/// <returns>The default field layout, or null if the collection is empty.</returns>
		public FieldLayout GetDefaultFieldLayout()
		{
			FieldLayout firstRoot = null;

			foreach (FieldLayout fl in this)
			{
				if (fl.IsDefault)
					return fl;

				if (null == firstRoot && fl.DoesParentFieldLayoutMatch(null))
					firstRoot = fl;
			}

			if (null != firstRoot)
				return firstRoot;

			return this.Count > 0 ? this[0] : null;
		}

		#endregion //GetDefaultFieldLayout

		#region GetPropertyDescriptorProvider

		// Returns the provider of the properties of the item (or of the items of the list when the item is null).
		// Equivalent providers are shared so that the field layouts can recognize the providers they cached.
		internal PropertyDescriptorProvider GetPropertyDescriptorProvider(object listObject, IEnumerable containingCollection)
		{
			if (null == listObject && null == containingCollection)
				return null;

			PropertyDescriptorProvider provider = PropertyDescriptorProvider.CreateProvider(listObject, containingCollection);

			if (null == provider)
				return null;

			foreach (PropertyDescriptorProvider existing in this._providers)
			{
				if (existing.IsCompatibleProvider(provider))
					return existing;
			}

			this._providers.Add(provider);

			return provider;
		}

		#endregion //GetPropertyDescriptorProvider

		#region IndexOfKey

		// Returns the index of the first field layout whose Key equals the specified key, or -1.
		internal int IndexOfKey(object key)
		{
			if (null == key)
				return -1;

			for (int i = 0, count = this.Count; i < count; i++)
			{
				if (object.Equals(this[i].Key, key))
					return i;
			}

			return -1;
		}

		#endregion //IndexOfKey

		#region InitializeFieldLayoutStructureFromTypedList

		// Creates (or finds) the field layout of a typed list's items and its fields before any item exists, so that
		// an empty list shows its fields. Returns the layout's provider for the list, or null.
		internal FieldLayout.LayoutPropertyDescriptorProvider InitializeFieldLayoutStructureFromTypedList(ITypedList typedList)
		{
			IEnumerable list = typedList as IEnumerable;

			if (null == list)
				return null;

			PropertyDescriptorProvider provider = this.GetPropertyDescriptorProvider(null, list);

			if (null == provider)
				return null;

			FieldLayout fl = this.GetDefaultLayoutForItem(null, list, null, provider);

			if (null == fl)
				return null;

			if (!fl.AreFieldsInitialized)
				fl.InitializeFields(null, list, null, provider);

			return fl.GetProvider(provider);
		}

		#endregion //InitializeFieldLayoutStructureFromTypedList

		#region InvalidateGeneratedStyles

		// Regenerates the styles (and, if asked, the templates) of every field layout when invalidateFieldLayouts is true.
		internal void InvalidateGeneratedStyles(bool bumpVersion, bool regenerateTemplates, bool bumpSpecialRecords, bool invalidateFieldLayouts)
		{
			if (!invalidateFieldLayouts)
				return;

			foreach (FieldLayout fl in this)
				fl.InvalidateGeneratedStyles(bumpVersion, regenerateTemplates, bumpSpecialRecords);
		}

		#endregion //InvalidateGeneratedStyles

		#region OnDataSourceChanged

		// The data source changed: the providers of the old data are dropped and every field layout is told.
		internal void OnDataSourceChanged()
		{
			this._providers.Clear();

			foreach (FieldLayout fl in this)
				fl.OnDataSourceChanged();
		}

		#endregion //OnDataSourceChanged

		#region OnListMetaDataChanged

		// A list raised a property descriptor change: the field layouts that use the provider add, remove or update
		// the matching field.
		internal void OnListMetaDataChanged(ListChangedEventArgs e, PropertyDescriptorProvider provider)
		{
			if (null == e || null == provider)
				return;

			FieldLayout[] layouts = new FieldLayout[this.Count];
			this.CopyTo(layouts, 0);

			foreach (FieldLayout fl in layouts)
			{
				if (!fl.IsProviderCached(provider))
					continue;

				switch (e.ListChangedType)
				{
					case ListChangedType.PropertyDescriptorAdded:
						fl.OnPropertyDescriptorAdded(e.PropertyDescriptor, provider);
						break;

					case ListChangedType.PropertyDescriptorDeleted:
						fl.OnPropertyDescriptorDeleted(e.PropertyDescriptor, provider);
						break;

					case ListChangedType.PropertyDescriptorChanged:
						fl.OnPropertyDescriptorChanged(e.PropertyDescriptor, provider);
						break;
				}
			}
		}

		#endregion //OnListMetaDataChanged

		#region ShouldSerialize

		/// <summary>
		/// Returns true if a field layout of the collection has something to serialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			foreach (FieldLayout fl in this)
			{
				if (fl.ShouldSerialize())
					return true;
			}

			return false;
		}

		#endregion //ShouldSerialize

		#endregion //Methods

		#region Base Class Overrides

		#region ClearItems

		/// <summary>
		/// Removes every field layout.
		/// </summary>
		protected override void ClearItems()
		{
			FieldLayout[] layouts = new FieldLayout[this.Count];
			this.CopyTo(layouts, 0);

			base.ClearItems();

			foreach (FieldLayout fl in layouts)
				fl.OnRemovedFromCollection();
		}

		#endregion //ClearItems

		#region InsertItem

		/// <summary>
		/// Inserts a field layout and makes the data presenter its owner.
		/// </summary>
		protected override void InsertItem(int index, FieldLayout item)
		{
			this.VerifyNewItem(item, -1);

			item.InitializeOwner(this._presenter);

			base.InsertItem(index, item);

			item.OnAddedToCollection();
		}

		#endregion //InsertItem

		#region RemoveItem

		/// <summary>
		/// Removes the field layout at the specified index.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			FieldLayout fl = this[index];

			base.RemoveItem(index);

			fl.OnRemovedFromCollection();
		}

		#endregion //RemoveItem

		#region SetItem

		/// <summary>
		/// Replaces the field layout at the specified index.
		/// </summary>
		protected override void SetItem(int index, FieldLayout item)
		{
			this.VerifyNewItem(item, index);

			FieldLayout old = this[index];

			item.InitializeOwner(this._presenter);

			base.SetItem(index, item);

			if (old != item)
			{
				old.OnRemovedFromCollection();
				item.OnAddedToCollection();
			}
		}

		#endregion //SetItem

		#endregion //Base Class Overrides

		#region Private Methods

		#region IsLayoutForLevel

		// Whether the field layout can hold the records of the level below the parent field (the root level when null).
		private static bool IsLayoutForLevel(FieldLayout fl, FieldLayout parentFieldLayout, Field parentField)
		{
			if (fl.DoesKeyMatchExplicitParentKey(parentFieldLayout))
				return true;

			// a layout that has no parent yet and was never used can serve any level
			if (!fl.AreFieldsInitialized && null == fl.ParentFieldLayoutKey && null == fl.ParentField)
				return true;

			if (!fl.DoesParentFieldLayoutMatch(parentFieldLayout))
				return false;

			return null == parentField || null == fl.ParentField || fl.DoesParentFieldMatch(parentField);
		}

		#endregion //IsLayoutForLevel

		#region VerifyNewItem

		private void VerifyNewItem(FieldLayout item, int replacedIndex)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			int index = this.IndexOf(item);

			if (index >= 0 && index != replacedIndex)
				throw new InvalidOperationException("The field layout is already in the collection.");
		}

		#endregion //VerifyNewItem

		#endregion //Private Methods
	}
}
