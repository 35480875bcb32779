using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	public partial class FieldLayout
	{
		#region Internal Properties

		#region FieldsNotInLayout

		/// <summary>
		/// Returns the fields of the <see cref="Fields"/> collection that are not part of the layout of the field items,
		/// e.g. the fields the layout was extended with to hold heterogeneous data.
		/// </summary>
		internal IEnumerable<Field> FieldsNotInLayout
		{
			get
			{
				List<Field> list = new List<Field>();

				foreach (Field field in this.Fields)
				{
					if (null != field && !field.IsInLayout)
						list.Add(field);
				}

				return list;
			}
		}

		#endregion //FieldsNotInLayout

		#region GroupByFields

		/// <summary>
		/// Returns the fields that the records of this layout are grouped by, outermost first.
		/// </summary>
		internal IList<Field> GroupByFields
		{
			get { return new List<Field>(this.Fields.GetGroupByFields(true, GroupBySortOrder.Ascending)); }
		}

		#endregion //GroupByFields

		#region IncludeFieldsNotInLayoutAndIsTreeView

		/// <summary>
		/// Returns true when the layout is displayed in a tree view, where the fields that are not in the layout are
		/// mapped onto the alignment layout and are therefore enumerated with the field items.
		/// </summary>
		internal bool IncludeFieldsNotInLayoutAndIsTreeView
		{
			get { return this.IsTreeView; }
		}

		#endregion //IncludeFieldsNotInLayoutAndIsTreeView

		#region IncludeFieldsNotInLayoutNonTreeView

		/// <summary>
		/// Returns true when the layout is not displayed in a tree view and every field, including the hidden ones,
		/// is enumerated in field order: while the data presenter exports its data, the exporter decides
		/// itself which of the fields to write.
		/// </summary>
		internal bool IncludeFieldsNotInLayoutNonTreeView
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;

				return !this.IsTreeView && null != dp && dp._isExporting;
			}
		}

		#endregion //IncludeFieldsNotInLayoutNonTreeView

		#region IsGroupByResolved

		/// <summary>
		/// Returns true when the records of this layout are grouped: the layout has group by fields and the current
		/// view supports grouping.
		/// </summary>
		internal bool IsGroupByResolved
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;
				ViewBase view = null != dp ? dp.CurrentViewInternal : null;

				if (null != view && !view.IsGroupBySupported)
					return false;

				return this.HasGroupBySortFields;
			}
		}

		#endregion //IsGroupByResolved

		#endregion //Internal Properties

		#region Internal Methods

		#region IsHidden

		/// <summary>
		/// Returns true when the field item, or a field group that contains it, is collapsed.
		/// </summary>
		internal static bool IsHidden(FieldItem item)
		{
			return null == item || item.VisibilityResolved == Visibility.Collapsed;
		}

		#endregion //IsHidden

		#endregion //Internal Methods

		#region Interface implementations

		#region IWeakEventListener

		// Property changes of the alignment field layout may also reach the layout through the
		// PropertyChangedEventManager: they are handled like the directly hooked ones.
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(PropertyChangedEventManager))
			{
				PropertyChangedEventArgs args = e as PropertyChangedEventArgs;

				if (null != args && null != sender && sender == this._alignmentFieldLayout)
				{
					this.OnAlignmentFieldLayoutPropertyChanged(sender, args);
					return true;
				}
			}

			return false;
		}

		#endregion //IWeakEventListener

		#region ITypedList

		// The properties of the data items of this layout: those of its data source's property descriptor
		// provider; with list accessors, those of the items of the list the last accessor returns.
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			if (null != listAccessors && listAccessors.Length > 0)
			{
				Type itemType = GetListItemType(listAccessors[listAccessors.Length - 1].PropertyType);

				if (null == itemType)
					return new PropertyDescriptorCollection(null);

				return TypeDescriptor.GetProperties(itemType);
			}

			if (null != this._propertyDescriptorProviders)
			{
				for (int i = 0, count = this._propertyDescriptorProviders.Count; i < count; i++)
				{
					LayoutPropertyDescriptorProvider provider = Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(this._propertyDescriptorProviders[i]) as LayoutPropertyDescriptorProvider;

					if (null != provider && null != provider.Provider)
						return provider.Provider.GetProperties();
				}
			}

			return new PropertyDescriptorCollection(null);
		}

		// The name of the list: the description of the layout, or the name of the last list accessor.
		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			if (null != listAccessors && listAccessors.Length > 0)
				return listAccessors[listAccessors.Length - 1].Name;

			return this.Description ?? string.Empty;
		}

		private static Type GetListItemType(Type listType)
		{
			if (null == listType)
				return null;

			if (listType.IsArray)
				return listType.GetElementType();

			foreach (Type interfaceType in listType.GetInterfaces())
			{
				if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
					return interfaceType.GetGenericArguments()[0];
			}

			if (listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
				return listType.GetGenericArguments()[0];

			return null;
		}

		#endregion //ITypedList

		#region IDisposable

		// Lets go of the alignment field layout (unhooking from it and clearing the tree mappings of the fields)
		// and of the property descriptor providers.
		void IDisposable.Dispose()
		{
			if (null != this._alignmentFieldLayout)
				this.AlignmentFieldLayout = null;

			if (null != this._propertyDescriptorProviders)
				this._propertyDescriptorProviders.Clear();
		}

		#endregion //IDisposable

		#endregion //Interface implementations
	}
}
