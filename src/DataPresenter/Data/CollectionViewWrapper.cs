using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Presents a collection view as a list so that the <see cref="RecordManager"/> can index its items, follow its changes
	/// and, through its <see cref="IEditableCollectionView"/> proxy, add and remove items.
	/// </summary>
	internal class CollectionViewWrapper : IList, INotifyCollectionChanged
	{
		#region Member Variables

		private ICollectionViewExtended _view;
		private EditableCollectionViewProxy _editableCollectionViewProxy;
		private NotifyCollectionChangedEventHandler _collectionChanged;

		#endregion //Member Variables

		#region Constructor

		internal CollectionViewWrapper( ICollectionViewExtended view, EditableCollectionViewProxy editableCollectionViewProxy )
		{
			if ( null == view )
				throw new ArgumentNullException( "view" );

			this._view = view;
			this._editableCollectionViewProxy = editableCollectionViewProxy;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when the items of the view change (forwarded from the view).
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				bool hook = null == this._collectionChanged;
				this._collectionChanged += value;

				if ( hook && null != this._collectionChanged )
					( (INotifyCollectionChanged)this._view ).CollectionChanged += this.OnViewCollectionChanged;
			}
			remove
			{
				this._collectionChanged -= value;

				if ( null == this._collectionChanged )
					( (INotifyCollectionChanged)this._view ).CollectionChanged -= this.OnViewCollectionChanged;
			}
		}

		#endregion //Events

		#region Properties

		/// <summary>
		/// Returns the number of items in the view.
		/// </summary>
		public int Count
		{
			get { return this._view.Count; }
		}

		/// <summary>
		/// Returns the position of the current item of the view.
		/// </summary>
		internal int CurrentPosition
		{
			get { return this._view.CurrentPosition; }
		}

		/// <summary>
		/// Returns the proxy used to add and remove items, or null if the view is not editable.
		/// </summary>
		internal EditableCollectionViewProxy EditableCollectionViewProxy
		{
			get { return this._editableCollectionViewProxy; }
		}

		/// <summary>
		/// Returns the item at the specified index of the view.
		/// </summary>
		public object this[int index]
		{
			get { return this._view.GetItemAt( index ); }
			set { throw new NotSupportedException( ); }
		}

		/// <summary>
		/// Returns the wrapped view.
		/// </summary>
		internal ICollectionViewExtended View
		{
			get { return this._view; }
		}

		bool IList.IsFixedSize
		{
			get { return null == this._editableCollectionViewProxy; }
		}

		bool IList.IsReadOnly
		{
			get { return null == this._editableCollectionViewProxy || !this._editableCollectionViewProxy.CanRemove; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns true if the item is in the view.
		/// </summary>
		public bool Contains( object value )
		{
			return this._view.IndexOf( value ) >= 0;
		}

		/// <summary>
		/// Enumerates the items of the view.
		/// </summary>
		public IEnumerator GetEnumerator( )
		{
			for ( int i = 0, count = this._view.Count; i < count; i++ )
				yield return this._view.GetItemAt( i );
		}

		/// <summary>
		/// Returns the index of the item in the view.
		/// </summary>
		public int IndexOf( object value )
		{
			return this._view.IndexOf( value );
		}

		/// <summary>
		/// Makes the item at the position the current item of the view. Returns true if the view accepted it.
		/// </summary>
		internal bool MoveCurrentToPosition( int position )
		{
			return this._view.MoveCurrentToPosition( position );
		}

		/// <summary>
		/// Removes the item at the specified index through the editable view.
		/// </summary>
		public void RemoveAt( int index )
		{
			if ( null == this._editableCollectionViewProxy || !this._editableCollectionViewProxy.CanRemove )
				throw new NotSupportedException( );

			this._editableCollectionViewProxy.RemoveAt( index );
		}

		/// <summary>
		/// Removes the item through the editable view.
		/// </summary>
		public void Remove( object value )
		{
			int index = this.IndexOf( value );

			if ( index >= 0 )
				this.RemoveAt( index );
		}

		/// <summary>
		/// Adds an item through the editable view's add transaction.
		/// </summary>
		public int Add( object value )
		{
			throw new NotSupportedException( "Items are added to a collection view through IEditableCollectionView.AddNew." );
		}

		void IList.Clear( )
		{
			throw new NotSupportedException( );
		}

		void IList.Insert( int index, object value )
		{
			throw new NotSupportedException( );
		}

		void ICollection.CopyTo( Array array, int index )
		{
			for ( int i = 0, count = this._view.Count; i < count; i++ )
				array.SetValue( this._view.GetItemAt( i ), index + i );
		}

		private void OnViewCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			NotifyCollectionChangedEventHandler handler = this._collectionChanged;

			if ( null != handler )
				handler( this, e );
		}

		#endregion //Methods
	}
}
