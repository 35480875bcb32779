/*
 * Provides private helpers for the data presenter's scrolling and async data handling.
 * FixedAreaScrollHelper keeps the fixed field and record locations of the current selection pivot;
 * the selection manager reports pivot changes to it. It then uses that state during drag selection
 * to choose an auto-scroll direction, and to reject or accept candidate elements near fixed field
 * areas. AsyncDataPendingWatcher tracks the in-view data records whose dynamic data is still
 * pending, using weak references and weak property-changed listeners. It keeps the presenter's
 * IsAsyncDataPending flag in step with that set. The remaining members are small delegate
 * signatures and an argument wrapper.
 */
namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Security;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Markup;

    using Infragistics.Windows.Selection;
    using Infragistics.Windows.Internal;
    using System.Windows.Automation.Peers;
    using Infragistics.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Documents;
	using Infragistics.Controls;
	using System.Collections;
	using Infragistics.Windows.DataPresenter.Internal;
	using System.Windows.Threading;
	using Infragistics.Windows.DataPresenter.Events;
	using Infragistics.Windows.Helpers;
	using Infragistics.Windows.Resizing;
	using Infragistics.Windows.Commands;
	using Infragistics.Windows;
	using Infragistics.Windows.DataSources;
	using Infragistics.Windows.Scrolling;
	using Infragistics.Windows.Virtualization;
	using Runtime = System.Runtime;

	public abstract partial class DataPresenterBase : 
        IGControlBase, 
        IResizeHost, 
        Infragistics.Windows.Selection.ISelectionHost, 
        Infragistics.Windows.Commands.ICommandHost,
		IDeferredScrollHost, 
		IViewPanelInfo,
		IAutoResizeHost,
		System.Windows.IWeakEventListener,
		Infragistics.Controls.ISupportScrollHelper,
        Infragistics.Windows.Reporting.IEmbeddedVisualPaginatorFactory,
        Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
        Infragistics.IComplexFocusableControl
	{
		#region DataErrorMessageDelegate

		private delegate void DataErrorMessageDelegate(string message, string title, MessageBoxButton buttons, MessageBoxImage image, bool processAsyncOnException);

		#endregion // DataErrorMessageDelegate

		#region ProcessSortCriteria

		private delegate void ProcessSortCriteria(FieldLayout fieldLayout);

		#endregion // ProcessSortCriteria

		#region RefocusActiveCellDelegate

		private delegate void RefocusActiveCellDelegate(int? selectionStart, int? selectionLength);

		#endregion // RefocusActiveCellDelegate

		#region RecordSelectionEnumerator class

		private partial class RecordSelectionEnumerator : IEnumerator
		{
			#region AncestorLevel class

			internal partial class AncestorLevel
			{
				/// <summary>
				/// -1 and Count sit one position before the first and after the last sibling. For 5
				/// siblings, a forward walk starts at -1 and a backward walk at 5, so neither index
				/// points at a sibling yet.
				/// </summary>
				internal AncestorLevel( RecordCollectionBase siblings, bool forward )
				{
					this._siblings = siblings;

					this._currentIndex = forward ? -1 : siblings.Count;
				}
			}

			#endregion //AncestorLevel class
		}

		#endregion RecordSelectionEnumerator class

		#region FixedAreaScrollHelper

		/// <summary>
		/// State is split by pivot kind: record and field pivots use one pair of location fields
		/// and flags, cell pivots use a separate "Cell" set. OnPivotItemChanged writes this state;
		/// AdjustFieldScrollInfo and VerifyCompatibleItemForField read it.
		/// </summary>
		private class FixedAreaScrollHelper
		{
			/// <summary>
			/// Null means there is no pivot of that kind, or that fixed areas of that kind are not
			/// supported.
			/// </summary>
			private FixedRecordLocation? _pivotFixedRecordLocation;
			private FixedFieldLocation? _pivotFixedFieldLocation;
			/// <summary>
			/// True while the pivot's location is not Scrollable and the viewport has not yet been
			/// moved to the pivot's fixed area. VerifyCompatibleItemForField clears the field flags
			/// after that scroll.
			/// </summary>
			private bool _isInitialFieldScrollPending;
			private bool _isInitialRecordScrollPending;
			private DataPresenterBase _owner;
			/// <summary>
			/// Same pending flags and pivot locations as above, but kept for a Cell pivot so that
			/// cell and field/record selections do not overwrite each other.
			/// </summary>
			private bool _isInitialCellRecordScrollPending;
			private bool _isInitialCellFieldScrollPending;
			private FixedRecordLocation? _pivotFixedRecordLocationCell;
			private FixedFieldLocation? _pivotFixedFieldLocationCell;

			internal FixedAreaScrollHelper( DataPresenterBase owner )
			{
				_owner = owner;
			}

			// Moved fixed field scrolling logic from DataRecordCellPanel into here instead so it stays
			// a single algorithm as opposed to putting hacks into each panel type.
			// 
			internal void AdjustScrollInfoCallback( bool isHorizontal, System.Windows.Input.MouseEventArgs mouseArgs, ISelectableItem item, ref ScrollDirection? scrollDirection, ref double timerInterval )
			{
				// If already determined a scroll position then do not do anything.
				// 
				if ( scrollDirection.HasValue )
					return;

				// Only fields and cells get an adjustment; for any other item, or when no field
				// layout is found, scrollDirection stays null.
				FieldLayout fl = GridUtilities.GetFieldLayout( item );

				if ( null == fl )
					return;

				if ( ( item is Field || item is Cell ) )
				{
					// The adjustment runs only on the axis along which fields are laid out. For
					// example, a layout with IsHorizontal false places fields side by side, so
					// only the horizontal callback (isHorizontal true) reaches
					// AdjustFieldScrollInfo.
					bool isFieldHorizontal = fl.IsHorizontal;

					// If we are scrolling in the field orientation, scroll the view port to 
					// show or scroll away from the fixed field area.
					if ( isFieldHorizontal != isHorizontal )
						AdjustFieldScrollInfo( mouseArgs, item, ref scrollDirection, fl );    
					
					return;
				}
			}

			/// <summary>
			/// Triggered from SelectionManagerBase.set_PivotItem when the old or the new value is a <see cref="Cell"/> or when
			/// label area takes selection.
			/// </summary>
			/// <param name="oldValue">Old pivot value.</param>
			/// <param name="newValue">New pivot value.</param>
			internal void OnPivotItemChanged( ISelectableItem oldValue, ISelectableItem newValue )
			{
				// The branches are tested in order. A change from a Cell pivot straight to a
				// Record or Field pivot runs only the new-value branch, so the cell state is left
				// as it was.
				if ( oldValue is Cell && null == newValue )
				{
					_pivotFixedFieldLocationCell = null;
					_pivotFixedRecordLocationCell = null;
					_isInitialCellRecordScrollPending = false;
					_isInitialCellFieldScrollPending = false;
				}
				else if ( newValue is Cell )
				{
					Cell cell = newValue as Cell;

					_pivotFixedRecordLocationCell = cell.Record.FixedLocation;
					_pivotFixedFieldLocationCell = cell.Field.FixedLocation;

					// True for any location other than Scrollable, null included. For example, a
					// FixedToNearEdge location gives true and Scrollable gives false.
					_isInitialCellRecordScrollPending = FixedRecordLocation.Scrollable != _pivotFixedRecordLocationCell || 
						null == _pivotFixedRecordLocationCell;

					_isInitialCellFieldScrollPending = FixedFieldLocation.Scrollable != _pivotFixedFieldLocationCell || 
						null == _pivotFixedFieldLocationCell;
				}
				else if ( oldValue is Record && null == newValue )
				{
					_pivotFixedRecordLocation = null;
					_isInitialRecordScrollPending = false;
				}
				else if ( newValue is Record )
				{
					Record record = newValue as Record;

					_pivotFixedRecordLocation = record.FixedLocation;

					_isInitialRecordScrollPending = FixedRecordLocation.Scrollable != _pivotFixedRecordLocation || 
						null == _pivotFixedRecordLocation;
				}
                else if (oldValue is Field && newValue == null)
                {
                    _pivotFixedFieldLocation = null;
					_isInitialFieldScrollPending = false;
                }
                else if (newValue is Field)
                {
                    Field field = newValue as Field;

					_pivotFixedFieldLocation = field.FixedLocation;

					_isInitialFieldScrollPending = FixedFieldLocation.Scrollable != _pivotFixedFieldLocation || 
						null == _pivotFixedFieldLocation;
				}

				// When fixed fields or fixed records are not supported, the matching locations and
				// flags are cleared whichever branch ran above. The scroll code then finds a null
				// pivot location and exits early.
				if ( null != newValue )
				{
					if ( ! _owner.IsFixedFieldsSupportedResolved )
					{
						_pivotFixedFieldLocation = null;
						_pivotFixedFieldLocationCell = null;
						_isInitialFieldScrollPending = false;
						_isInitialCellFieldScrollPending = false;
					}
					if ( ! _owner.IsFixedRecordsSupportedResolved )
					{
						_pivotFixedRecordLocation = null;
						_pivotFixedRecordLocationCell = null;
						_isInitialCellRecordScrollPending = false;
						_isInitialRecordScrollPending = false;
					}
				}
			}

			// Tried to put this logic into FixedRecordLocationResolved and FixedFieldLocationResolved
			// but those two property resolvers deal with the item itself regardless of the pivot item
			// and that would break MaintainNearestCompatibleItem in some niche scenarios because it
			// takes pivot item into context. Thus putting the logic here in
			// SelectionManagerBase.MaintainNearestCompatbleItem.
			//
			internal ISelectableElement VerifyNearestCompatibleItem( ISelectableElement selectableElement, ISelectableItem relatedItem, System.Windows.Input.MouseEventArgs e )
			{
				// Only DataItemPresenter elements with a Field or Cell related item are checked.
				// VerifyCompatibleItemForField may set the element to null; otherwise it is
				// returned unchanged.
				if ( selectableElement is DataItemPresenter )
				{
					FixedFieldLocation? ffl = null;
					bool isInitialScrollPending = false;

					if ( relatedItem is Field )
					{
						ffl = _pivotFixedFieldLocation;
						isInitialScrollPending = _isInitialFieldScrollPending;
					}
					else if ( relatedItem is Cell )
					{
						ffl = _pivotFixedFieldLocationCell;
						isInitialScrollPending = _isInitialCellFieldScrollPending;
					}

					if ( null != ffl )
						VerifyCompatibleItemForField( ref selectableElement, relatedItem, (DataItemPresenter)selectableElement, ffl.Value, isInitialScrollPending );
				}

				return selectableElement;
			}

			private void AdjustFieldScrollInfo( System.Windows.Input.MouseEventArgs mouseArgs, ISelectableItem item,
				ref ScrollDirection? scrollDirection,
				FieldLayout fieldLayout )
			{
				// Exits without choosing a direction when fixed fields are unsupported, the layout
				// has no fixed fields, or no pivot location was recorded for this kind of item.
				if ( ! _owner.IsFixedFieldsSupportedResolved )
					return;

				FixedFieldLayoutInfo ffli = fieldLayout.GetFixedFieldInfo( false );
				
				if ( null == ffli || ! ffli.HasFixedFields )
					return;

				FixedFieldLocation? pivotFixedFieldLocation = item is Cell ? _pivotFixedFieldLocationCell : _pivotFixedFieldLocation;
				
				if ( null == pivotFixedFieldLocation )
					return;
				

				// Hit-tests at the mouse point to find the DataItemPresenter under it. When the
				// pointer is over none, the method falls through to scrolling toward the nearest
				// compatible item.
				var mousePt = mouseArgs.GetPosition( _owner );
					

				System.Windows.IInputElement inputElement = _owner.InputHitTest( mousePt );

				DataItemPresenter dip = null;
				if ( inputElement is System.Windows.DependencyObject )
					dip = Utilities.GetAncestorFromType( inputElement as System.Windows.DependencyObject, typeof( DataItemPresenter ), true, _owner ) as DataItemPresenter;

				bool scrollFieldIntoView = true;

				if ( null != dip )
				{
					Field field = dip.Field;
					FixedFieldLocation itemFixedFieldLocation = field.FixedLocation;

					VirtualizingDataRecordCellPanel vdrcp = Utilities.GetAncestorFromType( dip, typeof( VirtualizingDataRecordCellPanel ), true, null,
						 typeof( RecordPresenter ) ) as VirtualizingDataRecordCellPanel;

					if ( null == vdrcp )
						return;

					bool fixedNearEdgeAreaScrolledToView, fixedFarEdgeAreaScrolledToView;
					vdrcp.GetFixedEdgeScrollState( out fixedNearEdgeAreaScrolledToView, out fixedFarEdgeAreaScrolledToView );

					// A scrollable pivot dragged over another scrollable field needs no
					// adjustment, so scrollDirection stays unset.
					if ( pivotFixedFieldLocation == itemFixedFieldLocation && FixedFieldLocation.Scrollable == itemFixedFieldLocation )
						return;

					scrollFieldIntoView = false;

					// Over a fixed field whose edge area is not fully in view, scroll toward that
					// edge: Decrement for the near edge, Increment for the far edge.
					if ( FixedFieldLocation.FixedToNearEdge == itemFixedFieldLocation && ! fixedNearEdgeAreaScrolledToView )
					{
						scrollDirection = ScrollDirection.Decrement;
					}
					else if ( FixedFieldLocation.FixedToFarEdge == itemFixedFieldLocation && ! fixedFarEdgeAreaScrolledToView )
					{
						scrollDirection = ScrollDirection.Increment;
					}
					else
					{
						// With the edge area already in view, a fixed field still goes on to the
						// compatible-item check, while a scrollable field stops here.
						scrollFieldIntoView = FixedFieldLocation.Scrollable != itemFixedFieldLocation;
					}
				}
				
				if ( scrollFieldIntoView )
				{
					// Asks the selection host which item the selection would reach. Nothing is
					// done if that item is missing, not selectable, already selected, or in a
					// Scrollable field.
					ISelectableItem compatibleItem = ( (ISelectionHost)_owner ).GetNearestCompatibleItem( item, mouseArgs );

					if ( null == compatibleItem || ! compatibleItem.IsSelectable || compatibleItem.IsSelected )
						return;

					Field itemField = null;

					if ( compatibleItem is Field )
						itemField = compatibleItem as Field;
					else if ( compatibleItem is Cell )
						itemField = ((Cell)compatibleItem).Field;

					if ( null == itemField || FixedFieldLocation.Scrollable == itemField.FixedLocation )
						return;

					// Scroll toward the compatible item's fixed edge; for example, a
					// FixedToFarEdge field gives Increment and a FixedToNearEdge field gives
					// Decrement.
					if( itemField.FixedLocation == FixedFieldLocation.FixedToFarEdge )
						scrollDirection = ScrollDirection.Increment;
					else
						scrollDirection = ScrollDirection.Decrement;
				}
			}

			private void VerifyCompatibleItemForField( ref ISelectableElement selectableElement,
				ISelectableItem relatedItem, DataItemPresenter dip, FixedFieldLocation fieldLocation
				, bool isInitialScrollPending )
			{
				// Each early return keeps the candidate element; reaching the end sets
				// selectableElement to null, which rejects it.
				if ( null == dip.Field )
					return;

				VirtualizingDataRecordCellPanel vdrcp = Utilities.GetAncestorFromType( dip,
						typeof( VirtualizingDataRecordCellPanel ), true, null,
						typeof( RecordPresenter ) ) as VirtualizingDataRecordCellPanel;

				if ( null == vdrcp )
					return;

				FixedFieldLocation ffl = dip.Field.FixedLocation;

				// Same fixed location as the pivot: keep the candidate if the initial scroll is
				// still pending, the location is Scrollable, or its edge area is already in view.
				if ( ffl == fieldLocation )
				{
					if ( isInitialScrollPending || FixedFieldLocation.Scrollable == fieldLocation )
						return;

					bool fixedNearEdgeAreaScrolledToView, fixedFarEdgeAreaScrolledToView;
					vdrcp.GetFixedEdgeScrollState( out fixedNearEdgeAreaScrolledToView, out fixedFarEdgeAreaScrolledToView );

					if ( FixedFieldLocation.FixedToNearEdge == fieldLocation
						& fixedNearEdgeAreaScrolledToView )
						return;

					if ( FixedFieldLocation.FixedToFarEdge == fieldLocation
						& fixedFarEdgeAreaScrolledToView )
						return;
				}
				else if ( isInitialScrollPending )
				{
					// Different location while the initial scroll is pending: bring the pivot's
					// fixed area into view once. For the near edge, the point is the negated
					// fixed-area offset. Otherwise it is the panel's far corner, for example
					// (ActualWidth, ActualHeight) = (400, 25).
					Point? point = null;

					if ( FixedFieldLocation.FixedToNearEdge == fieldLocation )
					{
						Vector o = vdrcp.GetFixedAreaOffset( FixedFieldLocation.FixedToNearEdge, false );
						point = new Point( -o.X, -o.Y );
					}
					else
					{
						point = new Point( vdrcp.ActualWidth, vdrcp.ActualHeight );
					}

					if ( null != point )
						vdrcp.BringIntoView( new Rect( point.Value, new Size() ) );

					// Scrolling the viewport around messes with the async record thing that 
					// newly clicked on records need to go through. So we need to continue
					// whatever we were in the middle of before.
					//
					if ( relatedItem is Field )
						this._isInitialFieldScrollPending = false;
					else if ( relatedItem is Cell )
						this._isInitialCellFieldScrollPending = false;

					// Forces layout right away so the scrolled positions are in place before the
					// rest of this drag is processed.
					vdrcp.UpdateLayout();
				}
				else
				{
					// Different location after the initial scroll: keep the candidate if its own
					// fixed area is in view. Otherwise, for a Field pivot, a field waiting to be
					// scrolled into view is brought into view now and the pending reference is
					// cleared, so this happens only once.
					bool fixedNearEdgeAreaScrolledToView, fixedFarEdgeAreaScrolledToView;
					vdrcp.GetFixedEdgeScrollState( out fixedNearEdgeAreaScrolledToView, out fixedFarEdgeAreaScrolledToView );

					if ( FixedFieldLocation.FixedToNearEdge == ffl
						&& fixedNearEdgeAreaScrolledToView )
						return;

					if ( FixedFieldLocation.FixedToFarEdge == ffl
						&& fixedFarEdgeAreaScrolledToView )
						return;

					if ( relatedItem is Field && _owner._itemPendingScrollItemIntoView is Field )
					{
						Field field = _owner._itemPendingScrollItemIntoView as Field;
						_owner._itemPendingScrollItemIntoView = null;
						_owner.BringFieldIntoView( field );
					}
				}

				selectableElement = null;
			}
		}

		#endregion // FixedAreaScrollHelper

		#region DataSourceInternalChangeInfo

        /// <summary>
        /// Carries the dependency property change arguments as a single object.
        /// </summary>
        private class DataSourceInternalChangeInfo
        { 
            internal DataSourceInternalChangeInfo ( DependencyPropertyChangedEventArgs propertyChangedEventArgs )
            {
                PropertyChangedEventArgs = propertyChangedEventArgs;
            }

            internal DependencyPropertyChangedEventArgs PropertyChangedEventArgs { get; private set; }
        }

		#endregion DataSourceInternalChangeInfo

		#region AsyncDataPendingWatcher class

		private partial class AsyncDataPendingWatcher: IDisposable, System.Windows.IWeakEventListener
		{
			DataPresenterBase				_dataPresenter;
			/// <summary>
			/// Holds weak references so that tracked records are not kept alive by the watcher.
			/// Entries are the in-view records whose IsDynamicDataPending was true when last
			/// checked.
			/// </summary>
			List<WeakReference> _recordsWithPendingData;

			internal AsyncDataPendingWatcher( DataPresenterBase dataPresenter )
			{
				_dataPresenter = dataPresenter;				
                _recordsWithPendingData = new List<WeakReference>( 30 );
			}

			/// <summary>
			/// Rebuilds the list from the records now in view. A still-pending record keeps its
			/// existing weak reference and listener; a newly pending one gets a new reference and a
			/// listener. A tracked record that stopped pending loses its listener. Records no
			/// longer in view are left out of the new list.
			/// </summary>
			internal void RecordsInViewChanged()
			{
				List<WeakReference> newRecordsWithPendingData = new List<WeakReference>( 30);

				Record[] recordsInView = _dataPresenter.GetRecordsInView( false );

				WeakReference oldWeakRef;

				foreach( DataRecord record in recordsInView.OfType<DataRecord>() )
				{
					// Each record is matched against the old list by comparing weak reference
					// targets, so a record is looked up by identity and is not added twice.
					oldWeakRef = this._recordsWithPendingData.Where(wr=>Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(wr) == record).FirstOrDefault();

					if ( record.IsDynamicDataPending )
					{
						if ( null != oldWeakRef )
						{
							newRecordsWithPendingData.Add( oldWeakRef );
						}
						else
						{
							newRecordsWithPendingData.Add( new WeakReference( record ) );

							PropertyChangedEventManager.AddListener( record, this, "IsDynamicDataPending" );
							
						}
					}
					else
					{
						// We listen to item property changes from the data records 
						// and remove them from the list if they no longer have pending
						// async data. Remove the record from out PropertyChanged listeners
						//
						if ( null != oldWeakRef )
						{
							PropertyChangedEventManager.RemoveListener( record, this, "IsDynamicDataPending" );
						}
					}
				}

				_recordsWithPendingData = newRecordsWithPendingData;

				// Set the IsAsyncDataPending property
				//
				UpdateDataPresenterIsAsyncDataPending();
			}

			/// <summary>
			/// Writes the presenter property only when it must change. For example, 3 pending
			/// records with the flag already true leave it untouched, and 0 records with the flag
			/// already false do the same.
			/// </summary>
			private void UpdateDataPresenterIsAsyncDataPending()
			{
				// If we have some records w/ pending data, and the property is not already set, set it.
				if ( _recordsWithPendingData.Count > 0 )
				{
					if ( !_dataPresenter.IsAsyncDataPending )
					{
						_dataPresenter.IsAsyncDataPending = true;
					}
				}
				// Otherwise, if we don't have any records w/ pending data, and the property is currently set, unset it.
				else if ( _dataPresenter.IsAsyncDataPending )
				{
					_dataPresenter.IsAsyncDataPending = false;
				}
			}

			#region IDisposable Members

			/// <summary>
			/// Unhooks every tracked record that is still alive, skips those already collected, and
			/// then empties the list.
			/// </summary>
			void IDisposable.Dispose()
			{
				foreach ( WeakReference wr in _recordsWithPendingData )
				{
					DataRecord record = Infragistics.CoreUtilities.GetWeakReferenceTargetSafe( wr ) as DataRecord;

					if ( record != null )
					{
						PropertyChangedEventManager.RemoveListener( record, this, "IsDynamicDataPending" );
					}
				}

				_recordsWithPendingData.Clear();
			}

			#endregion

			#region IWeakEventListener Members

			bool System.Windows.IWeakEventListener.ReceiveWeakEvent(
			   Type managerType, object sender, EventArgs e )
			{
				// A tracked record that stops pending is dropped, unhooked and the presenter flag
				// recomputed, so the flag clears as soon as the last in-view record has its data.
				// Any DataRecord sender returns true so the event manager treats the event as
				// handled; other senders and managers return false.
				if ( managerType == typeof( PropertyChangedEventManager ) )
				{
					DataRecord record = sender as DataRecord;

					if ( null != record )
					{
						var oldWeakRef = this._recordsWithPendingData.Where( wr => Infragistics.CoreUtilities.GetWeakReferenceTargetSafe( wr ) == record ).FirstOrDefault();

						if ( !record.IsDynamicDataPending && null != oldWeakRef )
						{
							this._recordsWithPendingData.Remove( oldWeakRef );

							// remove the listener since it doesn't have any pending data
							PropertyChangedEventManager.RemoveListener( record, this, "IsDynamicDataPending" );

							UpdateDataPresenterIsAsyncDataPending();
						}

						return true;
					}
				}

				return false;
			}

			#endregion
 		}

		#endregion AsyncDataPendingWatcher class 
	}
}
