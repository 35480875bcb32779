// Stand-in for the maker's Infragistics.Windows.Helpers library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;

namespace Infragistics.Windows.Helpers.ActionHistory
{
	#region UndoManager

	/// <summary>
	/// Keeps the undo and redo histories of <see cref="ActionBase"/> instances and performs them.
	/// </summary>
	public class UndoManager
	{
		#region Member Variables

		private readonly LinkedList<ActionBase> _undoStack = new LinkedList<ActionBase>();
		private readonly LinkedList<ActionBase> _redoStack = new LinkedList<ActionBase>();
		private int _undoLimit = 100;
		private int _performingCount;

		#endregion //Member Variables

		#region Properties

		#region CanRedo

		/// <summary>
		/// Returns whether there is an action to redo.
		/// </summary>
		public bool CanRedo
		{
			get { return this._redoStack.Count > 0; }
		}

		#endregion //CanRedo

		#region CanUndo

		/// <summary>
		/// Returns whether there is an action to undo.
		/// </summary>
		public bool CanUndo
		{
			get { return this._undoStack.Count > 0; }
		}

		#endregion //CanUndo

		#region IsPerformingUndoRedo

		/// <summary>
		/// Returns whether an undo or redo is being performed right now.
		/// </summary>
		public bool IsPerformingUndoRedo
		{
			get { return this._performingCount > 0; }
		}

		#endregion //IsPerformingUndoRedo

		#region UndoLimit

		/// <summary>
		/// Gets or sets how many actions the undo and redo histories keep each (0 keeps none).
		/// </summary>
		public int UndoLimit
		{
			get { return this._undoLimit; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				this._undoLimit = value;
				Trim(this._undoStack, value);
				Trim(this._redoStack, value);
			}
		}

		#endregion //UndoLimit

		#endregion //Properties

		#region Methods

		#region AddAction

		/// <summary>
		/// Records the action that reverses something the user just did; the redo history is cleared.
		/// </summary>
		/// <param name="undoAction">The action that undoes it. <see cref="ActionBase"/>'s NoUndoAction clears the history instead.</param>
		public void AddAction(ActionBase undoAction)
		{
			if (null == undoAction)
				throw new ArgumentNullException("undoAction");

			this._redoStack.Clear();

			if (ActionBase.IsNoUndoAction(undoAction))
			{
				this._undoStack.Clear();
				return;
			}

			this._undoStack.AddLast(undoAction);
			Trim(this._undoStack, this._undoLimit);
		}

		#endregion //AddAction

		#region Clear

		/// <summary>
		/// Clears the undo and redo histories.
		/// </summary>
		public void Clear()
		{
			this._undoStack.Clear();
			this._redoStack.Clear();
		}

		#endregion //Clear

		#region IsUndoRedoContext

		/// <summary>
		/// Returns whether <paramref name="context"/> is the context an <see cref="UndoManager"/> passes to
		/// <see cref="ActionBase.Perform"/> while undoing or redoing.
		/// </summary>
		/// <param name="context">The context passed to the action.</param>
		public static bool IsUndoRedoContext(object context)
		{
			return context is UndoRedoContext;
		}

		#endregion //IsUndoRedoContext

		#region ReplaceActions

		/// <summary>
		/// Passes each action of the undo and redo histories to <paramref name="replace"/> and keeps what it returns in
		/// the action's place (null removes the action).
		/// </summary>
		/// <param name="replace">Returns the action to keep.</param>
		public void ReplaceActions(Func<ActionBase, ActionBase> replace)
		{
			foreach (LinkedList<ActionBase> stack in new LinkedList<ActionBase>[] { this._undoStack, this._redoStack })
			{
				for (LinkedListNode<ActionBase> node = stack.First; null != node; )
				{
					LinkedListNode<ActionBase> next = node.Next;
					ActionBase action = replace(node.Value);

					if (null == action)
						stack.Remove(node);
					else
						node.Value = action;

					node = next;
				}
			}
		}

		#endregion //ReplaceActions

		#region Redo

		/// <summary>
		/// Performs the most recent undone action; its reversing action goes back to the undo history.
		/// </summary>
		/// <returns>True if an action was performed.</returns>
		public bool Redo()
		{
			return this.PerformFrom(this._redoStack, this._undoStack);
		}

		#endregion //Redo

		#region Undo

		/// <summary>
		/// Performs the most recent action of the undo history; its reversing action goes to the redo history.
		/// </summary>
		/// <returns>True if an action was performed.</returns>
		public bool Undo()
		{
			return this.PerformFrom(this._undoStack, this._redoStack);
		}

		#endregion //Undo

		#region PerformFrom

		// pops actions (skipping the ones that can no longer be performed) and performs the first one that can
		private bool PerformFrom(LinkedList<ActionBase> source, LinkedList<ActionBase> target)
		{
			UndoRedoContext context = new UndoRedoContext();

			while (source.Count > 0)
			{
				ActionBase action = source.Last.Value;
				source.RemoveLast();

				if (!action.CanPerform(context))
					continue;

				ActionBase reverse;

				this._performingCount++;

				try
				{
					reverse = action.Perform(context);
				}
				finally
				{
					this._performingCount--;
				}

				if (ActionBase.IsNoUndoAction(reverse))
				{
					this.Clear();
				}
				else if (null != reverse)
				{
					target.AddLast(reverse);
					Trim(target, this._undoLimit);
				}

				return true;
			}

			return false;
		}

		#endregion //PerformFrom

		#region Trim

		private static void Trim(LinkedList<ActionBase> stack, int limit)
		{
			while (stack.Count > limit)
				stack.RemoveFirst();
		}

		#endregion //Trim

		#endregion //Methods

		#region UndoRedoContext

		// the context passed to actions performed by Undo and Redo (see IsUndoRedoContext)
		private sealed class UndoRedoContext
		{
		}

		#endregion //UndoRedoContext
	}

	#endregion //UndoManager
}
