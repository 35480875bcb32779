using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


using System.Collections.Specialized;
using System.Data;
using System.Text;
using Infragistics.Collections;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
	/// The container class of a group of <see cref="FieldItem"/> objects.
	/// </summary>
	[ContentProperty("Children")]
	[DefaultProperty("Children")]
	[StyleTypedProperty(Property = "LabelPresenterStyle", StyleTargetType = typeof(FieldGroupLabelPresenter))]
    public class FieldGroup : FieldItem
    {
        #region Private Members

        private FieldLayout _owner;
        private FieldItemCollection _children;

        #endregion //Private Members

        #region Constructors

        /// <summary>
		/// Initializes a <see cref="FieldGroup"/> instance.
		/// </summary>
		public FieldGroup()
		{
            _children = new FieldItemCollection( this );

            // The runtime type is already the derived one here, so placeholder groups never
            // subscribe and their child changes are not forwarded to the owner layout.
            if ( ( this is PlaceholderFieldGroup ) == false )
            {
                _children.CollectionChanged += OnChildrenChanged;
            }
        }

        #endregion //Constructors

        #region Base class overrides

        #region AllowLabelVirtualizationResolved

        /// <summary>
        /// Determines whether the ancestor panel can virtualize the label presenter.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false ), Bindable( true ), ReadOnly( true )]
        public override bool AllowLabelVirtualizationResolved
        {
            get
            {
                DataPresenterBase dp = null;

                if ( this.Owner != null )
                    dp = this.Owner.DataPresenter;

                // Report output never virtualizes group labels, whatever the settings say.
                if (null != dp && dp.IsReportControl)
                    return false; 
	  
                bool? allowLabelVirtualizationSet = null;

                // The layout's field settings take precedence over the presenter's; the presenter
                // is consulted only when the layout leaves the value unset.
                if (null == allowLabelVirtualizationSet && null != this.Owner)
                {
                    if (this.Owner.HasFieldSettings)
                        allowLabelVirtualizationSet = this.Owner.FieldSettings.AllowLabelVirtualization;

                    if (null == allowLabelVirtualizationSet && null != dp && dp.HasFieldSettings)
                        allowLabelVirtualizationSet = dp.FieldSettings.AllowLabelVirtualization;
                }

                // Only an explicit false vetoes here. True or unset falls through to the label
                // checks below.
                if (null != allowLabelVirtualizationSet && !allowLabelVirtualizationSet.Value)
                    return false;

                if ( this.CachedLabel == null )
                    return false;

                if ( this.LabelPresenterStyle != null )
                    return false;

                // don't virtualize the field group labels if we are wrapping the text since
                // we display these otherwise

                if ( this.CachedLabel is string &&
                    string.IsNullOrEmpty( ( string ) this.CachedLabel ) == false &&
                    this.LabelTextWrappingResolved == TextWrapping.NoWrap )
                {
                    return true;
                }

                return false;
            }
        }
		#endregion //AllowLabelVirtualizationResolved

		#region CellContentAlignmentResolved

        /// <summary>
        /// Specifies how the elements of the cell area should be positioned.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false ), Bindable( true ), ReadOnly( true )]
        public override CellContentAlignment CellContentAlignmentResolved 
        {
            get
            {
                // A group's cell area holds only its label, regardless of any alignment settings.
                return CellContentAlignment.LabelOnly;
            }
        }
         
		#endregion //CellContentAlignmentResolved
       
		#region CreateLabelPresenter

        internal override ContentControl CreateLabelPresenter()
        {
            return new FieldGroupLabelPresenter( this );
        }
		#endregion //CreateLabelPresenter

        #region IndexInternal

        internal override int IndexInternal
        {
            get
            {
                // Groups have no position of their own in the layout's index; -1 marks that.
                return -1;
            }
        }
        #endregion // IndexInternal

        #region Initialize

        internal override void Initialize( FieldLayout owner )
        {
            base.Initialize( owner );

            // A null owner or the same owner is a no-op, so a group never loses its layout once it
            // has one.
            if ( owner != null && owner != _owner )
            {
                // The owner is stored before the change is passed on. When the parent
                // re-initializes its children, this group then sees an equal owner and stops,
                // which ends the recursion.
                _owner = owner;
                _children.InitializeFieldLayout( _owner );

                // The owner is passed up as well as down. The parent's own Initialize then runs
                // again over its children, including this one.
                if ( this.ParentFieldGroup != null && 
                    this.ParentFieldGroup.Owner != _owner )
                {
                    this.ParentFieldGroup.Initialize( _owner );
                }
            }
        }
        #endregion // Initialize

        #region InitializeFrom
        /// <summary>
        /// Called when one item should 'copy the settings' from another.
        /// </summary>
        /// <param name="source">Item to copy the settings from</param>
        protected internal override void InitializeFrom( FieldItem source )
        {
            base.InitializeFrom( source );

            FieldGroup sourceFieldGroup = source as FieldGroup;
            if ( sourceFieldGroup == null )
            {
                return;
            }

            this.AllowCollapsing = sourceFieldGroup.AllowCollapsing;
            this.IsCollapsed = sourceFieldGroup.IsCollapsed;
            this.LabelPresenterStyle = sourceFieldGroup.LabelPresenterStyle;
            this.LabelVisibility = sourceFieldGroup.LabelVisibility;
        }
        #endregion // InitializeFrom

        #region InitializeParentGroup
        internal override void InitializeParentGroup( FieldGroup parentGroup )
        {
            base.InitializeParentGroup( parentGroup );

            // A group takes over its parent's layout when they differ. Detaching (a null parent)
            // keeps the current owner.
            if ( parentGroup != null && parentGroup.Owner != null && parentGroup.Owner != _owner )
            {
                this.Initialize( parentGroup.Owner );
            }
        } 
        #endregion // InitializeParentGroup
        
        #region IsFieldItemEquatable

        internal override bool IsFieldItemEquatable(FieldItem fieldItem)
        {
            FieldGroup fieldGroup = fieldItem as FieldGroup;
            // Only another group can be equatable. A field never matches a group.
            if ( fieldGroup == null)
                return false;

            if (base.IsFieldItemEquatable(fieldItem))
                return true;

            if (fieldGroup.LabelTextAlignment != this.LabelTextAlignment)
                return false;

            if (fieldGroup.LabelTextTrimming != this.LabelTextTrimming)
                return false;

            if (fieldGroup.LabelTextWrapping != this.LabelTextWrapping)
                return false;

            if (fieldGroup.LabelPresenterStyle != this.LabelPresenterStyle)
                return false;

            return true;
        }
        #endregion // IsFieldItemEquatable

        #region IsValid

        internal override bool IsValid
        {
            get
            {
                // A group counts as valid only while it has a non-negative index within its parent
                // group.
                return this.IndexInParentGroup >= 0;
            }
        }
        #endregion // IsValid

        #region OnPropertyChanged

        /// <summary>
		/// Called after the value of a <see cref="DependencyProperty">dependency property</see> has changed.
		/// </summary>
		/// <param name="e">Argument associated with the property change</param>
		protected override void OnPropertyChanged( DependencyPropertyChangedEventArgs e )
		{
			base.OnPropertyChanged( e );

			// Every dependency property change is also raised by name, so listeners on the plain
			// property-changed event see it.
			this.RaisePropertyChangedEvent( e.Property.Name );
		}

		#endregion //OnPropertyChanged

        #region SyncCellLabelHeight

        internal override bool SyncCellLabelHeight
        {
            get
            {
                // Group labels always size together with their cells in height; the width override
                // below does the same.
                return true;
            }
        }
        #endregion // SyncCellLabelHeight

        #region SyncCellLabelWidth

        internal override bool SyncCellLabelWidth
        {
            get
            {
                return true;
            }
        }
        #endregion // SyncCellLabelWidth

        #region ToString

        /// <summary>
		/// Returns the string representation of the object.
		/// </summary>
		/// <returns>Field object</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append( "FieldGroup: " );

			// The name wins over the label. A non-string label is ignored, so the result can be
			// just the prefix.
			if ( this.Name != null && this.Name.Length > 0 )
				sb.Append( this.Name );
			else
			{
				string str = this.Label as string;

				if ( str != null && str.Length > 0 )
					sb.Append( str );
			}

			return sb.ToString();
		}

		#endregion //ToString	
        
        #region VisibilityInCellArea

        internal override Visibility VisibilityInCellArea
        {
            get
            {
                // A group's cell-area visibility is simply its resolved visibility.
                return this.VisibilityResolved;
            }
        }
        #endregion // VisibilityInCellArea

        #endregion //Base class overrides

        #region Public Members

        #region AllowCollapsing

        /// <summary>
        /// Identifies the <see cref="AllowCollapsing"/> dependency property
        /// </summary>
        [TypeConverter( typeof( NullableBoolConverter ) )]
        public static readonly DependencyProperty AllowCollapsingProperty = DependencyProperty.Register( "AllowCollapsing",
            typeof( bool? ), typeof( FieldGroup ),
            new FrameworkPropertyMetadata( null,
            new PropertyChangedCallback( OnAllowCollapsingChanged ) ) );

		private static void OnAllowCollapsingChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			FieldGroup fieldGroup = target as FieldGroup;
			Debug.Assert( fieldGroup != null );
			// The resolved value depends on this one, so listeners of the resolved name are
			// notified too.
			fieldGroup.RaisePropertyChangedEvent( "AllowCollapsingResolved" );
		}

		/// <summary>
		/// Returns or sets a value indicating whether the user can collapse the group.
		/// </summary>
		/// <value><b>True</b> if the user can collapse the group; <b>False</b> otherwise</value>
		/// <remarks><p class="body">Group collapsing will only occur for row layouts. In card layouts groups will always be displayed expanded.</p></remarks>
		/// <seealso cref="AllowCollapsingProperty"/>
		/// <seealso cref="IsCollapsed"/>
		/// <seealso cref="AllowCollapsingResolved"/>
		[TypeConverter( typeof( NullableBoolConverter ) )]
		public bool? AllowCollapsing
		{
			get
			{
				return (bool?) this.GetValue( FieldGroup.AllowCollapsingProperty );
			}
			set
			{
				this.SetValue( FieldGroup.AllowCollapsingProperty, value );
			}
		}

		/// <summary>
		/// Returns a value indicating whether the group can be collapsed based on the settings of the parent <see cref="DataPresenterBase"/>
		/// and of the parent <see cref="FieldLayout"/>.
		/// </summary>
		/// <seealso cref="AllowCollapsingProperty"/>
		/// <seealso cref="AllowCollapsing"/>
		/// <seealso cref="IsCollapsed"/>
		/// <seealso cref="FieldLayoutSettings.AllowFieldGroupCollapsing"/>
		/// <seealso cref="FieldLayout.Settings"/>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false ), Bindable( true ), ReadOnly( true )]
		public bool AllowCollapsingResolved
		{
			get
			{
				// Precedence is the group's own value, then the layout's Settings, then the
				// presenter's FieldLayoutSettings, then false. For example, a null group value, an
				// unset layout value and a presenter value of true resolve to true.
				bool? retVal = this.AllowCollapsing;

				if ( retVal != null )
					return retVal.Value;

				FieldLayout fieldLayout = this.Owner;

				if ( fieldLayout != null )
				{
					if ( fieldLayout.HasSettings )
					{
						retVal = fieldLayout.Settings.AllowFieldGroupCollapsing;

						if ( retVal != null )
							return retVal.Value;
					}

					DataPresenterBase dataPresenter = fieldLayout.DataPresenter;

					if ( dataPresenter != null && dataPresenter.HasFieldLayoutSettings )
					{
						retVal = dataPresenter.FieldLayoutSettings.AllowFieldGroupCollapsing;

						if ( retVal != null )
							return retVal.Value;
					}
				}

				return false;
			}
		}

		#endregion //AllowCollapsing

        #region Children

        /// <summary>
		/// Returns a collection of child field items.
		/// </summary>
		/// <seealso cref="FieldItemCollection"/>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public FieldItemCollection Children
		{
            get
            {
                return _children;
            }
		}
		#endregion //Children

        #region IsCollapsed

        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register( "IsCollapsed",
            typeof( bool ), typeof( FieldGroup ),
			new FrameworkPropertyMetadata( KnownBoxes.FalseBox, new PropertyChangedCallback( OnIsCollapsedChanged ) ) );

		private static void OnIsCollapsedChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
            FieldGroup fieldGroup = target as FieldGroup;
			Debug.Assert( fieldGroup != null );

            // Nothing is bumped until the presenter has finished initializing. Earlier changes
            // only store the value.
            if ( null != fieldGroup.Owner &&
                null != fieldGroup._children &&
                null != fieldGroup._owner.DataPresenter &&
                fieldGroup._owner.DataPresenter.IsInitialized )
            {
                fieldGroup.BumpLayoutItemVersion();

                // Only direct children are visited. Nested grandchildren are not bumped here.
                foreach (FieldItem fieldItem in fieldGroup._children)
                {
                    fieldItem.BumpLayoutItemVersion();

                    // bump this property also since it is not affected if we're just bumping the layout item version
                    fieldItem.RaisePropertyChangedEventHelper("VisibilityResolved");
                }

                fieldGroup.Owner.InvalidateGeneratedStylesAsnyc(true, false);
            }
		}

		/// <summary>
		/// Returns or sets a value indicating whether the group is collapsed.
		/// </summary>
		/// <value><b>True</b> if the group is collapsed; <b>False</b> otherwise.</value>
		/// <seealso cref="IsCollapsedProperty"/>
		public bool IsCollapsed
		{
			get
			{
				return (bool) this.GetValue( FieldGroup.IsCollapsedProperty );
			}
			set
			{
				this.SetValue( FieldGroup.IsCollapsedProperty, value );
			}
		}

		#endregion //IsCollapsed

        #region LabelPresenterStyle

        /// <summary>
		/// Identifies the <see cref="LabelPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelPresenterStyleProperty = DependencyProperty.Register( "LabelPresenterStyle",
			typeof( Style ), typeof( FieldGroup ),
			new FrameworkPropertyMetadata( (PropertyChangedCallback) null ),
			new ValidateValueCallback( FieldGroup.ValidateLabelPresenterStyle ) );

		private static bool ValidateLabelPresenterStyle( object value )
		{
			// Null clears the style. A value that is not a Style fails validation, so SetValue
			// throws.
			if ( value == null )
				return true;

			Style style = value as Style;

			if ( style == null )
				return false;

			Utilities.ValidateTargetTypeOfStyle( style, typeof( FieldGroupLabelPresenter ), "FieldGroup.LabelPresenterStyle" );

			return true;
		}

		private static void OnLabelPresenterStyleChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			FieldGroup fieldGroup = target as FieldGroup;
			Debug.Assert( fieldGroup != null );
			fieldGroup.RaisePropertyChangedEvent( "LabelPresenterStyleResolved" );
		}

		/// <summary>
		/// Gets/sets the <see cref="Style"/> to use for the <see cref="FieldGroupLabelPresenter"/>.
		/// </summary>
		/// <seealso cref="FieldGroupLabelPresenter"/>
		/// <seealso cref="FieldLayoutSettings.FieldGroupLabelPresenterStyle"/>
		/// <seealso cref="FieldLayout.Settings"/>
		/// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		/// <seealso cref="LabelPresenterStyleResolved"/>
		public Style LabelPresenterStyle
		{
			get
			{
				return (Style) this.GetValue( FieldGroup.LabelPresenterStyleProperty );
			}
			set
			{
				this.SetValue( FieldGroup.LabelPresenterStyleProperty, value );
			}
		}

		#endregion //LabelPresenterStyle

        #region LabelVisibility

		/// <summary>
		/// Identifies the <see cref="LabelVisibility"/> dependency property
		/// </summary>
		/// <remarks>
		/// <seealso cref="LabelVisibility"/>
		/// </remarks>
		public static readonly DependencyProperty LabelVisibilityProperty = DependencyProperty.Register( "LabelVisibility",
			typeof( Visibility ), typeof( FieldGroup ), new FrameworkPropertyMetadata( KnownBoxes.VisibilityVisibleBox ) );

		/// <summary>
		/// Gets or sets the visibility of the label associated with this data object.
		/// </summary>
		/// <remarks>
		/// <p class="body">This visibility of the label can be controlled by setting the LabelVisibility of 
		/// 1) the data object itself, 2) the field layout that the object is a part of, 
		/// or 3) the entire data presenter itself.</p>
		/// <p class="body">If the LabelVisibility of the object has not been explicitly set, the following
		/// logic will be applied to determine the visibility. A non-null value has to be found in 
		/// these places.</p>
		/// <list type="number">
		/// <item><p class="body">The object's <see cref="LabelVisibility"/> property.</p></item>
		/// <item><p class="body">The <see cref="FieldLayout"/> that the field is part of and the data presenter's 
		/// <see cref="DataPresenterBase.FieldLayoutSettings"/> in that order. This can be traversed up the 
		/// <see cref="HierarchicalRecord">record</see> chain to the data source of the UltraWinDataGrid in which 
		/// object is displayed.</p>
		/// </item>
		/// </list>
		/// <seealso cref="LabelVisibilityProperty"/>
		/// </remarks>
		public Visibility LabelVisibility
		{
			get
			{
				return (Visibility) this.GetValue( FieldGroup.LabelVisibilityProperty );
			}
			set
			{
				this.SetValue( FieldGroup.LabelVisibilityProperty, value );
			}
		}

		#endregion //LabelVisibility

        #region Owner

        /// <summary>
        /// Gets the parent <see cref="FieldLayout"/>.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public override FieldLayout Owner
        {
            get
            {
                return _owner;
            }
        }
        #endregion //Owner

        #endregion //Public Members

        #region Internal Members

        #region IsAncestorOf

        internal bool IsAncestorOf( FieldItem descendant )
        {
            // Starts from the descendant's parent, so an item is never reported as its own
            // ancestor. A null descendant gives false.
            while ( descendant != null )
            {
                if ( descendant.ParentFieldGroup == this )
                    return true;

                descendant = descendant.ParentFieldGroup;
            }

            return false;
        }
        #endregion // IsAncestorOf

        #region LabelPresenterStyleResolved

		/// <summary>
		/// Returns the style to use for the FieldGroupLabelPresenter; i.e. the value of this LabelPresenterStyle property, or the value
        /// set through the field settings otherwise.
		/// </summary>
		/// <seealso cref="FieldLayoutSettings.FieldGroupLabelPresenterStyle"/>
		/// <seealso cref="LabelPresenterStyle"/>
		internal Style LabelPresenterStyleResolved
		{
			get
			{
				// Same precedence as AllowCollapsingResolved: the group's style, then the layout's
				// Settings, then the presenter's FieldLayoutSettings, else null.
				Style style = this.LabelPresenterStyle;

				if ( null != style )
					return style;

				FieldLayout layout = this.Owner;

				if ( layout != null )
				{
					if ( layout.HasSettings )
						style = layout.Settings.FieldGroupLabelPresenterStyle;

					if ( null == style )
					{
						DataPresenterBase dp = layout.DataPresenter;

						return dp != null && dp.HasFieldLayoutSettings
							? dp.FieldLayoutSettings.FieldGroupLabelPresenterStyle
							: null;
					}
				}

				return style;
			}
		}

		#endregion //LabelPresenterStyleResolved

        #region RootGroup

        /// <summary>
        /// Gets the root group that is the owner of this group; i.e. we will traverse 
        /// the ParentFieldGroup chain till we get the root group that does not have a 
        /// ParentFieldGroup.
        /// </summary>
        internal FieldGroup RootGroup
        {
            get
            {
                // Recurses up the parent chain. A group with no parent is its own root.
                if ( this.ParentFieldGroup == null )
                    return this;

                return this.ParentFieldGroup.RootGroup;
            }
        }
        #endregion // RootGroup

        #endregion // Internal Members

        #region Private Members

        private void OnChildrenChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Changes made before an owner is assigned are not reported. Placeholder groups never
            // reach here because they do not subscribe.
            if ( null != _owner )
                _owner.OnFieldItemCollectionChanged( _children, e );
        }
        #endregion //Private Members
    }

    #region PlaceholderFieldGroup Class

    /// <summary>
    /// Group used by tree-view layouts to stand in for a group of another layout. Its children are
    /// rebuilt from the mapped group rather than edited directly.
    /// </summary>
    class PlaceholderFieldGroup : FieldGroup
    {
        #region Private Members

        private FieldItem _mappedTreeField;
        private int _placeholderIndex;

        #endregion // Private Members

        #region Constructor

        internal PlaceholderFieldGroup( FieldLayout owner, FieldGroup mappedGroup )
        {
            // The mapped group is assigned before Initialize so it is already present once the
            // owner is set.
            this.MappedTreeField = mappedGroup;
            this.Initialize( owner );
        }

        #endregion // Constructor

        #region Base Class Overrides

        #region IsInLayout

        internal override bool IsInLayout
        {
            get
            {
                // Layout membership is derived from the mapped item, not from this group's own
                // collection membership.
                FieldItem mt = this.MappedTreeField;

                // The parent group may not be in layout (i.e. collapsed), and in such cases 
                // children aren't in layout either, including this place holder field group.
                return null != mt && mt.IsInLayout && mt.VisibilityResolved != Visibility.Collapsed;
            }
            set
            {
                base.IsInLayout = value;
            }   
        }

        #endregion // IsInLayout

        #region IsPlaceholderForTreeViewInternal

        internal override bool IsPlaceholderForTreeViewInternal
        {
            get
            {
                return true;
            }
        }
        #endregion // IsPlaceholderForTreeViewInternal

        #region IsValid

        internal override bool IsValid
        {
            get
            {
                FieldLayout owner = this.Owner;

                // Valid only inside a tree-view layout and only while the mapped item is itself
                // valid.
                return null != owner && owner.IsTreeView && null != this.MappedTreeField && this.MappedTreeField.IsValid;
            }
        }
        #endregion // IsValid

        internal override FieldItem MappedTreeField
        {
            get
            {
                return this._mappedTreeField;
            }
            set
            {
                this._mappedTreeField = value;
            }
        }

        internal override FieldItem MappedTreeField_NoVerify
        {
            get
            {
                return this._mappedTreeField;
            }
        }

        #region SetPlaceholderIndex

        internal override void SetPlaceholderIndex( int index )
        {
            _placeholderIndex = index;
        }
        #endregion // SetPlaceholderIndex

        #endregion // Base Class Overrides

        #region Internal Members

        #region PlaceholderIndex

        /// <summary>
        /// Holds whatever SetPlaceholderIndex last stored, or 0 if it was never called.
        /// </summary>
        internal int PlaceholderIndex
        {
            get
            {
                return _placeholderIndex;
            }
        }
        #endregion // PlaceholderIndex

        #region InitializeChildren

        internal void InitializeChildren()
        {
            // A mapped item that is not a group leaves the children unchanged.
            FieldGroup group = this.MappedTreeField as FieldGroup;

            if ( null != group )
                this.Children.InitializeFromMappedFields( group.Owner, group );
        }

        #endregion // InitializeChildren

        #endregion // Internal Members
    }

    #endregion // PlaceholderFieldGroup Class
} // namespace Infragistics.Windows.DataPresenter
