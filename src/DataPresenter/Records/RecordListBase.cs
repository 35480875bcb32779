using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region RecordListBase Class

	/// <summary>
	/// Base of the read-only lists of records (<see cref="RecordCollectionBase"/>, <see cref="ViewableRecordCollection"/>
	/// and the flat list of scroll positions): it implements <see cref="IList{Record}"/> and <see cref="IList"/> over the
	/// typed members of the derived class, and refuses every change made through them.
	/// </summary>
	public abstract class RecordListBase : IList<Record>, IList
	{
		#region Constructor

		internal RecordListBase( )
		{
		}

		#endregion //Constructor

		#region Properties

		#region Count

		/// <summary>
		/// Returns the number of records in the list.
		/// </summary>
		public abstract int Count { get; }

		#endregion //Count

		#region Indexer

		/// <summary>
		/// Returns the record at the specified index.
		/// </summary>
		public abstract Record this[int index] { get; }

		#endregion //Indexer

		#endregion //Properties

		#region Methods

		#region Contains

		/// <summary>
		/// Returns true if the record is in the list.
		/// </summary>
		public bool Contains( Record record )
		{
			return this.IndexOf( record ) >= 0;
		}

		#endregion //Contains

		#region CopyTo

		/// <summary>
		/// Copies the records to an array.
		/// </summary>
		public void CopyTo( Record[] array, int arrayIndex )
		{
			for ( int i = 0, count = this.Count; i < count; i++ )
				array[arrayIndex + i] = this[i];
		}

		#endregion //CopyTo

		#region GetEnumerator

		/// <summary>
		/// Enumerates the records in the order of the list.
		/// </summary>
		public abstract IEnumerator<Record> GetEnumerator( );

		#endregion //GetEnumerator

		#region IndexOf

		/// <summary>
		/// Returns the index of the record in the list, or -1.
		/// </summary>
		public abstract int IndexOf( Record record );

		#endregion //IndexOf

		#endregion //Methods

		#region IList<Record> / IList

		Record IList<Record>.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException( ); }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException( ); }
		}

		bool ICollection<Record>.IsReadOnly
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection<Record>.Add( Record item )
		{
			throw new NotSupportedException( );
		}

		int IList.Add( object value )
		{
			throw new NotSupportedException( );
		}

		void ICollection<Record>.Clear( )
		{
			throw new NotSupportedException( );
		}

		void IList.Clear( )
		{
			throw new NotSupportedException( );
		}

		bool IList.Contains( object value )
		{
			return this.Contains( value as Record );
		}

		int IList.IndexOf( object value )
		{
			return this.IndexOf( value as Record );
		}

		void IList<Record>.Insert( int index, Record item )
		{
			throw new NotSupportedException( );
		}

		void IList.Insert( int index, object value )
		{
			throw new NotSupportedException( );
		}

		bool ICollection<Record>.Remove( Record item )
		{
			throw new NotSupportedException( );
		}

		void IList.Remove( object value )
		{
			throw new NotSupportedException( );
		}

		void IList<Record>.RemoveAt( int index )
		{
			throw new NotSupportedException( );
		}

		void IList.RemoveAt( int index )
		{
			throw new NotSupportedException( );
		}

		void ICollection.CopyTo( Array array, int index )
		{
			for ( int i = 0, count = this.Count; i < count; i++ )
				array.SetValue( this[i], index + i );
		}

		IEnumerator IEnumerable.GetEnumerator( )
		{
			return this.GetEnumerator( );
		}

		#endregion //IList<Record> / IList
	}

	#endregion //RecordListBase Class
}
