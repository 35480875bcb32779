using System;
using System.ComponentModel;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Represents a special type of record that displays the labels of the fields in  
	/// <see cref="DataPresenterBase"/> controls.
	/// </summary>
	/// <remarks>
	/// <p class="body">The <b>HeaderRecord</b> returns the <see cref="Field.Label"/> as the value of each field and
	/// does not support editing or selection. It may be attached to another <see cref="Record"/> through the 
	/// <see cref="AttachedToRecord"/> property, in which case that record is used for layout calculations.</p>
	/// </remarks>
	/// <seealso cref="AttachedToRecord"/>
	/// <seealso cref="DataPresenterBase"/>
	public class HeaderRecord : DataRecord
	{
		#region Member Variables

		/// <summary>
		/// Weak references keep the header from holding attached records alive.
		/// </summary>
		private WeakReference				_attachedToRecord;
		private WeakReference				_attachedToRecordPrevious;
		private int							_attachedNestingDepth;
		internal bool						_isPlaceHolder;
		internal TemplateDataRecord			_vrcPlaceholderRecord;

		#endregion //Member Variables

		#region Constructor

		internal HeaderRecord( FieldLayout fieldLayout, RecordCollectionBase parentCollection )
			: base( fieldLayout, parentCollection, null )
		{
		}

		#endregion // Constructor

		#region Base class overrides

		internal override RecordCollectionBase ChildRecordsIfNeeded
		{
			get { return null; }
		}

		internal override RecordCollectionBase ChildRecordsInternal
		{
			get { return null; }
		}

		/// <summary>
		/// No cell collection is created for header records.
		/// </summary>
		internal override CellCollection CreateCellCollection()
		{
			// These records don't have cells at this time.
			return null;
		}

		/// <summary>
		/// Returns/sets the description for the record instance
		/// </summary>
		/// <remarks>
		/// <p class="body">If no description has been set, a default description is returned.</p>
		/// </remarks>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public override string Description
		{
			get 
			{ 
				// An empty description counts as unset and falls back to the default text.
				if ( false == string.IsNullOrEmpty( base.Description ) )
					return base.Description;

				return "Header record";
			}
			set 
			{ 
				base.Description = value;
			}
		}
		
		/// <summary>
		/// Always returns <b>null</b> since a header record has no associated record.
		/// </summary>
		public override Record GetAssociatedRecord()
		{
			return null;
		}

		/// <summary>
		/// Returns the label of the specified field.
		/// </summary>
		/// <param name="field">The <see cref="Field"/> for which the value is being requested.</param>
		/// <param name="useConverter">Indicates if any associated cell value converter should be used to convert 
		/// the value that will be returned.</param>
		/// <returns></returns>
        public override object GetCellValue(Field field, bool useConverter)
        {
			return this.GetCellValue(field, useConverter ? CellValueType.Converted : CellValueType.Normal);
		}

        /// <summary>
        /// Returns the label of the specified field.
        /// </summary>
        /// <param name="field">The <see cref="Field"/> for which the value is being requested.</param>
        /// <param name="cellValueType">The type of value requested. It does not affect the returned value.</param>
        /// <returns></returns>
        public override object GetCellValue(Field field, CellValueType cellValueType)
		{
			// The label is returned regardless of the requested value type or converter.
			return field.Label;
		}

		internal override Type GetEditorTypeResolved( Field field )
		{
			return null;
		}

		internal override bool GetIsEditingAllowed( Field field )
		{
			return false;
		}

		internal override bool HasChildrenInternal
		{
			get { return false; }
		}

		public override bool IsDataRecord
		{
			get
			{
				return false;
			}
		}

		#region IsFilteredOut and IsSelectable

        /// <summary>
        /// Returns <b>false</b> since a header record cannot be selected.
        /// </summary>
		/// <seealso cref="Record.IsSelected"/>
        protected internal override bool IsSelectable 
		{
			get { return false; }
		}
        #endregion //IsFilteredOut and IsSelectable

		/// <summary>
		/// Indicates if the item is a special record.
		/// </summary>
		public override bool IsSpecialRecord
		{
			get			{ return true;			}
		}

		internal override int NestingDepthOfDataRcds
		{
			get 
			{
				Record attachedTo = this.AttachedToRecord;

				// Nesting depth follows the attached record while one is alive.
				if ( null != attachedTo )
					return attachedTo.NestingDepthOfDataRcds;

				return base.NestingDepthOfDataRcds; 
			}
		}

		internal override Record RecordForLayoutCalculations
		{
			get
			{
				Record record = this.AttachedToRecord;

				if ( null == record )
				{
					// An unattached header lays itself out.
					return this;
				}

				Record rcd = record;

				// if the rcd is a parent data record of a child field
				// layout then check the child field layout for
				// a cached grand child record. If present use that
				// record to test for scroll collisions instead
				ExpandableFieldRecord ar = rcd as ExpandableFieldRecord;

				if ( null != ar )
				{
					RecordManager rm = ar.ChildRecordManagerIfNeeded;

					// For an expandable field record with loaded children, the first unsorted
					// child stands in for layout.
					if ( null != rm && rm.Unsorted.Count > 0 )
						rcd = rm.Unsorted[0];
				}
		
				switch ( rcd.RecordType )
				{
					case RecordType.GroupByFieldLayout:
					{
						// drill down the child hierarchy until we reach a non groupbyrecord.
						RecordCollectionBase childrecords = rcd.ChildRecordsInternal;
						// Descend through first children while they are GroupByRecords and return
						// the first non-group record. An empty level ends the loop and rcd itself
						// is used.
						while ( null != childrecords && childrecords.Count > 0 )
						{
							if ( childrecords[0] is GroupByRecord )
							{
								childrecords = childrecords[0].ChildRecordsInternal;
							}
							else
							{
								return childrecords[0];
							}
						}
						break;
					}
					case RecordType.DataRecord:
					case RecordType.GroupByField:
					{
						FieldLayout rcdFieldLayout = rcd.FieldLayout;

						// Get the topmost group rcd for rcd. 
						if ( rcdFieldLayout.HasGroupBySortFields && 
							rcdFieldLayout.HeaderPlacementInGroupByResolved == HeaderPlacementInGroupBy.OnTopOnly )
						{
							// With headers only on top, layout follows the topmost group record
							// when there is one.
							Record topMost = rcd.TopLevelGroupByFieldRecord;
							if ( null != topMost )
								rcd = topMost;
						}
						break;
					}
					case RecordType.SummaryRecord:
					{
						FieldLayout fl = rcd.FieldLayout;

						if ( fl.HasGroupBySortFields )
						{
							if ( fl.HeaderPlacementInGroupByResolved == HeaderPlacementInGroupBy.OnTopOnly )
							{
								Record topMost = rcd.TopLevelGroupByFieldRecord;
								if ( null != topMost )
									rcd = topMost;
							}
							else
							{
								// When group headers are not on top only, a summary record uses
								// the first unsorted record of its parent manager.
								RecordManager rm = rcd.ParentCollection.ParentRecordManager;

								if ( null != rm && rm.Unsorted.Count > 0 )
									return rm.Unsorted[0];
							}
						}
						break;
					}
				}

				return rcd; 
			}
		}

        /// <summary>
        /// Returns <see cref="Infragistics.Windows.DataPresenter.RecordType.HeaderRecord"/> indicating this is a header record
        /// </summary>
		/// <seealso cref="Infragistics.Windows.DataPresenter.RecordType"/>
		/// <seealso cref="Record.RecordType"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RecordType RecordType
        {
            get { return RecordType.HeaderRecord; }
        }

		internal override bool SetCellValue( Field field, object val, bool useConverter, out DataErrorInfo errorInfo, bool dontSetDataChanged )
		{
			// Header values are read-only. Any attempt to set one throws.
			throw new InvalidOperationException( "Header record doesn't support setting values." );
		}

		internal override bool ShouldCollapseCell( FieldItem field )
		{
			return false;
		}

		/// <summary>
		/// Returns the description of the record
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Description;
		}

		internal override ViewableRecordCollection ViewableChildRecordsIfNeeded
		{
			get { return null; }
		}
		#endregion //Base class overrides

		#region Properties

		#region Internal Properties

		#region AttachedNestingDepth

		internal int AttachedNestingDepth
		{
			get { return this._attachedNestingDepth; }
			set
			{
				if ( this._attachedNestingDepth != value )
				{
					this._attachedNestingDepth = value;

					// Reset the previous so we can get the updated record.
					//
					this.AttachedToRecordPrevious = null;
				}
			}
		}

		#endregion //AttachedNestingDepth

		#endregion //Internal Properties

		#region Public Properties

		#region AttachedToRecord

		/// <summary>
		/// Returns the <see cref="Record"/> to which this header record is attached, if any.
		/// </summary>
		/// <remarks>
		/// <p class="body">When set, the attached record is used for the layout calculations of this header record.
		/// The record is held through a weak reference.</p>
		/// </remarks>
		/// <seealso cref="HeaderRecord"/>
		public Record AttachedToRecord
		{
			get
			{
				if ( null != this._attachedToRecord )
				{
					Record instance = CoreUtilities.GetWeakReferenceTargetSafe( this._attachedToRecord ) as Record;

					if ( null != instance )
						return instance;

					// The target was collected, so the reference is dropped and the getter returns
					// null. The change is raised later through the dispatcher, and only when a
					// data presenter is available.
					this._attachedToRecord = null;

					// if the WeakReference's target is gone we should
					// asynchronously raise the change notification

					DataPresenterBase dataPresenter = this.DataPresenter;

					if ( null != dataPresenter )
						dataPresenter.Dispatcher.BeginInvoke( new GridUtilities.MethodDelegate( this.OnAttachedToRecordChanged ) );
				}

				return null;
			}
			internal set
			{
				// The comparison goes through the getter, so a collected target counts as null.
				if ( value != this.AttachedToRecord )
				{
					// The old WeakReference itself becomes the previous one, so it also reads null
					// once that record is collected.
					this._attachedToRecordPrevious = this._attachedToRecord;

					if ( null == value )
						this._attachedToRecord = null;
					else
						this._attachedToRecord = new WeakReference( value );

					this.OnAttachedToRecordChanged();
				}
			}
		}

		#endregion //AttachedToRecord

		#region AttachedToRecordPrevious
        // We need to keep track of the previous reference in case we are
        // sorting the previous record out.
        //
		internal Record AttachedToRecordPrevious
		{
			get
			{
				Record instance = null;

				if ( null != this._attachedToRecordPrevious )
				{
					instance = CoreUtilities.GetWeakReferenceTargetSafe( this._attachedToRecordPrevious ) as Record;
					
					if ( null == instance )
					{
						this._attachedToRecordPrevious = null;
					}
				}

				return instance;
			}
			set
			{
				if ( value != this.AttachedToRecordPrevious )
				{
					if ( null == value )
						this._attachedToRecordPrevious = null;
					else
						this._attachedToRecordPrevious = new WeakReference( value );
				}
			}
		}
		#endregion //AttachedToRecordPrevious

		#endregion //Public Properties
		#endregion //Properties

		#region Methods

		#region Private Methods

		private void OnAttachedToRecordChanged()
		{
			base.RaisePropertyChangedEvent( "AttachedToRecord" );
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
