using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The <see cref="SummaryResult"/> objects of a record collection: one for each <see cref="SummaryDefinition"/> of
	/// the collection's <see cref="FieldLayout"/>, calculated over the records of the collection.
	/// </summary>
	/// <remarks>
	/// <para class="body">The collection follows the field layout's <see cref="FieldLayout.SummaryDefinitions"/>: a result
	/// is added when a definition is added and taken out when its definition is removed. When the data changes the
	/// affected results are calculated again asynchronously; reading a result's value calculates it at once if needed.</para>
	/// </remarks>
	/// <seealso cref="RecordCollection.SummaryResults"/>
	/// <seealso cref="SummaryResult"/>
	public class SummaryResultCollection : IEnumerable<SummaryResult>, INotifyCollectionChanged
	{
		#region Member Variables

		private RecordCollectionBase _records;
		private List<SummaryResult> _results = new List<SummaryResult>();
		private SummaryDefinitionCollection _definitions;
		private int _summariesVersion = -1;
		private DispatcherOperation _pendingRefresh;
		private bool _isInitialized;

		#endregion //Member Variables

		#region Constructor

		internal SummaryResultCollection(RecordCollectionBase records)
		{
			GridUtilities.ValidateNotNull(records, "records");

			this._records = records;

			// the first results are taken in without notifications: nothing shows them yet
			this.VerifyResults();
			this._isInitialized = true;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when results are added or removed, or when their definitions change.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion //Events

		#region Properties

		#region Records

		/// <summary>
		/// Returns the record collection whose records the results summarize.
		/// </summary>
		public RecordCollectionBase Records
		{
			get { return this._records; }
		}

		#endregion //Records

		#endregion //Properties

		#region Methods

		#region DirtyAffectedSummariesAsync

		// The data of the records changed: the results summarizing the specified field (all of them if null) of the
		// specified field layout (any if null) are calculated again asynchronously.
		internal void DirtyAffectedSummariesAsync(Field field, FieldLayout fieldLayout)
		{
			if (null != fieldLayout && fieldLayout != this._records.FieldLayout)
				return;

			bool anyDirtied = false;

			foreach (SummaryResult result in this._results)
			{
				if (null == field || result.SourceField == field)
				{
					result.Dirty();
					anyDirtied = true;
				}
			}

			if (!anyDirtied || null != this._pendingRefresh)
				return;

			DataPresenterBase dp = this._records.DataPresenter;
			Dispatcher dispatcher = null != dp ? dp.Dispatcher : Dispatcher.CurrentDispatcher;

			this._pendingRefresh = dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.ProcessPendingRefresh));
		}

		#endregion //DirtyAffectedSummariesAsync

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator of the results.
		/// </summary>
		public IEnumerator<SummaryResult> GetEnumerator()
		{
			this.VerifyResults();
			return this._results.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //GetEnumerator

		#region ProcessPendingRefresh

		private void ProcessPendingRefresh()
		{
			this._pendingRefresh = null;

			foreach (SummaryResult result in this._results.ToArray())
			{
				if (result.IsDirty)
					result.Refresh();
			}
		}

		#endregion //ProcessPendingRefresh

		#region Refresh

		// Calculates the results again now: all of them, or only those whose calculators depend on the order of the records.
		internal void Refresh(bool affectedBySortOnly)
		{
			this.VerifyResults();

			foreach (SummaryResult result in this._results.ToArray())
			{
				SummaryCalculator calculator = result.SummaryDefinition.Calculator;

				if (!affectedBySortOnly || (null != calculator && calculator.IsCalculationAffectedBySort))
				{
					result.Dirty();
					result.Refresh();
				}
			}
		}

		#endregion //Refresh

		#region RefreshSummariesAffectedBySort

		// The records were sorted: the results that depend on the order are calculated again.
		internal void RefreshSummariesAffectedBySort()
		{
			this.Refresh(true);
		}

		#endregion //RefreshSummariesAffectedBySort

		#region VerifyResults

		// Keeps one result per summary definition of the field layout, in the order of the definitions.
		internal void VerifyResults()
		{
			FieldLayout fieldLayout = this._records.FieldLayout;
			SummaryDefinitionCollection definitions = null != fieldLayout ? fieldLayout.SummaryDefinitionsIfAllocated : null;

			if (definitions == this._definitions && (null == definitions || definitions.SummariesVersion == this._summariesVersion))
				return;

			if (definitions != this._definitions && null != definitions)
				definitions.RegisterResults(this);

			this._definitions = definitions;
			this._summariesVersion = null != definitions ? definitions.SummariesVersion : -1;

			List<SummaryResult> results = new List<SummaryResult>();

			if (null != definitions)
			{
				foreach (SummaryDefinition definition in definitions)
				{
					SummaryResult result = this._results.Find(r => r.SummaryDefinition == definition);
					results.Add(result ?? new SummaryResult(this, definition));
				}
			}

			this._results = results;

			if (!this._isInitialized)
				return;

			// the description of the parent group-by record shows the results
			GroupByRecord parentGroup = this._records.ParentRecord as GroupByRecord;

			if (null != parentGroup)
				parentGroup.DirtyDescriptionWithSummaries();

			// what the summary records display changes with the results and with their definitions
			if (null != this.CollectionChanged)
				this.CollectionChanged(this, GridUtilities.NotifyCollectionChangedEventArgs_Reset);
		}

		#endregion //VerifyResults

		#endregion //Methods
	}
}
