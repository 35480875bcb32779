using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Windows.DataPresenter;

namespace Infragistics.Windows.Automation.Peers.DataPresenter
{
	/// <summary>
	/// Exposes a <see cref="DataPresenterBase"/> to UI automation: a data grid whose children are its top level
	/// records (a <see cref="RecordAutomationPeer"/> each) and its other parts, and whose selection is the selected
	/// records.
	/// </summary>
	public class DataPresenterBaseAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
	{
		#region Member Variables

		private Dictionary<Record, RecordAutomationPeer> _recordPeers = new Dictionary<Record, RecordAutomationPeer>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the peer of the data presenter.
		/// </summary>
		public DataPresenterBaseAutomationPeer(DataPresenterBase owner)
			: base(owner)
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns DataGrid.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.DataGrid;
		}

		/// <summary>
		/// Returns the name of the data presenter's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Returns the peers of the top level records, then those of the data presenter's other parts.
		/// </summary>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			DataPresenterBase dp = (DataPresenterBase)this.Owner;
			List<AutomationPeer> children = RecordAutomationPeer.GetRecordPeers(dp.ViewableRecords, ref this._recordPeers);
			List<AutomationPeer> parts = base.GetChildrenCore();

			if (null != parts)
			{
				foreach (AutomationPeer peer in parts)
				{
					UIElementAutomationPeer elementPeer = peer as UIElementAutomationPeer;

					// the records are exposed through their record peers
					if (null == elementPeer || !(elementPeer.Owner is RecordListControl || elementPeer.Owner is RecordPresenter))
						children.Add(peer);
				}
			}

			return children;
		}

		/// <summary>
		/// Returns this peer for the selection pattern, else the base's.
		/// </summary>
		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Selection)
				return this;

			return base.GetPattern(patternInterface);
		}

		#endregion //Base Class Overrides

		#region ISelectionProvider Members

		bool ISelectionProvider.CanSelectMultiple
		{
			get { return true; }
		}

		bool ISelectionProvider.IsSelectionRequired
		{
			get { return false; }
		}

		IRawElementProviderSimple[] ISelectionProvider.GetSelection()
		{
			List<IRawElementProviderSimple> selection = new List<IRawElementProviderSimple>();

			foreach (object item in ((DataPresenterBase)this.Owner).SelectedItems)
			{
				Record record = item as Record;
				AutomationPeer peer = null != record ? record.AutomationPeer : null;

				if (null != peer)
					selection.Add(this.ProviderFromPeer(peer));
			}

			return selection.ToArray();
		}

		#endregion //ISelectionProvider Members
	}
}
