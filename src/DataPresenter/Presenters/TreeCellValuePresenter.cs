using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using Infragistics.Windows.Internal;
using System.Windows.Threading;
using Infragistics.AutomationPeers;
using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Used as the cell presenter when a field is being rendered in a cell within a TreeView
	/// </summary>
	[TemplatePart(Name = "PART_Expander", Type = typeof(FrameworkElement))]
	[TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
	[TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]
	public class TreeCellValuePresenter : CellValuePresenter
	{
		#region Member Variables

		private RecordPresenter _recordPresenter;
		private FrameworkElement _expander;
		private PropertyValueTracker _indentPerLevelTracker;
		private bool _inDataContextChanged;

		#endregion //Member Variables	

		#region Constructor
		
		static TreeCellValuePresenter() 
		{
			// Ovveride the DefaultStyleKey so we can control its look
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeCellValuePresenter), new FrameworkPropertyMetadata(typeof(TreeCellValuePresenter)));
        }

		/// <summary>
		/// Initializes a new <see cref="TreeCellValuePresenter"/>
		/// </summary>
		public TreeCellValuePresenter()
		{
		}

		#endregion //Constructor	

		#region Base class overrides

		#region IsCellEnabled

		private bool _isContentEnabled = true;

		internal override bool IsCellEnabled
		{
			get
			{
				bool isCellEnabled = base.IsCellEnabled;

				if (isCellEnabled != _isContentEnabled)
				{
					_isContentEnabled = isCellEnabled;
					this.SetValue(IsContentEnabledPropertyKey, KnownBoxes.FromValue(_isContentEnabled));
				}

				return true;
			}
		}
		#endregion //IsCellEnabled	
    
		#region OnApplyTemplate

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		/// <seealso cref="Control.Template"/>
		/// <seealso cref="TreeCellValuePresenter"/>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.InitializeTreeExpander();
		}
		#endregion //OnApplyTemplate	

		#region OnPropertyChanged

		/// <summary>
		/// Called when the value of a dependency property has changed
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// Support rendering a treeview by listening for changes to the DataContext which should
			// always be a DataRecord
			if (e.Property == FrameworkElement.DataContextProperty)
			{
				// TFS72563
				this._inDataContextChanged = true;

				DataRecord record = this.Record;

				if (record != null)
				{
					this.SetCurrentValue(IsExpandedProperty, KnownBoxes.FromValue(record.IsExpanded));

					// Bind the visibility of the ExpansionIndicationVisibility property so it be picked
					// up by the ExpansionIndicator
					Binding b = new Binding();
					b.Path = new PropertyPath(ExpansionIndicatorVisibilityProperty.Name);
					b.Mode = BindingMode.OneWay;
					b.Source = this.Record;

					this.SetBinding(ExpansionIndicatorVisibilityProperty, b);

					// Determine the Indent from the nesting depth and the view's IndentPerLevel,
					// tracking changes to that setting
					int nestingDepth = record.NestingDepthOfDataRcds;

					if (nestingDepth < 1)
					{
						// NA 2011.1 - Card/Column Layout
						// Clean up when we're not in a treeview now.
						if (_indentPerLevelTracker != null)
							_indentPerLevelTracker = null;

						this.SetValue(IndentPropertyKey, 0d);
					}
					else
					{
						DataPresenterBase dp = record.DataPresenter;

						TreeView tv = dp != null ? dp.CurrentViewInternal as TreeView : null;

						// NA 2011.1 - Card/Column Layout
						if (_indentPerLevelTracker == null && null != tv)
							_indentPerLevelTracker = new PropertyValueTracker(tv, "ViewSettings.IndentPerLevel", this.CalculateIndent);

						this.CalculateIndent();
					}
				}
				else
				{
					BindingOperations.ClearBinding(this, ExpansionIndicatorVisibilityProperty);
				}

				this._inDataContextChanged = false;
			}
		}
		#endregion //OnPropertyChanged	
    
		#region OnRecordPropertyChanged

		/// <summary>
		/// Called when the assoaciated record raises PropertyChanged notification for one of its properties
		/// </summary>
		/// <param name="e">The arg for the event</param>
		protected override void OnRecordPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnRecordPropertyChanged(e);

			DataRecord record = this.Record;

			// TFS25087
			if (record == null)
				return;

			string propertyName = e.PropertyName;

			#region PropertyName == IsExpanded

			if (propertyName == "IsExpanded")
			{
				this.SetCurrentValue(IsExpandedProperty, KnownBoxes.FromValue(this.Record.IsExpanded));
			} 
			#endregion //PropertyName == IsExpanded
		}
		#endregion //OnRecordPropertyChanged	
		
		#region ProcessPreviewMouseLeftButtonDown

		/// <summary>
		/// Methods used to do hit test processing for the preview event for the left button being depressed
		/// </summary>
		/// <param name="e">The arguments associated with the event</param>
		protected override void ProcessPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			DependencyObject source = e.OriginalSource as DependencyObject;

			// TFS70656 - bail out if the button was pressed on an expansion indicator
			// since it should operate independantly of any selection related functions
			ExpansionIndicator expander = source != null ? Utilities.GetAncestorFromType(source, typeof(ExpansionIndicator), true, this) as ExpansionIndicator : null;

			if (expander != null)
				return;

			base.ProcessPreviewMouseLeftButtonDown(e);
		}
		#endregion //ProcessPreviewMouseLeftButtonDown	
    
		#region SetVisualState

		/// <summary>
		/// Sets the current visual state depending on the current state of the element's IsExpanded property
		/// </summary>
		/// <param name="useTransitions"></param>
		protected override void SetVisualState(bool useTransitions)
		{
			base.SetVisualState(useTransitions);			
    
			if (this.IsExpanded)
				VisualStateManager.GoToState(this, "Expanded", useTransitions);
			else
				VisualStateManager.GoToState(this, "Collapsed", useTransitions);
		}

		#endregion //SetVisualState	
    
		#endregion //Base class overrides	
    		
		#region Properties

        #region ExpansionIndicatorVisibility

		/// <summary>
		/// Identifies the <see cref="ExpansionIndicatorVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpansionIndicatorVisibilityProperty = DependencyProperty.Register("ExpansionIndicatorVisibility",
			typeof(Visibility), typeof(TreeCellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.VisibilityHiddenBox, OnExpansionIndicatorVisibilityChanged));

		private static void OnExpansionIndicatorVisibilityChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			TreeCellValuePresenter tc = target as TreeCellValuePresenter;

			// TFS72563
			if (tc != null && !tc._inDataContextChanged && tc.Record != null && !tc.Record.DataPresenter.IsSynchronousControl)
			{
                // This changes the look of the cell so we need to invalidate the lines of the
				// tree view panel.
				//
				TreeViewPanel panel = Utilities.GetAncestorFromType(tc, typeof(TreeViewPanel), true) as TreeViewPanel;

				if (panel != null)
					panel.InvalidateLines();
			}
		}

		/// <summary>
		/// Specifies if the <see cref="ExpansionIndicator"/> should be visible for the associated element
		/// </summary>
		public Visibility ExpansionIndicatorVisibility
		{
			get
			{
				return (Visibility)this.GetValue(ExpansionIndicatorVisibilityProperty);
			}
			set
			{
				this.SetValue(ExpansionIndicatorVisibilityProperty, value);
			}
		}
		#endregion //ExpansionIndicatorVisibility	
    
        #region Indent

		internal static readonly DependencyPropertyKey IndentPropertyKey = DependencyProperty.RegisterReadOnly("Indent",
			typeof(double), typeof(TreeCellValuePresenter), new FrameworkPropertyMetadata(0d));

        /// <summary>
        /// Identifies the read-only <see cref="Indent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IndentProperty  = IndentPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the indentation of the cell based on the nesting depth of its record
		/// </summary>
		/// <seealso cref="IndentProperty"/>
		public double Indent
		{
			get { return (double)this.GetValue(IndentProperty); }
		}
       #endregion //Indent
    	
        #region IsContentEnabled

		private static readonly DependencyPropertyKey IsContentEnabledPropertyKey = DependencyProperty.RegisterReadOnly("IsContentEnabled",
			typeof(bool), typeof(TreeCellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

		/// <summary>
		/// Identifies the read-only <see cref="IsContentEnabled"/> dependency property
		/// </summary>
		/// <seealso cref="IsContentEnabled"/>
		public static readonly DependencyProperty IsContentEnabledProperty = IsContentEnabledPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets whether the content is enabled
		/// </summary>
		/// <seealso cref="IsContentEnabledProperty"/>
		public bool IsContentEnabled
		{
			get { return _isContentEnabled; }
		}
		#endregion //IsContentEnabled	

		#region IsExpanded

		/// <summary>
		/// Identifies the <see cref="IsExpanded"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
			typeof(bool), typeof(TreeCellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, FrameworkPropertyMetadataOptions.AffectsRender, null, CoerceIsExpanded));

		private static object CoerceIsExpanded(DependencyObject target, object value)
		{
			TreeCellValuePresenter treeCell = target as TreeCellValuePresenter;

			if (treeCell != null)
			{
				// BR25495 - Resync the value in case its out of sync.
				DataRecord record = treeCell.Record;
				if (null != record && null != treeCell.DataPresenter)
				{
					if (record.IsExpanded != (bool)value)
						record.IsExpanded = (bool)value;

					// BR25495
					// Take care of cases where the setting does not actually toggle.
					if (record.IsExpanded != (bool)value)
					{
						if (record.DataPresenter.IsSynchronousControl)
							treeCell.ResyncIsExpandedState();
						else
							treeCell.Dispatcher.BeginInvoke(DispatcherPriority.Render, new GridUtilities.MethodDelegate(treeCell.ResyncIsExpandedState));
					}
				}
			}

			return value;
		}

		// Added extracted method so we can set the value async in certain scenarios.
		//
		private void ResyncIsExpandedState()
		{
			if (this.Record != null && this.Record.IsExpanded != (bool)this.GetValue(IsExpandedProperty))
				this.IsExpanded = this.Record.IsExpanded;
		}

		/// <summary>
		/// Indicates if the record is expanded.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				Record record = this.Record;
				if (record == null)
					return false;
				
				return record.IsExpanded;
			}
			set
			{
				this.SetValue( IsExpandedProperty, KnownBoxes.FromValue(value));
			}
		}
		#endregion //IsExpanded

		#endregion // Properties	
    
		#region Methods

		#region Private

		#region CalculateIndent
		
		private void CalculateIndent()
		{
			DataRecord record = this.Record;

			if (record != null)
			{
				int nestingDepth = record.NestingDepthOfDataRcds;

				if (nestingDepth > 0)
				{
					DataPresenterBase dp = record.DataPresenter;

					if ( dp != null )
					{
						this.SetValue(IndentPropertyKey, dp.CurrentViewInternal.LevelIndentationResolved * nestingDepth);
						return;
					}
				}
			}


			this.SetValue(IndentPropertyKey, 0d);
		}
		#endregion //CalculateIndent	
    
		#region InitializeTreeExpander

		private void InitializeTreeExpander()
		{
			this._expander = this.GetTemplateChild("PART_Expander") as FrameworkElement;

			if (this._expander != null)
			{
				this._recordPresenter = Utilities.GetAncestorFromType(this, typeof(RecordPresenter), true) as RecordPresenter;	

				if (this._recordPresenter != null)
				{
					this._recordPresenter.TreeExpander = this._expander;

					if (this.IsLoaded)
						this.Unloaded += this.OnUnloaded;
				}
			}
		}
		#endregion //InitializeTreeExpander	
    
		#region OnLoaded
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= this.OnLoaded;
			this.InitializeTreeExpander();
		}
		#endregion //OnLoaded	
    
		#region OnUnloaded

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			this.Unloaded -= this.OnUnloaded;

			if (this._recordPresenter != null)
			{
				// only release the reference if it's for the current expander element
				if (this._recordPresenter.TreeExpander == this._expander)
				{
					this._recordPresenter.TreeExpander = null;
					this._recordPresenter = null;
				}

				this._expander = null;

				this.Loaded += this.OnLoaded;
			}
		}
		#endregion //OnUnloaded	
    
		#endregion //Private
    
		#endregion //Methods
	}
}
