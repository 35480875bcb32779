using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The <see cref="SummaryDefinition"/> objects of a <see cref="FieldLayout"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A definition belongs to one collection at a time. The collection keeps two versions: the
	/// summaries version changes when the definitions, or what they display, change; the data version changes when the
	/// values the summaries are calculated from change. The <see cref="SummaryResultCollection"/> objects of the field
	/// layout's record collections follow these versions.</para>
	/// </remarks>
	/// <seealso cref="FieldLayout.SummaryDefinitions"/>
	/// <seealso cref="SummaryDefinition"/>
	public class SummaryDefinitionCollection : ObservableCollection<SummaryDefinition>
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private int _summariesVersion;
		private int _dataVersion;
		private WeakList<SummaryResultCollection> _resultCollections = new WeakList<SummaryResultCollection>();

		#endregion //Member Variables

		#region Constructor

		internal SummaryDefinitionCollection(FieldLayout fieldLayout)
		{
			this._fieldLayout = fieldLayout;
		}

		#endregion //Constructor

		#region Properties

		#region DataVersion

		// Changes whenever the values the summaries are calculated from change.
		internal int DataVersion
		{
			get { return this._dataVersion; }
		}

		#endregion //DataVersion

		#region FieldLayout

		/// <summary>
		/// Returns the field layout the summaries belong to.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		#endregion //FieldLayout

		#region SummariesVersion

		// Changes whenever definitions are added or removed or a definition's property changes.
		internal int SummariesVersion
		{
			get { return this._summariesVersion; }
		}

		#endregion //SummariesVersion

		#endregion //Properties

		#region Methods

		#region BumpDataVersion

		// The data changed: the results are calculated again (asynchronously) before they are next read.
		internal void BumpDataVersion()
		{
			this._dataVersion++;

			foreach (SummaryResultCollection results in this._resultCollections)
				results.DirtyAffectedSummariesAsync(null, null);
		}

		#endregion //BumpDataVersion

		#region BumpSummariesVersion

		// The definitions changed: the result collections take in the new definitions and the displays are updated; the
		// summary records are shown or taken away where results come or go.
		internal void BumpSummariesVersion()
		{
			this._summariesVersion++;

			foreach (SummaryResultCollection results in this._resultCollections)
				results.VerifyResults();

			this.OnPropertyChanged(new PropertyChangedEventArgs("SummariesVersion"));

			if (null != this._fieldLayout)
				this._fieldLayout.BumpSpecialRecordsVersion();
		}

		#endregion //BumpSummariesVersion

		#region Refresh

		/// <summary>
		/// Calculates the values of all the summary results of the field layout again.
		/// </summary>
		public void Refresh()
		{
			this._dataVersion++;

			foreach (SummaryResultCollection results in this._resultCollections)
				results.Refresh(false);
		}

		#endregion //Refresh

		#region RefreshSummariesAffectedBySort

		// The records were sorted: the results whose calculators depend on the order are calculated again.
		internal void RefreshSummariesAffectedBySort()
		{
			foreach (SummaryResultCollection results in this._resultCollections)
				results.RefreshSummariesAffectedBySort();
		}

		#endregion //RefreshSummariesAffectedBySort

		#region RegisterResults

		// Called by a result collection of the field layout so that it follows the versions.
		internal void RegisterResults(SummaryResultCollection results)
		{
			if (!this._resultCollections.Contains(results))
				this._resultCollections.Add(results);
		}

		#endregion //RegisterResults

		#endregion //Methods

		#region Base Class Overrides

		#region ClearItems

		/// <summary>
		/// Removes every definition.
		/// </summary>
		protected override void ClearItems()
		{
			foreach (SummaryDefinition definition in this)
				definition.InitializeOwner(null);

			base.ClearItems();
			this.BumpSummariesVersion();
		}

		#endregion //ClearItems

		#region InsertItem

		/// <summary>
		/// Inserts a definition, which must not belong to another collection.
		/// </summary>
		protected override void InsertItem(int index, SummaryDefinition item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			if (this.Contains(item))
				throw new InvalidOperationException("The summary definition is already in the collection.");

			item.InitializeOwner(this);
			base.InsertItem(index, item);
			this.BumpSummariesVersion();
		}

		#endregion //InsertItem

		#region RemoveItem

		/// <summary>
		/// Removes the definition at the specified index.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			this[index].InitializeOwner(null);
			base.RemoveItem(index);
			this.BumpSummariesVersion();
		}

		#endregion //RemoveItem

		#region SetItem

		/// <summary>
		/// Replaces the definition at the specified index.
		/// </summary>
		protected override void SetItem(int index, SummaryDefinition item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			SummaryDefinition old = this[index];

			if (old == item)
				return;

			if (this.Contains(item))
				throw new InvalidOperationException("The summary definition is already in the collection.");

			item.InitializeOwner(this);
			old.InitializeOwner(null);
			base.SetItem(index, item);
			this.BumpSummariesVersion();
		}

		#endregion //SetItem

		#endregion //Base Class Overrides
	}
}
