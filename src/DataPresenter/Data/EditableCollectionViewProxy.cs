using System;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Gives the <see cref="RecordManager"/> access to the add, edit and remove operations of a collection view that
	/// implements <see cref="IEditableCollectionView"/>.
	/// </summary>
	internal class EditableCollectionViewProxy
	{
		#region Member Variables

		/// <summary>
		/// The type of the editable collection view interface; views that implement it get a proxy.
		/// </summary>
		internal static readonly Type IEditableCollectionViewType = typeof( IEditableCollectionView );

		private ICollectionView _view;
		private IEditableCollectionView _editableView;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new proxy for the view, which must implement <see cref="IEditableCollectionView"/>.
		/// </summary>
		internal EditableCollectionViewProxy( ICollectionView view )
		{
			if ( null == view )
				throw new ArgumentNullException( "view" );

			IEditableCollectionView editableView = view as IEditableCollectionView;

			if ( null == editableView )
				throw new ArgumentException( "The view does not implement IEditableCollectionView.", "view" );

			this._view = view;
			this._editableView = editableView;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns true if the view can add a new item.
		/// </summary>
		internal bool CanAddNew
		{
			get { return this._editableView.CanAddNew; }
		}

		/// <summary>
		/// Returns true if items can be removed from the view.
		/// </summary>
		internal bool CanRemove
		{
			get { return this._editableView.CanRemove; }
		}

		/// <summary>
		/// Returns the item being added, or null.
		/// </summary>
		internal object CurrentAddItem
		{
			get { return this._editableView.CurrentAddItem; }
		}

		/// <summary>
		/// Returns the item being edited, or null.
		/// </summary>
		internal object CurrentEditItem
		{
			get { return this._editableView.CurrentEditItem; }
		}

		/// <summary>
		/// Returns true while an add transaction is open.
		/// </summary>
		internal bool IsAddingNew
		{
			get { return this._editableView.IsAddingNew; }
		}

		/// <summary>
		/// Returns true while an edit transaction is open.
		/// </summary>
		internal bool IsEditingItem
		{
			get { return this._editableView.IsEditingItem; }
		}

		/// <summary>
		/// Returns the collection view.
		/// </summary>
		internal ICollectionView View
		{
			get { return this._view; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Starts an add transaction and returns the new item.
		/// </summary>
		internal object AddNew( )
		{
			return this._editableView.AddNew( );
		}

		/// <summary>
		/// Ends the edit transaction, keeping the changes.
		/// </summary>
		internal void CommitEdit( )
		{
			this._editableView.CommitEdit( );
		}

		/// <summary>
		/// Ends the add transaction, keeping the new item.
		/// </summary>
		internal void CommitNew( )
		{
			this._editableView.CommitNew( );
		}

		/// <summary>
		/// Removes the item at the specified index of the view.
		/// </summary>
		internal void RemoveAt( int index )
		{
			this._editableView.RemoveAt( index );
		}

		#endregion //Methods
	}
}
