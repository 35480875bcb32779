using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The items control that shows records of a <see cref="DataPresenterBase"/>: its items are the records, its
	/// containers the <see cref="RecordPresenter"/>s each record creates, and its items panel the panel of the current
	/// view. It lists the data presenter's viewable records (the child records of expanded records flattened among them)
	/// and scrolls them.
	/// </summary>
	public class RecordListControl : ItemsControl
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private Panel _panel;

		// the item whose container is being generated: GetContainerForItemOverride gets no item, but the generator
		// always asks IsItemItsOwnContainerOverride about the item just before
		private object _itemBeingGenerated;

		#endregion //Member Variables

		#region Constructors

		static RecordListControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordListControl), new FrameworkPropertyMetadata(typeof(RecordListControl)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(RecordListControl), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
		}

		internal RecordListControl(DataPresenterBase dataPresenter, bool isRoot)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructors

		#region Base Class Overrides

		#region ClearContainerForItemOverride

		/// <summary>
		/// Releases the record presenter from its record.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			RecordPresenter rp = RecordListControl.GetRecordPresenterFromContainer(element);

			if (null != rp)
				rp.ClearContainerForItem(item);

			base.ClearContainerForItemOverride(element, item);
		}

		#endregion //ClearContainerForItemOverride

		#region GetContainerForItemOverride

		/// <summary>
		/// Returns the presenter the record being generated creates for itself.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			Record record = this._itemBeingGenerated as Record;

			this._itemBeingGenerated = null;

			if (null != record)
			{
				RecordPresenter rp = record.CreateRecordPresenter();

				if (null != rp)
					return rp;
			}

			return new ContentPresenter();
		}

		#endregion //GetContainerForItemOverride

		#region IsItemItsOwnContainerOverride

		/// <summary>
		/// Returns true if the item is a record presenter.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			if (item is RecordPresenter)
				return true;

			this._itemBeingGenerated = item;
			return false;
		}

		#endregion //IsItemItsOwnContainerOverride

		#region OnItemsSourceChanged

		/// <summary>
		/// Remembers this list on the records it shows.
		/// </summary>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);

			ViewableRecordCollection records = newValue as ViewableRecordCollection;

			if (null == records && newValue is FlatScrollRecordsCollection)
				records = ((FlatScrollRecordsCollection)newValue).RecordManager.ViewableRecords;

			if (null != records)
				records.LastRecordList = this;
		}

		#endregion //OnItemsSourceChanged

		#region PrepareContainerForItemOverride

		/// <summary>
		/// Initializes the record presenter with its record.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			RecordPresenter rp = RecordListControl.GetRecordPresenterFromContainer(element);

			if (null != rp)
				rp.PrepareContainerForItem(item);

			this._dataPresenter.VerifyCurrentPanel(item, element);
		}

		#endregion //PrepareContainerForItemOverride

		#endregion //Base Class Overrides

		#region Properties

		#region HorizontalScrollBarVisibility

		/// <summary>
		/// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(
			typeof(RecordListControl), new FrameworkPropertyMetadata(KnownBoxes.FromValue(ScrollBarVisibility.Auto)));

		/// <summary>
		/// Returns or sets the visibility of the horizontal scroll bar of the records.
		/// </summary>
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)this.GetValue(RecordListControl.HorizontalScrollBarVisibilityProperty); }
			set { this.SetValue(RecordListControl.HorizontalScrollBarVisibilityProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //HorizontalScrollBarVisibility

		#region VerticalScrollBarVisibility

		/// <summary>
		/// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(
			typeof(RecordListControl), new FrameworkPropertyMetadata(KnownBoxes.FromValue(ScrollBarVisibility.Auto)));

		/// <summary>
		/// Returns or sets the visibility of the vertical scroll bar of the records.
		/// </summary>
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)this.GetValue(RecordListControl.VerticalScrollBarVisibilityProperty); }
			set { this.SetValue(RecordListControl.VerticalScrollBarVisibilityProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //VerticalScrollBarVisibility

		#region Panel

		/// <summary>
		/// Returns the panel that hosts the record presenters (the items panel), or null before it is created.
		/// </summary>
		internal Panel Panel
		{
			get
			{
				if (null == this._panel || !this._panel.IsItemsHost || ItemsControl.GetItemsOwner(this._panel) != this)
					this._panel = this.FindItemsHost(this);

				return this._panel;
			}
		}

		#endregion //Panel

		#region ScrollInfo

		/// <summary>
		/// Returns the object that scrolls the records: the panel if it scrolls them itself, else the scroll viewer of
		/// the template.
		/// </summary>
		internal IScrollInfo ScrollInfo
		{
			get
			{
				IScrollInfo scrollInfo = this.Panel as IScrollInfo;

				if (null != scrollInfo)
					return scrollInfo;

				ScrollViewer sv = Utilities.GetDescendantFromType(this, typeof(ScrollViewer), true) as ScrollViewer;

				return null != sv ? Utilities.GetDescendantFromType(sv, typeof(ScrollContentPresenter), true) as IScrollInfo : null;
			}
		}

		#endregion //ScrollInfo

		#endregion //Properties

		#region Methods

		#region GetRecordPresenterFromContainer

		/// <summary>
		/// Returns the record presenter of a container of the list (the container itself), or null.
		/// </summary>
		internal static RecordPresenter GetRecordPresenterFromContainer(DependencyObject container)
		{
			return container as RecordPresenter;
		}

		#endregion //GetRecordPresenterFromContainer

		#region FindItemsHost

		// the items host panel of this list in its visual tree (not descending into nested lists)
		private Panel FindItemsHost(DependencyObject parent)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);

			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				Panel panel = child as Panel;

				if (null != panel && panel.IsItemsHost)
					return ItemsControl.GetItemsOwner(panel) == this ? panel : null;

				if (child is RecordListControl || child is RecordPresenter)
					continue;

				panel = this.FindItemsHost(child);

				if (null != panel)
					return panel;
			}

			return null;
		}

		#endregion //FindItemsHost

		#endregion //Methods
	}
}
