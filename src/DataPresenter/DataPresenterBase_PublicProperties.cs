using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Controls;
using Infragistics.Controls;
using Infragistics.Windows.DataPresenter.Calculations;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Automation.Peers;
using System.Windows.Automation.Peers;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Licensing;
using Infragistics.Windows.Scrolling;
using Infragistics.Collections;
using Infragistics.Windows.DataPresenter.Internal;
using System.Windows.Threading;
using Infragistics.Windows.Themes;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.DataSources;


namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase Class

public abstract partial class DataPresenterBase : IGControlBase,
    IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost,
	IWeakEventListener, ISupportScrollHelper,
	IEmbeddedVisualPaginatorFactory, Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
    IComplexFocusableControl
{
	#region Properties


		#region AutoFit

		/// <summary>
		/// Gets or sets a value indicating if the column sizing should be automatically adjusted so that columns are expanded to fit the available width.
		/// </summary>
		[Bindable(true), TypeConverter(typeof(Infragistics.Windows.Helpers.NullableConverter<bool>))]
		public Nullable<bool> AutoFit
		{
			// Returns the cached field rather than calling GetValue. The setter still goes through
			// the dependency property.
			get { return _cachedAutoFit; }
			set { this.SetValue(AutoFitProperty, value); }
		}

		/// <summary>
		/// Read-only property that returns the resolved value used to determine whether the columns should be automatically adjusted so that columns are expanded to fit the available width.
		/// </summary>
		public bool AutoFitResolved
		{
			get
			{
				// Null means not set, so the current view's default decides. For example, null
				// with a view default of true resolves to true.
				if ( _cachedAutoFit == null )
					return this.CurrentViewInternal.DefaultAutoFit;

				return _cachedAutoFit.Value;
			}
		}


		#endregion // AutoFit

		#region BindToSampleData

	/// <summary>
	/// Sets the <see cref="DataSource"/> to a sample data source.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Sets the data source to a temporary data source that contains a small collection of sample entities.
	/// </para>
	/// </remarks>
	[DefaultValue(false)]
	public bool BindToSampleData
	{
		get { return (bool)this.GetValue(DataPresenterBase.BindToSampleDataProperty); }
		set { this.SetValue(DataPresenterBase.BindToSampleDataProperty, value); }
	}

	private static void OnBindToSampleDataChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
	{
		DataPresenterBase dp = target as DataPresenterBase;

		if (dp != null)
		{
			// True always replaces DataSource with the sample data. False clears DataSource only
			// when it is the same object GetSampleData returns, so a source set afterwards by
			// other code is left alone.
			if ((bool)e.NewValue)
				dp.DataSource = DataBindingUtilities.GetSampleData();
			else
			if ( dp.DataSource == DataBindingUtilities.GetSampleData())
				dp.DataSource = null;
		}
	}

		#endregion //BindToSampleData

		#region CalculationAdapter
		/// <summary>
		/// Used to get or set the <see cref="Calculations.IDataPresenterCalculationAdapter"/> object that performs calculations for the data presenter.
		/// </summary>
		public Calculations.IDataPresenterCalculationAdapter CalculationAdapter
		{
			get { return (Calculations.IDataPresenterCalculationAdapter)this.GetValue(DataPresenterBase.CalculationAdapterProperty); }
			set { this.SetValue(DataPresenterBase.CalculationAdapterProperty, value); }
		}

		/// <summary>
		/// Detaches the old adapter before the new one is stored. An adapter can be attached to
		/// only one presenter, so it must be released before it can be reused elsewhere.
		/// </summary>
		private static void OnCalculationAdapterChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dp = target as DataPresenterBase;
			Calculations.IDataPresenterCalculationAdapterInternal oldValue = e.OldValue as Calculations.IDataPresenterCalculationAdapterInternal;

			if (oldValue != null)
			{
                dp.InternalRemoveLogicalChild(oldValue);

				// clean up the old adapter by clearing the datapresenter reference
				if ( oldValue.DataPresenter == dp )
					oldValue.DataPresenter = null;
			}

			// Only objects implementing the internal adapter interface are accepted. Any other
			// non-null value is rejected with NotSupportedException below.
			Calculations.IDataPresenterCalculationAdapterInternal newValue = e.NewValue as Calculations.IDataPresenterCalculationAdapterInternal;

			dp._calculationAdapter = newValue;

			// attach the new adapter to the datapresenter
			if (newValue != null)
			{
				// Reassigning an adapter that already belongs to this presenter is allowed. One
				// owned by a different presenter throws.
				if (newValue.DataPresenter != null &&
					newValue.DataPresenter != dp)
					throw new NotSupportedException(DataPresenterBase.GetString("CalculationAdapter_NotMultiUse"));

				newValue.DataPresenter = dp;

                dp.InternalAddLogicalChild(newValue);
			}
			else
				if (e.NewValue != null)
				throw new NotSupportedException( DataPresenterBase.GetString("CalculationAdapter_InvalidValue") );
		}
		#endregion // CalculationAdapter

		#region CellContainerGenerationMode

		/// <summary>
		/// Indicates the CellContainer generation strategy.
		/// </summary>
		public CellContainerGenerationMode CellContainerGenerationMode
		{
			get { return (CellContainerGenerationMode)this.GetValue(DataPresenterBase.CellContainerGenerationModeProperty); }
			set { this.SetValue(DataPresenterBase.CellContainerGenerationModeProperty, value); }
		}

		private static void OnCellContainerGenerationModeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = (DataPresenterBase)dependencyObject;
			CellContainerGenerationMode mode = (CellContainerGenerationMode)e.NewValue;

			// The getter reads the dependency property, while internal code uses this cache, which
			// is updated before the styles are invalidated.
			dataPresenter._cachedCellContainerGenerationMode = mode;
			dataPresenter.InvalidateGeneratedStyles( true, false );

		}
		#endregion //CellContainerGenerationMode

		#region ClipboardCellDelimiter

		/// <summary>
		/// Gets/sets the literal string used when the CopyMode is set to CopyWithDelimiters.
		/// </summary>
		[Bindable(true)]
		public string ClipboardCellDelimiter
		{
			get { return (string)this.GetValue(DataPresenterBase.ClipboardCellDelimiterProperty); }
			set { this.SetValue(DataPresenterBase.ClipboardCellDelimiterProperty, value); }
		}
		#endregion //ClipboardCellDelimiter

		#region ClipboardCellSeparator

		/// <summary>
		/// Gets/sets the literal string to be used between each cell in the output string.
		/// </summary>
		[Bindable(true)]
		public string ClipboardCellSeparator
		{
			get { return (string)this.GetValue(DataPresenterBase.ClipboardCellSeparatorProperty); }
			set { this.SetValue(DataPresenterBase.ClipboardCellSeparatorProperty, value); }
		}
		#endregion //ClipboardCellSeparator

		#region ClipboardRecordSeparator

		/// <summary>
		/// Gets/sets the literal string to be used between rows in the output string.
		/// </summary>
		[Bindable(true)]
		public string ClipboardRecordSeparator
		{
			get { return (string)this.GetValue(DataPresenterBase.ClipboardRecordSeparatorProperty); }
			set { this.SetValue(DataPresenterBase.ClipboardRecordSeparatorProperty, value); }
		}
		#endregion //ClipboardRecordSeparator

		#region CurrentView


		/// <summary>
		/// Gets the current view panel in the specified data presenter
		/// </summary>
		/// <param name="d">DependencyObject</param>
		/// <returns>The <see cref="ViewBase"/></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ViewBase GetCurrentView( DependencyObject d )
		{
			// Works on any DependencyObject, not just a presenter.
			return (ViewBase)d.GetValue( DataPresenterBase.CurrentViewProperty );
		}

		/// <summary>
		/// Sets the current view panel in the specified data presenter
		/// </summary>
		/// <param name="d">DependencyObject</param>
		/// <param name="value">ViewBase</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetCurrentView( DependencyObject d, ViewBase value )
		{
			d.SetValue( DataPresenterBase.CurrentViewProperty, value );
		}

		#endregion //CurrentView

		#region DataItemEqualityComparer

        /// <summary>
        /// Gets/sets an <see cref="IEqualityComparer"/> object that the grid can use when determining
        /// if two data items are the same.
        /// </summary>
        /// <remarks>
        /// <p class="body">If no value is specified for this property, a standard reference equality comparer is used.
        /// </p>
        /// </remarks>
        [Bindable(true)]
        public IEqualityComparer DataItemEqualityComparer
        {
            get { return (IEqualityComparer)this.GetValue(DataPresenterBase.DataItemEqualityComparerProperty); }
            set { this.SetValue(DataPresenterBase.DataItemEqualityComparerProperty, value); }
        }

        // cache an IEqualityComparer<object> object to improve performance
        // when doing many comparisons using it.
        private static void OnDataItemEqualityComparerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase grid = (DataPresenterBase)d;

            grid.InitializeDataItemEqualityComparerResolved();
        }

        /// <summary>
        /// Keeps a resolved comparer that is never null after this runs. A comparer that already
        /// implements IEqualityComparer&lt;object&gt; is used as is, another non-null comparer is
        /// wrapped, and null falls back to reference equality.
        /// </summary>
        private void InitializeDataItemEqualityComparerResolved()
        {
            IEqualityComparer nonGenericComparer = this.DataItemEqualityComparer;

            if (nonGenericComparer != null)
            {
                _dataItemEqualityComparerResolved = nonGenericComparer as IEqualityComparer<object>;

                if (_dataItemEqualityComparerResolved == null)
                    _dataItemEqualityComparerResolved = new EqualityComparerWrapper(nonGenericComparer);
            }
            else
                _dataItemEqualityComparerResolved = ReferenceEqualityComparer.Instance;
        }

        internal IEqualityComparer<object> DataItemEqualityComparerResolved
        {
            get { return _dataItemEqualityComparerResolved; }
        }

        #endregion //DataItemEqualityComparer

        #region DataItems

        /// <summary>
        /// Gets a collection of data objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataItemsCollection DataItems
        {
            get
            {
                // allocate lazily
                if (_dataItems == null)
                {
                    // Created on first access and kept for the life of the presenter.
                    _dataItems = new DataItemsCollection(this);
                }

                return _dataItems;
            }
        }

        #endregion // DataItems

        #region DataSource

        /// <summary>
        /// Gets/sets the object that will be displayed in the grid.
        /// </summary>
        [Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable DataSource
        {
            get { return (IEnumerable)this.GetValue(DataPresenterBase.DataSourceProperty); }
            set { this.SetValue(DataPresenterBase.DataSourceProperty, value); }
        }

        #endregion //DataSource

        #region DataSourceResetBehavior

		/// <summary>
		/// Gets/sets how the data presenter will reset itself when an entirely new data source is set.
		/// </summary>
		/// <seealso cref="DataSource"/>
		[Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataSourceResetBehavior DataSourceResetBehavior
		{
			get { return (DataSourceResetBehavior)this.GetValue(DataPresenterBase.DataSourceResetBehaviorProperty); }
			set { this.SetValue(DataPresenterBase.DataSourceResetBehaviorProperty, value); }
		}

		#endregion //DataSourceResetBehavior

		#region DefaultFieldLayout

		/// <summary>
		/// Gets/sets the default <see cref="FieldLayout"/>.
		/// </summary>
        /// <seealso cref="FieldLayoutCollection.GetDefaultFieldLayout"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FieldLayout DefaultFieldLayout
		{
			// If the explicit layout was removed from its collection, it is dropped here. With no
			// explicit layout, the root record manager's layout is preferred, then the
			// collection's default. That fallback is not stored, so it is recomputed on each call.
			// Reading this.RecordManager allocates the record manager if it does not exist yet.
			// Returns null when there is no explicit layout and no layouts exist.
			get
			{
				if ( _defaultLayout != null && _defaultLayout.WasRemovedFromCollection )
					_defaultLayout = null;

                if (_defaultLayout == null && _fieldLayouts != null && _fieldLayouts.Count > 0)
                {
                    // Use the field layout of the root record manager if there is one.
                    if (this.RecordManager != null && this.RecordManager.FieldLayout != null)
                    {
                        return this.RecordManager.FieldLayout;
                    }
                    else
                    {
                        return _fieldLayouts.GetDefaultFieldLayout();
                    } 
                }
                else
                {
                    return _defaultLayout;
                }
			}
			set
			{
				// A non-null value must already be in FieldLayouts, and reading FieldLayouts
				// allocates the collection. Null is accepted and clears the explicit layout.
				if (value != null && !FieldLayouts.Contains(value))
					throw new ArgumentException( DataPresenterBase.GetString("LE_ArgumentException_3"));

				_defaultLayout = value;

				// Styles are regenerated only once the control is initialized, in tree view, with
				// at least one layout. Before that there is nothing generated to refresh.
				if (this.IsInitialized && this.IsTreeView && FieldLayouts.Count > 0) 
				{	
					// force regeneration of tree item styles
					InvalidateFormatSettings();

					//invalidate tree view item styles also
					InvalidateGeneratedStyles(true, true);
				}
			}
		}

		/// <summary>
		/// Reads and writes the backing field directly. There is no collection-membership check, no
		/// removed-layout check and no style invalidation.
		/// </summary>
		internal FieldLayout DefaultFieldLayoutExplicit
		{
			get
			{
				return _defaultLayout;
			}
			set
			{
				_defaultLayout = value;
			}
		}

		#endregion // DefaultFieldLayout     

		#region DropIndicatorClipBehavior

		/// <summary>
		/// Gets/sets how the drop indicator is clipped.
		/// </summary>
		public DropIndicatorClipBehavior? DropIndicatorClipBehavior
		{
			get { return (DropIndicatorClipBehavior?)this.GetValue(DataPresenterBase.DropIndicatorClipBehaviorProperty); }
			set { this.SetValue(DataPresenterBase.DropIndicatorClipBehaviorProperty, value); }
		}

		internal DropIndicatorClipBehavior DropIndicatorClipBehaviorResolved
		{
			get
			{
				DropIndicatorClipBehavior? resolved = this.DropIndicatorClipBehavior;
				// When not set, this resolves to NoClip.
				return resolved ?? Infragistics.Windows.DataPresenter.DropIndicatorClipBehavior.NoClip;
			}
		}

		#endregion //DropIndicatorClipBehavior

		#region ExportStatus

		private static void OnExportStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dp = d as DataPresenterBase;

			// ExportStatus reads this cached value. IsExporting is true for every status other
			// than Normal.
			RecordExportStatus status = (RecordExportStatus)dp.GetValue(DataPresenterBase.ExportStatusProperty);
			dp._cachedExportStatus = status;
			dp.IsExporting = (RecordExportStatus.Normal != status);
		}

		/// <summary>
		/// Returns the status of the current export operation.
		/// </summary>
		/// <seealso cref="RecordExportStatus"/>
		/// <seealso cref="DataPresenterBase.IsExporting"/>
		[Bindable(true), ReadOnly(true), Browsable(false)]
		public RecordExportStatus ExportStatus
		{
			get { return _cachedExportStatus; }
			internal set 
			{
				// The dependency property is read-only, so it can only be set through its key,
				// which limits writes to internal code.
				this.SetValue(DataPresenterBase.ExportStatusPropertyKey, value);
			}
		}

		#endregion // ExportStatus

		#region FieldLayouts

		/// <summary>
		/// Gets the collection of <see cref="FieldLayout"/> objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FieldLayoutCollection FieldLayouts
		{
			get
			{
				// allocate lazily
				if (_fieldLayouts == null)
				{
					 // Created on first access. Use FieldLayoutsIfAllocated to avoid allocating.
					 _fieldLayouts = new FieldLayoutCollection(this);
				}

				return _fieldLayouts;
			}	
		}

		/// <summary>
		/// Returns null when the collection has not been allocated, unlike FieldLayouts, which
		/// allocates it.
		/// </summary>
		internal FieldLayoutCollection FieldLayoutsIfAllocated
		{
			get { return _fieldLayouts; }	
		}

		/// <summary>
		/// Returns a boolean indicating if the FieldLayouts collection should be serialized.
		/// </summary>
		/// <returns>true if the FieldLayouts collection should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFieldLayouts()
		{
			// Checks the field directly so that asking about serialization never allocates the
			// collection.
			return _fieldLayouts != null && _fieldLayouts.ShouldSerialize();
		}


		/// <summary>
		/// Clears the FieldLayouts collection
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFieldLayouts()
		{
			// Call ShouldSerializeFieldLayouts so that we don't allocate the 
			// collection when resetting settings at design time.
			if (this.ShouldSerializeFieldLayouts())
				this._fieldLayouts.Clear();
		}

		#endregion //FieldLayouts

		#region FieldLayoutSettings

		// Coerce FieldLayoutSettings to non-null value. Although the same is done in the 
		// FieldLayoutSettings property getter, that way it can still get null values if
		// the explicitly code sets the FieldLayoutSettings to null. To get around this we
		// use this coerce method to make sure null values don't get applied to the
		// FieldLayoutSettings dependency property.
		//
		private static object CoerceFieldLayoutSettings( DependencyObject target, object value )
		{
			// Outside design mode, the getter returns the instance already stored, or allocates
			// one if none exists. So assigning null keeps the current settings object instead of
			// clearing it.
			DataPresenterBase dp = target as DataPresenterBase;

			if ( null == value && ! DesignerProperties.GetIsInDesignMode( dp ) )
				return dp.FieldLayoutSettings;

			return value;
		}

		/// <summary>
		/// Each field layout is notified first, then the presenter-level settings are processed
		/// once.
		/// </summary>
		private void OnFieldLayoutSettingsPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( null != _fieldLayouts )
			{
				foreach ( FieldLayout fl in _fieldLayouts )
					FieldLayout.ProcessFieldLayoutSettingsPropertyChanged( e, _x_FieldLayoutSettings, this, false, fl, this );
			}

			FieldLayout.ProcessFieldLayoutSettingsPropertyChanged( e, _x_FieldLayoutSettings, this, true, null, this );
		}

		/// <summary>
		/// This property returns an instance of FieldLayoutSettings class. The FieldLayoutSettings
		/// class's properties serve as defaults for corresponding properties in the FieldLayout
		/// class.
		/// </summary>
		public FieldLayoutSettings FieldLayoutSettings
		{
			// In design mode nothing is allocated, so this returns null until a value is assigned.
			get
			{
				// Allocate a FieldLayoutSettings if one hasn't been allocated yet.
				if ( null == _x_FieldLayoutSettings && ! DesignerProperties.GetIsInDesignMode( this ) )
				{
					_x_FieldLayoutSettings = new FieldLayoutSettings( );
					this.OnNewFieldLayoutSettings( );
				}

				return _x_FieldLayoutSettings;
			}
			set
			{
				this.SetValue(FieldLayoutSettingsProperty, value );
			}
		}

		/// <summary>
		/// Internal implementation method.
		/// </summary>
		internal FieldLayoutSettings FieldLayoutSettingsIfAllocated { get { return _x_FieldLayoutSettings; } }

		/// <summary>
		/// Called from the designer to determine if the FieldLayoutSettings property should be serialized.
		/// </summary>
		/// <returns>Returns true from the designer to indicate that the FieldLayoutSettings property should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFieldLayoutSettings()
		{
            return _x_FieldLayoutSettings != null && _x_FieldLayoutSettings.ShouldSerialize();
		}

		/// <summary>
		/// Called from the Designer to resets the FieldLayoutSettings property
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFieldLayoutSettings()
		{
			if ( ShouldSerializeFieldLayoutSettings() )
			{
				// In design mode the property is cleared. At runtime a fresh empty instance is
				// assigned instead, because the coerce callback never lets the value become null
				// outside design mode.
				if ( DesignerProperties.GetIsInDesignMode( this ) )
					this.ClearValue( DataPresenterBase.FieldLayoutSettingsProperty );
				else
					this.FieldLayoutSettings = new FieldLayoutSettings( );
			}
		}
		#endregion //FieldLayoutSettings

		#region FieldSettings

		// Coerce FieldSettings to non-null value. Although the same is done in the 
		// FieldSettings property getter, that way it can still get null values if
		// the explicitly code sets the FieldSettings to null. To get around this we
		// use this coerce method to make sure null values don't get applied to the
		// FieldSettings dependency property.
		//
		private static object CoerceFieldSettings( DependencyObject target, object value )
		{
			// Same coercion as FieldLayoutSettings. Outside design mode, a null value becomes the
			// existing or newly allocated FieldSettings.
			DataPresenterBase dp = target as DataPresenterBase;

			if ( null == value && ! DesignerProperties.GetIsInDesignMode( dp ) )
				return dp.FieldSettings;

			return value;
		}

		/// <summary>
		/// Fields are visited only in layouts whose field collection is already allocated, so this
		/// notification does not force allocation. After each layout's fields, the layout itself is
		/// processed, and finally the presenter level once.
		/// </summary>
		private void OnFieldSettingsPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( null != _fieldLayouts )
			{
				foreach ( FieldLayout fl in _fieldLayouts )
				{
					if ( null != fl.FieldsIfAllocated )
					{
						foreach ( FieldItem fi in fl.FieldItems.GetFieldItems( true, true, true ) )
							Field.ProcessFieldSettingsPropertyChanged( e, _x_FieldSettings, this, false, false, fi, fl, this );
					}

					Field.ProcessFieldSettingsPropertyChanged( e, _x_FieldSettings, this, false, true, null, fl, this );
				}
			}

			Field.ProcessFieldSettingsPropertyChanged( e, _x_FieldSettings, this, true, false, null, null, this );
		}

		/// <summary>
		/// Default Field settings. Note that if a Field defines a set setting, then its settings 
		/// take precedence. 
		/// </summary>
		public FieldSettings FieldSettings
		{
			// In design mode nothing is allocated, so this returns null until a value is assigned.
			get
			{
				// Allocate a FieldSettings if one hasn't been allocated yet.
				if ( null == _x_FieldSettings && ! DesignerProperties.GetIsInDesignMode( this ) )
				{
					_x_FieldSettings = new FieldSettings( );
					this.OnNewFieldSettings( );
				}

				return _x_FieldSettings;
			}
			set
			{
				this.SetValue(FieldSettingsProperty, value );
			}
		}

		/// <summary>
		/// Internal implementation method.
		/// </summary>
		internal FieldSettings FieldSettingsIfAllocated { get { return _x_FieldSettings; } }

        /// <summary>
        /// Used by Visual Studio's designer to determine if FieldSettings property should be serialized at design time or not.
        /// </summary>
        /// <returns>True if it should be serialized, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFieldSettings()
		{
            return null != _x_FieldSettings && _x_FieldSettings.ShouldSerialize();
		}

		/// <summary>
		/// Called from the Designer to resets the FieldSettings property
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFieldSettings()
		{
			if ( ShouldSerializeFieldSettings() )
			{
				// At runtime a new empty FieldSettings replaces the old one rather than clearing
				// it, since null would be coerced back to the current instance.
				if ( DesignerProperties.GetIsInDesignMode( this ) )
					this.ClearValue( DataPresenterBase.FieldSettingsProperty );
				else
					this.FieldSettings = new FieldSettings( );
			}
		}
		#endregion //FieldSettings

		#region GroupByArea

		/// <summary>
		/// The old area is disconnected from this presenter before the new one is attached. The old
		/// one is removed as a logical child only if this presenter is its parent, so an area now
		/// parented elsewhere is not touched.
		/// </summary>
		private static void OnGroupByAreaChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;
			if (dataPresenter != null)
			{
				GroupByArea oldGroupByArea = e.OldValue as GroupByArea;
				if (oldGroupByArea != null)
				{
					oldGroupByArea.InitializeDataPresenter(null);
					if (oldGroupByArea.Parent == dataPresenter)
                        dataPresenter.InternalRemoveLogicalChild(oldGroupByArea);
				}
				
				dataPresenter._groupByArea = e.NewValue as GroupByArea;
				if ( null != dataPresenter._groupByArea )
				{
					dataPresenter._groupByArea.InitializeDataPresenter(dataPresenter);
					// Only add the logical child if the group-by area does not already have a logical parent.
					if ( dataPresenter.IsInitialized && null == dataPresenter._groupByArea.Parent )
                        dataPresenter.InternalAddLogicalChild(dataPresenter._groupByArea);
				}
				
				// Style is applied and location rechecked on every change, including when the new
				// value is null.
				dataPresenter.SetGroupByAreaStyle();

				dataPresenter.VerifyGroupByAreaLocation();
			}
		}

		/// <summary>
		/// A null GroupByAreaStyle leaves the area's current Style in place. Reassigning the same
		/// style is skipped.
		/// </summary>
		private void SetGroupByAreaStyle()
        {
            if (_groupByArea == null)
                return;

            System.Windows.Style style = this.GroupByAreaStyle;

            if (style != null)
            {
                if ( style == _groupByArea.Style )
                    return;

                _groupByArea.Style = style;
            }
		}

		/// <summary>
		/// Gets/sets the <see cref="GroupByArea"/> presenter used to display the <see cref="Field"/>s that the records are grouped by.
		/// </summary>
        /// <seealso cref="GroupByAreaStyle"/>
		[Bindable(true)]
		public GroupByArea GroupByArea
		{
			// Returns the field set by the change callback rather than reading the dependency
			// property.
			get { return _groupByArea; }
			set
			{
				this.SetValue(DataPresenterBase.GroupByAreaProperty, value);
			}
		}
              

		#endregion //GroupByArea

		#region GroupByAreaFieldLabelStyle

		/// <summary>
		/// Gets/sets the <see cref="Style"/> for instances of <see cref="GroupByAreaFieldLabel"/>.
		/// </summary>
		[Bindable(true), DefaultValue(null)]
		public Style GroupByAreaFieldLabelStyle
		{
			get { return (Style)this.GetValue(DataPresenterBase.GroupByAreaFieldLabelStyleProperty); }
			set { this.SetValue(DataPresenterBase.GroupByAreaFieldLabelStyleProperty, value); }
		}

      		#endregion //GroupByAreaFieldLabelStyle
        
		#region GroupByAreaFieldLabelStyleSelector

		/// <summary>
		/// Gets/sets the <see cref="System.Windows.Controls.StyleSelector"/> that provides custom selection logic for style selection of <see cref="GroupByAreaFieldLabel"/> elements.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StyleSelector GroupByAreaFieldLabelStyleSelector
		{
			get { return (StyleSelector)this.GetValue(DataPresenterBase.GroupByAreaFieldLabelStyleSelectorProperty); }
			set { this.SetValue(DataPresenterBase.GroupByAreaFieldLabelStyleSelectorProperty, value); }
		}

		#endregion //GroupByAreaFieldLabelStyleSelector

		#region GroupByAreaLocation

		/// <summary>
		/// Gets/sets where, if at all, the grid displays a <see cref="GroupByArea"/>
		/// presenter that contains any grouped-by <see cref="Field"/> objects (default is 'AboveDataArea').
		/// </summary>
		[Bindable(true), DefaultValue(GroupByAreaLocation.AboveDataArea)]
		public GroupByAreaLocation GroupByAreaLocation
		{
			get { return (GroupByAreaLocation)this.GetValue(DataPresenterBase.GroupByAreaLocationProperty); }
			set { this.SetValue(DataPresenterBase.GroupByAreaLocationProperty, value); }
		}
		#endregion //GroupByAreaLocation

		#region GroupByAreaMode

		private static void OnGroupByAreaModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;
			if (dataPresenter != null)
			{
				dataPresenter.VerifyGroupByAreaLocation();

				// The groupby area styles are set in InitializeElementStyle.
				if ( dataPresenter.IsInitialized && dataPresenter.DataSource != null )
					dataPresenter.BumpGroupByAreaStyleVersion( );
			}
		}

		/// <summary>
		/// Gets/sets the mode of the group-by area.
		/// </summary>
		public GroupByAreaMode GroupByAreaMode
		{
			get
			{
				return (GroupByAreaMode)this.GetValue(DataPresenterBase.GroupByAreaModeProperty);
			}
			set
			{
				this.SetValue(DataPresenterBase.GroupByAreaModeProperty, value);
				
			}
		}

		#endregion //GroupByAreaMode

		#region GroupByAreaMulti

		/// <summary>
		/// Unlike GroupByArea, the new multi area is added as a logical child whenever it has no
		/// parent, whether or not the presenter is initialized.
		/// </summary>
		private static void OnGroupByAreaMultiChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;
			if (dataPresenter != null)
			{
				GroupByAreaMulti oldGroupByAreaMulti = e.OldValue as GroupByAreaMulti;
				if (oldGroupByAreaMulti != null)
				{
					oldGroupByAreaMulti.InitializeDataPresenter(null);
					if (oldGroupByAreaMulti.Parent == dataPresenter)
                        dataPresenter.InternalRemoveLogicalChild(oldGroupByAreaMulti);
				}
				
				dataPresenter._groupByAreaMulti = e.NewValue as GroupByAreaMulti;
				if (dataPresenter._groupByAreaMulti != null)
				{
					dataPresenter._groupByAreaMulti.InitializeDataPresenter(dataPresenter);
					if (dataPresenter._groupByAreaMulti.Parent == null)
                        dataPresenter.InternalAddLogicalChild(dataPresenter._groupByAreaMulti);
				}

				dataPresenter.VerifyGroupByAreaLocation();
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="GroupByAreaMulti"/> presenter used to display the multi-level grouped-by state of the <see cref="DataPresenterBase"/>.
		/// </summary>
		/// <seealso cref="GroupByAreaLocation"/>
		[Bindable(true)]
		public GroupByAreaMulti GroupByAreaMulti
		{
			// Returns the field set by the change callback rather than reading the dependency
			// property.
			get { return _groupByAreaMulti; }
			set
			{				
				this.SetValue(DataPresenterBase.GroupByAreaMultiProperty, value);
			}
		}


		#endregion //GroupByAreaMulti

		#region GroupByAreaStyle

		/// <summary>
		/// Gets/sets the <see cref="System.Windows.Style"/> to be applied to the <see cref="GroupByArea"/>.
		/// </summary>
        /// <seealso cref="GroupByArea"/>
		[Bindable(true), DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style GroupByAreaStyle
		{
			get { return (Style)this.GetValue(DataPresenterBase.GroupByAreaStyleProperty); }
			set { this.SetValue(DataPresenterBase.GroupByAreaStyleProperty, value); }
		}
		#endregion //GroupByAreaStyle		

		#region IsAsyncDataPending

		private static void OnIsAsyncDataPendingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = d as DataPresenterBase;

			// Make sure commands that depend on this value is changed get reevaluated
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Indicates whether there are async records pending to be received from the DataSource.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		public bool IsAsyncDataPending 
		{
			get
			{
				return (bool)this.GetValue(DataPresenterBase.IsAsyncDataPendingProperty);
			}
			internal set
			{
				this.SetValue(DataPresenterBase.IsAsyncDataPendingPropertyKey, KnownBoxes.FromValue(value));
			}
		}


		#endregion //IsAsyncDataPending	
    
		#region IsExporting

		private static void OnIsExportingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = d as DataPresenterBase;

			// Cache the value for performance reasons since checking the
			// dependency property value is fairly costly.
			// 
			dataPresenter._isExporting = (bool)e.NewValue;

			// The tree filter manager's timer is rechecked whenever export starts or stops.
			if ( null != dataPresenter._treeFilterManager )
				dataPresenter._treeFilterManager.VerifyTimer( );

			// Make sure commands that depend on this value is changed get reevaluated
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Returns true while the <see cref="DataPresenterBase"/> is exporting records.
		/// </summary>
		[Browsable(false)]
		public bool IsExporting
		{
			get
			{
				return _isExporting;
			}
			internal set
			{
				this.SetValue(DataPresenterBase.IsExportingPropertyKey, KnownBoxes.FromValue(value));
			}
		}


		
		#endregion //IsExporting	
    
		#region IsGroupByAreaExpanded

		/// <summary>
		/// Gets or sets whether the group by area is expanded.
		/// </summary>
		[Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsGroupByAreaExpanded
		{
			get { return (bool)this.GetValue(DataPresenterBase.IsGroupByAreaExpandedProperty); }
			set { this.SetValue(DataPresenterBase.IsGroupByAreaExpandedProperty, value); }
		}


    
		#endregion //IsGroupByAreaExpanded	

		#region IsNestedDataDisplayEnabled

		private static void OnIsNestedDataDisplayEnabledChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;

			bool newValue = (bool)e.NewValue;

			// Other than setting the cached value, leave the record hierarchy
			// to the record manager so it doesn't get cleared out.
			//
			dataPresenter._cachedIsNestedDataDisplayEnabled = newValue;
		
			if (dataPresenter != null && dataPresenter._recordManager != null)
				dataPresenter._recordManager.OnIsNestedDataDisplayEnabledChanged();
		}

		/// <summary>
		/// Gets/sets whether nested data is displayed.
		/// </summary>
		[Bindable(true), DefaultValue(true)]
		public bool IsNestedDataDisplayEnabled
		{
			// Returns the cache set in the change callback.
			get { return _cachedIsNestedDataDisplayEnabled; }
			set { this.SetValue(DataPresenterBase.IsNestedDataDisplayEnabledProperty, value); }
		}
		#endregion //IsNestedDataDisplayEnabled

		#region IsSychronizedWithCurrentItem

		private static void OnIsSynchronizedWithCurrentItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;

			// Only turning the setting on notifies the record manager, and reading RecordManager
			// allocates it if needed. Turning it off does nothing here.
			if (dataPresenter != null)
				if ((bool)e.NewValue)
					dataPresenter.RecordManager.OnIsSynchronizedWithCurrentItemSet();
		}

		/// <summary>
		/// Gets/sets whether the active record is kept synchronized with the current item of the data source.
		/// </summary>
		public bool IsSynchronizedWithCurrentItem
		{
			get { return (bool)this.GetValue(DataPresenterBase.IsSynchronizedWithCurrentItemProperty); }
			set { this.SetValue(DataPresenterBase.IsSynchronizedWithCurrentItemProperty, value); }
		}
		#endregion //IsSychronizedWithCurrentItem

		#region IsTouchSupportEnabled

		private static void OnIsTouchSupportEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dp = (DataPresenterBase)d;
			// SetCurrentValue changes IsManipulationEnabled without replacing a local value or
			// binding already set on it.
			dp._scrollHelper.IsEnabled = (bool)e.NewValue;
			dp.SetCurrentValue(DataPresenterBase.IsManipulationEnabledProperty, KnownBoxes.FromValue((bool)e.NewValue));
		}

		/// <summary>
		/// Gets/sets whether touch support is enabled.
		/// </summary>
		public bool IsTouchSupportEnabled
		{
			get { return (bool)this.GetValue(DataPresenterBase.IsTouchSupportEnabledProperty); }
			set { this.SetValue(DataPresenterBase.IsTouchSupportEnabledProperty, value); }
		}

		#endregion //IsTouchSupportEnabled

		#region IsUndoEnabled

		private static void OnIsUndoEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = (DataPresenterBase)d;
			dataPresenter._cachedIsUndoEnabled = (bool)e.NewValue;

			// Turning undo off discards the existing history. Turning it back on starts with an
			// empty history.
			if (false.Equals(e.NewValue) && dataPresenter._history != null)
				dataPresenter._history.Clear();
		}

		/// <summary>
		/// Gets/sets whether the undo/redo functionality is enabled.
		/// </summary>
		[Bindable(true)]
		public bool IsUndoEnabled
		{
			get
			{
				// Returns the cache set in the change callback.
				return _cachedIsUndoEnabled;
			}
			set
			{
				this.SetValue(DataPresenterBase.IsUndoEnabledProperty, value);
			}
		}
		#endregion //IsUndoEnabled	
    
        #region ProcessCellInvalidationsSynchronously

        /// <summary>
        /// Static property that indicates if cell invalidations should be processed synchronously.
        /// </summary>
        public static bool ProcessCellInvalidationsSynchronously
        {
            // Static, so one value applies to every presenter in the process. Defaults to false.
            get;
            set;
        }



        #endregion //ProcessCellInvalidationsSynchronously	

        #region RecordContainerGenerationMode

        /// <summary>
        /// Specifies how the RecordPresenter containers are to be generated.
        /// </summary>
        public Infragistics.Windows.Controls.ItemContainerGenerationMode RecordContainerGenerationMode
        {
            get { return (Infragistics.Windows.Controls.ItemContainerGenerationMode)this.GetValue(DataPresenterBase.RecordContainerGenerationModeProperty); }
            set { this.SetValue(DataPresenterBase.RecordContainerGenerationModeProperty, value); }
        }
        #endregion //RecordContainerGenerationMode	
            
		#region RecordLoadMode

        /// <summary>
        /// Gets or sets the mode used to determine when records are loaded into memory in this DataPresenterBase
        /// </summary>
        [DefaultValue(RecordLoadMode.LoadOnDemand)]
		public RecordLoadMode RecordLoadMode
		{
			get { return (RecordLoadMode)this.GetValue(DataPresenterBase.RecordLoadModeProperty); }
			set { this.SetValue(DataPresenterBase.RecordLoadModeProperty, value); }
		}

		#endregion //RecordLoadMode

		#region RecordManager

		/// <summary>
		/// Gets the <see cref="RecordManager"/> object which contains the root records.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public RecordManager RecordManager
		{
			get
			{
				if (_recordManager == null)
				{
					// Created on first access. The Records dependency property is seeded from the
					// new manager's current collection, and the subscription keeps it in step
					// afterwards.
					_recordManager = new RecordManager(this, null, null);

					// Subscribe to the record manager's PropertyChanged so the Records property
					// is kept in sync with it.
					_recordManager.PropertyChanged += new PropertyChangedEventHandler( this.OnRecordManagerPropertyChanged );

					this.SetValue( DataPresenterBase.RecordsPropertyKey, _recordManager.Current );
				}
				return _recordManager;
			}
		}

		internal RecordManager RecordManagerIfAllocated { get { return _recordManager; } }

		private void OnRecordManagerPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			string propertyName = e.PropertyName;

			// Only "Current" is handled. Records and ViewableRecords are both refreshed from the
			// record manager when it changes.
			switch ( propertyName )
			{
				case "Current":
					this.SetValue( DataPresenterBase.RecordsPropertyKey, _recordManager.Current );

					// Restore the viewable records on record manager into the dependency property since
					// it may have changed.
					// 
					this.SetValue( DataPresenterBase.ViewableRecordsPropertyKey, _recordManager.ViewableRecords );
					break;
			}
		}

		#endregion //RecordManager	
        
		#region Records


		/// <summary>
		/// Gets the records collection. This is a read-only property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RecordCollectionBase Records
		{
			get
			{
				// If the data source has been changed since, resync the sources.
				if ( ! _isRecordManagerDataSourceInitialized )
					this.VerifyRecordManagerDataSource( );

				return (RecordCollectionBase)this.GetValue( DataPresenterBase.RecordsProperty );
			}
		}

		#endregion //Records	
    
		#region RecordSelectorExtent

		/// <summary>
		/// NaN is accepted; negative values and either infinity are rejected. For example, NaN is
		/// valid, 0 is valid, 25 is valid, -1 is invalid, and PositiveInfinity is invalid.
		/// </summary>
		private static bool ValidateRecordSelectorExtent(object value)
		{
			double d = (double)value;
			if (double.IsNaN(d))
				return true;

			if (d < 0 || double.IsInfinity(d))
				return false;

			return true;
		}

		private static void OnRecordSelectorExtentChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;

			// The getter reads this cache, and generated styles are invalidated asynchronously, so
			// the visual change may come after the set call returns.
			dataPresenter._cachedRecordSelectorExtent = (double)e.NewValue;

			dataPresenter.InvalidateGeneratedStylesAsync( true );
		}

		/// <summary>
		/// Gets/sets the extent of the <see cref="RecordSelector"/>.
		/// </summary>
		public double RecordSelectorExtent
		{
			get { return _cachedRecordSelectorExtent; }
			set { this.SetValue(DataPresenterBase.RecordSelectorExtentProperty, value); }
		}
		#endregion //RecordSelectorExtent

		#region RecordSelectorErrorIconExtent

		private static void OnRecordSelectorErrorIconExtentChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;

			// Cached for the getter. Styles are invalidated asynchronously, as for
			// RecordSelectorExtent.
			dataPresenter._cachedRecordSelectorErrorIconExtent = (double)e.NewValue;

			dataPresenter.InvalidateGeneratedStylesAsync( true );
		}

		/// <summary>
		/// Gets or sets the with of the error icon displayed in the record selector when a record has one or more cell errors
		/// </summary>
		public double RecordSelectorErrorIconExtent
		{
			get { return _cachedRecordSelectorErrorIconExtent; }
			set { this.SetValue(DataPresenterBase.RecordSelectorErrorIconExtentProperty, value); }
		}

		#endregion //RecordSelectorErrorIconExtent		

		#region RecordSelectorFixButtonExtent

		private static void OnRecordSelectorFixButtonExtentChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dataPresenter = target as DataPresenterBase;

			// Cached for the getter. Styles are invalidated asynchronously, as for
			// RecordSelectorExtent.
			dataPresenter._cachedRecordSelectorFixButtonExtent = (double)e.NewValue;

			dataPresenter.InvalidateGeneratedStylesAsync( true );
		}

		/// <summary>
		/// Gets/sets the extent of the fix button displayed in the <see cref="RecordSelector"/>.
		/// </summary>
		public double RecordSelectorFixButtonExtent
		{
			get { return _cachedRecordSelectorFixButtonExtent; }
			set { this.SetValue(DataPresenterBase.RecordSelectorFixButtonExtentProperty, value); }
		}
        #endregion //RecordSelectorFixButtonExtent		
#endregion //Properties     
	}
	#endregion //DataPresenterBase Class   
}
