using System.Collections.Generic;
using System.Windows.Automation.Peers;
using Infragistics.Windows.DataPresenter;

namespace Infragistics.Windows.Automation.Peers.DataPresenter
{
	/// <summary>
	/// Raises the UI automation events of a change of the selected records of a data presenter.
	/// </summary>
	internal static class ListAutomationPeerHelper
	{
		#region Constants

		// Past this many changed records the selection is reported as invalidated rather than record by record.
		private const int MaxSelectionChangeEvents = 20;

		#endregion //Constants

		#region RaiseAutomationSelectionEvents

		/// <summary>
		/// Raises the events of the records that the change from the previous selection to the current one selected and
		/// unselected: ElementSelected when a single record is now selected, else ElementAddedToSelection and
		/// ElementRemovedFromSelection per record; for many changes SelectionPatternOnInvalidated on the data presenter.
		/// </summary>
		internal static void RaiseAutomationSelectionEvents(DataPresenterBase.SelectedItemHolder previous, DataPresenterBase.SelectedItemHolder current)
		{
			if (null == previous || null == current)
				return;

			HashSet<Record> previousRecords = ListAutomationPeerHelper.GetRecords(previous);
			HashSet<Record> currentRecords = ListAutomationPeerHelper.GetRecords(current);
			List<Record> added = new List<Record>();
			List<Record> removed = new List<Record>();

			foreach (Record record in currentRecords)
			{
				if (!previousRecords.Contains(record))
					added.Add(record);
			}

			foreach (Record record in previousRecords)
			{
				if (!currentRecords.Contains(record))
					removed.Add(record);
			}

			if (added.Count + removed.Count > MaxSelectionChangeEvents)
			{
				DataPresenterBase dp = current.DataPresenter;
				AutomationPeer peer = null != dp ? UIElementAutomationPeer.FromElement(dp) : null;

				if (null != peer)
					peer.RaiseAutomationEvent(AutomationEvents.SelectionPatternOnInvalidated);

				return;
			}

			if (currentRecords.Count == 1 && added.Count == 1)
			{
				added[0].RaiseAutomationSelectedChange(AutomationEvents.SelectionItemPatternOnElementSelected);
			}
			else
			{
				foreach (Record record in added)
					record.RaiseAutomationSelectedChange(AutomationEvents.SelectionItemPatternOnElementAddedToSelection);
			}

			foreach (Record record in removed)
				record.RaiseAutomationSelectedChange(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
		}

		private static HashSet<Record> GetRecords(DataPresenterBase.SelectedItemHolder selection)
		{
			HashSet<Record> records = new HashSet<Record>();

			foreach (object item in selection)
			{
				Record record = item as Record;

				if (null != record)
					records.Add(record);
			}

			return records;
		}

		#endregion //RaiseAutomationSelectionEvents
	}
}
