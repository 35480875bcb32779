// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// A weak event manager for <see cref="IBindingList.ListChanged"/>: listeners are not kept alive by the list.
	/// </summary>
	public class BindingListChangedEventManager : WeakEventManager
	{
		#region Constructor

		private BindingListChangedEventManager()
		{
		}

		#endregion //Constructor

		#region CurrentManager

		private static BindingListChangedEventManager CurrentManager
		{
			get
			{
				BindingListChangedEventManager manager = (BindingListChangedEventManager)WeakEventManager.GetCurrentManager(typeof(BindingListChangedEventManager));

				if (null == manager)
				{
					manager = new BindingListChangedEventManager();
					WeakEventManager.SetCurrentManager(typeof(BindingListChangedEventManager), manager);
				}

				return manager;
			}
		}

		#endregion //CurrentManager

		#region AddListener

		/// <summary>
		/// Starts delivering the ListChanged events of the list to the listener.
		/// </summary>
		public static void AddListener(IBindingList source, IWeakEventListener listener)
		{
			if (null == source || null == listener)
				return;

			BindingListChangedEventManager.CurrentManager.ProtectedAddListener(source, listener);
		}

		#endregion //AddListener

		#region RemoveListener

		/// <summary>
		/// Stops delivering the ListChanged events of the list to the listener.
		/// </summary>
		public static void RemoveListener(IBindingList source, IWeakEventListener listener)
		{
			if (null == source || null == listener)
				return;

			BindingListChangedEventManager.CurrentManager.ProtectedRemoveListener(source, listener);
		}

		#endregion //RemoveListener

		#region Base class overrides

		/// <summary>
		/// Hooks the ListChanged event of the list.
		/// </summary>
		protected override void StartListening(object source)
		{
			((IBindingList)source).ListChanged += this.OnListChanged;
		}

		/// <summary>
		/// Unhooks the ListChanged event of the list.
		/// </summary>
		protected override void StopListening(object source)
		{
			((IBindingList)source).ListChanged -= this.OnListChanged;
		}

		#endregion //Base class overrides

		#region OnListChanged

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			this.DeliverEvent(sender, e);
		}

		#endregion //OnListChanged
	}
}
