using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.Collections;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region FilterCellValuePresenter Class

	/// <summary>
	/// Presents a <see cref="FilterCell"/> of a <see cref="FilterRecord"/>: the filter <see cref="Operator"/> (chosen from a
	/// drop down) and an editor in which the operand of the field's record filter is entered.
	/// </summary>
	/// <seealso cref="FilterCell"/>
	/// <seealso cref="FilterRecord"/>
	[TemplatePart(Name = "PART_OperatorDropDown", Type = typeof(FrameworkElement))]
	public class FilterCellValuePresenter : CellValuePresenter
	{
		#region Constructor

		static FilterCellValuePresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterCellValuePresenter), new FrameworkPropertyMetadata(typeof(FilterCellValuePresenter)));
		}

		/// <summary>
		/// Initializes a new <see cref="FilterCellValuePresenter"/>
		/// </summary>
		public FilterCellValuePresenter()
		{
		}

		#endregion //Constructor

		#region Properties

		#region IsOperatorDropDownOpen

		/// <summary>
		/// Identifies the <see cref="IsOperatorDropDownOpen"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsOperatorDropDownOpenProperty = DependencyProperty.Register("IsOperatorDropDownOpen",
			typeof(bool), typeof(FilterCellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// Returns or sets whether the drop down that lists the filter operators is open.
		/// </summary>
		public bool IsOperatorDropDownOpen
		{
			get { return (bool)this.GetValue(FilterCellValuePresenter.IsOperatorDropDownOpenProperty); }
			set { this.SetValue(FilterCellValuePresenter.IsOperatorDropDownOpenProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsOperatorDropDownOpen

		#region Operator

		/// <summary>
		/// Identifies the <see cref="Operator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OperatorProperty = DependencyProperty.Register("Operator",
			typeof(ComparisonOperator), typeof(FilterCellValuePresenter), new FrameworkPropertyMetadata(ComparisonOperator.Equals, new PropertyChangedCallback(OnOperatorChanged)));

		private static void OnOperatorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FilterCellValuePresenter fcvp = (FilterCellValuePresenter)target;
			FilterCell cell = fcvp.Cell as FilterCell;

			if (null != cell && !fcvp._isSynchronizingOperator && cell.Operator != (ComparisonOperator)e.NewValue)
				cell.Operator = (ComparisonOperator)e.NewValue;

			fcvp.IsOperatorDropDownOpen = false;
		}

		private bool _isSynchronizingOperator;

		/// <summary>
		/// Returns or sets the operator the operand of the filter cell is compared with.
		/// </summary>
		public ComparisonOperator Operator
		{
			get { return (ComparisonOperator)this.GetValue(FilterCellValuePresenter.OperatorProperty); }
			set { this.SetValue(FilterCellValuePresenter.OperatorProperty, value); }
		}

		#endregion //Operator

		#region IsInFilterCell

		internal override bool IsInFilterCell
		{
			get { return true; }
		}

		#endregion //IsInFilterCell

		#endregion //Properties

		#region Methods

		#region CommitEditValue

		// The entered operand becomes the operand of the field's record filter.
		internal override void CommitEditValue(object value)
		{
			FilterCell cell = this.Cell as FilterCell;

			if (null == cell)
				return;

			cell.ApplyOperand(value, true);

			// the value takes the entry first: when the entry was refused the operand stays as it was, differs from the
			// value and so is given to the editor again
			this.SetValueInternal(value, false);
			this.SetValueInternal(cell.GetOperand(), false);
		}

		#endregion //CommitEditValue

		#region OnEditModeEnded

		// The state the filter had before the operand was applied as typed is of no use once edit mode ended.
		internal override void OnEditModeEnded(bool changesAccepted)
		{
			base.OnEditModeEnded(changesAccepted);

			FilterCell cell = this.Cell as FilterCell;

			if (null != cell)
				cell.EndTyping();
		}

		#endregion //OnEditModeEnded

		#region GetCellValue

		internal override object GetCellValue()
		{
			FilterCell cell = this.Cell as FilterCell;

			return null != cell ? cell.GetOperand() : null;
		}

		#endregion //GetCellValue

		#region GetEditorType

		internal override Type GetEditorType(Field field)
		{
			return field.FilterEditorTypeResolved;
		}

		#endregion //GetEditorType

		#region InitializeEditor

		internal override void InitializeEditor(ValueEditor editor, Field field)
		{
			editor.ValueType = field.FilterEditAsTypeResolved;

			field.InitializeEditorProperties(editor, true);
			field.InitializeFilterCellEditor(editor);

			// the operand drop down lists the values of the field's records (and blanks), loaded as edit mode starts
			XamComboEditor comboEditor = editor as XamComboEditor;

			if (null != comboEditor && null == comboEditor.ItemsProvider && null == comboEditor.ItemsSource)
			{
				comboEditor.DisplayMemberPath = "DisplayText";
				comboEditor.ValuePath = "Value";
				comboEditor.ItemsSource = new ObservableCollectionExtended<FilterDropDownItem>();
				comboEditor.AddHandler(ValueEditor.EditModeStartingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnOperandEditModeStarting));
			}
		}

		#endregion //InitializeEditor

		#region InitializeOperatorDropDown

		// The operator drop down (PART_OperatorDropDown) lists the operators of the field's FilterOperatorDropDownItemsResolved;
		// its bound selected operator is taken again once the operators are there.
		private void InitializeOperatorDropDown()
		{
			Selector dropDown = this.GetTemplateChild("PART_OperatorDropDown") as Selector;
			Field field = this.Field;

			if (null == dropDown || null == field)
				return;

			dropDown.ItemsSource = ComparisonCondition.GetComparisonOperators(field.FilterOperatorDropDownItemsResolved);

			BindingExpression selectedItem = dropDown.GetBindingExpression(Selector.SelectedItemProperty);

			if (null != selectedItem)
				selectedItem.UpdateTarget();
		}

		#endregion //InitializeOperatorDropDown

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template has been applied: fills the operator drop down with the field's operators.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.InitializeOperatorDropDown();
		}

		#endregion //OnApplyTemplate

		#region OnDataSourceChanging

		// Called before the data source of the data presenter changes while the filter cell is edited: the entered operand
		// may refer to an item of the old source, so the edit is committed now and the editor let go of it.
		internal void OnDataSourceChanging()
		{
			if (!this.IsInEditMode)
				return;

			this.EndEditMode(true, true);

			if (null != this.Editor)
				this.Editor.ClearValue(ValueEditor.ValueProperty);
		}

		#endregion //OnDataSourceChanging

		#region OnRecordPropertyChanged

		/// <summary>
		/// Called when the filter record raises PropertyChanged: keeps the operator and the operand in step with the cell.
		/// </summary>
		/// <param name="e">The arguments of the event</param>
		protected override void OnRecordPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnRecordPropertyChanged(e);

			this.SynchronizeOperator();

			if (!this.IsInEditMode)
				this.SetValueInternal(this.GetCellValue(), false);
		}

		#endregion //OnRecordPropertyChanged

		#region OnCellPropertyChanged

		// The filter cell reports the changes of its operator.
		internal override void OnCellPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnCellPropertyChanged(e);

			if (e.PropertyName == "Operator")
				this.SynchronizeOperator();
		}

		#endregion //OnCellPropertyChanged

		#region OnOperandEditModeStarting

		// Fills the operand drop down, before edit mode shows the operand's text (so "(Blanks)" is found), from the field's
		// filter drop down loader: the values of the records that the other fields' filters keep (of all the records when
		// the fields' filters are combined with Or, as the label's filter button).
		private void OnOperandEditModeStarting(object sender, EditorEditModeEventArgs e)
		{
			XamComboEditor comboEditor = sender as XamComboEditor;
			ObservableCollectionExtended<FilterDropDownItem> items = null != comboEditor ? comboEditor.ItemsSource as ObservableCollectionExtended<FilterDropDownItem> : null;
			FilterCell cell = this.Cell as FilterCell;
			RecordManager rm = null != cell ? cell.Record.RecordManager : null;

			if (null == items || comboEditor != this.Editor || null == rm)
				return;

			ResolvedRecordFilterCollection.FilterDropDownItemLoader loader = new ResolvedRecordFilterCollection.FilterDropDownItemLoader(
				items, new ResolvedRecordFilterCollection.FieldFilterInfo(rm.RecordFiltersResolved, cell.Field),
				null, false, cell.Field.ExcelStyleFilterUniqueValueComparer, false);

			loader.PopulatePhase1();
			loader.PopulatePhase2(cell.Field.Owner.RecordFiltersLogicalOperatorResolved == LogicalOperator.Or);
		}

		#endregion //OnOperandEditModeStarting

		#region OnPropertyChanged

		/// <summary>
		/// Called when a dependency property changed: takes the operator of a new cell.
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == FrameworkElement.DataContextProperty || e.Property == DataItemPresenter.FieldProperty)
				this.SynchronizeOperator();
		}

		#endregion //OnPropertyChanged

		#region ReleaseEditor

		// The editor let go of no longer loads the operand drop down.
		internal override void ReleaseEditor()
		{
			if (null != this.Editor)
				this.Editor.RemoveHandler(ValueEditor.EditModeStartingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnOperandEditModeStarting));

			base.ReleaseEditor();
		}

		#endregion //ReleaseEditor

		#region SynchronizeOperator

		private void SynchronizeOperator()
		{
			FilterCell cell = this.Cell as FilterCell;

			if (null == cell)
				return;

			this._isSynchronizingOperator = true;
			try
			{
				this.SetCurrentValue(OperatorProperty, cell.Operator);
			}
			finally
			{
				this._isSynchronizingOperator = false;
			}
		}

		#endregion //SynchronizeOperator

		#endregion //Methods
	}

	#endregion //FilterCellValuePresenter Class
}
