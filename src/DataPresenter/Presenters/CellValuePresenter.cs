using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Editors.Events.Internal;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Selection;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region CellValuePresenter Class

	/// <summary>
	/// Presents the value of a <see cref="Cell"/>: the <see cref="Editor"/> created for the <see cref="Field"/> shows the value
	/// of the cell and edits it while the presenter is in edit mode.
	/// </summary>
	/// <remarks>
	/// <p class="body">The presenter takes its <see cref="Record"/> from its DataContext and its <see cref="Field"/> from the
	/// <see cref="VirtualizingDataRecordCellPanel"/> that creates it. The editor is of the field's resolved editor type
	/// (<see cref="Infragistics.Windows.DataPresenter.Field.EditorTypeResolved"/>) with the field's resolved editor style.</p>
	/// </remarks>
	/// <seealso cref="Cell"/>
	/// <seealso cref="VirtualizingDataRecordCellPanel"/>
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
	[TemplateVisualState(Name = "Inactive", GroupName = "ActiveStates")]
	[TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "FieldSelected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Editing", GroupName = "EditStates")]
	[TemplateVisualState(Name = "NotEditing", GroupName = "EditStates")]
	public class CellValuePresenter : DataItemPresenter, IWeakEventListener, ISelectableElement, Resizing.IResizableElement
	{
		#region Member Variables

		private ValueEditor _editor;
		private Type _editorType;
		private Field _field;
		private Record _record;
		private Cell _cell;
		private Cell _listenedCell;
		private CellStyleSelectorHelper _styleSelectorHelper;
		private bool _wasInitialized;
		private bool _isSettingValue;

		#endregion //Member Variables

		#region Constructor

		static CellValuePresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CellValuePresenter), new FrameworkPropertyMetadata(typeof(CellValuePresenter)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(CellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			UIElement.ClipProperty.OverrideMetadata(typeof(CellValuePresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(VirtualizingDataRecordCellPanel.CoerceCellClip)));
		}

		/// <summary>
		/// Initializes a new <see cref="CellValuePresenter"/>
		/// </summary>
		public CellValuePresenter()
		{
			this._styleSelectorHelper = new CellStyleSelectorHelper(this);
		}

		#endregion //Constructor

		#region Base class overrides

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template has been applied: makes sure the editor exists, then the base updates the visual state.
		/// </summary>
		public override void OnApplyTemplate()
		{
			this.VerifyEditor();

			base.OnApplyTemplate();
		}

		#endregion //OnApplyTemplate

		#region OnPreviewMouseLeftButtonDown

		/// <summary>
		/// Activates and selects the cell (see <see cref="ProcessPreviewMouseLeftButtonDown"/>).
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (!e.Handled)
				this.ProcessPreviewMouseLeftButtonDown(e);
		}

		#endregion //OnPreviewMouseLeftButtonDown

		#region OnPropertyChanged

		/// <summary>
		/// Called when the value of a dependency property has changed: follows the field and the record (DataContext) of the presenter.
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			DependencyProperty property = e.Property;

			if (property == DataItemPresenter.FieldProperty)
				this.OnFieldChanged(e.OldValue as Field, e.NewValue as Field);
			else if (property == FrameworkElement.DataContextProperty)
				this.OnRecordChanged(e.NewValue as Record);
			else if (property == UIElement.IsKeyboardFocusWithinProperty)
				this.SetVisualState(true);
		}

		#endregion //OnPropertyChanged

		#region ToString

		/// <summary>
		/// Returns a string with the field and the value of the presenter.
		/// </summary>
		public override string ToString()
		{
			return string.Format("CellValuePresenter: {0}, {1}", this.Field, this.Value);
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region Cell

		/// <summary>
		/// Returns the <see cref="Cell"/> the presenter shows (null if it has no data record or field).
		/// </summary>
		public Cell Cell
		{
			get
			{
				DataRecord record = this.Record;
				Field field = this.Field;

				if (null == record || null == field || field.Owner != record.FieldLayout)
					return null;

				if (null == this._cell || this._cell.Record != record || this._cell.Field != field)
					this._cell = record.Cells[field];

				return this._cell;
			}
		}

		#endregion //Cell

		#region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/> of the presenter's field or record.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get
			{
				Field field = this.Field;
				DataPresenterBase dp = null != field ? field.DataPresenter : null;

				if (null != dp)
					return dp;

				return null != this._record ? this._record.DataPresenter : null;
			}
		}

		#endregion //DataPresenter

		#region Editor

		/// <summary>
		/// Returns the <see cref="ValueEditor"/> that shows and edits the value of the cell.
		/// </summary>
		public ValueEditor Editor
		{
			get { return this._editor; }
		}

		#endregion //Editor

		#region IsActive

		private static readonly DependencyPropertyKey IsActivePropertyKey = DependencyProperty.RegisterReadOnly("IsActive",
			typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

		/// <summary>
		/// Identifies the read-only <see cref="IsActive"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty = IsActivePropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the cell is the active cell of the data presenter.
		/// </summary>
		public bool IsActive
		{
			get { return (bool)this.GetValue(CellValuePresenter.IsActiveProperty); }
		}

		#endregion //IsActive

		#region IsFieldSelected

		/// <summary>
		/// Identifies the <see cref="IsFieldSelected"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsFieldSelectedProperty = DependencyProperty.Register("IsFieldSelected",
			typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

		/// <summary>
		/// Returns whether the field of the cell is selected.
		/// </summary>
		public bool IsFieldSelected
		{
			get { return (bool)this.GetValue(CellValuePresenter.IsFieldSelectedProperty); }
		}

		#endregion //IsFieldSelected

		#region IsInEditMode

		/// <summary>
		/// Returns whether the editor of the presenter is in edit mode.
		/// </summary>
		public bool IsInEditMode
		{
			get { return null != this._editor && this._editor.IsInEditMode; }
		}

		#endregion //IsInEditMode

		#region IsRecordSelected

		/// <summary>
		/// Identifies the <see cref="IsRecordSelected"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsRecordSelectedProperty = DependencyProperty.Register("IsRecordSelected",
			typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

		/// <summary>
		/// Returns whether the record of the cell is selected.
		/// </summary>
		public bool IsRecordSelected
		{
			get { return (bool)this.GetValue(CellValuePresenter.IsRecordSelectedProperty); }
		}

		#endregion //IsRecordSelected

		#region IsSelected

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
			typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

		/// <summary>
		/// Returns whether the cell is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)this.GetValue(CellValuePresenter.IsSelectedProperty); }
		}

		#endregion //IsSelected

		#region Record

		/// <summary>
		/// Returns the <see cref="DataRecord"/> of the cell (the DataContext of the presenter).
		/// </summary>
		public DataRecord Record
		{
			get { return this._record as DataRecord; }
		}

		#endregion //Record

		#region Value

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
			typeof(object), typeof(CellValuePresenter), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnValueChanged), new CoerceValueCallback(CoerceValue)));

		private static object CoerceValue(DependencyObject target, object value)
		{
			return ((CellValuePresenter)target).OnCoerceValue(value);
		}

		private static void OnValueChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			CellValuePresenter cvp = (CellValuePresenter)target;

			// the editor shows the value unless it is being edited
			if (null != cvp._editor && !cvp._editor.IsInEditMode)
			{
				cvp._isSettingValue = true;
				try
				{
					cvp._editor.Value = e.NewValue;
				}
				finally
				{
					cvp._isSettingValue = false;
				}
			}
		}

		/// <summary>
		/// Returns or sets the value of the cell shown by the presenter. Setting it outside edit mode changes the value of the cell.
		/// </summary>
		public object Value
		{
			get { return this.GetValue(CellValuePresenter.ValueProperty); }
			set
			{
				this.SetValue(CellValuePresenter.ValueProperty, value);

				DataRecord record = this.Record;
				Field field = this.Field;

				if (null != record && null != field && !this.IsInEditMode && record.GetIsEditingAllowed(field))
					record.SetCellValue(field, value, true, true, false, DataRecord.UndoValueMissing, false);
			}
		}

		#endregion //Value

		#endregion //Public Properties

		#region Internal Properties

		#region AcceptsArrowKeysInEditMode

		// Whether the editor uses the arrow keys while it is in edit mode (instead of the data presenter navigating with them).
		internal bool AcceptsArrowKeysInEditMode
		{
			get { return null != this._editor && this._editor.IsInEditMode && this._editor.AcceptsArrowKeysInEditMode != false; }
		}

		#endregion //AcceptsArrowKeysInEditMode

		#region IsCellEnabled

		// Whether the cell can be interacted with: its record is enabled.
		internal virtual bool IsCellEnabled
		{
			get
			{
				Record record = this._record;

				return null == record || record.IsEnabledResolved;
			}
		}

		#endregion //IsCellEnabled

		#region IsInFilterCell

		internal virtual bool IsInFilterCell
		{
			get { return false; }
		}

		#endregion //IsInFilterCell

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region EndEditMode

		/// <summary>
		/// Ends edit mode, committing (acceptChanges) or discarding the edited value. Returns whether edit mode ended.
		/// </summary>
		/// <param name="acceptChanges">True to commit the edited value to the cell.</param>
		/// <param name="force">True to end edit mode even if the value is not valid or the ending is canceled.</param>
		public bool EndEditMode(bool acceptChanges, bool force)
		{
			if (!this.IsInEditMode)
				return true;

			return this._editor.EndEditMode(acceptChanges, force);
		}

		#endregion //EndEditMode

		#region FromCell

		/// <summary>
		/// Returns the <see cref="CellValuePresenter"/> that shows the cell, or null if the cell is not in view.
		/// </summary>
		/// <param name="cell">The cell</param>
		public static CellValuePresenter FromCell(Cell cell)
		{
			if (null == cell)
				return null;

			return cell.AssociatedCellValuePresenter;
		}

		#endregion //FromCell

		#region FromRecordAndField

		/// <summary>
		/// Returns the <see cref="CellValuePresenter"/> that shows the cell of the record for the field, or null if it is not in view.
		/// </summary>
		/// <param name="record">The data record</param>
		/// <param name="field">The field</param>
		public static CellValuePresenter FromRecordAndField(DataRecord record, Field field)
		{
			if (null == record || null == field)
				return null;

			VirtualizingDataRecordCellPanel panel = GridUtilities.GetCellPanel(record.AssociatedRecordPresenter as DataRecordPresenter, false);

			return null != panel ? panel.GetCellValuePresenter(record, field) : null;
		}

		#endregion //FromRecordAndField

		#region StartEditMode

		/// <summary>
		/// Puts the cell in edit mode. Returns whether the cell is in edit mode.
		/// </summary>
		public bool StartEditMode()
		{
			if (this.IsInEditMode)
				return true;

			DataRecord record = this.Record;
			Field field = this.Field;
			DataPresenterBase dp = this.DataPresenter;

			if (null == record || null == field || null == dp || !this.IsCellEnabled)
				return false;

			if (!this.IsInFilterCell && !record.GetIsEditingAllowed(field))
				return false;

			this.VerifyEditor();

			if (null == this._editor)
				return false;

			// only the active cell is edited
			Cell cell = this.Cell;

			if (null != cell && !cell.IsActive)
			{
				cell.IsActive = true;

				if (!cell.IsActive)
					return false;
			}

			// another cell still in edit mode ends it first
			EditModeHelper helper = dp.EditHelper;
			CellValuePresenter current = helper.CellValuePresenter;

			if (null != current && current != this && current.IsInEditMode && !helper.EndEditMode(true, false))
				return false;

			if (!this._editor.StartEditMode())
				return false;

			this.FocusEditor();

			return this._editor.IsInEditMode;
		}

		#endregion //StartEditMode

		#endregion //Public Methods

		#region Internal Methods

		#region FocusIfAppropriate

		// Moves the keyboard focus to the presenter (its editor while in edit mode) when it shows the active cell and the
		// data presenter has the focus within.
		internal void FocusIfAppropriate(bool selectContent = false)
		{
			Cell cell = this.Cell;
			DataPresenterBase dp = this.DataPresenter;

			if (null == cell || null == dp || !cell.IsActive || !dp.IsKeyboardFocusWithin || !this.IsVisible)
				return;

			if (this.IsInEditMode)
			{
				this.FocusEditor();

				TextBox textBox = selectContent && null != this._editor ? Utilities.GetDescendantFromType<TextBox>(this._editor, true, null) : null;

				if (null != textBox)
					textBox.SelectAll();

				return;
			}

			this.FocusCell();
		}

		// Gives the presenter the keyboard focus (it is focusable only while it shows the active cell).
		private void FocusCell()
		{
			if (this.IsKeyboardFocusWithin)
				return;

			if (!this.Focusable)
				this.Focusable = true;

			this.Focus();
		}

		#endregion //FocusIfAppropriate

		#region InvalidateStyleSelector

		internal void InvalidateStyleSelector()
		{
			if (null != this._styleSelectorHelper)
				this._styleSelectorHelper.InvalidateStyle();
		}

		#endregion //InvalidateStyleSelector

		#region OnEditorEditModeEnded

		// Called by the edit helper after the editor left edit mode.
		internal virtual void OnEditModeEnded(bool changesAccepted)
		{
			this.SetVisualState(true);
		}

		#endregion //OnEditorEditModeEnded

		#region SetValueInternal

		// Shows the value of the cell: sets Value without writing it back to the cell. When the editor is in edit mode and
		// updateEditorValueWhileEditing is false the edited value is left as it is.
		internal void SetValueInternal(object value, bool updateEditorValueWhileEditing)
		{
			this._isSettingValue = true;
			try
			{
				this.SetValue(CellValuePresenter.ValueProperty, value);

				if (updateEditorValueWhileEditing && this.IsInEditMode)
					this._editor.Value = value;
			}
			finally
			{
				this._isSettingValue = false;
			}
		}

		#endregion //SetValueInternal

		#region SynchWithMergedCellState

		// Takes the field, value and selection state of the merged cell presenter that hosts this presenter.
		internal void SynchWithMergedCellState(MergedCellPresenter mergedCell)
		{
			if (null == mergedCell)
				return;

			if (this.Field != mergedCell.Field)
				this.Field = mergedCell.Field;

			this.SetValueInternal(mergedCell.Value, false);
			this.SetValue(IsSelectedProperty, KnownBoxes.FromValue(mergedCell.IsSelected));
			this.SetValue(IsFieldSelectedProperty, KnownBoxes.FromValue(mergedCell.IsFieldSelected));
			this.SetValue(IsRecordSelectedProperty, KnownBoxes.FromValue(mergedCell.IsRecordSelected));
		}

		#endregion //SynchWithMergedCellState

		#endregion //Internal Methods

		#region Protected Methods

		#region OnCoerceValue

		/// <summary>
		/// Called to modify the value to be set on the <see cref="Value"/> property.
		/// </summary>
		/// <param name="value">The value to coerce.</param>
		/// <returns>The value the property takes.</returns>
		protected virtual object OnCoerceValue(object value)
		{
			CVPValueWrapper wrapper = value as CVPValueWrapper;

			return null != wrapper ? wrapper._value : value;
		}

		#endregion //OnCoerceValue

		#region OnFieldPropertyChanged

		/// <summary>
		/// Called when the <see cref="Field"/> has raised its PropertyChanged notification
		/// </summary>
		/// <param name="e">The arguments associated with the event</param>
		protected virtual void OnFieldPropertyChanged(PropertyChangedEventArgs e)
		{
			Field field = this.Field;

			if (null == field)
				return;

			switch (e.PropertyName)
			{
				case "IsSelected":
					this.SetValue(IsFieldSelectedProperty, KnownBoxes.FromValue(field.IsSelected));
					break;
				case "CellValuePresenterStyle":
				case "CellValuePresenterStyleResolved":
					this.InvalidateStyleSelector();
					break;
				case "EditorType":
				case "EditorTypeResolved":
				case "EditAsType":
				case "EditAsTypeResolved":
				case "EditorStyle":
				case "EditorStyleResolved":
					this.ReleaseEditor();
					this.VerifyEditor();
					break;
				default:
					if (null != this._editor)
						field.SynchronizeEditorProperty(e.PropertyName, this._editor, this.IsInFilterCell);
					break;
			}
		}

		#endregion //OnFieldPropertyChanged

		#region OnRecordPropertyChanged

		/// <summary>
		/// Called when the <see cref="Record"/> has raised its PropertyChanged notification
		/// </summary>
		/// <param name="e">The arguments associated with the event</param>
		protected virtual void OnRecordPropertyChanged(PropertyChangedEventArgs e)
		{
			Record record = this._record;

			if (null == record)
				return;

			switch (e.PropertyName)
			{
				case "IsSelected":
					this.SetValue(IsRecordSelectedProperty, KnownBoxes.FromValue(record.IsSelected));
					break;
				case "IsActive":
					this.SynchronizeCellState();
					break;
				case "DataItem":
				case "":
					if (!this.IsInEditMode)
						this.SetValueInternal(this.GetCellValue(), false);
					break;
			}
		}

		#endregion //OnRecordPropertyChanged

		#region ProcessPreviewMouseLeftButtonDown

		/// <summary>
		/// Methods used to do hit test processing for the preview event for the left button being depressed: activates and
		/// selects the cell through the data presenter's selection strategy and, when the cell click action says so, starts edit mode.
		/// </summary>
		/// <param name="e">The arguments associated with the event</param>
		protected virtual void ProcessPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// a click within the editor while editing belongs to the editor
			if (this.IsInEditMode)
				return;

			Cell cell = this.Cell;
			DataPresenterBase dp = this.DataPresenter;

			if (null == cell || null == dp || !this.IsCellEnabled)
				return;

			ISelectionHost host = dp;
			SelectionStrategyBase strategy = host.GetSelectionStrategyForItem(cell);

			bool wasActive = cell.IsActive;

			if (null != strategy)
				strategy.HandleMouseDown(cell, e);
			else
				cell.IsActive = true;

			if (!cell.IsActive)
				return;

			bool startEdit;

			switch (cell.Record.GetCellClickActionResolved(cell.Field))
			{
				case CellClickAction.EnterEditModeIfAllowed:
					startEdit = true;
					break;
				default:
					// a second click on the active cell edits it
					startEdit = wasActive && e.ClickCount == 1;
					break;
			}

			// the click goes on to what is under it (the filter cell's operator drop-down)
			if (!startEdit || !cell.IsEditingAllowed || !this.StartEditMode())
				this.FocusCell();
		}

		#endregion //ProcessPreviewMouseLeftButtonDown

		#region SetVisualState

		/// <summary>
		/// Sets the visual state of the presenter from its mouse over, active, selection and edit states.
		/// </summary>
		/// <param name="useTransitions">Whether to use the transitions between the states</param>
		protected override void SetVisualState(bool useTransitions)
		{
			if (!this.HasVisualStateGroups)
				return;

			if (this.IsMouseOver)
				VisualStateManager.GoToState(this, "MouseOver", useTransitions);
			else
				VisualStateManager.GoToState(this, "Normal", useTransitions);

			VisualStateManager.GoToState(this, this.IsActive ? "Active" : "Inactive", useTransitions);

			if (this.IsSelected || this.IsRecordSelected)
				VisualStateManager.GoToState(this, "Selected", useTransitions);
			else if (this.IsFieldSelected)
				VisualStateUtilities.GoToState(this, useTransitions, "FieldSelected", "Selected");
			else
				VisualStateManager.GoToState(this, "Unselected", useTransitions);

			VisualStateManager.GoToState(this, this.IsInEditMode ? "Editing" : "NotEditing", useTransitions);
		}

		#endregion //SetVisualState

		#endregion //Protected Methods

		#region Private Methods

		#region CreateEditor

		private ValueEditor CreateEditor(Type editorType)
		{
			if (null == editorType || !typeof(ValueEditor).IsAssignableFrom(editorType) || editorType.IsAbstract)
				return null;

			return Activator.CreateInstance(editorType) as ValueEditor;
		}

		#endregion //CreateEditor

		#region FocusEditor

		private void FocusEditor()
		{
			if (null != this._editor && !this._editor.IsKeyboardFocusWithin)
				this._editor.Focus();
		}

		#endregion //FocusEditor

		#region GetCellValue

		// The value of the cell that the editor shows.
		internal virtual object GetCellValue()
		{
			DataRecord record = this.Record;
			Field field = this.Field;

			if (null == record || null == field || field.Owner != record.FieldLayout)
				return null;

			return record.GetCellValue(field, true);
		}

		#endregion //GetCellValue

		#region GetEditorType

		internal virtual Type GetEditorType(Field field)
		{
			DataRecord record = this.Record;

			return null != record ? record.GetEditorTypeResolved(field) : field.EditorTypeResolved;
		}

		#endregion //GetEditorType

		#region InitializeEditor

		// Applies the field's editor style and editor properties to the editor.
		internal virtual void InitializeEditor(ValueEditor editor, Field field)
		{
			DataPresenterBase dp = this.DataPresenter;
			Style style = null != dp ? dp.InternalEditorStyleSelector.SelectStyle(this, this) : field.EditorStyleResolved;

			if (null != style && style.TargetType.IsAssignableFrom(editor.GetType()))
				editor.Style = style;

			editor.ValueType = field.EditAsTypeResolved;

			field.InitializeEditorProperties(editor, false);

			if (field.InvalidValueBehaviorResolved != InvalidValueBehavior.Default)
				editor.InvalidValueBehavior = field.InvalidValueBehaviorResolved;
		}

		#endregion //InitializeEditor

		#region OnEditorEditModeStarting etc.

		private void OnEditorEditModeStarting(object sender, EditorEditModeEventArgs e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor)
				return;

			DataPresenterBase dp = this.DataPresenter;
			Cell cell = this.Cell;

			if (null == dp || null == cell)
				return;

			EditModeStartingEventArgs args = new EditModeStartingEventArgs(cell, this._editor);
			dp.RaiseEditModeStarting(args);

			if (args.Cancel)
				e.Cancel = true;
		}

		private void OnEditorEditModeStarted(object sender, EditorEditModeEventArgs e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor)
				return;

			DataPresenterBase dp = this.DataPresenter;
			Cell cell = this.Cell;

			if (null == dp || null == cell)
				return;

			dp.EditHelper.OnEditModeStarted(this);

			this.SetVisualState(true);

			dp.RaiseEditModeStarted(new EditModeStartedEventArgs(cell, this._editor));
		}

		private void OnEditorEditModeEnding(object sender, EditorEditModeEventArgs e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor)
				return;

			DataPresenterBase dp = this.DataPresenter;
			Cell cell = this.Cell;

			if (null == dp || null == cell)
				return;

			EditModeEndingEventArgs args = new EditModeEndingEventArgs(cell, this._editor, e.AcceptChanges, e.Force, e.Reason);
			dp.RaiseEditModeEnding(args);

			e.AcceptChanges = args.AcceptChanges;

			if (args.Cancel && !e.Force)
				e.Cancel = true;
		}

		private void OnEditorEditModeEnded(object sender, EditorEditModeEventArgs e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor)
				return;

			DataPresenterBase dp = this.DataPresenter;
			Cell cell = this.Cell;

			bool accepted = e.AcceptChanges;

			if (accepted)
				this.CommitEditValue(this._editor.Value);
			else
				this.SetValueInternal(this.GetCellValue(), true);

			if (null != dp)
			{
				dp.EditHelper.OnEditModeEnded(this);

				if (null != cell)
					dp.RaiseEditModeEnded(new EditModeEndedEventArgs(cell, this._editor, accepted, e.Reason));
			}

			this.OnEditModeEnded(accepted);
		}

		private void OnEditorValidationError(object sender, EditorValidationErrorEventArgs e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor)
				return;

			DataPresenterBase dp = this.DataPresenter;
			Cell cell = this.Cell;

			if (null == dp || null == cell)
				return;

			EditModeValidationErrorEventArgs args = new EditModeValidationErrorEventArgs(cell, this._editor, false, e.Exception);
			dp.RaiseEditModeValidationError(args);

			switch (args.InvalidValueBehavior)
			{
				case InvalidValueBehavior.RevertValue:
					this.Dispatcher.BeginInvoke(new Action(delegate { this.EndEditMode(false, true); }));
					break;
				case InvalidValueBehavior.RetainValue:
					break;
				default:
					if (!string.IsNullOrEmpty(args.ErrorMessage))
						Utilities.ShowMessageBox(this, args.ErrorMessage, DataPresenterBase.GetString("DataErrorMessageTitle"), MessageBoxButton.OK, MessageBoxImage.Error);
					break;
			}
		}

		#endregion //OnEditorEditModeStarting etc.

		#region CommitEditValue

		// Writes the edited value to the cell.
		internal virtual void CommitEditValue(object value)
		{
			DataRecord record = this.Record;
			Field field = this.Field;

			if (null == record || null == field)
				return;

			object original = record.GetCellValue(field, true);
			object current = record.GetCellValue(field, CellValueType.EditAsType);

			// the editor's value is of the type the cell is edited as, and the empty text it gives for no value changes nothing
			if (object.Equals(current, value) || (GridUtilities.IsNullOrEmpty(current) && GridUtilities.IsNullOrEmpty(value)))
				return;

			if (!record.SetCellValue(field, value, true, true, false, original, true))
				this.SetValueInternal(record.GetCellValue(field, true), true);
			else
				this.SetValueInternal(record.GetCellValue(field, true), false);
		}

		#endregion //CommitEditValue

		#region OnEditorValueChanged

		private void OnEditorValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (sender != this._editor || e.OriginalSource != this._editor || this._isSettingValue)
				return;

			// a value the editor takes outside edit mode (e.g. one set by code) goes to the cell right away, and so does
			// the operand typed in a filter cell whose field filters as the value changes
			if (!this._editor.IsInEditMode)
				this.CommitEditValue(e.NewValue);
			else if (this.Cell is FilterCell && FilterEvaluationTrigger.OnCellValueChange == this.Field.FilterEvaluationTriggerResolved)
				((FilterCell)this.Cell).ApplyTypedOperand(e.NewValue);
		}

		#endregion //OnEditorValueChanged

		#region OnCellPropertyChanged

		// Called when the cell raises PropertyChanged.
		internal virtual void OnCellPropertyChanged(PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsActive":
				case "IsSelected":
					this.SynchronizeCellState();
					break;
				case "Value":
					if (!this.IsInEditMode)
						this.SetValueInternal(this.GetCellValue(), false);
					break;
			}
		}

		#endregion //OnCellPropertyChanged

		#region OnFieldChanged

		private void OnFieldChanged(Field oldField, Field newField)
		{
			if (null != oldField)
				PropertyChangedEventManager.RemoveListener(oldField, this, string.Empty);

			this._field = newField;
			this._cell = null;

			if (null != newField)
			{
				PropertyChangedEventManager.AddListener(newField, this, string.Empty);
				this.SetValue(IsFieldSelectedProperty, KnownBoxes.FromValue(newField.IsSelected));
			}

			if (null != this._editor && (null == newField || this.GetEditorType(newField) != this._editorType))
			{
				this.ReleaseEditor();
				this.VerifyEditor();
			}

			this.InvalidateStyleSelector();
			this.InitializeCellState();
		}

		#endregion //OnFieldChanged

		#region OnRecordChanged

		private void OnRecordChanged(Record newRecord)
		{
			if (newRecord == this._record)
				return;

			if (null != this._record)
				PropertyChangedEventManager.RemoveListener(this._record, this, string.Empty);

			// a record presenter that is recycled while its cell is edited ends edit mode first
			if (this.IsInEditMode)
				this.EndEditMode(true, true);

			this._record = newRecord;
			this._cell = null;

			if (null != newRecord)
			{
				PropertyChangedEventManager.AddListener(newRecord, this, string.Empty);
				this.SetValue(IsRecordSelectedProperty, KnownBoxes.FromValue(newRecord.IsSelected));
			}

			this.InitializeCellState();
		}

		#endregion //OnRecordChanged

		#region InitializeCellState

		// Called when the field or the record changed: shows the value of the new cell and raises InitializeCellValuePresenter.
		private void InitializeCellState()
		{
			Cell cell = this.Cell;

			// the copy a merged cell shows of one of its cells doesn't take the cell over (it isn't the one edited)
			if (null != cell && !(this.TemplatedParent is MergedCellPresenter))
				cell.AssociatedCellValuePresenterInternal = this;

			// the cell reports its active, selected and value changes
			if (cell != this._listenedCell)
			{
				if (null != this._listenedCell)
					PropertyChangedEventManager.RemoveListener(this._listenedCell, this, string.Empty);

				this._listenedCell = cell;

				if (null != cell)
					PropertyChangedEventManager.AddListener(cell, this, string.Empty);
			}

			if (!this.IsInEditMode && (null != this.Record || null == this._record))
				this.SetValueInternal(this.GetCellValue(), false);

			this.SynchronizeCellState();

			DataPresenterBase dp = this.DataPresenter;

			if (null != cell && null != dp && !this.IsInFilterCell)
			{
				dp.RaiseInitializeCellValuePresenter(new InitializeCellValuePresenterEventArgs(this, this._wasInitialized));
				this._wasInitialized = true;
			}
		}

		#endregion //InitializeCellState

		#region SynchronizeCellState

		// Takes the active and selected state of the cell.
		internal void SynchronizeCellState()
		{
			Cell cell = this.Cell;

			bool isActive = null != cell && cell.IsActive;

			this.SetValue(IsActivePropertyKey, KnownBoxes.FromValue(isActive));

			if (!isActive && this.Focusable && !this.IsKeyboardFocusWithin)
				this.ClearValue(UIElement.FocusableProperty);
			this.SetValue(IsSelectedProperty, KnownBoxes.FromValue(null != cell && cell.IsSelected));
		}

		#endregion //SynchronizeCellState

		#region ReleaseEditor

		internal virtual void ReleaseEditor()
		{
			ValueEditor editor = this._editor;

			if (null == editor)
				return;

			if (editor.IsInEditMode)
				editor.EndEditMode(true, true);

			editor.RemoveHandler(ValueEditor.EditModeStartingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeStarting));
			editor.RemoveHandler(ValueEditor.EditModeStartedEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeStarted));
			editor.RemoveHandler(ValueEditor.EditModeEndingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeEnding));
			editor.RemoveHandler(ValueEditor.EditModeEndedEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeEnded));
			editor.RemoveHandler(ValueEditor.EditModeValidationErrorEvent, new EventHandler<EditorValidationErrorEventArgs>(this.OnEditorValidationError));
			editor.RemoveHandler(ValueEditor.ValueChangedEvent, new RoutedPropertyChangedEventHandler<object>(this.OnEditorValueChanged));

			this._editor = null;
			this._editorType = null;

			if (this.Content == editor)
				this.ClearValue(ContentControl.ContentProperty);
		}

		#endregion //ReleaseEditor

		#region VerifyEditor

		// Creates the editor of the field's resolved editor type when there is none (or one of another type).
		internal void VerifyEditor()
		{
			Field field = this.Field;

			if (null == field)
				return;

			Type editorType = this.GetEditorType(field);

			if (null != this._editor && editorType == this._editorType)
				return;

			this.ReleaseEditor();

			ValueEditor editor = this.CreateEditor(editorType);

			if (null == editor)
				return;

			this._editor = editor;
			this._editorType = editorType;

			this.InitializeEditor(editor, field);

			editor.AddHandler(ValueEditor.EditModeStartingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeStarting));
			editor.AddHandler(ValueEditor.EditModeStartedEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeStarted));
			editor.AddHandler(ValueEditor.EditModeEndingEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeEnding));
			editor.AddHandler(ValueEditor.EditModeEndedEvent, new EventHandler<EditorEditModeEventArgs>(this.OnEditorEditModeEnded));
			editor.AddHandler(ValueEditor.EditModeValidationErrorEvent, new EventHandler<EditorValidationErrorEventArgs>(this.OnEditorValidationError));
			editor.AddHandler(ValueEditor.ValueChangedEvent, new RoutedPropertyChangedEventHandler<object>(this.OnEditorValueChanged));

			this._isSettingValue = true;
			try
			{
				editor.Value = this.Value;
			}
			finally
			{
				this._isSettingValue = false;
			}

			this.Content = editor;
		}

		#endregion //VerifyEditor

		#endregion //Private Methods

		#endregion //Methods

		#region IWeakEventListener Members

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			PropertyChangedEventArgs args = e as PropertyChangedEventArgs;

			if (managerType != typeof(PropertyChangedEventManager) || null == args)
				return false;

			if (sender is Field)
			{
				if (sender == this._field)
					this.OnFieldPropertyChanged(args);
			}
			else if (sender is Record)
				this.OnRecordPropertyChanged(args);
			else if (sender is Cell && sender == this._listenedCell)
				this.OnCellPropertyChanged(args);

			return true;
		}

		#endregion //IWeakEventListener Members

		#region ISelectableElement Members

		ISelectableItem ISelectableElement.SelectableItem
		{
			get { return this.Cell; }
		}

		#endregion //ISelectableElement Members

		#region IResizableElement Members

		object Resizing.IResizableElement.ResizeContext
		{
			get { return this.Field; }
		}

		#endregion //IResizableElement Members

		#region CellStyleSelectorHelper Class

		private class CellStyleSelectorHelper : StyleSelectorHelperBase
		{
			private CellValuePresenter _cvp;

			internal CellStyleSelectorHelper(CellValuePresenter cvp)
				: base(cvp)
			{
				this._cvp = cvp;
			}

			public override Style Style
			{
				get
				{
					CellValuePresenter cvp = this._cvp;
					Field field = null != cvp ? cvp.Field : null;
					DataPresenterBase dp = null != cvp ? cvp.DataPresenter : null;

					if (null == field || null == dp)
						return null;

					if (cvp is ExpandedCellPresenter)
						return dp.InternalExpandedCellStyleSelector.SelectStyle(cvp, cvp);

					if (cvp is FilterCellValuePresenter)
						return field.FilterCellValuePresenterStyleResolved;

					return dp.InternalCellValuePresenterStyleSelector.SelectStyle(cvp, cvp);
				}
			}
		}

		#endregion //CellStyleSelectorHelper Class
	}

	#endregion //CellValuePresenter Class
}
