/*
 * CellKey identifies a cell by its record and field pair. Equality compares both with ==, and the
 * hash is the two hashes combined, so matching pairs hash alike. CellRange is an abstract block of
 * cells addressed by record index and field index. Derived classes supply the counts, the lookups
 * and record replacement, and GetFields builds its array only from FieldCount and GetField.
 */
using System;

namespace Infragistics.Windows.DataPresenter
{
    #region CellKey Class

    /// <summary>
    /// Struct defining a unique key for a given cell.
    /// </summary>
    internal struct CellKey : IEquatable<CellKey>
    {
        /// <summary>
        /// Both must be non-null for GetHashCode and Cell to work.
        /// </summary>
        private DataRecord _record;
        private Field _field;

        #region Constructor

        internal CellKey( DataRecord record, Field field )
        {
            _record = record;
            _field = field;
        }

        /// <summary>
        /// Takes the record and the field from the given cell.
        /// </summary>
        internal CellKey( Cell cell )
            : this( cell.Record, cell.Field )
        {
        }

        #endregion // Constructor

        #region Base class overrides

        #region GetHashCode

        public override int GetHashCode()
        {
            // XOR of the two hashes. Keys that are Equal have the same record and field, so their
            // hashes also match.
            return _field.GetHashCode() ^ _record.GetHashCode();
        }

        #endregion // GetHashCode

        #region Equals

        public override bool Equals(object obj)
        {
            // Returns false for null or for any object that is not a CellKey.
            return obj is CellKey && this.Equals( (CellKey)obj );
        }

        #endregion // Equals

        #region ToString

        public override string ToString()
        {
            return string.Format( "Field={0}, Record={1}", _field, _record );
        }

        #endregion // ToString

        #endregion // Base class overrides

        #region Properties

        #region Cell

        public Cell Cell
        {
            get
            {
                // The cell is looked up from the record's Cells by field on each access, not
                // stored in the key.
                return _record.Cells[_field];
            }
        } 

        #endregion // Cell

        #region Field

        public Field Field
        {
            get
            {
                return _field;
            }
        } 

        #endregion // Field

        #region Record

        public DataRecord Record
        {
            get
            {
                return _record;
            }
        } 

        #endregion // Record

        #endregion // Properties

        #region Methods

        #region Public Methods

        #region Equals

        /// <summary>
        /// Compares against a record and field pair without building a key.
        /// </summary>
        internal bool Equals( DataRecord record, Field field )
        {
            return ( _record == record && _field == field );
        }

        #endregion // Equals

        #endregion // Public Methods

        #region IEquatable<CellKey> Members

        public bool Equals( CellKey other )
        {
            return other._field == _field && other._record == _record;
        }

        #endregion // IEquatable<CellKey> Members

        #endregion // Methods

    }

    #endregion // CellKey Class

    #region CellRange Class

    internal abstract class CellRange
    {
        #region Methods

        #region Public Methods

        #region Exists

        /// <summary>
        /// Both indexes are positions within this range, with records as rows and fields as
        /// columns.
        /// </summary>
        public abstract bool Exists( int recordIndex, int fieldIndex );

        #endregion // Exists

        #region GetCell

        public abstract Cell GetCell( int recordIndex, int fieldIndex );
        #endregion // GetCell

        #region GetField

        public abstract Field GetField( int fieldIndex );

        #endregion // GetField

        #region GetFields

        public Field[] GetFields()
        {
            // A range with FieldCount 0 yields an empty array.
            int fieldCount = this.FieldCount;

            Field[] fields = new Field[fieldCount];

            for ( int i = 0; i < fieldCount; ++i )
            {
                // Field i is fetched through the derived GetField, so the array keeps the range's
                // column order.
                fields[i] = this.GetField( i );	
            }

            return fields;
        }

        #endregion // GetFields

        #region GetRecord

        public abstract DataRecord GetRecord( int recordIndex );
        #endregion // GetRecord

        #region Set RecordDataItem

        // Allows the record at the given index to be replaced, e.g. when it
        // has become stale due to sorting/grouping.
        // 
        protected internal abstract void SetRecord( int recordIndex, DataRecord newRecord );
        #endregion // Set RecordDataItem

        #endregion // Public Methods

        #endregion // Methods

        #region Properties

        #region FieldCount

        public abstract int FieldCount
        {
            get;
        }
        #endregion // FieldCount

        #region RecordCount

        public abstract int RecordCount
        {
            get;
        }
        #endregion // RecordCount

        #endregion // Properties
    }

    #endregion // CellRange Class

}
