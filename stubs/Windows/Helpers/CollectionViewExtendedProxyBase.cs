// Stand-in for the maker's Infragistics.Windows.Helpers library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Windows.Helpers
{
	#region CollectionViewExtendedProxyBase

	/// <summary>
	/// Exposes a <see cref="CollectionView"/> as an <see cref="ICollectionViewExtended"/>, passing every member to the view.
	/// </summary>
	public class CollectionViewExtendedProxyBase : ICollectionViewExtended
	{
		#region Member Variables

		private CollectionView _view;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new proxy for <paramref name="view"/>.
		/// </summary>
		/// <param name="view">The collection view (see <see cref="IsCollectionViewValid"/>).</param>
		protected CollectionViewExtendedProxyBase(ICollectionView view)
		{
			if (!IsCollectionViewValid(view))
				throw new ArgumentException("The view must be a CollectionView over a source collection.", "view");

			this._view = (CollectionView)view;
		}

		#endregion //Constructor

		#region Static Methods

		#region CreateProxy

		/// <summary>
		/// Returns a proxy for <paramref name="view"/>, or null if the view has no indexed access (see <see cref="IsCollectionViewValid"/>).
		/// </summary>
		/// <param name="view">The collection view.</param>
		public static ICollectionViewExtended CreateProxy(ICollectionView view)
		{
			if (!IsCollectionViewValid(view))
				return null;

			return new CollectionViewExtendedProxyBase(view);
		}

		#endregion //CreateProxy

		#region IsCollectionViewValid

		/// <summary>
		/// Returns whether <paramref name="view"/> can be used through a proxy: it must be a <see cref="CollectionView"/>
		/// (which has indexed access) over a source collection.
		/// </summary>
		/// <param name="view">The collection view.</param>
		public static bool IsCollectionViewValid(ICollectionView view)
		{
			CollectionView collectionView = view as CollectionView;

			return null != collectionView && null != collectionView.SourceCollection;
		}

		#endregion //IsCollectionViewValid

		#endregion //Static Methods

		#region ICollectionViewExtended Members

		/// <summary>
		/// Returns the number of items in the view.
		/// </summary>
		public int Count
		{
			get { return this._view.Count; }
		}

		/// <summary>
		/// Returns the underlying collection view.
		/// </summary>
		public ICollectionView View
		{
			get { return this._view; }
		}

		/// <summary>
		/// Returns the item at <paramref name="index"/> in the view.
		/// </summary>
		public object GetItemAt(int index)
		{
			return this._view.GetItemAt(index);
		}

		/// <summary>
		/// Returns the index of <paramref name="item"/> in the view, or -1.
		/// </summary>
		public int IndexOf(object item)
		{
			return this._view.IndexOf(item);
		}

		/// <summary>
		/// Returns whether <paramref name="other"/> exposes the same underlying view.
		/// </summary>
		public bool IsEquivalent(ICollectionViewExtended other)
		{
			return null != other && object.ReferenceEquals(this._view, other.View);
		}

		#endregion //ICollectionViewExtended Members

		#region ICollectionView Members

		/// <summary>Whether the view can filter.</summary>
		public bool CanFilter { get { return this._view.CanFilter; } }

		/// <summary>Whether the view can group.</summary>
		public bool CanGroup { get { return this._view.CanGroup; } }

		/// <summary>Whether the view can sort.</summary>
		public bool CanSort { get { return this._view.CanSort; } }

		/// <summary>The culture of the view.</summary>
		public CultureInfo Culture
		{
			get { return this._view.Culture; }
			set { this._view.Culture = value; }
		}

		/// <summary>The current item.</summary>
		public object CurrentItem { get { return this._view.CurrentItem; } }

		/// <summary>The position of the current item.</summary>
		public int CurrentPosition { get { return this._view.CurrentPosition; } }

		/// <summary>The filter of the view.</summary>
		public Predicate<object> Filter
		{
			get { return this._view.Filter; }
			set { this._view.Filter = value; }
		}

		/// <summary>The group descriptions of the view.</summary>
		public System.Collections.ObjectModel.ObservableCollection<GroupDescription> GroupDescriptions { get { return this._view.GroupDescriptions; } }

		/// <summary>The top-level groups of the view.</summary>
		public System.Collections.ObjectModel.ReadOnlyObservableCollection<object> Groups { get { return this._view.Groups; } }

		/// <summary>Whether the current item is after the last item.</summary>
		public bool IsCurrentAfterLast { get { return this._view.IsCurrentAfterLast; } }

		/// <summary>Whether the current item is before the first item.</summary>
		public bool IsCurrentBeforeFirst { get { return this._view.IsCurrentBeforeFirst; } }

		/// <summary>Whether the view is empty.</summary>
		public bool IsEmpty { get { return this._view.IsEmpty; } }

		/// <summary>The sort descriptions of the view.</summary>
		public SortDescriptionCollection SortDescriptions { get { return this._view.SortDescriptions; } }

		/// <summary>The source collection of the view.</summary>
		public IEnumerable SourceCollection { get { return this._view.SourceCollection; } }

		/// <summary>Raised when the current item is about to change.</summary>
		public event CurrentChangingEventHandler CurrentChanging
		{
			add { this._view.CurrentChanging += value; }
			remove { this._view.CurrentChanging -= value; }
		}

		/// <summary>Raised when the current item has changed.</summary>
		public event EventHandler CurrentChanged
		{
			add { this._view.CurrentChanged += value; }
			remove { this._view.CurrentChanged -= value; }
		}

		/// <summary>Raised when the items of the view have changed.</summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { ((INotifyCollectionChanged)this._view).CollectionChanged += value; }
			remove { ((INotifyCollectionChanged)this._view).CollectionChanged -= value; }
		}

		/// <summary>Whether the view contains <paramref name="item"/>.</summary>
		public bool Contains(object item) { return this._view.Contains(item); }

		/// <summary>Defers refreshes of the view until the returned object is disposed.</summary>
		public IDisposable DeferRefresh() { return this._view.DeferRefresh(); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentTo(object item) { return this._view.MoveCurrentTo(item); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentToFirst() { return this._view.MoveCurrentToFirst(); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentToLast() { return this._view.MoveCurrentToLast(); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentToNext() { return this._view.MoveCurrentToNext(); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentToPosition(int position) { return this._view.MoveCurrentToPosition(position); }

		/// <summary>Moves the current item.</summary>
		public bool MoveCurrentToPrevious() { return this._view.MoveCurrentToPrevious(); }

		/// <summary>Recreates the view.</summary>
		public void Refresh() { this._view.Refresh(); }

		/// <summary>Enumerates the items of the view.</summary>
		public IEnumerator GetEnumerator() { return ((IEnumerable)this._view).GetEnumerator(); }

		#endregion //ICollectionView Members
	}

	#endregion //CollectionViewExtendedProxyBase
}
