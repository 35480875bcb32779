using Infragistics.Windows.Internal;
using Infragistics.Windows.Helpers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>  
    /// Settings for a view that displays records as a tree.
    /// </summary>
    /// <remarks>
    /// <p class="body">Determines the indentation, filtering behavior, selection depth and tree lines of the records in the grid area.</p>
    /// </remarks>
    /// <see cref="GridViewSettingsBase"/>
    public class TreeViewSettings : GridViewSettingsBase
    {
        #region Base Class Overrides

        #region OnControlInitialized

        /// <summary>
        /// This method is invoked when the Control property to this settings object is set. This should only happen once. This is a hook 
        /// for settings that may need to initialize some state on the presenter.
        /// </summary>
        protected internal override void OnControlInitialized()
        {
        }

        #endregion //OnControlInitialized

        #region Reset
        /// <summary>
        /// Resets the settings object to its default values.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void Reset()
        {
            // Clears local values so each property falls back to its registered default. Any
            // property added here also needs a matching check in ShouldSerialize.
            base.Reset();

            this.ClearValue(FilterResultsDisplayModeProperty);
            this.ClearValue(IndentPerLevelProperty);
            this.ClearValue(SelectionDepthModeProperty);
            this.ClearValue(TreeFieldNameProperty);
            this.ClearValue(TreeLinePenProperty);
            this.ClearValue(TreeLineVisibilityProperty);
        }
		#endregion //Reset

        #region ShouldSerialize
        /// <summary>
        /// Returns whether any of the custom settings should be serialized
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShouldSerialize()
        {
            // True when any property differs from its default. SelectionDepthMode is compared
            // against GetMetadata(this), so a type-specific default applies to it, while the
            // others use DefaultMetadata. A null, empty or whitespace-only TreeFieldName counts as
            // unset, and any non-null TreeLinePen counts as set.
            return base.ShouldSerialize() ||
                this.FilterResultsDisplayMode != (TreeViewFilterResultsDisplayMode)FilterResultsDisplayModeProperty.DefaultMetadata.DefaultValue ||
                this.IndentPerLevel != (double)IndentPerLevelProperty.DefaultMetadata.DefaultValue ||
                this.SelectionDepthMode != (SelectionDepthMode)SelectionDepthModeProperty.GetMetadata(this).DefaultValue ||
                (this.TreeFieldName != null && this.TreeFieldName.Trim() != string.Empty) ||
                this.TreeLinePen != null ||
                this.TreeLineVisibility != (Visibility)TreeLineVisibilityProperty.DefaultMetadata.DefaultValue;
        }
        #endregion // ShouldSerialize 
        
        #endregion //Base Class Overrides

        #region Properties

        #region Public Properties

        #region FilterResultsDisplayMode
    
        /// <summary>
        /// Determines the behavior when filtering a TreeView and records that match the filter criteria are found
        /// </summary>
        /// <seealso cref="TreeViewFilterResultsDisplayMode"/>
        public TreeViewFilterResultsDisplayMode FilterResultsDisplayMode
        {
            get
            {
                // Default is ShowWithAncestors, the value ShouldSerialize compares against.
                return (TreeViewFilterResultsDisplayMode)this.GetValue(TreeViewSettings.FilterResultsDisplayModeProperty);
            }
            set
            {
                this.SetValue(TreeViewSettings.FilterResultsDisplayModeProperty, value);
            }
        }
        #endregion // FilterResultsDisplayMode 
    
        #region IndentPerLevel

        /// <summary>
        /// Runs for every value set and for the registered default. Returning false makes SetValue
        /// throw ArgumentException. A boxed value of another numeric type fails the type test even
        /// when it would convert.
        /// </summary>
        private static bool ValidateIndentPerLevel(object value)
		{
            if ( ! (value is double) )
                return false;

			// The renderer multiplies this value by nesting depth to place ancestor lines, so NaN
			// or infinity would yield non-finite X positions.
			if ( double.IsNaN((double)value) || double.IsInfinity((double)value) )
				return false;

			// IndentPerLevel cannot be negative
			return (double)value >= 0;
		}
	
        /// <summary>
        /// Returns/sets the distance a child record is indented under a parent record.
        /// </summary>
        /// <remarks>
        /// <para class="body">The IndentPerLevel returns or sets how far a child record is indented under a parent record. Smaller values will cause all child records to appear more closely underneath the parent record. Larger values will separate tree levels making finer distinctions easier.</para>
        /// </remarks>
        public double IndentPerLevel
        {
            get
            {
                // The cast holds because the registered default is the double 15 and validation
                // admits only doubles.
                return (double)this.GetValue(TreeViewSettings.IndentPerLevelProperty);
            }
            set
            {
                // Throws ArgumentException for negative, NaN or infinite values; 0 is accepted.
                this.SetValue(TreeViewSettings.IndentPerLevelProperty, value);
            }
        }
        #endregion // IndentPerLevel 
    
        #region SelectionDepthMode Property

        /// <summary>
        /// Indicates the behavior for determining whether unbound child records within
        /// tree nodes that appear to be collapsed are selected during a 'select all' 
        /// operation or cell range selection where the range has an end created using 
        /// the end key or ctrl+end.
        /// </summary>
        [Description("Determines which records are included when doing a Record or Cell Range selection")]
        [Category("Behavior")]
        public SelectionDepthMode SelectionDepthMode
        {
            get
            {
                // Default is VisibleOnly, read through GetMetadata(this) by ShouldSerialize.
                return (SelectionDepthMode)this.GetValue(TreeViewSettings.SelectionDepthModeProperty);
            }
            set
            {
                this.SetValue(TreeViewSettings.SelectionDepthModeProperty, value);
            }
        }
        #endregion // SelectionDepthMode Property

        #region TreeFieldName
    
        /// <summary>
        /// Returns/sets the name of the field that any tree lines apply to.
        /// </summary>
        /// <remarks>
        /// <p class="body">The <b>TreeFieldName</b> property enables the physical lines portraying parent/child relationships to be associated with a particular field.  When this property is not set explicitly, it will default to the first viewable field.</p>
        /// </remarks>
        [DefaultValue(null)]
        public string TreeFieldName
        {
            get
            {
                // Default is null; ShouldSerialize also treats whitespace as unset.
                return (string)this.GetValue(TreeViewSettings.TreeFieldNameProperty);
            }
            set
            {
                this.SetValue(TreeViewSettings.TreeFieldNameProperty, value);
            }
        }
        #endregion //TreeFieldName
    
        #region TreeLinePen
    
        /// <summary>
        /// Returns or sets the pen that determines the line color, type, and characteristics of the hierarchical relationship lines.
        /// </summary>
        /// <remarks>
        /// <p class="body">The <b>Pen</b> object returned or set by the <b>TreeLinePen</b> property determines the line color, type, and characteristics of the tree lines.</p>
        /// </remarks>
        [DefaultValue(null)]
        public System.Windows.Media.Pen TreeLinePen
        {
            get
            {
                // Default is null, which ShouldSerialize treats as unset.
                return (System.Windows.Media.Pen)this.GetValue(TreeViewSettings.TreeLinePenProperty);
            }
            set
            {
                this.SetValue(TreeViewSettings.TreeLinePenProperty, value);
            }
        }
        #endregion //TreeLinePen
    
        #region TreeLineVisibility
    
        /// <summary>
        /// Returns or sets the visibility of lines in a DataPresenter with an organizational tree structure. 
        /// </summary>
        /// <remarks>
        /// <p class="body">The <b>TreeLineVisibility</b> property determines the visibility of tree lines in the organizational hierarchy. They can either be Visible or Collapsed (hidden).</p>
        /// </remarks>
        public System.Windows.Visibility TreeLineVisibility
        {
            get
            {
                // Default is Visible. The tree line renderer draws only when this is exactly
                // Visible, so Hidden and Collapsed both suppress lines.
                return (System.Windows.Visibility)this.GetValue(TreeViewSettings.TreeLineVisibilityProperty);
            }
            set
            {
                this.SetValue(TreeViewSettings.TreeLineVisibilityProperty, value);
            }
        }
        #endregion //TreeLineVisibility
    
        #endregion //Public Properties

        #endregion //Properties

        #region DependencyProperties

        #region FilterResultsDisplayMode
    
        /// <summary>
        /// Identifies the <see cref="FilterResultsDisplayMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FilterResultsDisplayModeProperty = DependencyProperty.Register("FilterResultsDisplayMode",
            typeof(TreeViewFilterResultsDisplayMode),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata(
                TreeViewFilterResultsDisplayMode.ShowWithAncestors ));
        #endregion //FilterResultsDisplayMode
    
        #region IndentPerLevel

        /// <summary>
        /// Identifies the <see cref="IndentPerLevel"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IndentPerLevelProperty = DependencyProperty.Register("IndentPerLevel",
            typeof(double),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata(
                (double)15), 
            new ValidateValueCallback(ValidateIndentPerLevel)
            );
        #endregion // IndentPerLevel 

        #region SelectionDepthModeProperty

        /// <summary>
        /// Identifies the <see cref="SelectionDepthMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SelectionDepthModeProperty = DependencyProperty.Register("SelectionDepthMode",
            typeof(SelectionDepthMode),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata(SelectionDepthMode.VisibleOnly));
        #endregion // SelectionDepthModeProperty 
        
        #region TreeFieldName
    
        /// <summary>
        /// Identifies the <see cref="TreeFieldName"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TreeFieldNameProperty = DependencyProperty.Register("TreeFieldName",
            typeof(string),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        #endregion //TreeFieldName
    
        #region TreeLinePen
    
        /// <summary>
        /// Identifies the <see cref="TreeLinePen"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TreeLinePenProperty = DependencyProperty.Register("TreeLinePen",
            typeof(System.Windows.Media.Pen),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        #endregion //TreeLinePen
    
        #region TreeLineVisibility
    
        /// <summary>
        /// Identifies the <see cref="TreeLineVisibility"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TreeLineVisibilityProperty = DependencyProperty.Register("TreeLineVisibility",
            typeof(System.Windows.Visibility),
            typeof(TreeViewSettings),
            new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox));
        #endregion //TreeLineVisibility
    
        #endregion //DependencyProperties
   
    }
}
