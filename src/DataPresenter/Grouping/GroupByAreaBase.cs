using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The base of the areas of a data presenter that show the fields the records are grouped by, as
	/// <see cref="GroupByAreaFieldLabel"/> elements in their <see cref="Items"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A field label dragged from the headers and dropped on the area groups the records by the field,
	/// at the level where it is dropped; a label of the area dragged within it moves the field to another level, and
	/// dropped outside it ungroups the records. The changes raise the Grouping and Grouped events and can be undone.</para>
	/// </remarks>
	/// <seealso cref="GroupByArea"/>
	/// <seealso cref="GroupByAreaMulti"/>
	/// <seealso cref="DataPresenterBase.GroupByAreaLocation"/>
	public abstract class GroupByAreaBase : Control
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private FieldLayoutCollection _hookedFieldLayouts;
		private List<FieldLayout> _trackedLayouts = new List<FieldLayout>();
		private List<GroupByAreaFieldLabel> _labels = new List<GroupByAreaFieldLabel>();
		private Field _pressedField;
		private bool _pressedInArea;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GroupByAreaBase"/>.
		/// </summary>
		protected GroupByAreaBase()
		{
			this.SetValue(ItemsPropertyKey, new ObservableCollection<FrameworkElement>());
			this.Loaded += delegate { this.RefreshItems(); };
		}

		#endregion //Constructor

		#region Properties

		#region HasGroupedFields

		private static readonly DependencyPropertyKey HasGroupedFieldsPropertyKey = DependencyProperty.RegisterReadOnly("HasGroupedFields",
			typeof(bool), typeof(GroupByAreaBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the read-only <see cref="HasGroupedFields"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HasGroupedFieldsProperty = HasGroupedFieldsPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns true if the records are grouped by any field the area shows (the template shows a prompt otherwise).
		/// </summary>
		/// <seealso cref="HasGroupedFieldsProperty"/>
		public bool HasGroupedFields
		{
			get { return (bool)this.GetValue(GroupByAreaBase.HasGroupedFieldsProperty); }
		}

		#endregion //HasGroupedFields

		#region Items

		private static readonly DependencyPropertyKey ItemsPropertyKey = DependencyProperty.RegisterReadOnly("Items",
			typeof(ObservableCollection<FrameworkElement>), typeof(GroupByAreaBase), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="Items"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsProperty = ItemsPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the elements the area displays: the labels of the grouped fields, in group-by order.
		/// </summary>
		/// <seealso cref="ItemsProperty"/>
		public ObservableCollection<FrameworkElement> Items
		{
			get { return (ObservableCollection<FrameworkElement>)this.GetValue(GroupByAreaBase.ItemsProperty); }
		}

		#endregion //Items

		#region StyleVersionNumber

		/// <summary>
		/// Identifies the <see cref="StyleVersionNumber"/> dependency property
		/// </summary>
		public static readonly DependencyProperty StyleVersionNumberProperty = DependencyProperty.Register("StyleVersionNumber",
			typeof(int), typeof(GroupByAreaBase), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnStyleVersionNumberChanged)));

		/// <summary>
		/// Returns or sets a number that the data presenter bumps when the styles of the area's elements must be applied again.
		/// </summary>
		/// <seealso cref="StyleVersionNumberProperty"/>
		public int StyleVersionNumber
		{
			get { return (int)this.GetValue(GroupByAreaBase.StyleVersionNumberProperty); }
			set { this.SetValue(GroupByAreaBase.StyleVersionNumberProperty, value); }
		}

		private static void OnStyleVersionNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((GroupByAreaBase)d).RefreshItems();
		}

		#endregion //StyleVersionNumber

		#endregion //Properties

		#region Methods

		#region CreateItems

		/// <summary>
		/// Returns the elements that show the grouped fields of the specified field layouts.
		/// </summary>
		/// <param name="groupedFields">For each field layout shown that has grouped fields, its labels, in group-by order.</param>
		internal abstract IEnumerable<FrameworkElement> CreateItems(IList<KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>> groupedFields);

		#endregion //CreateItems

		#region GetFieldLayouts

		/// <summary>
		/// Returns the field layouts whose grouped fields the area shows and whose fields may be dropped on it.
		/// </summary>
		internal abstract IEnumerable<FieldLayout> GetFieldLayouts(DataPresenterBase dataPresenter);

		#endregion //GetFieldLayouts

		#region InitializeDataPresenter

		/// <summary>
		/// Attaches the area to the data presenter whose grouping it shows (or detaches it with null).
		/// </summary>
		internal void InitializeDataPresenter(DataPresenterBase dataPresenter)
		{
			if (dataPresenter == this._dataPresenter)
				return;

			DataPresenterBase old = this._dataPresenter;

			if (null != old)
			{
				old.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(this.OnDataPresenterPreviewMouseDown));
				old.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(this.OnDataPresenterPreviewMouseUp));
			}

			this._dataPresenter = dataPresenter;

			if (null != dataPresenter)
			{
				dataPresenter.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(this.OnDataPresenterPreviewMouseDown), true);
				dataPresenter.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(this.OnDataPresenterPreviewMouseUp), true);
			}

			this.RefreshItems();
		}

		#endregion //InitializeDataPresenter

		#region OnDataPresenterPreviewMouseDown

		// Remembers the field whose label is pressed: it is the field dragged if a field drag starts.
		private void OnDataPresenterPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			this._pressedField = null;

			for (DependencyObject d = e.OriginalSource as DependencyObject; null != d; d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
			{
				LabelPresenter label = d as LabelPresenter;

				if (null != label)
				{
					this._pressedField = label.Field;
					this._pressedInArea = label is GroupByAreaFieldLabel && this._labels.Contains((GroupByAreaFieldLabel)label);
					break;
				}
			}
		}

		#endregion //OnDataPresenterPreviewMouseDown

		#region OnDataPresenterPreviewMouseUp

		// Ends a field drag that concerns the area: a drop on the area groups (or regroups), a label of the area dropped
		// outside it ungroups. The data presenter's own drag is then canceled so that the field isn't moved or hidden.
		private void OnDataPresenterPreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			Field field = this._pressedField;
			DataPresenterBase dp = this._dataPresenter;

			this._pressedField = null;

			if (null == field || null == dp || !dp.IsDraggingField || null == field.Owner)
				return;

			Point point = e.GetPosition(this);
			bool isOver = this.IsVisible && new Rect(this.RenderSize).Contains(point);

			if (!isOver && !this._pressedInArea)
				return;

			FieldLayout fieldLayout = field.Owner;

			if (isOver && !new List<FieldLayout>(this.GetFieldLayouts(dp)).Contains(fieldLayout))
				return;

			GroupingHelper helper = new GroupingHelper(fieldLayout);

			if (!isOver)
			{
				if (helper.ProcessTryUnGroup(field))
					helper.ProcessApplyUnGroup(field, true);
			}
			else
			{
				// the level: the number of the field layout's labels before the point
				int index = 0;

				foreach (GroupByAreaFieldLabel label in this._labels)
				{
					if (label.Field != field && label.Field.Owner == fieldLayout && label.IsVisible &&
						label.TranslatePoint(new Point(label.ActualWidth / 2, 0), this).X < point.X)
						index++;
				}

				if (!field.IsGroupBy)
				{
					if (helper.ProcessTryGrouping(field, index))
						helper.ProcessApplyGrouping(field, index, true);
				}
				else if (helper.ProcessTryReGroup(field, index))
					helper.ProcessApplyReGroup(field, index, true);
			}

			helper.RaiseGroupedEventHelper();

			// losing the capture cancels the data presenter's field drag
			dp.ReleaseMouseCapture();
			e.Handled = true;
		}

		#endregion //OnDataPresenterPreviewMouseUp

		#region OnFieldLayoutsChanged / OnSortedFieldsChanged

		private void OnFieldLayoutsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.RefreshItems();
		}

		private void OnSortedFieldsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.RefreshItems();
		}

		#endregion //OnFieldLayoutsChanged / OnSortedFieldsChanged

		#region RefreshItems

		// Creates the labels of the grouped fields again and follows the field layouts and their sorted fields (once the
		// area is loaded, so that the data presenter's field layouts are not created early).
		private void RefreshItems()
		{
			DataPresenterBase dp = this.IsLoaded ? this._dataPresenter : null;
			FieldLayoutCollection fieldLayouts = null != dp ? dp.FieldLayouts : null;

			if (fieldLayouts != this._hookedFieldLayouts)
			{
				if (null != this._hookedFieldLayouts)
					this._hookedFieldLayouts.CollectionChanged -= this.OnFieldLayoutsChanged;

				this._hookedFieldLayouts = fieldLayouts;

				if (null != fieldLayouts)
					fieldLayouts.CollectionChanged += this.OnFieldLayoutsChanged;
			}

			foreach (FieldLayout fieldLayout in this._trackedLayouts)
				fieldLayout.SortedFields.CollectionChanged -= this.OnSortedFieldsChanged;

			this._trackedLayouts.Clear();
			this._labels.Clear();

			List<KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>> groupedFields = new List<KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>>();

			if (null != dp)
			{
				foreach (FieldLayout fieldLayout in this.GetFieldLayouts(dp))
				{
					if (null == fieldLayout)
						continue;

					this._trackedLayouts.Add(fieldLayout);
					fieldLayout.SortedFields.CollectionChanged += this.OnSortedFieldsChanged;

					List<GroupByAreaFieldLabel> labels = new List<GroupByAreaFieldLabel>();

					foreach (FieldSortDescription fsd in fieldLayout.SortedFields)
					{
						if (fsd.IsGroupBy && null != fsd.Field)
							labels.Add(this.CreateLabel(dp, fsd.Field));
					}

					if (labels.Count > 0)
					{
						this._labels.AddRange(labels);
						groupedFields.Add(new KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>(fieldLayout, labels));
					}
				}
			}

			ObservableCollection<FrameworkElement> items = this.Items;
			items.Clear();

			foreach (FrameworkElement item in this.CreateItems(groupedFields))
				items.Add(item);

			this.SetValue(HasGroupedFieldsPropertyKey, KnownBoxes.FromValue(this._labels.Count > 0));
		}

		private GroupByAreaFieldLabel CreateLabel(DataPresenterBase dp, Field field)
		{
			GroupByAreaFieldLabel label = new GroupByAreaFieldLabel();
			label.Field = field;

			Style style = dp.GroupByAreaFieldLabelStyle;
			StyleSelector selector = dp.GroupByAreaFieldLabelStyleSelector;

			if (null == style && null != selector)
				style = selector.SelectStyle(field, label);

			if (null != style)
				label.Style = style;

			return label;
		}

		#endregion //RefreshItems

		#endregion //Methods
	}
}
