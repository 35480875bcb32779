/*
 * A singleton history action that can never be performed: CanPerform returns false and Perform
 * returns null, so it produces no undo.
 */
using System.Windows;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region CompletedAction

	internal class CompletedAction : ActionBase
	{
		/// <summary>
		/// The private constructor keeps Instance the only object of this type.
		/// </summary>
		private CompletedAction() { }

		internal static readonly ActionBase Instance = new CompletedAction();

		protected internal override bool CanPerform(object context)
		{
			return false;
		}

		protected internal override ActionBase Perform(object context)
		{
			return null;
		}
	}

	#endregion //CompletedAction
}
