// Stand-in for the maker's InfragisticsWPF library (controls): a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;

namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// The toggle that expands and collapses an expandable item (a record with children, a group). Checked means
	/// expanded; it looks like a toggle button unless a template is supplied.
	/// </summary>
	public class ExpansionIndicator : ToggleButton
	{
		#region Constructor

		/// <summary>
		/// Creates an expansion indicator.
		/// </summary>
		public ExpansionIndicator()
		{
			// the indicator is operated with the mouse; keyboard focus stays on the item it expands
			this.Focusable = false;
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Returns a toggle button automation peer so the indicator is exposed as an expand/collapse toggle.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new ToggleButtonAutomationPeer(this);
		}

		#endregion //Methods
	}
}
