using System.Windows.Automation.Peers;
using Infragistics.Windows.DataPresenter;

namespace Infragistics.Windows.Automation.Peers.DataPresenter
{
	/// <summary>
	/// Exposes a <see cref="FieldGroupLabelPresenter"/> (the label of a field group) to UI automation: a header item
	/// named after the group's label.
	/// </summary>
	public class FieldGroupLabelPresenterAutomationPeer : FrameworkElementAutomationPeer
	{
		#region Constructor

		/// <summary>
		/// Creates the peer of the field group label.
		/// </summary>
		public FieldGroupLabelPresenterAutomationPeer(FieldGroupLabelPresenter owner)
			: base(owner)
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns HeaderItem.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.HeaderItem;
		}

		/// <summary>
		/// Returns the name of the label's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Returns the explicit automation name, else the text of the group's label, else its name.
		/// </summary>
		protected override string GetNameCore()
		{
			string name = base.GetNameCore();
			FieldGroup group = ((FieldGroupLabelPresenter)this.Owner).FieldGroup;

			if (string.IsNullOrEmpty(name) && null != group)
				name = GridUtilities.ToString(group.Label, group.Name);

			return name;
		}

		#endregion //Base Class Overrides
	}
}
