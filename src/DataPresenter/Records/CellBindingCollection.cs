using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Infragistics.Windows.DataPresenter
{
	#region CellBindingCollection Class

	/// <summary>
	/// The <see cref="CellBinding"/> objects of a field, applied to the cells of the field.
	/// </summary>
	/// <seealso cref="Field.CellBindings"/>
	public class CellBindingCollection : ObservableCollection<CellBinding>
	{
		#region Member Variables

		private Field _field;
		private List<CellBinding> _addedBindings;
		private List<CellBinding> _removedBindings;
		private int _cvpBindingCount;
		private int _editorBindingCount;

		#endregion //Member Variables

		#region Constructor

		internal CellBindingCollection( Field field )
		{
			GridUtilities.ValidateNotNull( field, "field" );

			this._field = field;
		}

		#endregion //Constructor

		#region Properties

		#region AddedBindings

		// The bindings added since the field last notified its cells.
		internal IList<CellBinding> AddedBindings
		{
			get { return null != this._addedBindings ? (IList<CellBinding>)this._addedBindings : new CellBinding[0]; }
		}

		#endregion //AddedBindings

		#region CvpBindingCount

		internal int CvpBindingCount
		{
			get { return this._cvpBindingCount; }
		}

		#endregion //CvpBindingCount

		#region EditorBindingCount

		internal int EditorBindingCount
		{
			get { return this._editorBindingCount; }
		}

		#endregion //EditorBindingCount

		#region RemovedBindings

		// The bindings removed since the field last notified its cells.
		internal IList<CellBinding> RemovedBindings
		{
			get { return null != this._removedBindings ? (IList<CellBinding>)this._removedBindings : new CellBinding[0]; }
		}

		#endregion //RemovedBindings

		#endregion //Properties

		#region Methods

		#region ClearAddedAndRemovedLists

		internal void ClearAddedAndRemovedLists( )
		{
			this._addedBindings = null;
			this._removedBindings = null;
		}

		#endregion //ClearAddedAndRemovedLists

		#region InitializeFrom

		// Replaces the bindings by copies of those of the source collection.
		internal void InitializeFrom( CellBindingCollection source )
		{
			GridUtilities.ValidateNotNull( source, "source" );

			this.Clear( );

			foreach ( CellBinding binding in source )
				this.Add( binding.Clone( ) );
		}

		#endregion //InitializeFrom

		#region OnCollectionChanged

		/// <summary>
		/// Keeps the counts and the added and removed lists up to date and lets the field notify its cells.
		/// </summary>
		protected override void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
			if ( e.Action == NotifyCollectionChangedAction.Reset )
			{
				// the removed items are not reported by a reset
				if ( null == this._removedBindings )
					this._removedBindings = new List<CellBinding>( );

				if ( null != this._addedBindings )
					this._removedBindings.AddRange( this._addedBindings );

				this._addedBindings = new List<CellBinding>( this );
			}
			else
			{
				if ( null != e.OldItems )
				{
					if ( null == this._removedBindings )
						this._removedBindings = new List<CellBinding>( );

					foreach ( CellBinding binding in e.OldItems )
					{
						if ( null != this._addedBindings && this._addedBindings.Remove( binding ) )
							continue;

						this._removedBindings.Add( binding );
					}
				}

				if ( null != e.NewItems )
				{
					if ( null == this._addedBindings )
						this._addedBindings = new List<CellBinding>( );

					foreach ( CellBinding binding in e.NewItems )
						this._addedBindings.Add( binding );
				}
			}

			this.UpdateCounts( );

			base.OnCollectionChanged( e );

			this._field.OnCellBindingsChanged( );
		}

		#endregion //OnCollectionChanged

		#region InsertItem

		/// <summary>
		/// Inserts a binding; null is not allowed.
		/// </summary>
		protected override void InsertItem( int index, CellBinding item )
		{
			GridUtilities.ValidateNotNull( item, "item" );

			base.InsertItem( index, item );
		}

		#endregion //InsertItem

		#region SetItem

		/// <summary>
		/// Replaces a binding; null is not allowed.
		/// </summary>
		protected override void SetItem( int index, CellBinding item )
		{
			GridUtilities.ValidateNotNull( item, "item" );

			base.SetItem( index, item );
		}

		#endregion //SetItem

		#region UpdateCounts

		private void UpdateCounts( )
		{
			int cvpCount = 0;
			int editorCount = 0;

			foreach ( CellBinding binding in this )
			{
				if ( binding.Target == CellBindingTarget.Editor )
					editorCount++;
				else
					cvpCount++;
			}

			this._cvpBindingCount = cvpCount;
			this._editorBindingCount = editorCount;
		}

		#endregion //UpdateCounts

		#endregion //Methods
	}

	#endregion //CellBindingCollection Class
}
