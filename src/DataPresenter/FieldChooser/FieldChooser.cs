using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldChooser Class

	/// <summary>
	/// A control that lists the fields of a field layout of a <see cref="DataPresenter"/> and lets the user show or hide them.
	/// </summary>
	/// <remarks>
	/// <para class="body">The field layout is picked through <see cref="CurrentFieldGroup"/> (the template offers the
	/// <see cref="FieldGroups"/> in a selector whose visibility is <see cref="FieldGroupSelectorVisibility"/>). The items of the
	/// current group are in <see cref="CurrentFields"/>; toggling the check box of an item (a toggle button whose data context
	/// is the field) shows or collapses the field.</para>
	/// </remarks>
	/// <seealso cref="DataPresenterBase.ShowFieldChooser()"/>
	public class FieldChooser : Control
	{
		#region Member Variables

		private ObservableCollection<FieldItem> _currentFields = new ObservableCollection<FieldItem>();
		private ObservableCollection<FieldChooserGroup> _fieldGroups = new ObservableCollection<FieldChooserGroup>();
		private ReadOnlyObservableCollection<FieldItem> _currentFieldsReadOnly;
		private ReadOnlyObservableCollection<FieldChooserGroup> _fieldGroupsReadOnly;
		private FieldItem _selectedItem;

		#endregion //Member Variables

		#region Constructor

		static FieldChooser()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldChooser), new FrameworkPropertyMetadata(typeof(FieldChooser)));
		}

		/// <summary>
		/// Initializes a new <see cref="FieldChooser"/>.
		/// </summary>
		public FieldChooser()
		{
			this._currentFieldsReadOnly = new ReadOnlyObservableCollection<FieldItem>(this._currentFields);
			this._fieldGroupsReadOnly = new ReadOnlyObservableCollection<FieldChooserGroup>(this._fieldGroups);
			this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.OnItemClick));
		}

		#endregion //Constructor

		#region Properties

		#region CurrentFieldGroup

		/// <summary>
		/// Identifies the <see cref="CurrentFieldGroup"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CurrentFieldGroupProperty = DependencyProperty.Register("CurrentFieldGroup",
			typeof(FieldChooserGroup), typeof(FieldChooser), new FrameworkPropertyMetadata(null, OnCurrentFieldGroupChanged));

		private static void OnCurrentFieldGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FieldChooser)d).ReInitializeCurrentFields();
		}

		/// <summary>
		/// Gets or sets the group (field layout) whose fields are listed.
		/// </summary>
		public FieldChooserGroup CurrentFieldGroup
		{
			get { return (FieldChooserGroup)this.GetValue(CurrentFieldGroupProperty); }
			set { this.SetValue(CurrentFieldGroupProperty, value); }
		}

		#endregion //CurrentFieldGroup

		#region CurrentFields

		/// <summary>
		/// Returns the fields (and field groups) of the <see cref="CurrentFieldGroup"/>.
		/// </summary>
		public ReadOnlyObservableCollection<FieldItem> CurrentFields
		{
			get { return this._currentFieldsReadOnly; }
		}

		#endregion //CurrentFields

		#region DataPresenter

		/// <summary>
		/// Identifies the <see cref="DataPresenter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataPresenterProperty = DependencyProperty.Register("DataPresenter",
			typeof(DataPresenterBase), typeof(FieldChooser), new FrameworkPropertyMetadata(null, OnDataPresenterChanged));

		private static void OnDataPresenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FieldChooser fieldChooser = (FieldChooser)d;
			DataPresenterBase oldDataPresenter = e.OldValue as DataPresenterBase;
			DataPresenterBase newDataPresenter = e.NewValue as DataPresenterBase;

			if (null != oldDataPresenter)
				oldDataPresenter.UnregisterFieldChooser(fieldChooser);

			if (null != newDataPresenter)
				newDataPresenter.RegisterFieldChooser(fieldChooser);

			fieldChooser.CurrentFieldGroup = new FieldChooserGroup(null != newDataPresenter ? newDataPresenter.DefaultFieldLayout : null, null);
			fieldChooser.ReInitializeCurrentFields();
			fieldChooser.UpdateIsDraggingItemFromDataPresenter();
		}

		/// <summary>
		/// Gets or sets the data presenter whose fields are listed.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return (DataPresenterBase)this.GetValue(DataPresenterProperty); }
			set { this.SetValue(DataPresenterProperty, value); }
		}

		#endregion //DataPresenter

		#region FieldGroups

		/// <summary>
		/// Returns the groups the user can pick from: one for each field layout of the <see cref="DataPresenter"/>.
		/// </summary>
		public ReadOnlyObservableCollection<FieldChooserGroup> FieldGroups
		{
			get { return this._fieldGroupsReadOnly; }
		}

		#endregion //FieldGroups

		#region FieldGroupSelectorVisibility

		/// <summary>
		/// Identifies the <see cref="FieldGroupSelectorVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldGroupSelectorVisibilityProperty = DependencyProperty.Register("FieldGroupSelectorVisibility",
			typeof(Visibility?), typeof(FieldChooser), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the visibility of the selector of the field groups (null: visible).
		/// </summary>
		public Visibility? FieldGroupSelectorVisibility
		{
			get { return (Visibility?)this.GetValue(FieldGroupSelectorVisibilityProperty); }
			set { this.SetValue(FieldGroupSelectorVisibilityProperty, value); }
		}

		#endregion //FieldGroupSelectorVisibility

		#region IsDraggingItemFromDataPresenter

		private static readonly DependencyPropertyKey IsDraggingItemFromDataPresenterPropertyKey = DependencyProperty.RegisterReadOnly("IsDraggingItemFromDataPresenter",
			typeof(bool), typeof(FieldChooser), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the read-only <see cref="IsDraggingItemFromDataPresenter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDraggingItemFromDataPresenterProperty = IsDraggingItemFromDataPresenterPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the user is dragging a field of the <see cref="DataPresenter"/> (it can be dropped on the field chooser to hide it).
		/// </summary>
		public bool IsDraggingItemFromDataPresenter
		{
			get { return (bool)this.GetValue(IsDraggingItemFromDataPresenterProperty); }
		}

		#endregion //IsDraggingItemFromDataPresenter

		#endregion //Properties

		#region Methods

		#region ReInitializeCurrentFields

		/// <summary>
		/// Reloads the groups and the items of the current group (after fields were added, removed or regrouped).
		/// </summary>
		internal void ReInitializeCurrentFields()
		{
			DataPresenterBase dp = this.DataPresenter;

			this._fieldGroups.Clear();

			if (null != dp)
			{
				foreach (FieldLayout fieldLayout in dp.FieldLayouts)
					this._fieldGroups.Add(new FieldChooserGroup(fieldLayout, null));
			}

			FieldChooserGroup group = this.CurrentFieldGroup;

			this._currentFields.Clear();

			if (null != group && null != group.FieldLayout)
			{
				foreach (FieldItem item in group.FieldLayout.GetAllFieldItemsForFieldChooser(true, true, true))
					this._currentFields.Add(item);
			}

			if (null != this._selectedItem && !this._currentFields.Contains(this._selectedItem))
				this._selectedItem = null;

			this.SelectFieldHelper(this._selectedItem);
		}

		#endregion //ReInitializeCurrentFields

		#region SelectFieldHelper

		/// <summary>
		/// Makes the item the selected one: its label (and only its) in the field chooser shows as selected.
		/// </summary>
		internal void SelectFieldHelper(FieldItem item)
		{
			this._selectedItem = item;
			this.UpdateSelectedLabels(this);
		}

		private void UpdateSelectedLabels(DependencyObject parent)
		{
			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(parent); i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				LabelPresenter label = child as LabelPresenter;
				FieldGroupLabelPresenter groupLabel = child as FieldGroupLabelPresenter;

				if (null != label && label.IsInFieldChooser)
					label.IsSelectedInFieldChooser = null != label.Field && label.Field == this._selectedItem;
				else if (null != groupLabel && groupLabel.IsInFieldChooser)
					groupLabel.IsSelectedInFieldChooser = null != groupLabel.FieldGroup && groupLabel.FieldGroup == this._selectedItem;

				this.UpdateSelectedLabels(child);
			}
		}

		#endregion //SelectFieldHelper

		#region UpdateIsDraggingItemFromDataPresenter

		/// <summary>
		/// Updates <see cref="IsDraggingItemFromDataPresenter"/> from the data presenter's field drag state.
		/// </summary>
		internal void UpdateIsDraggingItemFromDataPresenter()
		{
			DataPresenterBase dp = this.DataPresenter;

			this.SetValue(IsDraggingItemFromDataPresenterPropertyKey, KnownBoxes.FromValue(null != dp && dp.IsDraggingField));
		}

		#endregion //UpdateIsDraggingItemFromDataPresenter

		#region OnItemClick

		// a toggle button (check box) of an item shows or collapses its field
		private void OnItemClick(object sender, RoutedEventArgs e)
		{
			ToggleButton toggle = e.OriginalSource as ToggleButton;
			FieldItem item = null != toggle ? toggle.DataContext as FieldItem : null;

			if (null == item || !this._currentFields.Contains(item))
				return;

			bool show = true == toggle.IsChecked;

			// the same change as a drop, a field that can't be hidden keeps its visibility
			if (show || AllowFieldHiding.Never != item.AllowHidingResolved)
				new FieldDragManager(item.DataPresenter, item, true, null).ChangeVisibility(show);

			// the check box shows the field's visibility again where the change was refused
			toggle.InvalidateProperty(ToggleButton.IsCheckedProperty);
			this.SelectFieldHelper(item);
			e.Handled = true;
		}

		#endregion //OnItemClick

		#endregion //Methods
	}

	#endregion //FieldChooser Class
}
