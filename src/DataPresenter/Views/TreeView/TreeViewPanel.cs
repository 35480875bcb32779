using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Infragistics.Shared;
using Infragistics.Windows.Helpers;
using System.Windows.Documents;
using Infragistics.Windows.Internal;



namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
	/// Panel used as the ItemsPanel of a <see cref="TreeViewRecordPresenter"/> used to provide TreeView layout
	/// </summary>
	public sealed class TreeViewPanel : GridViewPanelFlat
	{
		#region Member Vars

		/// <summary>
		/// Holds the pen the tree line renderers draw with. MeasureOverride binds it to the
		/// DataPresenterBrushKeys.TreeLinePen resource, and coercion replaces it with
		/// ViewSettings.TreeLinePen whenever that is set. Any change repaints the lines.
		/// </summary>
		internal static readonly DependencyProperty ConnectorLinePenProperty = DependencyProperty.Register("ConnectorLinePen",
			typeof(Pen), typeof(TreeViewPanel),
			new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnConnectorLinePenChanged),
				new CoerceValueCallback(CoerceConnectorLinePen)));

        /// <summary>
        /// One renderer per TreeLineRenderer.Area value 0 to 2, hosted in the adorner layer. It
        /// stays null until MeasureOverride finds the lines visible and an adorner layer present.
        /// </summary>
        private TreeLineRenderer[] _lineRenderers;



        private Infragistics.Windows.Internal.PropertyValueTracker _treeLineVisibilityTracker;
		private Infragistics.Windows.Internal.PropertyValueTracker _indentPerLevelTracker;
        private PropertyValueTracker _gridColumnWidthVersionTracker;


        #endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="TreeViewPanel"/> class.
		/// </summary>
		public TreeViewPanel()
		{
		}

		#endregion //Constructor

        #region Base class overrides

		#region ArrangeOverride
		/// <summary>
		/// Arranges the elements of the panel
		/// </summary>
		/// <param name="finalSize">Available arrange area</param>
		/// <returns>The size the panel required</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (null != _lineRenderers)
			{
				for (int i = 0; i < _lineRenderers.Length; ++i)
				{
					TreeLineRenderer renderer = _lineRenderers[i];
					// Each renderer covers the whole panel, from the origin to finalSize.
					if (null != renderer)
						renderer.Arrange(new Rect(finalSize));
						
				}

				// we need to do this again because the render visibility
				// of the shared lines colls aren't set until after the
				// base arrangeoverride call is made. If we don't do this
				// we would initially set the bottom 2 rows with lines not
				// matter how many rows are in the grid
				//
				this.Dispatcher.BeginInvoke((Action)delegate()
				{
					this.InvalidateLines();

				});



			}//end if

			// let the base class do its thing
			return base.ArrangeOverride(finalSize);
		} 
		#endregion //ArrangeOverride

		#region CreateDefaultViewSettings
		/// <summary>
		/// When no view settings are supplied, TreeViewSettings is the default, which is what the
		/// TreeViewSettings casts elsewhere expect.
		/// </summary>
		internal override GridViewSettingsBase CreateDefaultViewSettings()
		{
			return new TreeViewSettings();
		}
		#endregion //CreateDefaultViewSettings

		#region DoesRecordHaveHeaderAndChildrenBeforeIt
		/// <summary>
		/// Tree layout never places a header and child records ahead of a record.
		/// </summary>
		internal override bool DoesRecordHaveHeaderAndChildrenBeforeIt(Record record, HeaderPlacement headerPlacement, int? visibleIndex)
        {
            return false;
        }
        #endregion //DoesRecordHaveHeaderAndChildrenBeforeIt

        #region GetRecordIndent
        /// <summary>
        /// Records get no indent from this panel.
        /// </summary>
        internal override double GetRecordIndent(Record record)
		{
			return 0;
		}
		#endregion //GetRecordIndent
        
        #region MeasureOverride
        /// <summary>
		/// Provides the behavior for the Measure pass of class layout.
		/// </summary>
		/// <param name="availableSize">The size available for the Panel.</param>
		/// <returns>The required size of the Panel.</returns>
		/// <remarks>
		/// <para class="body">Calculating the desired size of a Panel is a two-phase process.</para>
		/// <para class="body">First, a request is made of the panel Children elements
		/// to determine the size desired by those elements. This is done by calling each
		/// child element's <see cref="System.Windows.UIElement.Measure"/> method implementation. However,
		/// because assignment to some properties will affect layout, the <see cref="Panel"/> object also needs
		/// to invalidate its measure state (using <see cref="System.Windows.UIElement.InvalidateMeasure"/>) when certain properties
		/// are changed by using <see cref="DependencyPropertyChangedEventHandler"/> delegates.</para>
		/// <para class="body">In the context of <b>MeasureOverride</b>, layout panels will create their own <b>MeasureOverride</b>
		/// definition in order to iterate the children, and return a desired size based
		/// on some custom implementation that uses the results of the Measure calls on each child element.</para>
		/// <para class="body">When a parent element calls <b>Measure</b>, it passes an input available size. A child can interpret
		/// the input available size constraint passed to <b>MeasureOverride</b> by attempting to render itself
		/// given that amount of space available. It then returns the desired size through the return value
		/// from <b>MeasureOverride</b>.</para>
		/// <para class="body">The return value should ideally be a size that is smaller or equal to the input available
		/// amount of space, and this is how a fully conforming element will behave. However, there are various
		/// reasons why an element might return a larger value than the original available amount:</para>
		/// <list type="bullet">
		/// <item>
		/// The element attempts to present something that cannot conform to the available amount. 
		/// An example of this would be a text element that wraps, but encounters an unbreakable string of text
		/// longer than the available area.</item>
		/// <item>
		/// The element contains a Panel that has itself considered and then bypassed certain limitations of the
		/// contract (for example, by returning <see cref="Double.PositiveInfinity"/> to allow an infinitely wide UI layout). 
		/// </item>
		/// </list>
		/// <para class="body">It is ultimately decided by the parent element whether any exceptions are made for underlying
		/// elements that desire sizes larger than the available size. What the parent element will do is clip
		/// that child element, which is up to the parent. This is one scenario where a child element is overly large;
		/// the size returned from a <b>MeasureOverride</b>
		/// can ignore the provided input constraint. The other scenario is when it is actually desirable to return a
		/// higher value than the available size. The most common scenario for this is when having a larger size will
		/// trigger a scrolling behavior. In this case, the <b>MeasureOverride</b> of a child element doesn't
		/// return a size larger than the input available size passed to it, but instead
		/// returns the size that matches its intrinsic engineering goals. This can be detected by a parent as being
		/// larger than the available size, and a custom control can then introduce a UI that exposes this in a fashion
		/// that allows a user to seek to the additionally desired amount of room.</para>
		/// <para class="body">When a Panel element overrides the measure behavior
		/// of its base layout system for child element measurement,
		/// that Panel should always call <b>Measure</b> on each 
		/// child element in order to ensure proper layout. This is a requirement
		/// of UIElement.Measure implementation.</para>
		/// </remarks>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The base measure runs first because its desired size is the size each renderer is
            // measured with.
            Size returnValue = base.MeasureOverride(availableSize);

            TreeViewSettings settings = this.ViewSettings as TreeViewSettings;

            // The renderers are built once. After that this block is skipped and only the trackers
            // and coercion keep them current.
            if ( null == _lineRenderers )
            {
                if (null != settings)
                {
                    if (null == _treeLineVisibilityTracker)
						_treeLineVisibilityTracker = new PropertyValueTracker(this, "ViewSettings.TreeLineVisibility", this.OnLineSettingsChanged, true);

                    Visibility treeLineVisibility = settings.TreeLineVisibility;

                    // Only Visible creates lines. Hidden and Collapsed both leave _lineRenderers
                    // null.
                    if (treeLineVisibility == Visibility.Visible)
                    {
                        // get the layer we'll be buffering our renderers into
                        AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

                        // GetAdornerLayer returns null when no ancestor supplies an adorner layer.
                        // The renderers are then not created, and the check repeats on the next
                        // measure while _lineRenderers is still null.
                        if (null != adornerLayer)
                        {
                            _lineRenderers = new TreeLineRenderer[3];

                            for (int i = 0; i < 3; ++i)
                            {
                                // The delegates are read by the renderer when it needs them, so
                                // later changes to ViewSettings or the pen are picked up without
                                // recreating the renderers. The cast relies on Area having members
                                // 0, 1 and 2.
                                TreeLineRenderer renderer = new TreeLineRenderer(this, this.DataPresenter, (TreeLineRenderer.Area)i,
                                    delegate(){ return this.ViewSettings; },
                                    delegate() { return this.ConnectorLinePen; },
                                    delegate() { return 0; });

                                adornerLayer.Add(renderer);

                                _lineRenderers[i] = renderer;
                            }

                            // A dynamic resource reference, so a theme change supplies a new
                            // default pen without code here.
                            this.SetResourceReference(ConnectorLinePenProperty, DataPresenterBrushKeys.TreeLinePen);

                            if (null == _indentPerLevelTracker)
								_indentPerLevelTracker = new PropertyValueTracker(this, "ViewSettings.IndentPerLevel", this.OnLineSettingsChanged, true);

							FieldLayout fieldLayout = this.DataPresenter != null ? this.DataPresenter.DefaultFieldLayout : null;

							if ( fieldLayout != null )
							{
								// The Tag records which field layout is being watched. A new
								// tracker is made only when DefaultFieldLayout is a different
								// instance, so column width changes on the current layout repaint
								// the lines.
								if ( null == _gridColumnWidthVersionTracker || _gridColumnWidthVersionTracker.Tag != fieldLayout )
								{
									_gridColumnWidthVersionTracker = new PropertyValueTracker( 
										fieldLayout, FieldLayout.GridColumnWidthVersionProperty, 
										this.OnLineSettingsChanged, true );
									_gridColumnWidthVersionTracker.Tag = fieldLayout;
								}
							}
							else
								_gridColumnWidthVersionTracker = null;

							// Coerce again now that _lineRenderers is set, so a TreeLinePen from
							// the settings can override the resource pen.
							this.CoerceValue(ConnectorLinePenProperty);
                        }
                    }
                    else
                    {
                        // these are only used if the lines are turned on for the first time after we measure
						_indentPerLevelTracker = null;
                        _gridColumnWidthVersionTracker = null;
                    }
                }
            }

            if (null != _lineRenderers)
            {
                for (int i = 0; i < _lineRenderers.Length; ++i)
                {
                    TreeLineRenderer renderer = _lineRenderers[i];
                    if (null != renderer)
                        renderer.Measure(returnValue);

                }
            }
            else
            {
                _treeLineVisibilityTracker = null;
                _indentPerLevelTracker = null;
            }

            return returnValue;
        }
		#endregion // MeasureOverride		
    
		#region OnViewSettingsPropertyChanged
		internal override void OnViewSettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnViewSettingsPropertyChanged(sender, e);

			string propName = e.PropertyName;

			// The settings pen may have been set or cleared. Re-coercing lets it override the
			// resource pen or fall back to it.
			if (propName == "TreeLinePen")
			{
				this.CoerceValue(ConnectorLinePenProperty);
			}
                
		}
		#endregion //OnViewSettingsPropertyChanged

		#region HeightInfiniteContainersResolved

		/// <summary>
		/// Containers are given unbounded height.
		/// </summary>
		internal override double HeightInfiniteContainersResolved
		{
			get
			{
                return double.PositiveInfinity;
			}
		}

		#endregion // HeightInfiniteContainersResolved
		
		#region WidthInfiniteContainersResolved

		/// <summary>
		/// Containers are given unbounded width.
		/// </summary>
		internal override double WidthInfiniteContainersResolved
		{
			get
			{
                return double.PositiveInfinity;
			}
		}

		#endregion // WidthInfiniteContainersResolved

        #endregion //Base class overrides

        #region Private Methods

        #region CoerceConnectorLinePen

		private static object CoerceConnectorLinePen(DependencyObject target, object value)
		{
			TreeViewPanel panel = target as TreeViewPanel;

			// Before the renderers exist the incoming value passes through unchanged. This is why
			// MeasureOverride coerces again once it has created them.
			if (null != panel._lineRenderers)
			{
				TreeViewSettings settings = panel.ViewSettings as TreeViewSettings;

				if ( null != settings)
				{
					Pen pen = settings.TreeLinePen;

                    if ( null != pen )
						return pen;
				}
			}

			return value;
		}
		#endregion //CoerceConnectorLinePen

		#region OnConnectorLinePenChanged
		private static void OnConnectorLinePenChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			TreeViewPanel panel = target as TreeViewPanel;
			panel.InvalidateLines();
		}
		#endregion //OnConnectorLinePenChanged	

        #endregion //Private Methods

        #region Public Methods

        #region Internal Methods

        #region InvalidateLines

        /// <summary>
        /// This does nothing until the renderers have been created.
        /// </summary>
        internal void InvalidateLines()
        {
            if (null != _lineRenderers)
            {
                for (int i = 0; i < _lineRenderers.Length; ++i)
                {
                    TreeLineRenderer renderer = _lineRenderers[i];
                    if (null != renderer)
                    {
                        renderer.InvalidateVisual();
                    }
                }
            }
        }

        #endregion // InvalidateLines

        #region OnLineSettingsChanged

        /// <summary>
        /// Shared callback for the TreeLineVisibility, IndentPerLevel and GridColumnWidthVersion
        /// trackers. It only repaints and never creates renderers.
        /// </summary>
        private void OnLineSettingsChanged()
        {
            this.InvalidateLines();
        }
        #endregion //OnLineSettingsChanged

        #endregion //Internal Methods	
    
        #endregion // Public Methods

        #region Properties

        #region ConnectorLinePen

		internal Pen ConnectorLinePen { get { return (Pen)this.GetValue(ConnectorLinePenProperty); } set { this.SetValue(ConnectorLinePenProperty, value); } }

		#endregion //ConnectorLinePen	

        #endregion //Properties        
    }
}
