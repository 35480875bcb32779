/*
 * A non-interactive control that shows one cell value for a run of data records sharing a merged
 * value, with hit testing and focus turned off by default. A panel drives it once per measure
 * pass: OnMeasurePassStarted passes a version number, AddDataRecordContext collects the records,
 * and OnMeasurePassEnded shows or collapses the control, picks a DataContext and measures it. When
 * the version changes, the record list is cleared and begins an update that OnMeasurePassEnded
 * ends. Field changes arrive through a weak PropertyChanged listener, which mirrors the field's
 * IsFixed and IsSelected into dependency properties and refreshes style and visual states.
 * Selection changes also push this control's state into the templated CellValuePresenter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers;
using Infragistics;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A control used to present multiple merged <see cref="Infragistics.Windows.DataPresenter.CellPresenter"/> elements within a <see cref="MergedCellPanel"/> instance.
	/// </summary>
	[DesignTimeVisible(false)]
	[TemplatePart(Name = "PART_CellValuePresenter", Type = typeof(CellValuePresenter))]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "Selected")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "FieldSelected")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "Unselected")]
    public class MergedCellPresenter : Control, IWeakEventListener
	{
        #region Member Variables

        /// <summary>
        /// Mutable backing list, cleared in VerifyVersion and filled by AddDataRecordContext;
        /// BeginUpdate in VerifyVersion and EndUpdate in OnMeasurePassEnded bracket each pass.
        /// </summary>
        private ObservableCollectionExtended<DataRecord> _dataRecordsInternal = new ObservableCollectionExtended<DataRecord>();
        /// <summary>
        /// Read-only view over the backing list, exposed as DataRecords.
        /// </summary>
        private ReadOnlyObservableCollection<DataRecord> _dataRecords;
        /// <summary>
        /// Starts at -1, so the first VerifyVersion call with any other version clears the list and
        /// begins an update.
        /// </summary>
        private int _panelMeasureVersion = -1;

        private CellStyleSelectorHelper _styleSelectorHelper;
		/// <summary>
		/// Template part; null until a template supplying a CellValuePresenter under that name is
		/// applied.
		/// </summary>
		private CellValuePresenter		_cvp;
        /// <summary>
        /// Holds the current Field so OnFieldChanged can remove the listener from the previous
        /// field; the Field getter reads this field rather than the dependency property.
        /// </summary>
        private Field                   _cachedField;
        /// <summary>
        /// Set in OnApplyTemplate; while false, UpdateVisualStates does nothing.
        /// </summary>
        private bool _hasVisualStateGroups;

        #endregion //Member Variables

        #region Constructors

        static MergedCellPresenter()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MergedCellPresenter), new FrameworkPropertyMetadata(typeof(MergedCellPresenter)));
            // Hit testing and focus are off by default for every instance.
            UIElement.IsHitTestVisibleProperty.OverrideMetadata(typeof(MergedCellPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
            UIElement.FocusableProperty.OverrideMetadata(typeof(MergedCellPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
        }

		/// <summary>
		/// Initializes a new <see cref="MergedCellPresenter"/>
		/// </summary>
		public MergedCellPresenter()
        {
            // Built in the public constructor so DataRecords is never null, whichever constructor
            // is used.
            _dataRecords = new ReadOnlyObservableCollection<DataRecord>(_dataRecordsInternal);
        }

        /// <summary>
        /// Initializes a new <see cref="MergedCellPresenter"/>
        /// </summary>
        internal MergedCellPresenter(Field field, int measureVersion)
            : this()
        {
            // Only this constructor creates the style helper; with the public constructor it stays
            // null and InvalidateStyleSelector does nothing.
            _styleSelectorHelper = new CellStyleSelectorHelper(this);

            // Setting the property runs OnFieldChanged, which hooks the listener and copies the
            // field's state.
            this.Field = field;

            // Puts the new presenter into the given measure version, clearing the list and
            // beginning an update unless the version is -1.
            this.VerifyVersion(measureVersion);
        }

		#endregion //Constructors

        #region Base Class Overrides

        #region OnApplyTemplate

        ///<summary>
        ///When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        ///</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast yields null when the part is missing or of another type, leaving
            // SyncCVPProperties a no-op.
            _cvp = this.GetTemplateChild("PART_CellValuePresenter") as CellValuePresenter;

            // Pushes the current state into the newly found CellValuePresenter.
            this.SyncCVPProperties();

            // Must be set before UpdateVisualStates, which returns early when there are no visual
            // state groups.
            _hasVisualStateGroups = VisualStateUtilities.GetHasVisualStateGroups(this);

            UpdateVisualStates(false);
        }

        #endregion //OnApplyTemplate

        #endregion //Base Class Overrides

        #region Properties

        #region DataRecords

        /// <summary>
        /// Returns a read-only collection of data records for which this merged cell presenter has been created.
        /// </summary>
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public ReadOnlyObservableCollection<DataRecord> DataRecords
        {
            get { return _dataRecords; }
        }

        #endregion //DataRecords

        #region Field

        private static readonly DependencyPropertyKey FieldPropertyKey =
            DependencyProperty.RegisterReadOnly("Field", typeof(Field), typeof(MergedCellPresenter),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFieldChanged)));

        /// <summary>
        /// Identifies the <see cref="Field"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FieldProperty = FieldPropertyKey.DependencyProperty;

        /// <summary>
        /// Moves the weak listener from the old field to the new one and copies the new field's
        /// selected and fixed states.
        /// </summary>
        private static void OnFieldChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            MergedCellPresenter mc = target as MergedCellPresenter;

            // remove our listener
            if (null != mc._cachedField)
                PropertyChangedEventManager.RemoveListener(mc._cachedField, mc, string.Empty);

            // Cached before the listener is added, so the Field getter already returns the new
            // value.
            mc._cachedField = e.NewValue as Field;

            if (null != mc._cachedField)
            {
                // hook up our listener for field property changes
                PropertyChangedEventManager.AddListener(mc._cachedField, mc, string.Empty);

                // Initial copy of the field's state; later changes arrive through
                // OnFieldPropertyChanged.
                mc.SetValue(MergedCellPresenter.IsFieldSelectedProperty, mc._cachedField.IsSelected ? KnownBoxes.TrueBox : KnownBoxes.FalseBox);
                mc.SetValue(MergedCellPresenter.IsFixedPropertyKey, mc._cachedField.IsFixed ? KnownBoxes.TrueBox : KnownBoxes.FalseBox);

                mc.UpdateVisualStates(false);

                mc.InvalidateStyleSelector();
            }
        }

        /// <summary>
        /// Gets (or sets internally) the instance that this object represents.
        /// </summary>
        public Field Field
        {
            get { return _cachedField; }
            // Goes through the read-only key, so only internal code can change the field.
            internal set { this.SetValue(FieldPropertyKey, value); }
        }

        #endregion //Field

        #region IsFieldSelected

        /// <summary>
        /// Identifies the <see cref="IsFieldSelected"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsFieldSelectedProperty =
            CellValuePresenter.IsFieldSelectedProperty.AddOwner(typeof(MergedCellPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(MergedCellPresenter.OnVisualStatePropertyChanged)));

        /// <summary>
        /// Indicates whether the field is selected
        /// </summary>
        /// <seealso cref="IsFieldSelectedProperty"/>
        /// <seealso cref="CellValuePresenter.IsFieldSelected"/>
        public bool IsFieldSelected
        {
            get { return (bool)this.GetValue(MergedCellPresenter.IsFieldSelectedProperty); }
            // Always throws; the value changes only through the dependency property, which
            // OnFieldChanged and OnFieldPropertyChanged set.
            set { throw new NotSupportedException(DataPresenterBase.GetString("LE_NotSupportedException_3")); }
        }

        #endregion //IsFieldSelected

        #region IsFixed

        /// <summary>
        /// Shares OnVisualStatePropertyChanged, so a change refreshes visual states and syncs the
        /// CellValuePresenter.
        /// </summary>
        private static DependencyPropertyKey IsFixedPropertyKey =
            DependencyProperty.RegisterReadOnly("IsFixed", typeof(bool), typeof(MergedCellPresenter),
                new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="IsFixed"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsFixedProperty =
            IsFixedPropertyKey.DependencyProperty;

        /// <summary>
        /// Indicates whether the field is fixed
        /// </summary>
        /// <seealso cref="IsFixedProperty"/>
        [Bindable(true)]
        [ReadOnly(true)]
        public bool IsFixed
        {
            get { return (bool)this.GetValue(MergedCellPresenter.IsFixedProperty); }
        }

        #endregion //IsFixed
        
        #region IsOpacityReduced
        
        /// <summary>
        /// Identifies the <see cref="IsOpacityReduced"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsOpacityReducedProperty =
            RecordPresenter.IsOpacityReducedProperty.AddOwner(typeof(MergedCellPresenter));

        /// <summary>
        /// Indicates whether the opacity of the presenter is reduced
        /// </summary>
        /// <seealso cref="IsOpacityReducedProperty"/>
        public bool IsOpacityReduced
        {
            get { return (bool)this.GetValue(MergedCellPresenter.IsOpacityReducedProperty); }
        }

        #endregion //IsOpacityReduced

        #region IsRecordSelected

        /// <summary>
        /// Identifies the <see cref="IsRecordSelected"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsRecordSelectedProperty =
            CellValuePresenter.IsRecordSelectedProperty.AddOwner(typeof(MergedCellPresenter));

        /// <summary>
        /// Indicates whether the record is selected
        /// </summary>
        /// <seealso cref="IsRecordSelectedProperty"/>
        [ReadOnly(true)]
        [Bindable(true)]
        public bool IsRecordSelected
        {
            // Registered without a change callback, so unlike IsSelected a change here does not
            // refresh visual states.
            get { return (bool)this.GetValue(MergedCellPresenter.IsRecordSelectedProperty); }
        }

        #endregion //IsRecordSelected

        #region IsSelected
        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            CellValuePresenter.IsSelectedProperty.AddOwner(typeof(MergedCellPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(MergedCellPresenter.OnVisualStatePropertyChanged)));

        /// <summary>
        /// Indicates whether the cell is selected
        /// </summary>
        /// <seealso cref="IsSelectedProperty"/>
        [ReadOnly(true)]
        [Bindable(true)]
        public bool IsSelected
        {
            get { return (bool)this.GetValue(MergedCellPresenter.IsSelectedProperty); }
        }
        #endregion //IsSelected

		#region SharesEdgeWithPreviousSibling

		private static readonly DependencyPropertyKey SharesEdgeWithPreviousSiblingPropertyKey = DependencyProperty.RegisterReadOnly("SharesEdgeWithPreviousSibling", typeof(bool), typeof(MergedCellPresenter), new FrameworkPropertyMetadata());

		/// <summary>
		/// Identifies the <see cref="SharesEdgeWithPreviousSibling"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SharesEdgeWithPreviousSiblingProperty = SharesEdgeWithPreviousSiblingPropertyKey.DependencyProperty;

		/// <summary>
		/// Indicates whether the border (if applicable) for this presenter should be suppressed because it would duplicate the border of the preceding <see cref="MergedCellPresenter"/> within the <see cref="MergedCellPanel"/>.
		/// </summary>
		/// <seealso cref="SharesEdgeWithPreviousSiblingProperty" />
		public bool SharesEdgeWithPreviousSibling
		{
			get { return (bool)this.GetValue(MergedCellPresenter.SharesEdgeWithPreviousSiblingProperty); }
			// Uses a shared boxed bool from KnownBoxes.FromValue instead of boxing a new one.
			internal set { this.SetValue(MergedCellPresenter.SharesEdgeWithPreviousSiblingPropertyKey, KnownBoxes.FromValue(value)); }
		}

		#endregion //SharesEdgeWithPreviousSibling

		#region Value

		private static readonly DependencyPropertyKey ValuePropertyKey = DependencyProperty.RegisterReadOnly("Value", typeof(object), typeof(MergedCellPresenter), new FrameworkPropertyMetadata());

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueProperty = ValuePropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the value of the first cell within the group.
		/// </summary>
		public object Value
		{
			get { return this.GetValue(MergedCellPresenter.ValueProperty); }
			// Settable only internally, through the read-only key.
			internal set { this.SetValue(MergedCellPresenter.ValuePropertyKey, value); }
		}

		#endregion //Value

        #endregion //Properties

        #region Methods

        #region Internal
        /// <summary>
        /// Number of records collected since the last version change.
        /// </summary>
        internal int ActiveDataRecordCount
        {
            get { return _dataRecordsInternal.Count; }
        }

        /// <summary>
        /// Adds with no duplicate check, so a caller can test with HasDataRecordContext first; the
        /// result is always false.
        /// </summary>
        internal bool AddDataRecordContext(DataRecord dataRecord)
        {
            _dataRecordsInternal.Add(dataRecord);

            
            return false;
        }

        internal bool HasDataRecordContext(DataRecord dataRecord)
        {
            return _dataRecords.Contains(dataRecord);
        }

        /// <summary>
        /// Ends the pass. Fewer than two records means nothing is merged and the control is hidden;
        /// otherwise it is shown, given a DataContext from the group, and measured at the given
        /// size.
        /// </summary>
        internal void OnMeasurePassEnded(Size size)
        {
            // Ends the update begun in VerifyVersion when the version changed.
            _dataRecordsInternal.EndUpdate();

            if (this.ActiveDataRecordCount < 2)
            {
                // SetCurrentValue changes the effective value without replacing a binding or style
                // setter on Visibility.
                this.SetCurrentValue(VisibilityProperty, KnownBoxes.VisibilityCollapsedBox);
                this.DataContext = null;
            }
            else
            {
                this.SetCurrentValue(VisibilityProperty, KnownBoxes.VisibilityVisibleBox);

                DataRecord dr = this.DataContext as DataRecord;
                // A DataContext that is still in the group is kept, so it does not change on every
                // pass.
                if (null == dr || _dataRecordsInternal.Contains(dr) == false)
                {
                    // select a reasonable DataContext
                    this.DataContext = _dataRecordsInternal[_dataRecordsInternal.Count / 2];
                }

                // Only a visible presenter is measured.
                this.Measure(size);
            }
        }

        internal void OnMeasurePassStarted(int measureVersion)
        {
            this.VerifyVersion(measureVersion);
        }

        #endregion //Internal

        #region Private

        /// <summary>
        /// Needs both a field and the helper, which exists only when the internal constructor was
        /// used.
        /// </summary>
        private void InvalidateStyleSelector()
        {
            if (this.Field != null && _styleSelectorHelper != null)
                _styleSelectorHelper.InvalidateStyle();
        }

        /// <summary>
        /// Invoked when a property of the <see cref="Field"/> changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFieldPropertyChanged(PropertyChangedEventArgs e)
        {
            string name = e.PropertyName;

            switch (name)
            {
                case "IsFixed":
                    // When there is no field or it is not fixed, the local value is cleared and
                    // the default false applies; otherwise it is set to true.
                    this.SetValue(MergedCellPresenter.IsFixedPropertyKey, _cachedField == null || _cachedField.IsFixed == false ? DependencyProperty.UnsetValue : KnownBoxes.TrueBox);
                    this.UpdateVisualStates();
                    break;
                case "MergedCellPresenterStyleResolved":
                    this.InvalidateStyleSelector();
                    break;
                case "IsSelected":
                    // Same pattern as IsFixed: the value is cleared back to the default false
                    // unless the field exists and is selected.
                    this.SetValue(MergedCellPresenter.IsFieldSelectedProperty, _cachedField == null || _cachedField.IsSelected == false ? DependencyProperty.UnsetValue : KnownBoxes.TrueBox);
                    this.UpdateVisualStates();
                    break;
            }
        }

        /// <summary>
        /// Sets the common state first, then the selection state; the control's own IsSelected
        /// takes priority over the field's selection.
        /// </summary>
        private void SetVisualState(bool useTransitions)
        {
            // First - take care of the IsMouseOver visual state
            if (this.IsMouseOver)
                VisualStateUtilities.GoToState(this, useTransitions, "MouseOver", "Normal");
            else
                VisualStateManager.GoToState(this, "Normal", useTransitions);

            // Then - take care of the field selection visual states
            if (this.IsSelected)
                VisualStateManager.GoToState(this, "Selected", useTransitions);
            else if (this.Field.IsSelected)
                VisualStateUtilities.GoToState(this, useTransitions, "FieldSelected", "Selected");
            else
                VisualStateManager.GoToState(this, "Unselected", useTransitions);
        }

        /// <summary>
        /// Does nothing until a template has supplied the CellValuePresenter.
        /// </summary>
        internal void SyncCVPProperties()
        {
            if (_cvp != null)
                _cvp.SynchWithMergedCellState(this);
        }

        /// <summary>
        /// Shared change callback for IsFieldSelected, IsFixed and IsSelected.
        /// </summary>
        internal static void OnVisualStatePropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            MergedCellPresenter mc = target as MergedCellPresenter;

            if (null != mc)
            {
                mc.UpdateVisualStates();

                if (null != mc._cvp)
                    mc._cvp.SynchWithMergedCellState(mc);
            }
        }

        /// <summary>
        /// Refreshes the visual state of the control.
        /// </summary>
        protected void UpdateVisualStates()
        {
            this.UpdateVisualStates(true);
        }

        /// <summary>
        /// Refreshes the visual state of the control.
        /// </summary>
        protected void UpdateVisualStates(bool useTransitions)
        {
            if (!_hasVisualStateGroups)
                return;

            // Before the control is loaded, states are applied without transitions, so the first
            // state shows immediately.
            if (!this.IsLoaded)
                useTransitions = false;

            this.SetVisualState(useTransitions);
        }

        private void VerifyVersion(int measureVersion)
        {
            // A repeated call with the same version keeps the records already collected in this
            // pass.
            if (measureVersion == _panelMeasureVersion)
                return;

            // The update starts before the list is cleared, so the clear falls inside the same
            // update that OnMeasurePassEnded ends.
            _dataRecordsInternal.BeginUpdate();
            _panelMeasureVersion = measureVersion;

            _dataRecordsInternal.Clear();
        }
        #endregion //Private

        #endregion //Methods

        #region IWeakEventListener Members
        /// <summary>
        /// Handles only PropertyChangedEventManager events sent by a Field and reports them as
        /// handled; everything else returns false.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                PropertyChangedEventArgs args = e as PropertyChangedEventArgs;
                if (null != args)
                {
                    if (sender is Field)
                        this.OnFieldPropertyChanged(args);
                    else
                        return false;

                    return true;
                }
            }

            return false;
        }

        #endregion //IWeakEventListener Members        

        #region CellStyleSelectorHelper Class

        /// <summary>
        /// Supplies this presenter's style from the data presenter's merged cell style selector.
        /// </summary>
        private class CellStyleSelectorHelper : Infragistics.Windows.Helpers.StyleSelectorHelperBase
        {
            #region Private Members

            private MergedCellPresenter _mergedCell;

            #endregion //Private Members

            #region Constructor

            internal CellStyleSelectorHelper(MergedCellPresenter mergedCell)
                : base(mergedCell)
            {
                _mergedCell = mergedCell;
            }

            #endregion //Constructor

            #region Base Class Overrides


            public override System.Windows.Style Style
            {
                // Walks from the presenter to its field, the field's layout and that layout's data
                // presenter, returning null if any link is missing; otherwise the selector chooses
                // the style.
                get
                {
                    if (null == _mergedCell)
                        return null;

                    Field field = _mergedCell.Field;

                    if (null == field)
                        return null;

                    FieldLayout fl = field.Owner;

                    if (null == fl)
                        return null;

                    DataPresenterBase dp = fl.DataPresenter;

                    if (null == dp)
                        return null;

                    return dp.InternalMergedCellPresenterStyleSelector.SelectStyle(field, _mergedCell);
                }
            }
            #endregion //Base Class Overrides
        }

        #endregion //CellStyleSelectorHelper
    }
}
