using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The child records of a <see cref="DataRecord"/>: one <see cref="ExpandableFieldRecord"/> for each expandable field
	/// of its field layout.
	/// </summary>
	public class ExpandableFieldRecordCollection : RecordCollectionBase
	{
		#region Member Variables

		private DataRecord _parentDataRecord;
		private int _fieldsVersion = -1;
		private FieldLayout _fieldsLayout;
		private bool _isVerifying;

		#endregion //Member Variables

		#region Constructor

		internal ExpandableFieldRecordCollection( DataRecord parentRecord )
			: base( parentRecord, parentRecord.RecordManager, parentRecord.FieldLayout )
		{
			this._parentDataRecord = parentRecord;
		}

		#endregion //Constructor

		#region Properties

		#region Indexer

		/// <summary>
		/// Returns the expandable field record at the specified index.
		/// </summary>
		public new ExpandableFieldRecord this[int index]
		{
			get { return (ExpandableFieldRecord)base[index]; }
		}

		/// <summary>
		/// Returns the expandable field record of the specified field, or null.
		/// </summary>
		public ExpandableFieldRecord this[Field field]
		{
			get
			{
				int index = this.IndexOf( field );

				return index >= 0 ? this[index] : null;
			}
		}

		#endregion //Indexer

		#region RecordsType

		/// <summary>
		/// Returns <see cref="RecordType.ExpandableFieldRecord"/>.
		/// </summary>
		public override RecordType RecordsType
		{
			get { return RecordType.ExpandableFieldRecord; }
		}

		#endregion //RecordsType

		#endregion //Properties

		#region Methods

		#region CreateSparseArray

		internal override RecordSparseArrayBase CreateSparseArray( )
		{
			return new MainRecordSparseArray( this, false );
		}

		#endregion //CreateSparseArray

		#region IndexOf

		/// <summary>
		/// Returns the index of the expandable field record of the specified field, or -1.
		/// </summary>
		public int IndexOf( Field field )
		{
			if ( null == field )
				return -1;

			RecordSparseArrayBase sparseArray = this.SparseArray;

			for ( int i = 0, count = sparseArray.Count; i < count; i++ )
			{
				ExpandableFieldRecord record = sparseArray.GetItem( i, false ) as ExpandableFieldRecord;

				if ( null != record && record.Field == field )
					return i;
			}

			return -1;
		}

		#endregion //IndexOf

		#region OnSparseArrayAccessed

		internal override void OnSparseArrayAccessed( )
		{
			this.VerifyRecords( );
		}

		#endregion //OnSparseArrayAccessed

		#region VerifyRecords

		/// <summary>
		/// Makes sure there is one record for each expandable field of the parent record's field layout, keeping the
		/// records of the fields that are still there.
		/// </summary>
		internal void VerifyRecords( )
		{
			if ( this._isVerifying )
				return;

			FieldLayout fl = this._parentDataRecord.FieldLayout;

			if ( null == fl )
				return;

			FieldCollection fields = fl.Fields;
			int version = fields.Version;

			if ( fl == this._fieldsLayout && version == this._fieldsVersion )
				return;

			this._isVerifying = true;

			try
			{
				RecordSparseArrayBase sparseArray = this.SparseArray;
				Dictionary<Field, ExpandableFieldRecord> existing = new Dictionary<Field, ExpandableFieldRecord>( );

				foreach ( object item in sparseArray.NonNullItems )
				{
					ExpandableFieldRecord record = item as ExpandableFieldRecord;

					if ( null != record )
						existing[record.Field] = record;
				}

				List<ExpandableFieldRecord> records = new List<ExpandableFieldRecord>( );
				List<ExpandableFieldRecord> created = new List<ExpandableFieldRecord>( );

				foreach ( Field field in fields )
				{
					if ( !field.IsExpandableResolved )
						continue;

					ExpandableFieldRecord record;

					if ( !existing.TryGetValue( field, out record ) )
					{
						record = new ExpandableFieldRecord( this, field );
						created.Add( record );
					}

					records.Add( record );
				}

				bool changed = records.Count != sparseArray.Count;

				for ( int i = 0; !changed && i < records.Count; i++ )
					changed = sparseArray[i] != records[i];

				this._fieldsLayout = fl;
				this._fieldsVersion = version;
				this.InitializeFieldLayout( fl );

				if ( changed )
				{
					sparseArray.Clear( );
					sparseArray.AddRange( records.ToArray( ) );
					this.RaiseChangeEvents( true );
				}

				// each new record takes its field's visibility and raises InitializeRecord
				foreach ( ExpandableFieldRecord record in created )
					record.Initialize( );
			}
			finally
			{
				this._isVerifying = false;
			}
		}

		#endregion //VerifyRecords

		#endregion //Methods
	}
}
