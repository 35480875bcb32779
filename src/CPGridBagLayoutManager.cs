/*
 * Lays out a cell presenter's label and cell value elements with a grid bag layout and keeps the
 * resulting rectangle for each. Initialize rebuilds the item list from two reused wrapper items.
 * Each wrapper takes its grid position, spans, weights, alignments, minimum and maximum size and
 * visibility from the field's label or cell layout item. Its preferred size comes from a supplied
 * rectangle, or else from measuring the presenter's element against ConstrainedSize. The manager
 * then lays the items out with itself as the container, so PositionItem receives the results and
 * stores them in CellRect and LabelRect.
 */
namespace Infragistics.Windows.DataPresenter
{
    using Infragistics.Controls.Layouts.Primitives;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    /// <summary>The grid bag layout manager responsible for arranging the contents of a CellPresenter</summary>
    internal class CPGridBagLayoutManager : GridBagLayoutManager, ILayoutContainer
    {
        /// <summary>
        /// Presenter being laid out, set by Initialize and read by the wrappers to find the
        /// elements to measure; null after Initialize was given a null presenter.
        /// </summary>
        private CellPresenterLayoutElementBase _cp;
        /// <summary>
        /// Created once in the constructor and re-added on every Initialize call, so PositionItem
        /// can identify items by reference.
        /// </summary>
        private CPLayoutItem _label;
        private CPLayoutItem _cell;
        /// <summary>
        /// Written by PositionItem during LayoutContainer; both are reset to a zero Rect when
        /// Initialize receives no presenter.
        /// </summary>
        private Rect _cellRect;
        private Rect _labelRect;

        private FieldItem _field;
        /// <summary>
        /// Size handed to Measure by a wrapper that has no usable preferred rectangle.
        /// </summary>
        private Size _constrainedSize;

        #region Constructor

        internal CPGridBagLayoutManager(FieldItem field, Size constrainedSize)
        {
            // The wrappers read the field's layout items and label width, so a field is required
            // from the start.
            GridUtilities.ValidateNotNull(field);

            _field = field;
            _constrainedSize = constrainedSize;
            _label = new CPLayoutItem(this, true);
            _cell = new CPLayoutItem(this, false);
        }

        #endregion //Constructor

        #region Properties

        internal FieldItem Field
        {
            get { return _field; }
        }

        internal Size ConstrainedSize
        {
            get { return _constrainedSize; }
            set
            {
                // Only a change beyond the AreClose tolerance on either dimension stores the size
                // and invalidates the layout, so tiny floating point differences do not trigger a
                // relayout.
                if (GridUtilities.AreClose(_constrainedSize.Width, value.Width) == false ||
                     GridUtilities.AreClose(_constrainedSize.Height, value.Height) == false)
                {
                    _constrainedSize = value;
                    this.InvalidateLayout();
                }
            }
        }

        internal Rect CellRect
        {
            get { return _cellRect; }
        }

        internal Rect LabelRect
        {
            get { return _labelRect; }
        }

        #endregion //Properties

        #region Methods

        #region Initialize

        internal void Initialize(CellPresenterLayoutElementBase cp, Rect availableRect, Rect preferredCellRect, Rect preferredLabelRect)
        {
            _cp = cp;
            // Cleared first so that a null presenter leaves no items from an earlier call.
            this.LayoutItems.Clear();

            if (cp != null)
            {
                // A non-empty rectangle here is used as the item's preferred size as is; passing
                // Rect.Empty makes the item measure its element instead.
                _label.PreferredRect = preferredLabelRect;
                _cell.PreferredRect = preferredCellRect;

                // Each wrapper is registered as both the layout item and its own constraint, since
                // it implements IGridBagConstraint.
                this.LayoutItems.Add(_label, _label);
                this.LayoutItems.Add(_cell, _cell);

                // Verified before any size is calculated; skipped when the field has no owner.
                if (null != _field.Owner)
                    _field.Owner.CellLayoutManager.VerifyLayout();

                // Used only to replace infinite extents: with an infinite available width and a
                // desired width of 120, the layout below runs with a width of 120.
                Size desiredSize = this.CalculatePreferredSize(CalcSizeLayoutContainer.Instance, availableRect);

                if (double.IsPositiveInfinity(availableRect.Width))
                    availableRect.Width = desiredSize.Width;

                if (double.IsPositiveInfinity(availableRect.Height))
                    availableRect.Height = desiredSize.Height;

                // The manager is its own container and the available rectangle is the context,
                // which GetBounds casts back to a Rect.
                this.LayoutContainer(this, availableRect);
            }
            else
            {
                _cellRect = _labelRect = new Rect();
            }
        }

        #endregion //Initialize

        #region ILayoutContainer Members

        /// <summary>
        /// The context must be the Rect passed from Initialize; any other object makes this cast
        /// throw.
        /// </summary>
        Rect ILayoutContainer.GetBounds(object containerContext)
        {
            return (Rect)containerContext;
        }

        void ILayoutContainer.PositionItem(ILayoutItem item, Rect rect, object containerContext)
        {
            // Any item other than the cell wrapper is taken as the label, which holds because only
            // these two wrappers are ever added.
            if (item == _cell)
                _cellRect = rect;
            else
                _labelRect = rect;
        }

        #endregion //ILayoutContainer Members

        #endregion //Methods

        #region CPLayoutItem

        /// <summary>
        /// Wraps the field's label or cell layout item for one layout pass, forwarding most values
        /// while supplying its own preferred size and a zero margin.
        /// </summary>
        private class CPLayoutItem : ILayoutItem, IGridBagConstraint
        {
            private CPGridBagLayoutManager _owner;
            private bool _isLabel;
            Rect _preferredRect;

            #region Constructor

            internal CPLayoutItem(CPGridBagLayoutManager owner, bool isLabel)
            {
                _owner = owner;
                _isLabel = isLabel;
            }

            #endregion //Constructor

            #region Properties

            /// <summary>
            /// Both this and BaseLayoutItem return the same field object, viewed through different
            /// interfaces.
            /// </summary>
            private IGridBagConstraint BaseConstraint
            {
                get
                {
                    FieldItem field = _owner.Field;
                    
                    if (_isLabel)
                        return field.LabelLayoutItem;

                    return field.CellLayoutItem;
                }
            }

            private ILayoutItem BaseLayoutItem
            {
                get
                {
                    FieldItem field = _owner.Field;

                    if (_isLabel)
                        return field.LabelLayoutItem;

                    return field.CellLayoutItem;
                }
            }

            /// <summary>
            /// Null while no presenter is set, which makes PreferredSize report a zero size.
            /// </summary>
            private FrameworkElement Element
            {
                get
                {
                    if (_owner._cp == null)
                        return null;

                    if (_isLabel)
                        return _owner._cp.LabelPresenter;

                    return _owner._cp.CellValuePresenter;
                }
            }

            internal Rect PreferredRect
            {
                get { return _preferredRect; }
                set { _preferredRect = value; }
            }

            #endregion //Properties

            #region ILayoutItem Members

            Size ILayoutItem.MaximumSize
            {
                get { return this.BaseLayoutItem.MaximumSize; }
            }

            Size ILayoutItem.MinimumSize
            {
                get { return this.BaseLayoutItem.MinimumSize; }
            }

            Size ILayoutItem.PreferredSize
            {
                get
                {
                    // A non-empty preferred rectangle takes priority and no element is measured.
                    if (_preferredRect.IsEmpty == false)
                        return _preferredRect.Size;

                    FrameworkElement e = this.Element;
                    if (e == null)
                        return new Size();

                    // Copied from the owner, so narrowing the width below affects only this
                    // measurement.
                    Size constrainedSize = _owner.ConstrainedSize;

                    // If this is the label let the cpLabel know the width of the label being passed
                    // in so it can be taken into account in the call to Measure. This ensures that 
                    // we don't get into width overflow conditions as the width of the cell blows
                    // past the designated width of the template because the label has measured what it
                    // wants
                    if (_isLabel && _owner._cp.Record is TemplateDataRecord)
                    {
                        double labelWidth = _owner._field.GetLabelWidthResolvedHelper(false, false);

                        // A NaN label width means none was resolved, and the constrained width is
                        // kept.
                        if (double.IsNaN(labelWidth) == false)
                            constrainedSize.Width = labelWidth;
                    }

                    e.Measure(constrainedSize);
                    // The element's desired size after measuring is the preferred size given to
                    // the grid bag.
                    return e.DesiredSize;
                }
            }

            Visibility ILayoutItem.Visibility
            {
                get { return this.BaseLayoutItem.Visibility; }
            }

            #endregion //ILayoutItem Members

            #region IGridBagConstraint Members

            int IGridBagConstraint.Column
            {
                get { return this.BaseConstraint.Column; }
            }

            int IGridBagConstraint.ColumnSpan
            {
                get { return this.BaseConstraint.ColumnSpan; }
            }

            float IGridBagConstraint.ColumnWeight
            {
                get { return this.BaseConstraint.ColumnWeight; }
            }

            HorizontalAlignment IGridBagConstraint.HorizontalAlignment
            {
                get { return this.BaseConstraint.HorizontalAlignment; }
            }

            Thickness IGridBagConstraint.Margin
            {
                // Always zero, whatever margin the field's constraint holds.
                get { return new Thickness(); }
            }

            int IGridBagConstraint.Row
            {
                get { return this.BaseConstraint.Row; }
            }

            int IGridBagConstraint.RowSpan
            {
                get { return this.BaseConstraint.RowSpan; }
            }

            float IGridBagConstraint.RowWeight
            {
                get { return this.BaseConstraint.RowWeight; }
            }

            VerticalAlignment IGridBagConstraint.VerticalAlignment
            {
                get { return this.BaseConstraint.VerticalAlignment; }
            }

            #endregion //IGridBagConstraint Members
        }

        #endregion //CPLayoutItem        
    }
}
