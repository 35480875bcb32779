using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Selection;
using Infragistics.Shared;
using Infragistics.Windows.Virtualization;
using Infragistics.Collections;
using System.Collections;
using Infragistics.Windows.Editors;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataSources;
using Infragistics.Windows.Reporting;

namespace Infragistics.Windows.DataPresenter
{
	
#region DataPresenterBase Class

	#region DataPresenterBase

	public abstract partial class DataPresenterBase : IGControlBase
							, Infragistics.Windows.Resizing.IResizeHost
							, ISelectionHost
							, Infragistics.Windows.Commands.ICommandHost
							, Infragistics.Windows.Scrolling.IDeferredScrollHost
							, IViewPanelInfo
							, Infragistics.Windows.Resizing.IAutoResizeHost
							, IWeakEventListener
                            , Infragistics.Controls.ISupportScrollHelper
                            , IEmbeddedVisualPaginatorFactory
                            , IAsyncPagingDataSourceConsumer
                            , IComplexFocusableControl
	{
        #region Member Functions

        #region Export helpers

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Export(IDataPresenterExporter exporter, IExportOptions options)
		{
			this.ExportHelper.Export(exporter, options);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ExportAsync(IDataPresenterExporterAsync exporter, IExportOptions options, bool showExportStatus)
		{
			this.ExportHelper.ExportAsync(exporter, options, showExportStatus);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ExportAsync(IDataPresenterExporterAsync exporter, IExportOptions options 
			, bool showExportStatus, TimeSpan duration, TimeSpan interval)
		{
			this.ExportHelper.ExportAsync( exporter, options, showExportStatus, duration, interval );
		}
        #endregion // Export helpers

        #region GetCellsInView

        /// <summary>
        /// Returns visible data blocks based on the current viewport
        /// </summary>
        /// <returns></returns>
        public List<VisibleDataBlock> GetCellsInView()
        {
            return VisibleDataBlock.Create(this);
        }

        #endregion //GetCellsInView

        #region GetRecordFromDataItem

        /// <summary>
		/// Obtains the data record corresponding to the specified <i><b>dataItem</b></i>.
		/// </summary>
		/// <param name="dataItem">The data item </param>
		/// <param name="recursive">Whether to recurse into child record collections.</param>
		/// <returns>The data record corresponding to the specified data item; will return null if a data record is not currently allocated for this data item or when <i><b>recursive</b></i> is false and the <i><b>dataItem</b></i> is not in the immediate child record collection of this data presenter.</returns>
		/// <seealso cref="GetRecordsFromDataItems"/>
		public DataRecord GetRecordFromDataItem( object dataItem, bool recursive )
		{
			if ( null == dataItem )
				throw new ArgumentNullException("dataItem");

			DataRecord dr = RecordManager.UnsortedInternalVerify.GetDataRecordFromDataItem( dataItem, recursive );

			if ( null != dr && dr.DataPresenter != this )
				throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_7"));

			return dr;
		}

		/// <summary>
		/// Obtains data records corresponding to the specified set <i><b>dataItems</b></i>.
		/// </summary>
		/// <param name="dataItems">The data items (source objects) to give the corresponding data records for</param>
		/// <param name="recursive">Specifies whether to recurse into child record collections when searching.</param>
		/// <returns>An array of DataRecord objects corresponding to <i><b>dataItems</b></i> set of data items.</returns> 
		/// <seealso cref="GetRecordFromDataItem"/>
		public DataRecord[] GetRecordsFromDataItems( object[] dataItems, bool recursive )
		{
			DataItemRecordMap map = new DataItemRecordMap( this, dataItems );

			// If we don't have any mappable items then there's nothing to do so just return.
			//
			if ( 0 == map._itemsRemainingToBeMapped )
				return new DataRecord[ 0 ];

			// Load DataRecords for our desired data items.
			//
			RecordManager.UnsortedInternalVerify.LoadDataItemRecordMap( map, recursive );

			// Create a new array containing DataRecords for the requested Data Items
			//
			List<DataRecord> records = new List<DataRecord>(map._map.Count);

			// Use the _dataItemsForComparison array to create the DataRecord collection
			//
			if ( null != map._dataItemsForComparison )
			{
				for ( int i = 0; i < map._dataItemsForComparison.Length; ++i )
				{
					// Use the record in from the map
					//
					DataRecord dataRecord;
					if ( map._map.TryGetValue( map._dataItemsForComparison[i], out dataRecord)
						&& null != dataRecord )
					{
						records.Add( dataRecord );
					}
				}
			}

			return records.ToArray();
		}
		#endregion // GetRecordFromDataItem
        
        #region GetRecordsInView

		/// <summary>
		/// Returns the records displayed in the current view.
		/// </summary>
		/// <param name="recursive">True to include child record collections that are expanded.</param>
		public Record[] GetRecordsInView( bool recursive )
		{
			return this.GetRecordsInView( recursive, false, false, true );
		}

		internal Record[] GetRecordsInView( bool recursive, bool ignoreAnimations, bool skipUpdateLayout = false, bool processPendingInvalidateGeneratedStyles = true )
		{
			List<RecordPresenter> list = this.GetRecordPresentersInView( recursive, ignoreAnimations, skipUpdateLayout, processPendingInvalidateGeneratedStyles );
			
			Record[] records = new Record[ list.Count ];

			for ( int i = 0; i < list.Count; i++ )
				records[i] = list[i].Record;

			return records;
		}

		internal List<RecordPresenter> GetRecordPresentersInView( bool recursive, bool ignoreAnimations, bool skipUpdateLayout = false, bool processPendingInvalidateGeneratedStyles = true )
		{
			if ( _invalidateGeneratedStylesPending && processPendingInvalidateGeneratedStyles )
				OnInvalidateGeneratedStyles();

			if ( !skipUpdateLayout )
				this.UpdateLayout();

			List<RecordPresenter> list = new List<RecordPresenter>();

			Panel p = this.CurrentPanel;

			if ( null != p )
			{
				this.GetRecordPresentersInViewHelper( p, p, list, recursive && this.CurrentViewInternal.IsNestedPanelsSupported, false, false, false, null, ignoreAnimations, false );
			}

			return list;
		}

		private void GetRecordPresentersInViewHelper( FrameworkElement parent,
													  Panel topLevelPanel,
													  List<RecordPresenter> recordPresenters,
													  bool recursive,
													  bool onlyFullyInViewInXDimension,
													  bool onlyFullyInViewInYDimension,
													  bool excludeFixedRootRecords,
													  Type restrictToRecordType,
													  bool ignoreAnimations,
													  bool dontExcludeActiveRecord = false)
		{

			RecordPresenter infoPresenter = Utilities.GetDescendantFromType<RecordPresenter>( parent, true, null, typeof( RecordCellAreaBase ) );

			if ( infoPresenter == null )
				return;

			bool isFlat = this.IsFlatView;

			Visual parentVisual = VisualTreeHelper.GetParent( parent ) as Visual;

			Panel panel = topLevelPanel;
			DependencyObject panelSearchDescendantElement = infoPresenter;

			while ( null != panel )
			{
				panel = Utilities.GetAncestorFromType( panelSearchDescendantElement, typeof( Panel ), true, parentVisual ) as Panel;

				if ( panel is IViewPanel || panel is IEmbeddedVisualPaginator )
					break;

				panelSearchDescendantElement = panel;
			}

			if ( null == panel )
				return;

			Rect areaRect;

			ScrollContentPresenter scp = Utilities.GetAncestorFromType(topLevelPanel, typeof(ScrollContentPresenter), true, this) as ScrollContentPresenter;
			if (null != scp)
				areaRect = new Rect(new Size(scp.ActualWidth, scp.ActualHeight));
			else
				areaRect = new Rect(new Size(topLevelPanel.ActualWidth, topLevelPanel.ActualHeight));

			// The children of a recycling panel is a ReadOnlyCollection but the ReadOnlyCollection
			// does not track the changes to the underlying children (i.e. the grid panel) so we
			// need to use the ChildElements property.
			// 
			IList childrenColl;
			if (panel is RecyclingItemsPanel)
				childrenColl = ((RecyclingItemsPanel)panel).ChildElements;
			else
				childrenColl = panel.Children;

			Infragistics.Windows.Tiles.TilesPanelBase tilesPanel = panel as Infragistics.Windows.Tiles.TilesPanelBase;
			foreach (UIElement element in childrenColl)
			{
				RecordPresenter rp = element as RecordPresenter;

				if (rp == null)
				{
					rp = Utilities.GetDescendantFromType(element, typeof(RecordPresenter), true) as RecordPresenter;

					if (rp == null)
						continue;
				}

				if (rp.Visibility != Visibility.Visible ||
					rp.Opacity < .0001 ||
					rp.Record.RecordType == RecordType.HeaderRecord)
				{
					continue;
				}

				if (restrictToRecordType != null &&
					!restrictToRecordType.IsAssignableFrom(rp.Record.GetType()))
				{
					continue;
				}

				Rect rcEl;
				Rect rcChild = Rect.Empty;
				GeneralTransform transform = null;
				Rect overlap = Rect.Empty;

				if (ignoreAnimations && tilesPanel != null)
				{
					overlap = tilesPanel.GetInViewRect(element);

					if (overlap.IsEmpty)
						continue;

					rcChild = new Rect(element.RenderSize);
				}
				else
				{
					transform = rp.TransformToAncestor(topLevelPanel);
					if (transform != null)
						rcEl = new Rect(transform.Transform(new Point(0, 0)), new Size(rp.ActualWidth, rp.ActualHeight));
					else
						rcEl = new Rect(rp.TranslatePoint(new Point(0, 0), topLevelPanel), new Size(rp.ActualWidth, rp.ActualHeight));

					if (!rcEl.IntersectsWith(areaRect) )
						continue;
				}
				bool reset = true;
				DependencyObject ancestorToCheck = VisualTreeHelper.GetParent( rp );

				// If any ancestor of the record presenter is collapsed or hidden then we don't want to consider it "in view".
				// This will be the case for all filtered out records but it can also be the case for the record presenters
				// within a remote records result, i.e. after groupbying a result.
				//
				while ( reset && ancestorToCheck != null && ancestorToCheck != panel )
				{
					FrameworkElement fe = ancestorToCheck as FrameworkElement;

					if ( fe != null )
					{
						if ( fe.Visibility != Visibility.Visible || fe.Opacity < .0001 )
						{
							reset = false;
							break;
						}
					}

					ancestorToCheck = VisualTreeHelper.GetParent( ancestorToCheck );
				}

				if ( !reset )
					continue;
				
				// We don't want to list fixed records, or active records that are pinned unnecessarily. 
				//
				bool foundVisibleRecord = rp.ShouldDisplayRecordContent && rp.Record.OccupiesScrollPosition;

				if ( excludeFixedRootRecords && foundVisibleRecord && rp.Record.IsFixed )
				{
					if ( ! dontExcludeActiveRecord || rp.Record != _activeRecord )
						foundVisibleRecord = false;
					
				}

				if ( foundVisibleRecord )
				{
					FrameworkElement contentSite = rp.GetRecordContentSite();

					if ( contentSite != null )
					{
						if (ignoreAnimations && tilesPanel != null)
						{
							if (!rcChild.IsEmpty)
							{
								if (onlyFullyInViewInXDimension && !GridUtilities.AreClose(rcChild.Width, overlap.Width))
									foundVisibleRecord = false;

								if (onlyFullyInViewInYDimension && !GridUtilities.AreClose(rcChild.Height, overlap.Height))
									foundVisibleRecord = false;
							}
						}
						else
						{
							transform = contentSite.TransformToAncestor(topLevelPanel);
							if (transform != null)
								rcChild = new Rect(transform.Transform(new Point(0, 0)), new Size(contentSite.ActualWidth, contentSite.ActualHeight));
							else
								rcChild = new Rect(contentSite.TranslatePoint(new Point(0, 0), topLevelPanel), new Size(contentSite.ActualWidth, contentSite.ActualHeight));

							if (onlyFullyInViewInXDimension)
							{
								if (rcChild.Left < areaRect.Left ||
									rcChild.Right > areaRect.Right)
								{
									foundVisibleRecord = false;
								}
								else
								{
									RectangleGeometry clip = rp.InternalClip as RectangleGeometry;

									if (clip != null)
									{
										if (clip.Bounds.Width < rcChild.Width)
											foundVisibleRecord = false;
									}
								}
							}

							if (onlyFullyInViewInYDimension)
							{
								if (rcChild.Top < areaRect.Top ||
									rcChild.Bottom > areaRect.Bottom)
								{
									foundVisibleRecord = false;
								}
								else
								{
									RectangleGeometry clip = rp.InternalClip as RectangleGeometry;

									if (clip != null)
									{
										if (clip.Bounds.Height < rcChild.Height)
											foundVisibleRecord = false;
									}
								}
							}
						}
					}
				}

				if (foundVisibleRecord)
					recordPresenters.Add(rp);

				if ( recursive && !isFlat && rp.IsExpanded )
				{
					this.GetRecordPresentersInViewHelper( rp, topLevelPanel, recordPresenters,
						recursive, onlyFullyInViewInXDimension, onlyFullyInViewInYDimension, false,
						restrictToRecordType, ignoreAnimations, false );
				}

			}
		}

		#endregion // GetRecordsInView

		#region HasRegisteredFieldChoosers

		internal bool HasRegisteredFieldChoosers()
		{
			return null != _registeredFieldChoosers && GridUtilities.GetCountNonOptimized(_registeredFieldChoosers) > 0;
		}

		#endregion // HasRegisteredFieldChoosers

        #region LoadCustomizations

        /// <summary>
        /// Loads customizations from the specified <see cref="System.IO.Stream"/>. 
        /// </summary>
        /// <param name="stream">Stream to read the customizations from.</param>
        /// <param name="customizationsToExclude">
        /// Flags that specify the type of customizations that need to be excluded.
        /// </param>
        /// <seealso cref="CustomizationsManager"/>
        public void LoadCustomizations(System.IO.Stream stream , 
            CustomizationType customizationsToExclude = CustomizationType.None)
        {
			this.CustomizationsManager.LoadCustomizations(stream, customizationsToExclude, false);
        }

		/// <summary>
		/// Loads customizations from the specified <see cref="System.IO.Stream"/>. 
		/// </summary>
		/// <param name="stream">Stream to read the customizations from.</param>
        /// <param name="useStrictFieldMatching">Whether to use strict field matching when applying the customizations.</param>
        /// <param name="customizationsToExclude">
        /// Flags that specify the type of customizations that need to be excluded.
        /// </param>
        /// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations(System.IO.Stream stream, bool useStrictFieldMatching,
			CustomizationType customizationsToExclude = CustomizationType.None)
		{
			this.CustomizationsManager.LoadCustomizations(stream, customizationsToExclude, useStrictFieldMatching);
		}

		/// <summary>
		/// Loads customizations from the specified <see cref="string"/>. 
		/// </summary>
		/// <param name="Customizations">String to read the customizations from.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( string Customizations, CustomizationType customizationsToExclude = CustomizationType.None)
		{
			this.LoadCustomizations(Customizations, false, customizationsToExclude);
		}

		/// <summary>
		/// Loads customizations from the specified <see cref="string"/>. 
		/// </summary>
		/// <param name="Customizations">String to read the customizations from.</param>
		/// <param name="useStrictFieldMatching">Whether to use strict field matching when applying the customizations.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( string Customizations, bool useStrictFieldMatching, CustomizationType customizationsToExclude = CustomizationType.None)
        {
			this.CustomizationsManager.LoadCustomizations(Customizations, customizationsToExclude, useStrictFieldMatching);
        }

		/// <summary>
		/// Loads customizations from the specified <see cref="System.IO.Stream"/>. 
		/// </summary>
		/// <param name="stream">Stream to read the customizations from.</param>
		/// <param name="error">Returns the exception message if there is an error or <b>null</b> if the method succeeds.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( System.IO.Stream stream, out string error, CustomizationType customizationsToExclude = CustomizationType.None)
        {
			this.LoadCustomizations(stream, false, out error, customizationsToExclude);
		}

		/// <summary>
		/// Loads customizations from the specified <see cref="System.IO.Stream"/>. 
		/// </summary>
		/// <param name="stream">Stream to read the customizations from.</param>
		/// <param name="useStrictFieldMatching">Whether to use strict field matching when applying the customizations.</param>
		/// <param name="error">Returns the exception message if there is an error or <b>null</b> if the method succeeds.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( System.IO.Stream stream, bool useStrictFieldMatching, out string error, CustomizationType customizationsToExclude = CustomizationType.None)
		{
			try
			{
				this.CustomizationsManager.LoadCustomizations( stream, customizationsToExclude, useStrictFieldMatching);
				error = null;
			}
			catch ( Exception e )
			{
				error = e.Message;
			}
		}

		/// <summary>
		/// Loads customizations from the specified <see cref="string"/>. 
		/// </summary>
		/// <param name="Customizations">String to read the customizations from.</param>
		/// <param name="error">Returns the exception message if there is an error or <b>null</b> if the method succeeds.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( string Customizations, out string error, CustomizationType customizationsToExclude = CustomizationType.None)
		{
			this.LoadCustomizations(Customizations, false, out error, customizationsToExclude);
		}

		/// <summary>
		/// Loads customizations from the specified <see cref="string"/>. 
		/// </summary>
		/// <param name="Customizations">String to read the customizations from.</param>
		/// <param name="useStrictFieldMatching">Whether to use strict field matching when applying the customizations.</param>
		/// <param name="error">Returns the exception message if there is an error or <b>null</b> if the method succeeds.</param>
		/// <param name="customizationsToExclude">
		/// Flags that specify the type of customizations that need to be excluded.
		/// </param>
		/// <seealso cref="CustomizationsManager"/>
		public void LoadCustomizations( string Customizations, bool useStrictFieldMatching, out string error, CustomizationType customizationsToExclude = CustomizationType.None)
		{
			try
			{
				this.CustomizationsManager.LoadCustomizations( Customizations, customizationsToExclude, useStrictFieldMatching );
				error = null;
			}
			catch ( Exception e )
			{
				error = e.Message;
			}
		}
		#endregion // LoadCustomizations

		#region RegisterFieldChooser

		internal void RegisterFieldChooser( FieldChooser fieldChooser )
		{
			WeakList<FieldChooser> list = _registeredFieldChoosers;

			if ( null == list )
				_registeredFieldChoosers = list = new WeakList<FieldChooser>();

			if ( !list.Contains( fieldChooser ) )
				list.Add( fieldChooser );
		}

		#endregion // RegisterFieldChooser

		#region SaveCustomizations

		/// <summary>
		/// Saves layout customizations to the specified <see cref="System.IO.Stream"/>. 
		/// </summary>
		/// <param name="stream">Stream to serialize field layout customizations to.</param>
		/// <param name="saveFieldPositionInfoAlways">True to always save customizations, even sizing information only.</param>
		/// <seealso cref="CustomizationsManager"/>
        public void SaveCustomizations(System.IO.Stream stream, bool saveFieldPositionInfoAlways = false)
		{
			this.CustomizationsManager.SaveCustomizations(stream, saveFieldPositionInfoAlways);
		}

		/// <summary>
		/// Saves layout customizations to a <see cref="System.String"/>. 
		/// </summary>
		/// <param name="saveFieldPositionInfoAlways">True to always save customizations, even sizing information only.</param>
		/// <returns>A string containing field layout customizations.</returns>
		/// <seealso cref="CustomizationsManager"/>
		public string SaveCustomizations( bool saveFieldPositionInfoAlways = false )
		{
			return this.CustomizationsManager.SaveCustomizations(saveFieldPositionInfoAlways);
		}
		#endregion // SaveCustomizations

		#region ShowFieldChooser

		/// <summary>
		/// Shows the default <see cref="FieldChooser"/> and retains the window in which it is shown.
		/// </summary>
		/// <seealso cref="FieldChooser"/>
		public void ShowFieldChooser()
		{
			this.ShowFieldChooserHelper( null, true, true, null );
		}

		/// <summary>
		/// Shows the default <see cref="FieldChooser"/> control for the specified field layout.
		/// </summary>
		/// <param name="fieldLayout">Specifies the field layout whose fields will be used to populate the <see cref="FieldChooser"/>.</param>
		/// <param name="allowFieldLayoutSelection">If false the field layout selector of the <see cref="FieldChooser"/> is collapsed.</param>
		/// <seealso cref="FieldChooser"/>
		public void ShowFieldChooser( FieldLayout fieldLayout, bool allowFieldLayoutSelection )
		{
			this.ShowFieldChooserHelper( fieldLayout, allowFieldLayoutSelection, true, null );
		}

		/// <summary>
		/// Shows the default <see cref="FieldChooser"/> control for the specified field layout and optionally retains the ToolWindow in which it is shown.
		/// </summary>
		/// <param name="fieldLayout">Specifies the field layout whose fields will be used to populate the <see cref="FieldChooser"/>.</param>
		/// <param name="allowFieldLayoutSelection">If false the field layout selector of the <see cref="FieldChooser"/> is collapsed.</param>
		/// <param name="retainFieldChooser">If true the window hosting the field chooser will be retained and reused; otherwise it will be released after the user closes it.</param>
		/// <seealso cref="FieldChooser"/>
		public void ShowFieldChooser( FieldLayout fieldLayout, bool allowFieldLayoutSelection, bool retainFieldChooser )
		{
			this.ShowFieldChooserHelper( fieldLayout, allowFieldLayoutSelection, retainFieldChooser, null );
		}

		/// <summary>
		/// Shows the default <see cref="FieldChooser"/> control for the specified field layout and optionally retains the ToolWindow in which it is shown and can apply a custom window caption.
		/// </summary>
		/// <param name="fieldLayout">Specifies the field layout whose fields will be used to populate the <see cref="FieldChooser"/>.</param>
		/// <param name="allowFieldLayoutSelection">If false the field layout selector of the <see cref="FieldChooser"/> is collapsed.</param>
		/// <param name="retainFieldChooser">If true the window hosting the field chooser will be retained and reused; otherwise it will be released after the user closes it.</param>
		/// <param name="windowCaption">If not null this string will be used as the caption of the window; otherwise a default caption will be used.</param>
		/// <seealso cref="FieldChooser"/>
		public void ShowFieldChooser( FieldLayout fieldLayout, bool allowFieldLayoutSelection, bool retainFieldChooser, string windowCaption )
		{
			this.ShowFieldChooserHelper( fieldLayout, allowFieldLayoutSelection, retainFieldChooser, windowCaption );
		}

		private void ShowFieldChooserHelper( FieldLayout fieldLayout,
			                                 bool allowFieldLayoutSelection,
			                                 bool retainFieldChooser,
			                                 string windowCaption )
		{
			ToolWindow window;
			bool isRetained;

			// If we have an existing ToolWindow for the FieldChooser then use it 
			//
			if ( null != _retainedFieldChooserWindow )
			{
				window = _retainedFieldChooserWindow;
				isRetained = true;
			}
			else
			{
				isRetained = false;
				window = new ToolWindow();
				window.AllowClose = true;
				window.ResizeMode = ResizeMode.CanResize;
			}


			if ( retainFieldChooser )
				_retainedFieldChooserWindow = window;

			// Set the title (caption) of the ToolWindow
			//
			if ( null != windowCaption )
				window.Title = windowCaption;
			else
			{
				DynamicResourceString resString = Infragistics.Windows.DataPresenter.Resources.GetDynamicResourceString("FieldChooser_Title", null, null);
				window.SetBinding(ToolWindow.TitleProperty, Utilities.CreateBindingObject("Value", BindingMode.OneWay, resString));
			}

			if ( !isRetained )
			{
				// Give the window a default height and make sure it doesn't
				// get too wide
				//
				window.MaxWidth = 600;
				window.Height = 300;
			}

			// Create the field chooser and associate it with the DataPresenter
			//
			FieldChooser fc = window.Content as FieldChooser;

			if ( null == fc )
			{
				fc = new FieldChooser();
				window.Content = fc;

				fc.DataPresenter = this;
			}

			FieldChooser fieldChooser = fc;

			fieldChooser.FieldGroupSelectorVisibility = !allowFieldLayoutSelection
				? Visibility.Collapsed
				: default(Nullable<Visibility>);

			FieldChooserGroup currentGroup = fc.CurrentFieldGroup;

			if ( null != fieldLayout && fieldLayout != currentGroup.FieldLayout )
				fc.CurrentFieldGroup = new FieldChooserGroup( fieldLayout, null );

			// Raise the event before it is shown
			//
			FieldChooserOpeningEventArgs args = new FieldChooserOpeningEventArgs(window, fc);
			this.RaiseFieldChooserOpening(args);

			if (false == args.Cancel)
			{
				if (false == window.IsVisible)
					window.Show(this);
				else
					window.Activate();
			}
		}
		#endregion // ShowFieldChooser

		#region UnregisterFieldChooser

		internal void UnregisterFieldChooser( FieldChooser fieldChooser )
		{
			WeakList<FieldChooser> list = _registeredFieldChoosers;

			if ( null != list )
				list.Remove( fieldChooser );
		}
		#endregion // UnregisterFieldChooser
		#endregion // Member Functions

		#region Methods

		#region AddAssumedFilteredOutRecord

		internal void AddAssumedFilteredOutRecord( DataRecord dr )
		{
			if ( null == _assumedFilteredOutRecords )
				_assumedFilteredOutRecords = new HashSet<DataRecord>();

			if ( null == _assumedFilteredOutRecordsQueue )
				_assumedFilteredOutRecordsQueue = new Queue<DataRecord>();

			if ( null == _assumedFilteredOutRecordsPending )
				_assumedFilteredOutRecordsPending = new List<DataRecord>( MAX_PENDING_ASSUMED_FILTERED_OUT_RCSDS );

			if ( _assumedFilteredOutRecords.Add( dr ) )
			{
				_assumedFilteredOutRecordsQueue.Enqueue( dr );

				// It doesn't hurt to raise this event as well because this event notifies exporter
				// to start exporting when the data records are obtained.
				// 
				if ( _assumedFilteredOutRecords.Count == 1 )
					this.RaiseRecordsInViewChanged( new RecordsInViewChangedEventArgs( ) );
			}
		}
		#endregion // AddAssumedFilteredOutRecord

		#region AddStatusControl

		internal void AddStatusControl( RecordExportStatusControl ctrl )
		{
			if ( null != ctrl && null != _dataAreaGrid
				&& null == VisualTreeHelper.GetParent( ctrl ) )
			{
				_dataAreaGrid.Children.Add( ctrl );
			}
		}
		#endregion // AddStatusControl

		#region BringFieldIntoView

		internal void BringFieldIntoView( Field field )
		{
			if ( this._bypassScrollIntoView )
				return;

			Record[] records = this.GetRecordsInView( true );

			FieldLayout layout = field.Owner;

			foreach ( Record record in records )
			{
				if ( record is HeaderRecord )
					continue;

				if ( record is DataRecord 
					&& record.FieldLayout == layout )
				{
					IViewPanel panel = this.CurrentPanel as IViewPanel;
					if (panel == null)
						break;

					panel.EnsureCellIsVisible( ((DataRecord)record).Cells[field] );
					return;
				}
			}
		}
		#endregion // BringFieldIntoView

		#region BumpAlternateIndexOrderVersion

		internal void BumpAlternateIndexOrderVersion()
		{
			_alternateIndexOrderVersion++;
		}
		#endregion // BumpAlternateIndexOrderVersion

		#region BumpGroupByAreaStyleVersion

		internal void BumpGroupByAreaStyleVersion( )
		{
			GroupByAreaBase ga = this.GetGroupByAreaResolved( false );

			if ( null != ga )
				ga.StyleVersionNumber++;
		}
		#endregion // BumpGroupByAreaStyleVersion
		
		#region BumpOverallSortVersion

		internal void BumpOverallSortVersion()
		{
			this.OverallSortVersion++;
		}
		#endregion // BumpOverallSortVersion

		#region BumpRecordNumberVersion

		internal void BumpRecordNumberVersion()
		{
			// This could have been the async method.
			//
			_bumpRecordNumberVersionPending = null;

			this.SetValue( RecordNumberVersionPropertyKey, this.RecordNumberVersion + 1 );
		}

		internal void BumpRecordNumberVersionAsync()
		{
			if ( this.IsSynchronousControl )
			{
				this.BumpRecordNumberVersion();
				return;
			}

			if ( null == _bumpRecordNumberVersionPending )
				_bumpRecordNumberVersionPending = this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new GridUtilities.MethodDelegate(this.BumpRecordNumberVersion));
		}
		#endregion // BumpRecordNumberVersion

		#region BumpRecordsInViewVersion

		internal void BumpRecordsInViewVersion()
		{
			int recordsInViewVersion = this.RecordsInViewVersion;

			if (recordsInViewVersion == int.MaxValue)
			{
				recordsInViewVersion = 1;
			}
			else
			{
				recordsInViewVersion++;
			}

			this.SetValue(RecordsInViewVersionPropertyKey, recordsInViewVersion);

			this.RaiseCellsInViewChangedAsyncHelper( );
		}
		#endregion // BumpRecordsInViewVersion

		#region BumpScrollableRecordCountVersion

		internal void BumpScrollableRecordCountVersion()
		{
			// Once this method is called, we want further calls to go through in case 
			// this.RaiseScrollCountChanged() happens to get inside. This allows us to
			// call the RaiseScrollCountChanged inside the handler and still cause the
			// ScrollableRecordCountVersion get bumped again if this method is 
			// called again.
			//
			_bumpScrollCountOperation = null;

			this.ScrollableRecordCountVersion++;
		}
		#endregion // BumpScrollableRecordCountVersion

		#region BumpSortVersion

		internal void BumpSortVersion()
		{
			if ( null == _fieldLayouts ||
				_fieldLayouts.Count < 1 )
				return;

			FieldLayoutCollection fls = this.FieldLayouts;

			foreach ( FieldLayout fl in fls )
				fl.BumpSortVersion();
		}
		#endregion // BumpSortVersion

		#region CalculateNewSelection

		internal SelectedItemHolder CalculateNewSelection( ISelectableItem item, bool clearExistingSelection, bool select )
		{
			SelectedItemHolder holder = new SelectedItemHolder( this );

			// If we don't want to clear the existing selection then
			// add all existing selected items to the holder.
			if ( clearExistingSelection == false )
			{
				if ( item is Record == false && SelectedItems.Cells.Count > 0 )
					holder.Cells.InternalAddRange( SelectedItems.Cells );

				if ( item is Cell == false && SelectedItems.Records.Count > 0 )
					holder.Records.InternalAddRange( SelectedItems.Records );

				if ( SelectedItems.Fields.Count > 0 )
					holder.Fields.InternalAddRange( SelectedItems.Fields );
			}
			else if ( (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				// if the item clicked on is a Cell or a Record and control is held
				// keep the selected fields
				if ( item is Cell || item is Record )
				{
					if ( SelectedItems.Fields.Count > 0 )
						holder.SetFields( SelectedItems.Fields );
				}

				if ( ( Keyboard.Modifiers & ModifierKeys.Control ) == ModifierKeys.Control && item.GetType() == typeof( Field ) )
				{
					if ( SelectedItems.Cells.Count > 0 )
						holder.SetCells( SelectedItems.Cells );

					if ( SelectedItems.Records.Count > 0 )
						holder.SetRecords( SelectedItems.Records );
				}
			}

			// Add/remove the new item to the list.
			if ( select )
				this.AddToSelectedCollection( holder, item );
			else
				this.RemoveFromSelectedCollection( holder, item );

			// If there is an item being seleted, ensure that the number of selected items is 
			// restricted by the settings.
			if ( item != null && select )
				this.EnsureItemsWithinMaxSelectedItemsBounds( item, holder );

			return holder;
		}
		#endregion // CalculateNewSelection

		#region CalculateNewSelectionRange

		internal SelectedItemHolder CalculateNewSelectionRange( ISelectableItem item, bool clearExistingSelection, bool select )
		{
			SelectedItemHolder holder = new SelectedItemHolder( this );

			if ( item is Record )
				this.CalculateSelectionRange( item as Record, holder, clearExistingSelection, select );
			else if ( item is Cell )
				this.CalculateSelectionRange( item as Cell, holder, clearExistingSelection, select );
			else if ( item is Field )
				this.CalculateSelectionRange( item as Field, holder, clearExistingSelection, select );

			this.EnsureItemsWithinMaxSelectedItemsBounds( item, holder );

			return holder;
		}
		#endregion // CalculateNewSelectionRange

		#region ClearActiveCell

		internal bool ClearActiveCell()
		{
			return this.ClearActiveCell( false, false );
		}

		internal bool ClearActiveCell( bool shutdown )
		{
			return this.ClearActiveCell( shutdown, false );
		}

		internal bool ClearActiveCell( bool shutdown, bool calledFromSetActiveCell )
		{
			if ( null == _activeCell )
				return true;

			if ( false == shutdown )
			{
				if ( _activeCell.IsInEditMode )
				{
					// Mark the active cell as the cell in edit mode being deactivated so it doesn't repopulate
					// the cell value in edit cell.
					// 
					_cellInEditModeBeingDeactivated = _activeCell;

					try
					{
						_activeCell.EndEditMode( );

						// If the cell didn't end edit mode successfully then return.
						if ( null != _activeCell && _activeCell.IsInEditMode )
							return false;
					}
					finally
					{
						_cellInEditModeBeingDeactivated = null;
					}
				}

				CellDeactivatingEventArgs e = new CellDeactivatingEventArgs( _activeCell );

				this.RaiseCellDeactivating( e );

				if ( e.Cancel )
					return false;

				if ( null == _activeCell )
					return false;

			}

			Cell oldActiveCell = _activeCell;


			try
			{
				_clearingActiveCell = true;

				if ( calledFromSetActiveCell )
					_activeCell = null;
				else
					this.ActiveCell = null;
			}
			finally
			{
				_clearingActiveCell = false;

				if (shutdown)
				{
					this.EditHelper.ClearCellValuePresenter();
				}
			}

			if ( !calledFromSetActiveCell )
				oldActiveCell.OnActiveCellChanged();

			return true;
		}
		#endregion // ClearActiveCell

		#region ClearActiveRecord

		internal void ClearActiveRecord()
		{
			this.ClearActiveRecord( false );
		}

		internal void ClearActiveRecord( bool force )
		{
			// Added ability to forceably clear the active record. In certain circumstances
			// such as if the active record is a ungrouped records record and is about to 
			// get deleted or virtually deleted, the ending edit mode on it fails. In that
			// situation we still want to clear it.
			// 
			this._forceClearActiveRecord = force;

			try
			{
				this.ActiveCell = null;
				this.ActiveRecord = null;
			}
			finally
			{
				this._forceClearActiveRecord = false;
			}
		}
		#endregion // ClearActiveRecord

		#region ClearAllSelected

		internal bool ClearAllSelected( )
		{
			System.Type selType = null;

			if ( this.SelectedItems.Cells != null && this.SelectedItems.Cells.Count > 0 )
			{
				selType = this.SelectedItems.Cells[0].GetType( );
			}
			else if ( this.SelectedItems.Records != null && this.SelectedItems.Records.Count > 0 )
			{
				selType = this.SelectedItems.Records[0].GetType( );
			}
			else if ( this.SelectedItems.Fields != null && this.SelectedItems.Fields.Count > 0 )
			{
				selType = this.SelectedItems.Fields[0].GetType( );
			}
			else
				return true;

			SelectedItemHolder holder = new SelectedItemHolder( this );

			bool success = this.SelectNewSelection( selType, holder );

			if ( !success )
				return false;

			// Reset pivot members since we are clearing the selection.
			// 
			this.SetPivotMember<Record>( ref _pivotRecord, null );
			this.SetPivotMember<Field>( ref _pivotField, null );
			this.SetPivotMember<Cell>( ref _pivotCell, null );

			return true;
		}
		#endregion // ClearAllSelected

		#region ClearPendingActiveRecordPresenter

		internal void ClearPendingActiveRecordPresenter()
		{
			if ( null != _pendingActiveRecordPresenter )
			{
				_pendingActiveRecordPresenter.ClearContainerForItem( _pendingActiveRecordPresenter.Record );

				_pendingActiveRecordPresenter = null;
			}
		}
		#endregion // ClearPendingActiveRecordPresenter

		#region ClearSelectedItemsOfType

		internal bool ClearSelectedItemsOfType( ISelectableItem item )
		{
			if ( item is Cell )
			{
				return this.ClearSelectedCells( );
			}
			else if ( item is Field )
			{
				return this.ClearSelectedFields( );
			}
			else if ( item is Record )
			{
				return this.ClearSelectedRecords( );
			}

			return false;
		}
		#endregion // ClearSelectedItemsOfType

		#region ClearSelectedCells

		internal bool ClearSelectedCells( )
		{
			if ( this.SelectedItems.Cells != null && this.SelectedItems.Cells.Count > 0 )
			{
				SelectedItemHolder holder = new SelectedItemHolder( this );

				bool success = this.SelectNewSelection( typeof( Cell ), holder );

				if ( !success )
					return false;

				// Reset pivot members since we are clearing the selection.
				// 
				this.SetPivotMember<Record>( ref _pivotRecord, null );
				this.SetPivotMember<Cell>( ref _pivotCell, null );
			}

			return true;
		}
		#endregion // ClearSelectedCells

		#region ClearSelectedFields

		internal bool ClearSelectedFields( )
		{
			if ( this.SelectedItems.Fields != null && this.SelectedItems.Fields.Count > 0 )
			{
				SelectedItemHolder holder = new SelectedItemHolder( this );

				bool success = this.SelectNewSelection( typeof( Field ), holder );

				if ( !success )
					return false;

				// Reset pivot members since we are clearing the selection.
				// 
				this.SetPivotMember<Field>( ref _pivotField, null );
			}

			return true;
		}
		#endregion // ClearSelectedFields

		#region ClearSelectedRecords

		internal bool ClearSelectedRecords( )
		{
			if ( this.SelectedItems.Records != null && this.SelectedItems.Records.Count > 0 )
			{
				SelectedItemHolder holder = new SelectedItemHolder( this );

				bool success = this.SelectNewSelection( typeof( Record ), holder );

				if ( !success )
					return false;

				// Reset pivot members since we are clearing the selection.
				// 
				this.SetPivotMember<Record>( ref _pivotRecord, null );
			}

			return true;
		} 
		#endregion // ClearSelectedRecords

		#region ClearGroupBy

		internal void ClearGroupBy()
		{
			if ( null == this.DefaultFieldLayout )
				return;

			if ( this.DefaultFieldLayout.HasGroupBySortFields )
			{
				this.DefaultFieldLayout.SortedFields.Clear();
				this.OnProcessSortCriteria(this.DefaultFieldLayout);
			}
		}
		#endregion // ClearGroupBy

		#region ClearItemsHost

		internal void ClearItemsHost()
		{
			if ( null != _currentRecordListControl )
				DataPresenterBase.SetPanelSettings( _currentRecordListControl, null );
		}		
		#endregion // ClearItemsHost
		
		#region ClearMergedCells

		internal void ClearMergedCells()
		{
			GridViewPanel panel = this.CurrentPanel as GridViewPanel;

			if ( null != panel )
			{
				panel.ClearMergedCells();
				panel.InvalidateMeasure();
			}
		}
		#endregion // Clear MergedCells

		#region ClearStyleCache

		internal void ClearStyleCache()
		{
		}
		#endregion // ClearStyleCache

		#region DeleteRecords

		internal bool DeleteRecords( IList<Record> recordList, bool displayPromptMessage, bool addToUndo )
		{
			if ( addToUndo && this.IsUndoEnabled )
			{
				DeleteRecordsAction action = new DeleteRecordsAction( this, recordList, displayPromptMessage );
				return this.History.PerformAction( action, null );
			}

			UndeleteRecordsAction undeleteAction;
			int count;
			return this.DeleteRecords( recordList, displayPromptMessage, false, out undeleteAction, out count );
		}
		#endregion // DeleteRecords

		#endregion // Methods

		#region Properties

		#region Internal

		#region DataSourceHasBeenCleared

		internal bool DataSourceHasBeenCleared
		{
			get
			{
				return _dataSourceHasBeenCleared;
			}
		}
		#endregion // DataSourceHasBeenCleared
		#endregion // Internal
		#endregion // Properties
    }

	#endregion // DataPresenterBase

#endregion // DataPresenterBase Class
}
