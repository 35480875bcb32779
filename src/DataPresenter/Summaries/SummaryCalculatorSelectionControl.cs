using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Lets the user choose the summaries of a <see cref="Field"/>: it lists the <see cref="SummaryCalculator"/> objects
	/// that can process the field's values, each checked if the field has a summary with that calculator, and applies the
	/// choice to the field layout's <see cref="FieldLayout.SummaryDefinitions"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">With <see cref="SummaryUIType.SingleSelect"/> or <see cref="SummaryUIType.SingleSelectForNumericsOnly"/>
	/// at most one calculator is checked. The template's PART_OkButton applies the choice and closes the control,
	/// PART_CancelButton closes the popup that holds it without changes.</para>
	/// </remarks>
	/// <seealso cref="Field.SummaryUITypeResolved"/>
	/// <seealso cref="SummaryDefinition"/>
	[TemplatePart(Name = "PART_OkButton", Type = typeof(ButtonBase))]
	[TemplatePart(Name = "PART_CancelButton", Type = typeof(ButtonBase))]
	public class SummaryCalculatorSelectionControl : Control
	{
		#region Member Variables

		private ButtonBase _okButton;
		private ButtonBase _cancelButton;

		// True once the OK button applied a change of the summaries (read when the popup closes).
		internal bool _summariesChanged;

		#endregion //Member Variables

		#region Constructor

		static SummaryCalculatorSelectionControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SummaryCalculatorSelectionControl), new FrameworkPropertyMetadata(typeof(SummaryCalculatorSelectionControl)));
		}

		/// <summary>
		/// Initializes a new <see cref="SummaryCalculatorSelectionControl"/>.
		/// </summary>
		public SummaryCalculatorSelectionControl()
		{
		}

		#endregion //Constructor

		#region Properties

		#region Field

		internal static readonly DependencyPropertyKey FieldPropertyKey = DependencyProperty.RegisterReadOnly("Field",
			typeof(Field), typeof(SummaryCalculatorSelectionControl), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldChanged)));

		/// <summary>
		/// Identifies the read-only <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = FieldPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the field whose summaries are chosen.
		/// </summary>
		/// <seealso cref="FieldProperty"/>
		public Field Field
		{
			get { return (Field)this.GetValue(SummaryCalculatorSelectionControl.FieldProperty); }
		}

		private static void OnFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SummaryCalculatorSelectionControl)d).InitializeItems();
		}

		#endregion //Field

		#region Items

		private static readonly DependencyPropertyKey ItemsPropertyKey = DependencyProperty.RegisterReadOnly("Items",
			typeof(ReadOnlyCollection<SummaryCalculatorItem>), typeof(SummaryCalculatorSelectionControl), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="Items"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsProperty = ItemsPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns one item per calculator offered for the field, with whether it is checked.
		/// </summary>
		/// <seealso cref="ItemsProperty"/>
		public ReadOnlyCollection<SummaryCalculatorItem> Items
		{
			get { return (ReadOnlyCollection<SummaryCalculatorItem>)this.GetValue(SummaryCalculatorSelectionControl.ItemsProperty); }
		}

		#endregion //Items

		#region IsSingleSelect

		// True if at most one calculator may be checked.
		private bool IsSingleSelect
		{
			get
			{
				Field field = this.Field;
				SummaryUIType type = null != field ? field.SummaryUITypeResolved : SummaryUIType.MultiSelect;

				return SummaryUIType.SingleSelect == type || SummaryUIType.SingleSelectForNumericsOnly == type;
			}
		}

		#endregion //IsSingleSelect

		#endregion //Properties

		#region Methods

		#region Apply

		/// <summary>
		/// Applies the checked calculators to the summary definitions of the field: adds (or shows) a definition for each
		/// checked calculator and removes those of the unchecked ones. The change can be undone.
		/// </summary>
		/// <returns>True if the summary definitions changed.</returns>
		public bool Apply()
		{
			Field field = this.Field;
			FieldLayout fieldLayout = null != field ? field.Owner : null;
			ReadOnlyCollection<SummaryCalculatorItem> items = this.Items;

			if (null == fieldLayout || null == items)
				return false;

			SummaryDefinitionCollection definitions = fieldLayout.SummaryDefinitions;
			List<SummaryDefinition> oldDefinitions = new List<SummaryDefinition>(definitions);
			List<SummaryDefinition> removed = new List<SummaryDefinition>();
			List<SummaryDefinition> added = new List<SummaryDefinition>();
			List<SummaryDefinition> shown = new List<SummaryDefinition>();

			foreach (SummaryCalculatorItem item in items)
			{
				SummaryDefinition existing = null;

				foreach (SummaryDefinition definition in oldDefinitions)
				{
					if (definition.Calculator == item.Calculator && definition.SourceFieldName == field.Name)
					{
						existing = definition;

						if (!item.IsChecked && definition.IsVisible)
							removed.Add(definition);
					}
				}

				if (!item.IsChecked)
					continue;

				if (null == existing)
				{
					SummaryDefinition definition = new SummaryDefinition();
					definition.SourceFieldName = field.Name;
					definition.Calculator = item.Calculator;
					added.Add(definition);
				}
				else if (!existing.IsVisible)
					shown.Add(existing);
			}

			foreach (SummaryDefinition definition in removed)
				definitions.Remove(definition);

			foreach (SummaryDefinition definition in added)
				definitions.Add(definition);

			foreach (SummaryDefinition definition in shown)
				definition.IsVisible = true;

			bool changed = removed.Count > 0 || added.Count > 0 || shown.Count > 0;

			if (changed)
			{
				DataPresenterBase dp = field.DataPresenter;
				SummaryAction undo = SummaryAction.Create(field, oldDefinitions, removed, added, shown, new List<SummaryDefinition>());

				if (null != dp && null != undo)
					dp.History.AddUndoActionInternal(undo);
			}

			return changed;
		}

		#endregion //Apply

		#region InitializeItems

		private void InitializeItems()
		{
			Field field = this.Field;
			List<SummaryCalculatorItem> items = new List<SummaryCalculatorItem>();

			if (null != field)
			{
				SummaryDefinitionCollection definitions = null != field.Owner ? field.Owner.SummaryDefinitionsIfAllocated : null;

				foreach (SummaryCalculator calculator in SummaryCalculator.RegisteredCalculators)
				{
					if (!calculator.CanProcessDataType(field.EditAsTypeResolved))
						continue;

					bool isChecked = false;

					if (null != definitions)
					{
						foreach (SummaryDefinition definition in definitions)
							isChecked |= definition.Calculator == calculator && definition.SourceFieldName == field.Name && definition.IsVisible;
					}

					items.Add(new SummaryCalculatorItem(this, calculator, isChecked));
				}
			}

			this.SetValue(ItemsPropertyKey, new ReadOnlyCollection<SummaryCalculatorItem>(items));
		}

		#endregion //InitializeItems

		#region OnApplyTemplate

		/// <summary>
		/// Hooks the OK and Cancel buttons of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (null != this._okButton)
				this._okButton.Click -= this.OnOkButtonClick;

			if (null != this._cancelButton)
				this._cancelButton.Click -= this.OnCancelButtonClick;

			base.OnApplyTemplate();

			this._okButton = this.GetTemplateChild("PART_OkButton") as ButtonBase;
			this._cancelButton = this.GetTemplateChild("PART_CancelButton") as ButtonBase;

			if (null != this._okButton)
				this._okButton.Click += this.OnOkButtonClick;

			if (null != this._cancelButton)
				this._cancelButton.Click += this.OnCancelButtonClick;
		}

		#endregion //OnApplyTemplate

		#region OnItemChecked

		// In single select mode checking an item unchecks the others.
		private void OnItemChecked(SummaryCalculatorItem checkedItem)
		{
			if (!this.IsSingleSelect || null == this.Items)
				return;

			foreach (SummaryCalculatorItem item in this.Items)
			{
				if (item != checkedItem)
					item.IsChecked = false;
			}
		}

		#endregion //OnItemChecked

		#region OnOkButtonClick / OnCancelButtonClick

		private void OnOkButtonClick(object sender, RoutedEventArgs e)
		{
			this._summariesChanged = this.Apply();
			this.Close();
		}

		private void OnCancelButtonClick(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void Close()
		{
			Popup popup = this.Parent as Popup;

			if (null != popup)
				popup.IsOpen = false;
		}

		#endregion //OnOkButtonClick / OnCancelButtonClick

		#endregion //Methods

		#region SummaryCalculatorItem

		/// <summary>
		/// A calculator offered by a <see cref="SummaryCalculatorSelectionControl"/> and whether it is checked.
		/// </summary>
		public class SummaryCalculatorItem : PropertyChangeNotifier
		{
			private SummaryCalculatorSelectionControl _owner;
			private SummaryCalculator _calculator;
			private bool _isChecked;

			internal SummaryCalculatorItem(SummaryCalculatorSelectionControl owner, SummaryCalculator calculator, bool isChecked)
			{
				this._owner = owner;
				this._calculator = calculator;
				this._isChecked = isChecked;
			}

			/// <summary>
			/// Returns the calculator.
			/// </summary>
			public SummaryCalculator Calculator
			{
				get { return this._calculator; }
			}

			/// <summary>
			/// Returns the name of the calculator shown to the user.
			/// </summary>
			public string DisplayName
			{
				get { return this._calculator.DisplayName; }
			}

			/// <summary>
			/// Returns or sets whether the field has a summary with the calculator once the choice is applied.
			/// </summary>
			public bool IsChecked
			{
				get { return this._isChecked; }
				set
				{
					if (value == this._isChecked)
						return;

					this._isChecked = value;
					this.RaisePropertyChangedEvent("IsChecked");

					if (value)
						this._owner.OnItemChecked(this);
				}
			}
		}

		#endregion //SummaryCalculatorItem
	}
}
