using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
	public partial class ExcelStyleFilterButton
	{
		#region Member Variables

		// The MenuItem of the template (PART_FilterMenu) that shows the filter drop down's root menu item.
		private MenuItem _filterMenuItem;

		#endregion //Member Variables

		#region Base class overrides

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template is applied: picks up the filter menu part (PART_FilterMenu).
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this._filterMenuItem = this.GetTemplateChild("PART_FilterMenu") as MenuItem;
		}

		#endregion //OnApplyTemplate

		#region OnPreviewMouseLeftButtonDown

		/// <summary>
		/// Checks the unchecked button when it is clicked: the filter menu (PART_FilterMenu) has no items, and so does not
		/// open by itself, until the button is checked and the drop down's items are loaded into it.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (e.Handled || this.IsChecked == true)
				return;

			this.IsChecked = true;
			e.Handled = true;
		}

		#endregion //OnPreviewMouseLeftButtonDown

		#endregion //Base class overrides

		#region Methods

		#region ClearClosedFilterMenu

		// Called asynchronously once the button is unchecked: lets go of the menu items the loader created for the
		// drop down, unless the drop down was opened again in the meantime.
		private void ClearClosedFilterMenu()
		{
			if (this.IsChecked == true)
				return;

			if (null != this._filterMenuItem)
				this._filterMenuItem.DataContext = null;
		}

		#endregion //ClearClosedFilterMenu

		#region InitializeMenuIsCheckedState

		// Sets the check state of every menu item that holds checkable items from the state of those items:
		// checked when all of them are checked, unchecked when none is, indeterminate (null) otherwise.
		private static void InitializeMenuIsCheckedState(FieldMenuDataItem menuItem)
		{
			if (null == menuItem)
				return;

			InitializeMenuIsCheckedStateHelper(menuItem);
		}

		private static bool? InitializeMenuIsCheckedStateHelper(FieldMenuDataItem menuItem)
		{
			IList<FieldMenuDataItem> items = menuItem.Items;

			if (null == items || items.Count == 0)
				return menuItem.IsChecked;

			bool anyChecked = false;
			bool anyUnchecked = false;
			bool anyCheckable = false;

			foreach (FieldMenuDataItem item in items)
			{
				if (null == item)
					continue;

				bool? state = InitializeMenuIsCheckedStateHelper(item);

				if (!item.IsCheckable)
					continue;

				anyCheckable = true;

				if (state == true)
					anyChecked = true;
				else if (state == false)
					anyUnchecked = true;
				else
				{
					anyChecked = true;
					anyUnchecked = true;
				}
			}

			if (!anyCheckable || !menuItem.IsCheckable)
				return menuItem.IsChecked;

			bool? newState;

			if (anyChecked && anyUnchecked)
				newState = null;
			else
				newState = anyChecked;

			menuItem.IsChecked = newState;

			return newState;
		}

		#endregion //InitializeMenuIsCheckedState

		#region ShiftFocusAway

		// Called asynchronously once the button is unchecked while it (or its menu) has the keyboard focus: gives
		// the focus back to the data presenter and to the cell or record that was active when the drop down opened.
		private void ShiftFocusAway()
		{
			object previouslyActiveElement = this._previouslyActiveElement;

			this._previouslyActiveElement = null;

			if (!this.IsKeyboardFocusWithin || this.IsChecked == true)
				return;

			Field field = this.Field;
			DataPresenterBase dp = null != field ? field.DataPresenter : null;

			if (null == dp)
			{
				this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				return;
			}

			Cell cell = previouslyActiveElement as Cell;
			Record record = previouslyActiveElement as Record;

			if (null != cell && dp.ActiveCell != cell && cell.Record.DataPresenter == dp)
				dp.ActiveCell = cell;
			else if (null != record && dp.ActiveRecord != record && record.DataPresenter == dp)
				dp.ActiveRecord = record;

			dp.Focus();
		}

		#endregion //ShiftFocusAway

		#endregion //Methods
	}
}
