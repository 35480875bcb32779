using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Threading;

using Infragistics.Shared;
using Infragistics.Windows.Editors;


namespace Infragistics.Windows.DataPresenter
{
    #region TemplateDataRecord Class

    /// <summary>
    /// Base data record whose values are set explicitly and otherwise default to the field's default data. Used to generate template cell content.
    /// </summary>
    internal class TemplateDataRecord : DataRecord
    {
        #region Private Members

        /// <summary>
        /// Holds only explicitly set values. Fields without an entry fall back to their default
        /// data.
        /// </summary>
        private Dictionary<Field, object> _values;
        private int _lastCacheVersion;

        #endregion //Private Members

        #region Constuctor

        internal TemplateDataRecord( FieldLayout fieldLayout, RecordCollectionBase parentCollection )
            : base( fieldLayout, parentCollection, null )
        {
			this._values = new Dictionary<Field, Object>();
        }

        #endregion //Constuctor

        #region Base class overrides

        #region GetCellValue

        /// <summary>
        /// Returns the data cell value for the specified field and record.
        /// </summary>
        /// <param name="field">The <see cref="Field"/> for which the value is being requested.</param>
        /// <param name="useConverter">A value indicating whether to get the converted value if a <see cref="System.Windows.Data.IValueConverter" /> is assigned to the field editor.</param>
        /// <returns>The value of the cell for the specified field and data record.</returns>
        /// <seealso cref="CellValueType"/>
        /// <seealso cref="Field"/>
        public override object GetCellValue( Field field, bool useConverter )
        {
            GridUtilities.ValidateNotNull( field );
                        
            // The field must belong to this record's layout, otherwise an ArgumentException is
            // thrown.
            if ( field.Owner != this.FieldLayout )
                throw new ArgumentException();

			object value;
			if ( false == this._values.TryGetValue( field, out value ) )
				value = Field.GetDefaultDataForType( field.EditAsTypeResolved, field.DataType );

            return value;
        }

        /// <summary>
        /// Indicates if the current instance of <see cref="DataRecord"/> is the
        /// template data record.
        /// </summary>
        internal override bool IsTemplateDataRecord
        {
            get { return null != this.FieldLayout && this.FieldLayout.TemplateDataRecord == this; }
        }

        #endregion //GetCellValue

        #region SetCellValue

        internal override bool SetCellValue( Field field, object val, bool useConverter, out DataErrorInfo errorInfo, bool dontSetDataChanged )
        {
            errorInfo = null;
            // This always rejects the value. Values are set only through SetValue.
            return false;
        } 
        #endregion //SetCellValue

        #region ViewableChildRecords
        internal override ViewableRecordCollection ViewableChildRecordsIfNeeded
        {
            get { return null; }
        }
        #endregion //ViewableChildRecords

        #endregion //Base class overrides

        #region Internal Members

        internal void ClearAll()
        {
			// Keys are copied first because ClearValue removes entries. Enumerating Keys directly
			// while removing would throw.
			Field[] fields = new Field[this._values.Keys.Count];
			this._values.Keys.CopyTo( fields, 0 );

            foreach ( Field field in fields )
            {
                this.ClearValue( field );
            }
        }

		internal void ClearValue( Field field )
		{
			// Clearing a field that has no entry does nothing, including no cell update.
			if ( this._values.ContainsKey( field ) )
			{
				this._values.Remove( field );
				this.UpdateCell( field );
			}
		}

        internal void SetValue( Field field, object value )
        {
			// The indexer replaces any earlier value for the same field.
			this._values[field] = value;
			this.UpdateCell( field );
        }

        private void UpdateCell( Field field )
        {
            Cell cell = this.Cells[field];

            CellValuePresenter cellPresenter = cell.AssociatedCellValuePresenterInternal;

            if ( null == cellPresenter )
            {
                // we need to get it here so it gets the TemplateDataRecordCache
                cellPresenter = AutoSizeFieldHelper.GetCellPresenter( field, this.FieldLayout.TemplateDataRecordCache );

                cell.AssociatedCellValuePresenterInternal = cellPresenter;
            }

            // If no presenter is available, only the stored value changes.
            if ( null != cellPresenter )
                cellPresenter.SetValueInternal( this.GetCellValue( field ), false );
        }

        /// <summary>
        /// Verifies that the cells reference a valid CVP from the cache.
        /// </summary>
        internal void VerifyCachedCellElements()
        {
            FieldLayout fieldLayout = this.FieldLayout;

            // On a cache version change, presenters from the old cache are detached from allocated
            // cells. The next UpdateCell then fetches a fresh presenter.
            if ( this._lastCacheVersion != fieldLayout.TemplateDataRecordCache.CacheVersion )
            {
                this._lastCacheVersion = fieldLayout.TemplateDataRecordCache.CacheVersion;

                FieldCollection fields = fieldLayout.Fields;

                for ( int i = 0, count = fields.Count; i < count; i++ )
                {
                    Field f = fields[i];

                    Cell c = this.GetCellIfAllocated( f );

                    if ( null != c )
                    {
                        c.AssociatedCellValuePresenterInternal = null;
                    }
                }
            }
        }

        #endregion //Internal Members
    }

    #endregion //TemplateDataRecord Class
}
