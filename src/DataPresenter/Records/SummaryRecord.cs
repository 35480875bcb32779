using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	#region SummaryRecord Class

	/// <summary>
	/// A special record that shows the results of the summaries of the records of its parent collection.
	/// </summary>
	/// <seealso cref="SummaryResult"/>
	/// <seealso cref="SummaryDefinition"/>
	public class SummaryRecord : Record
	{
		#region Member Variables

		private SummaryDisplayAreaContext _summaryDisplayAreaContext;

		#endregion //Member Variables

		#region Constructor

		internal SummaryRecord( FieldLayout fieldLayout, RecordCollectionBase parentCollection, SummaryDisplayAreaContext summaryDisplayAreaContext )
			: base( fieldLayout, parentCollection )
		{
			GridUtilities.ValidateNotNull( summaryDisplayAreaContext, "summaryDisplayAreaContext" );

			this._summaryDisplayAreaContext = summaryDisplayAreaContext;
		}

		#endregion //Constructor

		#region Base class overrides

		#region ChildRecordsInternal

		internal override RecordCollectionBase ChildRecordsInternal
		{
			get { return null; }
		}

		#endregion //ChildRecordsInternal

		#region CreateRecordPresenter

		internal override RecordPresenter CreateRecordPresenter( )
		{
			return new SummaryRecordPresenter( );
		}

		#endregion //CreateRecordPresenter

		#region Description

		/// <summary>
		/// Returns or sets the description of the record.
		/// </summary>
		public override string Description
		{
			get
			{
				string description = base.Description;

				return !string.IsNullOrEmpty( description ) ? description : DataPresenterBase.GetString( "SummaryRecordDescription" );
			}
			set { base.Description = value; }
		}

		#endregion //Description

		#region GetAssociatedRecord

		/// <summary>
		/// Returns null since a summary record is not cloned from another record.
		/// </summary>
		public override Record GetAssociatedRecord( )
		{
			return null;
		}

		#endregion //GetAssociatedRecord

		#region HasChildrenInternal

		internal override bool HasChildrenInternal
		{
			get { return false; }
		}

		#endregion //HasChildrenInternal

		#region IsSelectable

		/// <summary>
		/// Returns false since a summary record can't be selected.
		/// </summary>
		protected internal override bool IsSelectable
		{
			get { return false; }
		}

		#endregion //IsSelectable

		#region IsSpecialRecord

		/// <summary>
		/// Returns true since the summary record is a special record.
		/// </summary>
		public override bool IsSpecialRecord
		{
			get { return true; }
		}

		#endregion //IsSpecialRecord

		#region RecordType

		/// <summary>
		/// Returns <see cref="Infragistics.Windows.DataPresenter.RecordType.SummaryRecord"/>.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override RecordType RecordType
		{
			get { return RecordType.SummaryRecord; }
		}

		#endregion //RecordType

		#region SortChildren

		internal override void SortChildren( )
		{
			// a summary record has no child records: sorting only changes which results are affected, so the
			// results that depend on the order are refreshed
			SummaryResultCollection results = this.ParentCollection.SummaryResultsIfAllocated;

			if ( null != results )
				results.RefreshSummariesAffectedBySort( );
		}

		#endregion //SortChildren

		#region ToString

		/// <summary>
		/// Returns the description of the record.
		/// </summary>
		public override string ToString( )
		{
			return this.Description;
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region Properties

		#region SummaryDisplayAreaContext

		internal SummaryDisplayAreaContext SummaryDisplayAreaContext
		{
			get { return this._summaryDisplayAreaContext; }
		}

		#endregion //SummaryDisplayAreaContext

		#region SummaryResults

		/// <summary>
		/// Returns the summary results that this record shows: those of the parent collection that apply to the
		/// record's display area.
		/// </summary>
		public IEnumerable<SummaryResult> SummaryResults
		{
			get
			{
				RecordCollectionBase parentCollection = this.ParentCollection;
				SummaryResultCollection results = null != parentCollection ? parentCollection.SummaryResultsInternal : null;

				if ( null == results )
					return new SummaryResult[0];

				return this._summaryDisplayAreaContext.Filter( results );
			}
		}

		#endregion //SummaryResults

		#endregion //Properties
	}

	#endregion //SummaryRecord Class
}
