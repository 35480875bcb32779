/*
 * Comparers and a key type used to order and identify cells and records by where they appear on
 * screen. Cells are ordered first by their record and then by their field's navigation order. The
 * tree comparer orders cells by overall record position and compares fields after mapping them
 * into the default field layout. RecordAndField pairs a record with a field for use as a
 * dictionary or set key, and can hold either of them weakly.
 */
using System;
using System.Collections.Generic;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	#region CellVisiblePositionComparer

    internal class CellVisiblePositionComparer : ClassComparer<Cell>
    {
        #region Constructor
		
		private CellVisiblePositionComparer()
        {

        }
		#endregion //Constructor


        #region Overrides

        #region CompareOverride

        protected override int CompareOverride(Cell x, Cell y)
        {
            // The record order decides first. The field order is used only to break ties between
            // cells in the same record.
            int result = RecordVisiblePositionComparer.Instance.Compare( x.Record, y.Record );

            if (  result == 0 )
                result = FieldNavigationIndexComparer.Instance.Compare(x.Field, y.Field);
                
            return result;
        }
        #endregion //CompareOverride
        
        #endregion // Overrides

        #region Instance

        /// <summary>
        /// Shared single instance. The constructor is private, so callers use this instance.
        /// </summary>
        internal static readonly IComparer<Cell> Instance = new CellVisiblePositionComparer();

        #endregion //Instance
    }

    #endregion //CellVisiblePositionComparer

	#region RecordAndField

	internal class RecordAndField
	{
		#region Member Vars

		private object _record;
		private object _field;

		#endregion // Member Vars

		#region Constructor

		/// <summary>
		/// With useWeakReferences the pair does not keep the record or field alive. Both arguments
		/// are checked for null.
		/// </summary>
		internal RecordAndField(Record record, Field field, bool useWeakReferences)
		{
			GridUtilities.ValidateNotNull(record);
			GridUtilities.ValidateNotNull(field);

			if (useWeakReferences)
			{
				_record = new WeakReference(record);
				_field = new WeakReference(field);
			}
			else
			{
				_record = record;
				_field = field;
			}
		}
		#endregion // Constructor

		#region Properties

		public Record Record
		{
			get
			{
				WeakReference weakRecord = _record as WeakReference;
				if (weakRecord != null)
					return (Record)CoreUtilities.GetWeakReferenceTargetSafe(weakRecord);

				return (Record)_record;
			}
		}

		public Field Field
		{
			get
			{
				WeakReference weakField = _field as WeakReference;
				if (weakField != null)
					return (Field)CoreUtilities.GetWeakReferenceTargetSafe(weakField);

				return (Field)_field;
			}
		}

		#endregion // Properties

		#region Base Overrides

		public override int GetHashCode()
		{
			Record record = this.Record;
			Field field = this.Field;

			// Missing parts hash to 1 and 2. For example, a pair whose record and field have both
			// been collected hashes to 1 ^ 2 = 3 and equals any other such pair.
			return (null != record ? record.GetHashCode() : 1) ^ (null != field ? field.GetHashCode() : 2);
		}

		public override bool Equals(object obj)
		{
			if (obj is RecordAndField)
			{
				RecordAndField other = (RecordAndField)obj;
				// Compares by reference through the resolved properties, so a weak pair and a
				// strong pair holding the same record and field are equal.
				return other.Record == this.Record && other.Field == this.Field;
			}

			return false;
		}

		#endregion // Base Overrides
	}

	#endregion // RecordAndField

	#region RecordVisiblePositionComparer

	internal class RecordVisiblePositionComparer : ClassComparer<Record>
	{
		#region Constructor

		private RecordVisiblePositionComparer()
		{

		}
		#endregion //Constructor

		#region Overrides

		#region CompareOverride

		protected override int CompareOverride(Record x, Record y)
		{
			// Within one collection the visible index gives the order. Across collections the
			// overall selection position is used, because visible indexes are only meaningful
			// inside their own collection.
			if (x.ParentCollection == y.ParentCollection)
				return x.VisibleIndex.CompareTo(y.VisibleIndex);

			return x.OverallSelectionPosition.CompareTo(y.OverallSelectionPosition);
		}
		#endregion //CompareOverride

		#endregion // Overrides

		#region Instance

		internal static readonly IComparer<Record> Instance = new RecordVisiblePositionComparer();

		#endregion //Instance
	}

	#endregion //RecordVisiblePositionComparer

	#region TreeCellVisiblePositionComparer

	internal class TreeCellVisiblePositionComparer : ClassComparer<Cell>
	{
		#region Constructor

		private TreeCellVisiblePositionComparer()
		{

		}
		#endregion //Constructor

		#region Overrides

		#region CompareOverride

		protected override int CompareOverride(Cell x, Cell y)
		{
			// Uses the overall selection position even when both records share a parent
			// collection, which gives one flat order across the hierarchy.
			int result = x.Record.OverallSelectionPosition.CompareTo(y.Record.OverallSelectionPosition);

			if (result == 0)
			{
				// Fields are mapped to their counterparts in the default field layout so that
				// fields from different levels of the tree can be compared in one navigation
				// order.
				Field fieldX = x.Field.GetMappedFieldInTree(x.DataPresenter.DefaultFieldLayout);
				Field fieldY = y.Field.GetMappedFieldInTree(x.DataPresenter.DefaultFieldLayout);

				result = FieldNavigationIndexComparer.Instance.Compare(fieldX, fieldY);
			}

			return result;
		}
		#endregion //CompareOverride

		#endregion // Overrides

		#region Instance

		internal static readonly IComparer<Cell> Instance = new TreeCellVisiblePositionComparer();

		#endregion //Instance
	}

	#endregion //TreeCellVisiblePositionComparer
}
