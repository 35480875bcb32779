using System;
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

		#endregion //Properties

		#region Methods

		#region ClearAddedAndRemovedLists

		// The field calls this after it has notified its cells of a change. The collection keeps no lists of added
		// and removed bindings, so there is nothing to clear.
		internal void ClearAddedAndRemovedLists( )
		{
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
		/// Keeps the counts up to date and lets the field notify its cells.
		/// </summary>
		protected override void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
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
