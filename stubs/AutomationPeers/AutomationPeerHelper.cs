// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Helpers for automation peers.
	/// </summary>
	public static class AutomationPeerHelper
	{
		#region InvalidateChildren

		/// <summary>
		/// Makes the peer rebuild its list of child peers (the children of the element it stands for changed), and
		/// tells the automation clients that its structure changed.
		/// </summary>
		/// <param name="peer">The peer, or null.</param>
		public static void InvalidateChildren(AutomationPeer peer)
		{
			if (null == peer)
				return;

			peer.ResetChildrenCache();

			if (AutomationPeer.ListenerExists(AutomationEvents.StructureChanged))
				peer.RaiseAutomationEvent(AutomationEvents.StructureChanged);
		}

		#endregion //InvalidateChildren
	}
}
