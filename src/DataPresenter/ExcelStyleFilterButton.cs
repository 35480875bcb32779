using System;
using Infragistics.Controls.Menus.Primitives;
using System.Windows;
using System.ComponentModel;
using Infragistics;
using Infragistics.Windows.DataPresenter;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows.Media.Effects;
using System.Windows.Automation;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A toggle button enclosing a record filter DropDown control in a context menu.
	/// </summary>
	[DesignTimeVisible(false)]
	[TemplatePart(Name="PART_FilterMenu",	Type = typeof(System.Windows.Controls.MenuItem))]
	public partial class ExcelStyleFilterButton : FilterButtonBase
	{
		#region Private Members

		private ResolvedRecordFilterCollection.FilterDropDownItemLoader _loader;
		private object _previouslyActiveElement;

		#endregion //Private Members

		static ExcelStyleFilterButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ExcelStyleFilterButton), new FrameworkPropertyMetadata(typeof(ExcelStyleFilterButton)));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(ExcelStyleFilterButton), new FrameworkPropertyMetadata(Visibility.Collapsed));

			FrameworkElement.DataContextProperty.OverrideMetadata(typeof(ExcelStyleFilterButton),
				new FrameworkPropertyMetadata(new PropertyChangedCallback(
					(DependencyObject o, DependencyPropertyChangedEventArgs e) => {
						ExcelStyleFilterButton chromeElement = (ExcelStyleFilterButton)o;
						if (chromeElement.Field != null)
						{
							chromeElement.ReleaseFilterInfo();
						}
					})));
		}

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ExcelStyleFilterButton"/> class.
		/// </summary>
		public ExcelStyleFilterButton()
		{
		}
		#endregion Constructor

		#region Base class overrides

		#region OnChecked

		/// <summary>
		/// Invoked when an unhandled Checked routed event reaches this class in its route.
		/// Implement this method to add class handling for this event. 
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnChecked(RoutedEventArgs e)
		{
			// Item was checked.
			base.OnChecked(e);

			// Get the filterinfo
			ResolvedRecordFilterCollection.FieldFilterInfo filterinfo = this.FilterInfo;

			if (null == filterinfo)
				return;

			// Get the field involved.
			Field field = this.Field;
			if (field == null)
				return;

			// Get the data presenter.
			DataPresenterBase dp = field.DataPresenter;
			if (dp == null)
				return;

			// Get the active cell.
			Cell cell = dp.ActiveCell;
			Record activeRecord = dp.ActiveRecord;
			_previouslyActiveElement = cell == null ? activeRecord as Object : cell as Object;

			bool keepLogicalOpertorAndWhileLoading = (Keyboard.Modifiers & ModifierKeys.Shift) != 0 || filterinfo.Field.Owner.RecordFiltersLogicalOperatorResolved == LogicalOperator.Or;

			// abort any previous load operation
			if (_loader != null)
				_loader.Abort();

			_loader = new ResolvedRecordFilterCollection.FilterDropDownItemLoader(
				null,
				filterinfo,
				null,
				false,
				filterinfo.Field.ExcelStyleFilterUniqueValueComparer,
				false);

			_loader.PopulatePhase1();
			_loader.PopulatePhase2(keepLogicalOpertorAndWhileLoading);

			var rootMenuItem = _loader.RootMenuItem;

			if (_filterMenuItem != null && _loader.RootMenuItem != null)
			{
				// Detach the items source that was generated at design-time from the filter MenuItem
				//
				_filterMenuItem.ClearValue(ItemsControl.ItemsSourceProperty);

				// Attach the new filter MenuItem from the FilterDropDown to the filter MenuItem
				//
				_filterMenuItem.DataContext = _loader.RootMenuItem;
			}

			if (_loader.EndReached)
			{
				_loader = null;
			}
			else // subscribe for load completion
			{
				_loader.Phase2Completed += new EventHandler(OnDropdownLoadCompleted);
			}

			if (rootMenuItem != null)
			{
				// set the IsChecked state on the items. This is done here because
				// we know what the CustomMenuItemBase items collection is.
				InitializeMenuIsCheckedState(rootMenuItem);

				if (FieldMenuItem._showKeyboardCuesProperty != null && _filterMenuItem != null)
					_filterMenuItem.SetValue(FieldMenuItem._showKeyboardCuesProperty, KnownBoxes.TrueBox);
			}

			if (rootMenuItem != null)
			{
				RecordFilterDropDownOpeningEventArgs args = new RecordFilterDropDownOpeningEventArgs(filterinfo.Field, filterinfo.RecordManager, rootMenuItem.Items, false);
				filterinfo.RecordManager.DataPresenter.RaiseRecordFilterDropDownOpening(args);
			}
		}
		#endregion OnChecked

		#region OnUnchecked

		/// <summary>
		/// Invoked when an unhandled Unchecked routed event reaches this class in its route.
		/// Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnUnchecked(RoutedEventArgs e)
		{
			base.OnUnchecked(e);
			
			// clear references
			if (_loader != null)
				_loader.Abort();

			this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
				new GridUtilities.MethodDelegate(this.ClearClosedFilterMenu));

			if (this.IsKeyboardFocusWithin)
				this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
					new GridUtilities.MethodDelegate(this.ShiftFocusAway));
		}
		#endregion OnUnchecked

		#endregion Base class overrides

		#region Methods
        #region Internal Methods
		#region OnDropdownLoadCompleted

		void OnDropdownLoadCompleted(object sender, EventArgs e)
		{
			// make sure the loader was hooked with the contained drop-down
			// since another load operation may have been initiated
			if (_loader != sender)
				return;

			_loader.Phase2Completed -= new EventHandler(OnDropdownLoadCompleted);
			_loader = null;
		}
		#endregion OnDropdownLoadCompleted

		#region VerifyDropDownType

		internal override void VerifyDropDownType()
		{
			var field = this.Field;
			if (field == null)
				return;

			if (field.FilterOperandUITypeResolved == FilterOperandUIType.ExcelStyle ||
				field.FilterOperandUITypeResolved != FilterOperandUIType.None && field.Owner.FilterUITypeResolved == FilterUIType.LabelIcons)
				this.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
			else
				this.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
		}
		#endregion VerifyDropDownType

        #endregion Internal Methods
		#endregion Methods
	}

	internal class ClearFilterAction : ICommand
	{
		private ResolvedRecordFilterCollection.FieldFilterInfo _info;

		internal ClearFilterAction(ResolvedRecordFilterCollection.FieldFilterInfo info)
		{
			_info = info;
		}

		#region ICommand Members

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			_info.RecordFilter.Clear(true);
		}

		#endregion
	}

	internal class CustomFilterAction : ICommand
	{
		private ResolvedRecordFilterCollection.FieldFilterInfo _info;

		internal CustomFilterAction(ResolvedRecordFilterCollection.FieldFilterInfo info)
		{
			_info = info;
		}

		#region ICommand Members

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			FieldLayout fl = _info.Field.Owner;
			if (fl != null)
			{
				fl.ShowCustomFilterSelectionControl(_info.RecordFilter, _info.RecordManager);
			}
		}

		#endregion
	}
}
