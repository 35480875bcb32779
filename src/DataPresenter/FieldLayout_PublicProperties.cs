using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;



using Infragistics.Collections;
using Infragistics.Controls;
using Infragistics.Windows.DataPresenter.Internal;
using System.Data;
using System.Xml;
using Infragistics.Windows.Licensing;
using Infragistics.Windows.Helpers;
using System.Windows.Threading;
using System.Windows.Input;
using System.Collections;
using Infragistics.Windows.Editors;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Represents a set of <see cref="Field"/> instances that are to be bound to the properties of a particular type of data item.
	/// </summary>
	/// <remarks>
	/// <para class="body"><see cref="DataPresenterBase"/> objects are bound to a particular data source and 
	/// could include records from more than one type of <see cref="Record"/> object. In other words, the records in a 
	/// <see cref="Record"/> object do not all have the same set of properties that are being displayed. 
	/// <b>FieldLayout</b> objects allow users to specify multiple <see cref="Field"/> objects, each corresponding to 
	/// one of the properties of a particular data type.</para>
	/// <para class="body">When data is bound to a <see cref="DataPresenterBase"/> that has multiple <b>FieldLayout</b> objects defined for it, 
	/// the properties of each item are compared to these <see cref="Field"/> objects, and records are generated in a 
	/// heterogeneous manner. The <see cref="DataPresenterBase.FieldLayouts"/> property allows users to specify the 
	/// <b>FieldLayout</b> objects.</para>
	/// </remarks>
	/// <seealso cref="Field"/>
	/// <seealso cref="DataPresenterBase.FieldLayouts"/>
	public partial class FieldLayout : DependencyObjectNotifier
	{
		#region Properties

		#region Public Properties

		#endregion // Public Properties	

		#endregion //Properties	
 
		#region Methods

		#region Methods - (Public)

		#region DataRecordSizingModeResolved

		/// <summary>
		/// Gets the resolved sizing mode of the data records (Read-Only)
		/// </summary>
		/// <value>Default Value<para>SizedToContentAndFixed</para></value>
		/// <value>Property path<para>FieldLayoutSettings.DataRecordSizingMode</para></value>
		/// <seealso cref="FieldLayoutSettings.DataRecordSizingMode"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public DataRecordSizingMode DataRecordSizingModeResolved
		{
			get
			{
				DataRecordSizingMode retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.DataRecordSizingMode;

					if ( retVal != DataRecordSizingMode.Default )
						return retVal;
				}

				if ( null != this._presenter )
				{
					if ( this._presenter.HasFieldLayoutSettings )
					{
						retVal = this._presenter.FieldLayoutSettings.DataRecordSizingMode;

						if ( retVal != DataRecordSizingMode.Default )
							return retVal;
					}

					// The view's default settings come after the settings on the DataPresenter.
					// 
					ViewBase viewBase = this._presenter.CurrentViewInternal;
					if ( null != viewBase )
					{
						retVal = viewBase.DefaultDataRecordSizingMode;

						if ( retVal != DataRecordSizingMode.Default )
							return retVal;
					}
				}

				return DataRecordSizingMode.SizedToContentAndFixed;
			}
		}

		#endregion //DataRecordSizingModeResolved

		#region CoerceDescription [static]

		private static object CoerceDescription(DependencyObject target, object value)
		{
			FieldLayout fieldLayout = target as FieldLayout;

			if (!string.IsNullOrEmpty((string)value))
				return value;

			// When no description was set return the computed description.
			//
			if (fieldLayout != null)
				return fieldLayout.Description;

			return value;
		}

		#endregion //CoerceDescription [static]

		#region Description

		/// <summary>
		/// Gets or sets a text description of this <see cref="FieldLayout"/> as a string.
		/// </summary>
		[Bindable(true)]
		public string Description
		{ 
			get 
			{
				if (null != this._cachedDescription && this._cachedDescription.Length > 0)
					return this._cachedDescription;

				// Get the name of the parent field, the data source or
				// the field layout key.
				// 
				Field f = this.ParentField;

				if (f != null)
				{
					// if the ParentField has a label use that
					//
					string label = f.Label as string;

					if (label != null && label.Length > 0)
						return label;

					// otherwise use it's field name
					//
					label = f.Name;

					if (label != null && label.Length > 0)
						return label;
				}

				if (this._cachedKey != null)
				{
					// PropertyDescriptorProviders are used when binding to IList by a type.
					// If our provider is the source of the key use it for the description.
					//
					if (this._propertyDescriptorProviders != null && this._propertyDescriptorProviders.Count > 0)
					{
						LayoutPropertyDescriptorProvider desciptorProvider = Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(this._propertyDescriptorProviders[0]) as LayoutPropertyDescriptorProvider;

						if (desciptorProvider != null && desciptorProvider.Provider != null &&
							desciptorProvider.Provider == this._cachedKey)
						{
							return desciptorProvider.Provider.ToString();
						}
					}

					// for type cast to a type and we used the Name property to get
					// the type name.
					//
					Type targetType = this._cachedKey as Type;

					if (targetType != null)
						return targetType.Name;

					// Use the LocalName for xml data
					//
					string name = null;
					XmlElement xmlElement = this._cachedKey as XmlElement;

					if (xmlElement != null)
					{
						name = xmlElement.LocalName;
					}
					else
					{
						// Use the table name for datatable and dataview
						//
						DataTable t = this._cachedKey as DataTable;

						if (t == null)
						{
							DataView v = this._cachedKey as DataView;

							if (v != null)
								t = v.Table;
						}

						if (t != null)
							name = t.TableName;
					}

					if (name != null && name.Length > 0)
						return name;

					// use the the key its self as a string
					//
					return this._cachedKey.ToString();
				}

				return string.Empty;
			}
			set
			{
				this._cachedDescription = value;

				this.SetValue(FieldLayout.DescriptionProperty, value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDescription()
		{
			return null != _cachedDescription && _cachedDescription.Length > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDescription()
		{
			this.ClearValue(DescriptionProperty);
		}

		#endregion //Description

		#region FieldMovingMaxColumnsResolved

		/// <summary>
		/// Returns the maximum number of columns available for field moving (Read-Only)
		/// </summary>
		/// <remarks>
		/// <para class="body">This property returns the maximum number of columns that can be used for field moving.  This comes from the FieldLayoutSettings on this instance or accessible from the <see cref="DataPresenterBase"/>..</para>
		/// </remarks>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int FieldMovingMaxColumnsResolved
		{
			get
			{
				int? retVal = null;

				if ( null != this._settings )
					retVal = this._settings.FieldMovingMaxColumns;

				if ( !retVal.HasValue )
				{
					// Without a presenter there are no DataPresenter level settings to look at.
					FieldLayoutSettings settings = this._presenter == null ? null : this._presenter.FieldLayoutSettingsIfAllocated;

					if ( settings != null )
						retVal = settings.FieldMovingMaxColumns;

					if ( !retVal.HasValue )
						retVal = 0;
				}

				return retVal.Value;
			}
		}

		#endregion //FieldMovingMaxColumnsResolved

		#region FieldMovingMaxRowsResolved

		/// <summary>
		/// Returns the maximum number of rows available for field moving (Read-Only)
		/// </summary>
		/// <remarks>
		/// <para class="body">This property returns the maximum number of rows that can be used for field moving..  This comes from the FieldLayoutSettings on this instance or accessible from the <see cref="DataPresenterBase"/>.</para>
		/// </remarks>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int FieldMovingMaxRowsResolved
		{
			get
			{
				int? retVal = null;

				if ( null != this._settings )
					retVal = this._settings.FieldMovingMaxRows;

				if ( !retVal.HasValue )
				{
					// Without a presenter there are no DataPresenter level settings to look at.
					FieldLayoutSettings settings = this._presenter == null ? null : this._presenter.FieldLayoutSettingsIfAllocated;

					if ( settings != null )
						retVal = settings.FieldMovingMaxRows;

					if ( !retVal.HasValue )
						retVal = 0;
				}

				return retVal.Value;
			}
		}

		#endregion //FieldMovingMaxRowsResolved

		#region FieldItems
	
		/// <summary>
		/// Returns the collection of <see cref="Field"/> and <see cref="ExtendedField"/> objects (Read-Only)
		/// </summary>
		/// <seealso cref="Field"/>
		/// <seealso cref="ExtendedField"/>
		/// <seealso cref="FieldCollection"/>
		/// <seealso cref="FieldLayout.Fields"/>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public FieldItemCollection FieldItems
		{
			get { return this._fieldItems; }
		}
		#endregion //FieldItems

		#region Fields
	
		/// <summary>
		/// Returns the collection of <see cref="Field"/> objects (Read-Only)
		/// </summary>
		/// <seealso cref="Field"/>
		/// <seealso cref="FieldCollection"/>
		/// <seealso cref="FieldLayout.FieldItems"/>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public FieldCollection Fields
		{
			get { return this._fields; }
		}

		internal FieldCollection FieldsIfAllocated
		{
			get { return this._fields; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFields()
		{
			return null != this._fields && this._fields.ShouldSerialize();
		}
		#endregion //Fields

		#region FieldSettings

		private void OnFieldSettingsPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if (null != this._fields)
			{
				foreach (FieldItem item in this.FieldItems.GetFieldItems(true, true, true))
					Field.ProcessFieldSettingsPropertyChanged(e, this.FieldSettings, this, false, false, item, this, this.DataPresenter);
			}

			Field.ProcessFieldSettingsPropertyChanged(e, this.FieldSettings, this, null != this._presenter, true, null, this, this._presenter);
		}

		/// <summary>
		/// Container for settings shared by <see cref="Field"/> instances
		/// </summary>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		public FieldSettings FieldSettings
		{
			get
			{
				if ( null == this._cachedFieldSettings )
				{
					// Don't allocate the default settings object while the
					// DataPresenter is in design mode.
					// 
					if ( null == this._presenter || !DesignerProperties.GetIsInDesignMode( this._presenter ) )
					{
						this._cachedFieldSettings = new FieldSettings();
						
						OnNewFieldSettings();
					}
				}

				return this._cachedFieldSettings;
			}
			set
			{
				this.SetValue(FieldLayout.FieldSettingsProperty, value);
			}
		}


		internal FieldSettings FieldSettingsIfAllocated
		{
			get
			{
				return this._cachedFieldSettings;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFieldSettings()
		{
			return null != this._cachedFieldSettings && this._cachedFieldSettings.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFieldSettings()
		{
			this.ClearValue(FieldSettingsProperty);
		}
		#endregion //FieldSettings

		#region FilterActionResolved

		/// <summary>
		/// Determines whether the <see cref="Record"/> will be hidden or disabled when it does not meet the current filter criteria. (Read only)
		/// </summary>
		/// <value>Default Value<para>Hide</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FilterAction</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Hide</b>. The <b>FilterAction</b> property is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FilterAction -> FieldLayoutSettings.FilterAction
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FilterAction"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public RecordFilterAction FilterActionResolved
		{
			get
			{
				if (this._cachedRecordFilterActionResolved == RecordFilterAction.Default)
					this._cachedRecordFilterActionResolved = this.InternalFilterActionResolved;

				return this._cachedRecordFilterActionResolved;
			}
		}

		RecordFilterAction InternalFilterActionResolved
		{
			get
			{
				RecordFilterAction retVal;

				if (null != this._settings)
				{
					retVal = this._settings.FilterAction;

					if (retVal != RecordFilterAction.Default)
						return retVal;
				}

				FieldLayoutSettings settings = this._presenter != null ? this._presenter.FieldLayoutSettingsIfAllocated : null;

				if (null != settings)
				{
					retVal = settings.FilterAction;

					if (retVal != RecordFilterAction.Default)
						return retVal;
				}

				return RecordFilterAction.Hide;
			}
		}

		#endregion //FilterActionResolved

		#region FilterClearButtonLocationResolved

		/// <summary>
		/// Gets a value that indicates where the Filter Clear Button is displayed in the <see cref="FilterUIType"/> = FilterRecord UI.
		/// </summary>
		/// <value>Default Value<para>RecordSelectorAndFilterCell</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FilterClearButtonLocation</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>RecordSelectorAndFilterCell</b>. The <b>FilterClearButtonLocation</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FilterClearButtonLocation -> FieldLayoutSettings.FilterClearButtonLocation
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FilterClearButtonLocation"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FilterUIType"/>
		/// <seealso cref="FilterRecordLocation"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FilterClearButtonLocation FilterClearButtonLocationResolved
		{
			get
			{
				FilterClearButtonLocation retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.FilterClearButtonLocation;

					if ( retVal != FilterClearButtonLocation.Default )
						return retVal;
				}

				// Without a presenter there are no DataPresenter level settings to look at.
				FieldLayoutSettings settings = this._presenter != null ? this._presenter.FieldLayoutSettingsIfAllocated : null;

				if ( null != settings )
				{
					retVal = settings.FilterClearButtonLocation;

					if ( retVal != FilterClearButtonLocation.Default )
						return retVal;
				}

				return FilterClearButtonLocation.RecordSelectorAndFilterCell;
			}
		}

		#endregion //FilterClearButtonLocationResolved

		#region FilterRecordLocationResolved

		/// <summary>
		/// Gets a value that indicates where the filter record is displayed when using the FilterRecord UI
		/// </summary>
		/// <value>Default Value<para>OnTopFixed</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FilterRecordLocation</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>OnTopFixed</b>. The <b>FilterRecordLocation</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FilterRecordLocation -> FieldLayoutSettings.FilterRecordLocation
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FilterRecordLocation"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FilterUIType"/>
		/// <seealso cref="FilterClearButtonLocation"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FilterRecordLocation FilterRecordLocationResolved
		{
			get
			{
				FilterRecordLocation retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.FilterRecordLocation;

					if ( retVal != FilterRecordLocation.Default )
						return retVal;
				}

				// Without a presenter there are no DataPresenter level settings to look at.
				FieldLayoutSettings settings = this._presenter != null ? this._presenter.FieldLayoutSettingsIfAllocated : null;

				if ( null != settings )
				{
					retVal = settings.FilterRecordLocation;

					if ( retVal != FilterRecordLocation.Default )
						return retVal;
				}

				return FilterRecordLocation.OnTopFixed;
			}
		}

		#endregion //FilterRecordLocationResolved

		#region FilterUITypeResolved

		/// <summary>
		/// Determines the type of filtering UI being displayed. (Read only)
		/// </summary>
		/// <value>Default Value<para>FilterRecord</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FilterUIType</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>FilterRecord</b>. The <b>FilterUIType</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FilterUIType -> FieldLayoutSettings.FilterUIType
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FilterUIType"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FilterUIType FilterUITypeResolved
		{
			get
			{
				// Report controls always use the label icons UI.
				//
				if (this.DataPresenter != null && this.DataPresenter.IsReportControl)
					return FilterUIType.LabelIcons;

				// Async paging data sources that can't supply distinct values
				// must use the FilterRecord UI.
				if (this.DataPresenter != null && (this.DataPresenter.IsDataSourceAsyncPaging && !this.DataPresenter.AsyncPagingDataSource.IsDistinctValuesSupported))
					return FilterUIType.FilterRecord;

				FilterUIType retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.FilterUIType;

					if ( retVal != FilterUIType.Default )
						return retVal;
				}

				// Without a presenter there are no DataPresenter level settings to look at.
				FieldLayoutSettings presenterSettings = this._presenter != null ? this._presenter.FieldLayoutSettingsIfAllocated : null;

				if ( null != presenterSettings )
				{
					retVal = presenterSettings.FilterUIType;

					if ( retVal != FilterUIType.Default )
						return retVal;
				}

				return FilterUIType.FilterRecord;
			}
		}
		#endregion //FilterUITypeResolved

		#region FixedFieldUITypeResolved

		/// <summary>
		/// Gets a value that indicates what UI mechanisms are available for managing the fixed state of the <see cref="Field">fields</see> in the <see cref="FieldLayout"/>.
		/// </summary>
		/// <value>Property path<para>FieldLayoutSettings.FixedFieldUIType</para></value>
		/// <seealso cref="FieldLayoutSettings.FixedFieldUIType"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FixedFieldUIType"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FixedFieldUIType FixedFieldUITypeResolved
		{
			get
			{
				Infragistics.Windows.DataPresenter.Internal.FixedFieldLayoutInfo fieldInfo = this.GetFixedFieldInfo(true);

				return GetFixedFieldUITypeResolved( fieldInfo.HasFixedFields, fieldInfo.HasFixableFields );
			}
		}
		#endregion //FixedFieldUITypeResolved

		#region FixedRecordLimitResolved

		/// <summary>
		/// Gets a value that indicates the maximum number of <see cref="Record">Data Records</see> that an end user can fix within this <see cref="FieldLayout"/>. (Read Only)
		/// </summary>
		/// <value>Default Value<para>Int32.MaxValue</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FixedRecordLimit</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Int32.MaxValue</b>. The <b>FixedRecordLimit</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FixedRecordLimit -> FieldLayoutSettings.FixedRecordLimit
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FixedRecordLimit"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FixedRecordUITypeResolved"/>
		/// <seealso cref="FixedRecordSortOrderResolved"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int FixedRecordLimitResolved
		{
			get
			{
				int? retVal = null;

				DataPresenterBase dp = this._presenter;

				// Only resolve when we have a presenter.
				if ( dp != null && dp.IsFixedRecordsSupportedResolved )
				{
					if ( null != this._settings )
						retVal = this._settings.FixedRecordLimit;

					if ( !retVal.HasValue && this._presenter.HasFieldLayoutSettings )
						retVal = this._presenter.FieldLayoutSettings.FixedRecordLimit;
				}

				if ( retVal.HasValue )
					return retVal.Value;

				return int.MaxValue;
			}
		}

		#endregion //FixedRecordLimitResolved

		#region FixedRecordUITypeResolved

		/// <summary>
		/// Gets a value that indicates the type of UI that end users will use to manage fixed <see cref="Record">records</see> for this <see cref="FieldLayout"/>. (Read Only)
		/// </summary>
		/// <value>Default Value<para>Button</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FixedRecordUIType</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Button</b>. The <b>FixedRecordUIType</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FixedRecordUIType -> FieldLayoutSettings.FixedRecordUIType
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FixedRecordUIType"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FixedRecordLimitResolved"/>
		/// <seealso cref="FixedRecordSortOrderResolved"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FixedRecordUIType FixedRecordUITypeResolved
		{
			get
			{
				FixedRecordUIType retVal = FixedRecordUIType.Default;
				DataPresenterBase dp = this._presenter;

				// Only resolve when we have a presenter.
				if ( dp != null && dp.IsFixedRecordsSupportedResolved )
				{
					if ( null != this._settings )
						retVal = this._settings.FixedRecordUIType;

					if ( retVal == FixedRecordUIType.Default )
					{
						if ( this._presenter.HasFieldLayoutSettings )
							retVal = this._presenter.FieldLayoutSettings.FixedRecordUIType;
					}
				}

				if ( retVal != FixedRecordUIType.Default )
					return retVal;

				return FixedRecordUIType.Button;
			}
		}
		#endregion //FixedRecordUITypeResolved

		#region FixedRecordSortOrderResolved

		/// <summary>
		/// Gets a value that indicates the sort order behavior to apply when fixing <see cref="Record">Data Records</see>. (Read Only)
		/// </summary>
		/// <value>Default Value<para>Sorted</para></value>
		/// <value>Property path<para>FieldLayoutSettings.FixedRecordSortOrder</para></value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Sorted</b>. The <b>FixedRecordSortOrder</b> property 
		/// is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.FixedRecordSortOrder -> FieldLayoutSettings.FixedRecordSortOrder
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.FixedRecordSortOrder"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FixedRecordLimitResolved"/>
		/// <seealso cref="FixedRecordUITypeResolved"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public FixedRecordSortOrder FixedRecordSortOrderResolved
		{
			get
			{
				FixedRecordSortOrder retVal = FixedRecordSortOrder.Default;
				DataPresenterBase dp = this._presenter;

				// Only resolve when we have a presenter.
				if ( dp != null && dp.IsFixedRecordsSupportedResolved )
				{
					if ( null != this._settings )
						retVal = this._settings.FixedRecordSortOrder;

					if ( retVal == FixedRecordSortOrder.Default )
					{
						if ( this._presenter.HasFieldLayoutSettings )
							retVal = this._presenter.FieldLayoutSettings.FixedRecordSortOrder;
					}
				}

				if ( retVal != FixedRecordSortOrder.Default )
					return retVal;

				return FixedRecordSortOrder.Sorted;
			}
		}
		#endregion //FixedRecordSortOrderResolved

		#region GroupByExpansionIndicatorVisibilityResolved

		/// <summary>
		/// Determines how group-by expansion indicators are displayed. (Read only)
		/// </summary>
		/// <value>Default Value<para>Visibility.Visible</para></value>
		/// <value>Property path<para>FieldLayoutSettings.GroupByExpansionIndicatorVisibility</para></value>
		/// <remarks>
		/// The default value for this property is <b>Visibility.Visible</b>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FieldLayoutSettings.GroupByExpansionIndicatorVisibility"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public Visibility GroupByExpansionIndicatorVisibilityResolved
		{
			get
			{
				Visibility? retVal = null;

				if ( null != this._settings )
					retVal = this._settings.GroupByExpansionIndicatorVisibility;

				// Without a presenter there are no DataPresenter level settings to look at.
				if ( !retVal.HasValue && this._presenter != null && this._presenter.HasFieldLayoutSettings )
					retVal = this._presenter.FieldLayoutSettings.GroupByExpansionIndicatorVisibility;

				return retVal.HasValue ? retVal.Value : Visibility.Visible;				
			}
		}

		#endregion //GroupByExpansionIndicatorVisibilityResolved

		#region HasFieldSettings

		/// <summary>
		/// Returns true if this <see cref="FieldLayout"/> object has a valid field settings
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public bool HasFieldSettings { get { return null != this._cachedFieldSettings; } }

		#endregion //HasFieldSettings

		#region HasSeparateHeader

		/// <summary>
		/// Indicates if a <see cref="FieldLayout"/> supports a separate header element (Read Only, Browsable false)
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public bool HasSeparateHeader { get { return _cachedHasSeparateHeader; } }

		#endregion //HasSeparateHeader

		#region HasSettings

		/// <summary>
		/// Returns true if this <see cref="FieldLayout"/> object has a valid settings object
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public bool HasSettings { get { return null != this._settings; } }

		#endregion //HasSettings

		#region HasGroupBySortFields

		/// <summary>
		/// Returns true if there are any group-by sort fields (Read Only)
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public bool HasGroupBySortFields { get { return this.HasSortedFields && this.SortedFields.CountOfGroupByFields > 0; } }

		#endregion //HasGroupBySortFields

		#region HasSortedFields

		/// <summary>
		/// Returns true if there are any <see cref="Field"/> instances that are sorted (Read Only)
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public bool HasSortedFields { get { return null != this._sortedFields && this._sortedFields.Count > 0; } }

		#endregion //HasSortedFields

		#region HeaderAreaTemplate

		/// <summary>
		/// Gets the generated header area template, or null if none has been generated.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true)]
		public DataTemplate HeaderAreaTemplate
		{
			get
			{
				if ( null != this._styleGenerator )
					return this._styleGenerator.GeneratedHeaderTemplate;

				return null;
			}
		}

		#endregion // HeaderAreaTemplate

		#region HeaderPlacementResolved

		/// <summary>
		/// Gets the resolved placement of the headers.
		/// </summary>
		/// <value>Default Value<para>OnTopOnly</para></value>
		/// <value>Property path<para>FieldLayoutSettings.HeaderPlacement</para></value>
		/// <remarks>
		/// <p class="code"><b>FieldLayout.Settings</b>.<see cref="FieldLayoutSettings.HeaderPlacement"/> -> <b>DataPresenterBase.FieldLayoutSettings</b>.<see cref="FieldLayoutSettings.HeaderPlacement"/></p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.HeaderPlacement"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public HeaderPlacement HeaderPlacementResolved
		{
			get
			{
				// The explicitly resolved value is also needed by other logic
				// so it is kept in HeaderPlacementExplicitResolved.
				HeaderPlacement retVal = this.HeaderPlacementExplicitResolved;

				if ( retVal != HeaderPlacement.Default )
					return retVal;
			
				return HeaderPlacement.OnTopOnly;
			}
		}

		HeaderPlacement HeaderPlacementExplicitResolved
		{
			get
			{
				HeaderPlacement retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.HeaderPlacement;

					if ( retVal != HeaderPlacement.Default )
						return retVal;
				}

				if ( null != this._presenter && this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.HeaderPlacement;

					if ( retVal != HeaderPlacement.Default )
						return retVal;
				}

				return HeaderPlacement.Default;
			}
		}
		#endregion //HeaderPlacementResolved

		#region HeaderPlacementInGroupByResolved

		/// <summary>
		/// Gets the configuration of column headers in group-by records.
		/// </summary>
		/// <value>Default Value<para>WithDataRecords</para></value>
		/// <value>Property path<para>FieldLayoutSettings.HeaderPlacementInGroupBy</para></value>
		/// <remarks>
		/// <p class="code"><b>FieldLayout.Settings</b>.<see cref="FieldLayoutSettings.HeaderPlacementInGroupBy"/> -> <b>DataPresenterBase.FieldLayoutSettings</b>.<see cref="FieldLayoutSettings.HeaderPlacementInGroupBy"/></p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.HeaderPlacementInGroupBy"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public HeaderPlacementInGroupBy HeaderPlacementInGroupByResolved
		{
			get
			{
				// HeaderPlacementInGroupBy property doesn't apply to horizontal field layouts.
				// 
				if ( this.IsHorizontal )
					return HeaderPlacementInGroupBy.WithDataRecords;

				HeaderPlacementInGroupBy retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.HeaderPlacementInGroupBy;

					if ( retVal != HeaderPlacementInGroupBy.Default )
						return retVal;
				}

				if ( null != this._presenter && this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.HeaderPlacementInGroupBy;

					if ( retVal != HeaderPlacementInGroupBy.Default )
						return retVal;
				}

				HeaderPlacement headerPlacement = this.HeaderPlacementExplicitResolved;

				// The headers are also kept on top when the filter ui is set to LabelIcons.
				//
				if ( HeaderPlacement.OnTopOnly == headerPlacement ||
					 this.FilterUITypeResolved == FilterUIType.LabelIcons)
					return HeaderPlacementInGroupBy.OnTopOnly;

				return HeaderPlacementInGroupBy.WithDataRecords;
			}
		}

		#endregion // HeaderPlacementInGroupByResolved

		#region HeaderPrefixAreaDisplayModeResolved

		/// <summary>
		/// Returns the display mode for the <see cref="HeaderPrefixArea"/> (Read-Only)
		/// </summary>
		[Bindable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Browsable( false )]
		public HeaderPrefixAreaDisplayMode HeaderPrefixAreaDisplayModeResolved
		{
			get
			{
				return this.GetResolvedValue<HeaderPrefixAreaDisplayMode>( FieldLayoutSettings.HeaderPrefixAreaDisplayModeProperty, HeaderPrefixAreaDisplayMode.Default, HeaderPrefixAreaDisplayMode.None );
			}
		}

		#endregion // HeaderPrefixAreaDisplayModeResolved

		#region HeaderPrefixAreaMenuOptionsResolved

		/// <summary>
		/// Gets the supported menu options for the <see cref="HeaderPrefixArea"/> (Read-Only)
		/// </summary>
		[Bindable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Browsable( false )]
		public HeaderPrefixAreaMenuOptions HeaderPrefixAreaMenuOptionsResolved
		{
			get
			{
				return this.GetResolvedValue<HeaderPrefixAreaMenuOptions>( FieldLayoutSettings.HeaderPrefixAreaMenuOptionsProperty, HeaderPrefixAreaMenuOptions.Default, HeaderPrefixAreaMenuOptions.All );
			}
		}

		#endregion // HeaderPrefixAreaMenuOptionsResolved

		#region HighlightAlternateRecordsResolved

		/// <summary>
		/// Determines if alternate <see cref="DataRecord"/> objects will be highlighted (Read only)
		/// </summary>
		/// <value>Default Value<para>false</para></value>
		/// <value>Property path<para>FieldLayoutSettings.HighlightAlternateRecords</para></value>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FieldLayoutSettings.HighlightAlternateRecords"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public bool HighlightAlternateRecordsResolved
		{
			get
			{
				bool? retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.HighlightAlternateRecords;

					if ( retVal != null )
						return retVal.Value;
				}

				if ( null != this._presenter && this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.HighlightAlternateRecords;

					if ( retVal != null )
						return retVal.Value;
				}

				return false;
			}
		}

		#endregion //HighlightAlternateRecordsResolved

		#region HighlightPrimaryFieldResolved

		/// <summary>
		/// Specifies whether the primary field in each record should be highlighted
		/// </summary>
		/// <value>Property path<para>FieldLayoutSettings.HighlightPrimaryField</para></value>
		/// <remarks>
		/// <p class="body">
		/// Returns <b>false</b> when the field layout does not belong to a data presenter.
		/// </p>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FieldLayoutSettings.HighlightPrimaryField"/>
		/// <seealso cref="DataPresenterBase.DefaultFieldLayout"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public bool HighlightPrimaryFieldResolved
		{
			get
			{
				// Without a presenter there is nothing to resolve against.
				if ( this._presenter == null )
					return false;

				return this._presenter.GetHighlightPrimaryFieldResolved( this );
			}
		}

		#endregion //HighlightPrimaryFieldResolved

		#region IsDefault

		/// <summary>
		/// Returns true if currently associated with the data presenter's default field layout.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsDefault
		{
			get
			{
				if ( null != this._presenter )
					return this == this._presenter.DefaultFieldLayout;

				return this._isdefault;
			}
			set
			{
				this._isdefault	= value;

				if ( null != this._presenter )
				{
					if ( value )
						this._presenter.DefaultFieldLayout = this;
					else if ( this == this._presenter.DefaultFieldLayout )
						this._presenter.DefaultFieldLayout = null;
				}
			}
		}

		#endregion //IsDefault

		#region IsInitialized

		/// <summary>
		/// Returns true if this object has been initialized.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public bool IsInitialized { get { return this._isInitialized; } }

		#endregion //IsInitialized

		#region Key

		/// <summary>
		/// Gets or sets the key for this <see cref="FieldLayout"/> that can be compared to the <see cref="FieldLayout.ParentFieldLayoutKey"/>
		/// </summary>
		public object Key
		{
			get { return this._cachedKey; }
			set
			{
				this.SetValue(FieldLayout.KeyProperty, value );
			}
		}

		internal void InitializeKey( object value )
		{
			this.Key = value;
			this._keyExplicitlySet = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeKey()
		{
			return this._keyExplicitlySet && null != this._cachedKey;
		}
		#endregion //Key

		#region KeyMatchingEnforced

		private static void OnKeyMatchingEnforcedChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			FieldLayout fl = target as FieldLayout;
			if ( null != fl )
				fl._keyMatchingEnforced = (bool)e.NewValue;
		}

		/// <summary>
		/// Gets or sets whether key matching is enforced for this <see cref="FieldLayout"/>.
		/// </summary>
		/// <value>Default Value<para>False</para></value>
        /// <seealso cref="KeyMatchingEnforcedProperty"/>
		[Bindable( true )]
		public bool KeyMatchingEnforced
		{
			get
			{
				return this._keyMatchingEnforced;
			}
			set
			{
				this.SetValue( FieldLayout.KeyMatchingEnforcedProperty, value );
			}
		}

		#endregion //KeyMatchingEnforced

		#region LabelLocationResolved

		/// <summary>
		/// Gets the value that determines where field labels are displayed.
		/// </summary>
		/// <value>Property path<para>FieldLayoutSettings.LabelLocation</para></value>
		/// <remarks>
		/// <p class="code"><b>FieldLayout.Settings</b>.<see cref="FieldLayoutSettings.LabelLocation"/> -> <b>DataPresenterBase.FieldLayoutSettings</b>.<see cref="FieldLayoutSettings.LabelLocation"/></p>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.LabelLocation"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public LabelLocation LabelLocationResolved
		{
			get
			{
				// In treeviews, it's not possible to have a label cell for the records since 
				// they're under the record selector. For this case (when the value is InCells)
				// use the SeparateHeader setting.
				//
				LabelLocation location = this.GetLabelLocationResolved();

				if (location == LabelLocation.InCells && this.IsTreeView )
					return LabelLocation.SeparateHeader;
				
				return location;
			}
		}

		private LabelLocation GetLabelLocationResolved()
		{
			LabelLocation retVal;

			if ( null != this._settings )
			{
				retVal = this._settings.LabelLocation;

				if ( retVal != LabelLocation.Default )
					return retVal;
			}

			if ( null != this._presenter )
			{
				if ( this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.LabelLocation;

					if ( retVal != LabelLocation.Default )
						return retVal;
				}

				// The view's default settings come after the settings on the DataPresenter.
				// 
				ViewBase viewBase = this._presenter.CurrentViewInternal;
				if ( null != viewBase )
				{
					retVal = viewBase.DefaultLabelLocation;
					if ( LabelLocation.Default != retVal )
						return retVal;
				}
			}

			FieldLayoutTemplateGenerator styleGenerator = this.StyleGenerator;
			bool supportsLabelHeaders = null != styleGenerator && styleGenerator.SupportsLabelHeaders;
			if ( supportsLabelHeaders )
				return LabelLocation.SeparateHeader;

			return LabelLocation.InCells;
		}

		#endregion // LabelLocationResolved

		#region MaxFieldsToAutoGenerateResolved

		/// <summary>
		/// Maximum number of auto generated fields for each data record that will be created for this field layout
		/// </summary>
		/// <value>Default Value<para>Int32.MaxValue</para></value>
		/// <value>Property path<para>FieldLayoutSettings.MaxFieldsToAutoGenerate</para></value>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int MaxFieldsToAutoGenerateResolved
		{
			get
			{
				int val;

				if ( null != this._settings )
				{
					val = this._settings.MaxFieldsToAutoGenerate;

					if ( val > 0 )
						return val;
				}

				if ( null != this._presenter && this._presenter.HasFieldLayoutSettings )
				{
					val = this._presenter.FieldLayoutSettings.MaxFieldsToAutoGenerate;
					
					if ( val > 0 )
						return val;
				}

				return Int32.MaxValue;
			}
		}

		#endregion //MaxFieldsToAutoGenerateResolved

		#region MaxSelectedCellsResolved

		/// <summary>
		/// Gets the maximum number of cells that can be selected.
		/// </summary>
		/// <value>
		/// Default Value
		/// <para>Int32.MaxValue</para>
		/// </value>
		/// <value>
		/// Property path
		/// <para>
		/// FieldLayoutSettings.MaxSelectedCells
		/// </para>
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Int32.MaxValue</b>.
		/// </p>
		/// <p class="body">
		/// The <b>MaxSelectedCells</b> property is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.MaxSelectedCells -> 
		/// FieldLayoutSettings.MaxSelectedCells
		/// </p>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FieldLayoutSettings.MaxSelectedCells"/> 
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int MaxSelectedCellsResolved
		{
			get
			{
				int? retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.MaxSelectedCells;

					if ( retVal.HasValue )
						return retVal.Value;
				}

				if ( this._presenter != null && this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.MaxSelectedCells;

					if ( retVal.HasValue )
						return retVal.Value;
				}

				return int.MaxValue;
			}
		}

		#endregion //MaxSelectedCellsResolved

		#region MaxSelectedRecordsResolved

		/// <summary>
		/// Gets the maximum number of <see cref="DataRecord"/> objects that can be selected.
		/// </summary>
		/// <value>
		/// Default Value
		/// <para>Int32.MaxValue</para>
		/// </value>
		/// <value>
		/// Property path
		/// <para>
		/// FieldLayoutSettings.MaxSelectedRecords
		/// </para>
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// The default value for this property is <b>Int32.MaxValue</b>.
		/// </p>
		/// <p class="body">
		/// The <b>MaxSelectedRecords</b> property is evaluated at the following levels:
		/// </p>
		/// <p class="body">
		/// FieldLayout.Settings.MaxSelectedRecords -> 
		/// FieldLayoutSettings.MaxSelectedRecords
		/// </p>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="FieldLayoutSettings.MaxSelectedRecords"/> 
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		[Bindable( true )]
		public int MaxSelectedRecordsResolved
		{
			get
			{
				int? retVal;

				if ( null != this._settings )
				{
					retVal = this._settings.MaxSelectedRecords;

					if ( retVal.HasValue )
						return retVal.Value;
				}

				// Without a presenter there are no DataPresenter level settings to look at.
				if ( this._presenter != null && this._presenter.HasFieldLayoutSettings )
				{
					retVal = this._presenter.FieldLayoutSettings.MaxSelectedRecords;

					if ( retVal.HasValue )
						return retVal.Value;
				}

				return int.MaxValue;
			}
		}

		#endregion //MaxSelectedRecordsResolved

		#region ParentField

		/// <summary>
		/// Gets a reference to the parent Field
		/// </summary>
		/// <seealso cref="DataPresenterBase.FieldLayouts"/>
		/// <seealso cref="ParentFieldLayoutKey"/>
		/// <seealso cref="ParentFieldName"/>
		/// <seealso cref="ParentFieldLayout"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public Field ParentField
		{
			get
			{
				if ( null != this._parentField )
					return this._parentField;

				FieldLayout parentFieldLayout = this.ParentFieldLayout;

				if ( null == parentFieldLayout )
					return null;

				string parentFieldName = this.ParentFieldName;

				if ( String.IsNullOrEmpty( parentFieldName ) )
					return null;

				int idx = parentFieldLayout.Fields.IndexOf( parentFieldName );

				if ( idx >= 0 )
					this._parentField = parentFieldLayout.Fields[ idx ];

				if ( null != this._parentField )
					this.RaisePropertyChangedEvent( "ParentField" );

				return this._parentField;
			}
		}

		#endregion // ParentField

		#region ParentFieldLayout

		/// <summary>
		/// Gets a reference to the parent field layout
		/// </summary>
		/// <seealso cref="DataPresenterBase.FieldLayouts"/>
		/// <seealso cref="ParentFieldLayoutKey"/>
		/// <seealso cref="ParentFieldName"/>
		/// <seealso cref="ParentField"/>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ReadOnly( true )]
		public FieldLayout ParentFieldLayout
		{
			get
			{
				if ( null != this._parentFieldLayout )
					return this._parentFieldLayout;

				if ( null != this._parentField )
					return this._parentField.Owner;

				object parentFLKey = this.ParentFieldLayoutKey;

				if ( null == parentFLKey )
					return null;

				int idx = null != this._presenter ? this._presenter.FieldLayouts.IndexOfKey( parentFLKey ) : -1;

				if ( idx >= 0 && idx != this.Index )
					this._parentFieldLayout = this._presenter.FieldLayouts[ idx ];

				if ( null != this._parentFieldLayout )
					this.RaisePropertyChangedEvent( "ParentFieldLayout" );

				return this._parentFieldLayout;
			}
		}

		private static void OnParentFieldLayoutKeyChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			FieldLayout fl = target as FieldLayout;

			if ( null != fl )
			{
				FieldLayout origFL = fl._parentFieldLayout;
				fl._parentFieldLayout = null;
				FieldLayout newFL = fl.ParentFieldLayout;

				// When a new parent was found the ParentFieldLayout getter already raised
				// the notification, so only raise it here when the parent was cleared.
				// 
				if ( null != origFL && null == newFL )
				{
					fl.RaisePropertyChangedEvent( "ParentFieldLayout" );
				}

				// If the parent fl has changed, then we may have to invalidate 
				// the calc engine owner.
				// 
				if ( origFL != newFL )
					GridUtilities.NotifyCalcAdapter( fl._presenter, fl, "ParentFieldLayout", null );
			}
		}

		#endregion // ParentFieldLayout

		#endregion // Methods - (Public)
		
		#endregion //Methods
	}
}
