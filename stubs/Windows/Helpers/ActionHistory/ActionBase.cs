// Stand-in for the maker's Infragistics.Windows.Helpers library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Helpers.ActionHistory
{
	#region ActionBase

	/// <summary>
	/// An undoable action: performing it returns the action that reverses it.
	/// </summary>
	/// <remarks>
	/// <para class="body">An <see cref="UndoManager"/> keeps the actions. <see cref="Perform"/> returns the action that undoes
	/// what was just done, null when nothing was done, or <see cref="NoUndoAction"/> when what was done cannot be undone
	/// (the history before it is then dropped).</para>
	/// </remarks>
	public abstract class ActionBase
	{
		#region NoUndoAction

		/// <summary>
		/// Returned by <see cref="Perform"/> when the action was performed but cannot be reversed.
		/// </summary>
		protected static readonly ActionBase NoUndoAction = new NoUndoActionImpl();

		internal static bool IsNoUndoAction(ActionBase action)
		{
			return object.ReferenceEquals(action, NoUndoAction);
		}

		#endregion //NoUndoAction

		#region CanPerform

		/// <summary>
		/// Returns whether the action can still be performed (its targets still exist, etc.).
		/// </summary>
		/// <param name="context">The context the action is performed in (see <see cref="UndoManager.IsUndoRedoContext"/>).</param>
		protected internal abstract bool CanPerform(object context);

		#endregion //CanPerform

		#region Perform

		/// <summary>
		/// Performs the action.
		/// </summary>
		/// <param name="context">The context the action is performed in (see <see cref="UndoManager.IsUndoRedoContext"/>).</param>
		/// <returns>The action that reverses this one, null if nothing was done, or <see cref="NoUndoAction"/>.</returns>
		protected internal abstract ActionBase Perform(object context);

		#endregion //Perform

		#region NoUndoActionImpl

		private sealed class NoUndoActionImpl : ActionBase
		{
			// a marker: it is never performed itself
			protected internal override bool CanPerform(object context)
			{
				return false;
			}

			protected internal override ActionBase Perform(object context)
			{
				return null;
			}
		}

		#endregion //NoUndoActionImpl
	}

	#endregion //ActionBase
}
