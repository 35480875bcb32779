using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Windows.DataPresenter;

namespace Infragistics.Windows.Automation.Peers.DataPresenter
{
	/// <summary>
	/// Exposes a <see cref="Record"/> to UI automation: a data item whose children are its shown child records, which
	/// can be selected and, if it has children, expanded and collapsed. Its position and focus are those of the record
	/// presenter showing it, if any.
	/// </summary>
	public class RecordAutomationPeer : AutomationPeer, ISelectionItemProvider, IExpandCollapseProvider
	{
		#region Member Variables

		private Record _record;
		private Dictionary<Record, RecordAutomationPeer> _childRecordPeers;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the peer of the record.
		/// </summary>
		/// <param name="record">The record.</param>
		public RecordAutomationPeer(Record record)
		{
			GridUtilities.ValidateNotNull(record, "record");

			this._record = record;
			record.InitializeAutomationPeer(this);
		}

		#endregion //Constructor

		#region Properties

		// The peer of the element showing the record, or null.
		private AutomationPeer PresenterPeer
		{
			get
			{
				RecordPresenter rp = this._record.AssociatedRecordPresenter;

				return null != rp ? UIElementAutomationPeer.CreatePeerForElement(rp) : null;
			}
		}

		#endregion //Properties

		#region Methods

		#region ClearChildRecordsPeer

		/// <summary>
		/// Drops the peers of the child records (they are made anew the next time the children are asked for), when the
		/// record's child records changed.
		/// </summary>
		internal void ClearChildRecordsPeer()
		{
			this._childRecordPeers = null;
		}

		#endregion //ClearChildRecordsPeer

		#region GetRecordPeers

		// Returns the peers of the shown records of the collection, reusing those of the cache and keeping in the
		// cache only the ones returned.
		internal static List<AutomationPeer> GetRecordPeers(IEnumerable records, ref Dictionary<Record, RecordAutomationPeer> cache)
		{
			List<AutomationPeer> peers = new List<AutomationPeer>();
			Dictionary<Record, RecordAutomationPeer> newCache = new Dictionary<Record, RecordAutomationPeer>();

			if (null != records)
			{
				foreach (object item in records)
				{
					Record record = item as Record;

					if (null == record || record.VisibilityResolved == Visibility.Collapsed)
						continue;

					RecordAutomationPeer peer;

					if (null == cache || !cache.TryGetValue(record, out peer))
						peer = record.AutomationPeer ?? new RecordAutomationPeer(record);

					newCache[record] = peer;
					peers.Add(peer);
				}
			}

			cache = newCache;

			return peers;
		}

		#endregion //GetRecordPeers

		#endregion //Methods

		#region Base Class Overrides

		/// <summary>
		/// Returns this peer for the selection item pattern, and for the expand collapse pattern if the record can
		/// have children.
		/// </summary>
		public override object GetPattern(PatternInterface patternInterface)
		{
			switch (patternInterface)
			{
				case PatternInterface.SelectionItem:
					return this;
				case PatternInterface.ExpandCollapse:
					return this._record.HasChildren ? this : null;
			}

			return null;
		}

		/// <summary>
		/// Returns the peers of the shown child records, if the record is expanded.
		/// </summary>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			IEnumerable children = this._record.IsExpanded ? this._record.ViewableChildRecords : null;

			return RecordAutomationPeer.GetRecordPeers(children, ref this._childRecordPeers);
		}

		/// <summary>
		/// Returns DataItem.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.DataItem;
		}

		/// <summary>
		/// Returns the name of the record's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return this._record.GetType().Name;
		}

		/// <summary>
		/// Returns the text of the record.
		/// </summary>
		protected override string GetNameCore()
		{
			return this._record.ToString();
		}

		/// <summary>
		/// Returns the kind of the record.
		/// </summary>
		protected override string GetItemTypeCore()
		{
			return this._record.RecordType.ToString();
		}

		/// <summary>
		/// Returns a string made of the record's kind and index.
		/// </summary>
		protected override string GetAutomationIdCore()
		{
			return string.Format("{0}_{1}", this._record.RecordType, this._record.Index);
		}

		/// <summary>
		/// Returns the bounds of the record presenter showing the record, else an empty rect.
		/// </summary>
		protected override Rect GetBoundingRectangleCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null != peer ? peer.GetBoundingRectangle() : Rect.Empty;
		}

		/// <summary>
		/// Returns the clickable point of the record presenter showing the record.
		/// </summary>
		protected override Point GetClickablePointCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null != peer ? peer.GetClickablePoint() : new Point(double.NaN, double.NaN);
		}

		/// <summary>
		/// Returns true if no record presenter shows the record, or the one showing it is scrolled out of view.
		/// </summary>
		protected override bool IsOffscreenCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null == peer || peer.IsOffscreen();
		}

		/// <summary>
		/// Returns true if the record presenter showing the record has the keyboard focus.
		/// </summary>
		protected override bool HasKeyboardFocusCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null != peer && peer.HasKeyboardFocus();
		}

		/// <summary>
		/// Returns true if a record presenter that can take the focus shows the record.
		/// </summary>
		protected override bool IsKeyboardFocusableCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null != peer && peer.IsKeyboardFocusable();
		}

		/// <summary>
		/// Gives the focus to the record presenter showing the record.
		/// </summary>
		protected override void SetFocusCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			if (null != peer)
				peer.SetFocus();
		}

		/// <summary>
		/// Returns whether the record is enabled.
		/// </summary>
		protected override bool IsEnabledCore()
		{
			return this._record.IsEnabled;
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		protected override bool IsContentElementCore()
		{
			return true;
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		protected override bool IsControlElementCore()
		{
			return true;
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		protected override bool IsPasswordCore()
		{
			return false;
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		protected override bool IsRequiredForFormCore()
		{
			return false;
		}

		/// <summary>
		/// Returns the empty string: a record has no accelerator key.
		/// </summary>
		protected override string GetAcceleratorKeyCore()
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns the empty string: a record has no access key.
		/// </summary>
		protected override string GetAccessKeyCore()
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns the description of the record presenter showing the record, if any.
		/// </summary>
		protected override string GetHelpTextCore()
		{
			AutomationPeer peer = this.PresenterPeer;

			return null != peer ? peer.GetHelpText() : string.Empty;
		}

		/// <summary>
		/// Returns the status of the record: whether it is selected.
		/// </summary>
		protected override string GetItemStatusCore()
		{
			return this._record.IsSelected ? "Selected" : string.Empty;
		}

		/// <summary>
		/// Returns null: a record is not labeled by another element.
		/// </summary>
		protected override AutomationPeer GetLabeledByCore()
		{
			return null;
		}

		/// <summary>
		/// Returns None: a record has no orientation.
		/// </summary>
		protected override AutomationOrientation GetOrientationCore()
		{
			return AutomationOrientation.None;
		}

		#endregion //Base Class Overrides

		#region ISelectionItemProvider Members

		bool ISelectionItemProvider.IsSelected
		{
			get { return this._record.IsSelected; }
		}

		IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
		{
			get
			{
				DataPresenterBase dp = this._record.DataPresenter;
				AutomationPeer peer = null != dp ? UIElementAutomationPeer.CreatePeerForElement(dp) : null;

				return null != peer ? this.ProviderFromPeer(peer) : null;
			}
		}

		void ISelectionItemProvider.AddToSelection()
		{
			this._record.IsSelected = true;
		}

		void ISelectionItemProvider.RemoveFromSelection()
		{
			this._record.IsSelected = false;
		}

		void ISelectionItemProvider.Select()
		{
			DataPresenterBase dp = this._record.DataPresenter;

			// the record becomes the only selected one
			if (null != dp)
				dp.SelectedItems.Records.Clear();

			this._record.IsSelected = true;
		}

		#endregion //ISelectionItemProvider Members

		#region IExpandCollapseProvider Members

		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
		{
			get
			{
				if (!this._record.HasChildren)
					return ExpandCollapseState.LeafNode;

				return this._record.IsExpanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
			}
		}

		void IExpandCollapseProvider.Collapse()
		{
			this._record.IsExpanded = false;
		}

		void IExpandCollapseProvider.Expand()
		{
			this._record.IsExpanded = true;
		}

		#endregion //IExpandCollapseProvider Members
	}
}
