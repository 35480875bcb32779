using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Collections;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region CustomFilterSelectionControl

	/// <summary>
	/// The dialog content in which the user edits the conditions of a field's <see cref="RecordFilter"/> or the
	/// cross-field filters of a field layout: rows of field, operator and operand combined with a logical operator.
	/// OK applies them (undoably); Cancel discards them.
	/// </summary>
	/// <seealso cref="FieldLayout.ShowCustomFilterSelectionControl(RecordFilter, RecordManager)"/>
	public class CustomFilterSelectionControl : Control
	{
		#region Member Variables

		private RecordFilter _recordFilter;
		private FieldLayout _fieldLayout;
		private RecordManager _recordManager;
		private CustomFilterSelectionControlFilterType _filterType;
		private ObservableCollection<ConditionEntry> _conditions = new ObservableCollection<ConditionEntry>( );
		private ObservableCollectionExtended<FilterDropDownItem> _operandItems = new ObservableCollectionExtended<FilterDropDownItem>( );
		private List<Field> _fields = new List<Field>( );
		private List<ComparisonOperator> _operators;

		// the conditions that aren't rows of the control (nested groups): kept as they are when the filter is applied
		private List<object> _otherConditions = new List<object>( );
		private bool _isDirty;

		#endregion //Member Variables

		#region Commands

		/// <summary>
		/// Adds a condition row.
		/// </summary>
		public static readonly RoutedCommand AddConditionCommand = new RoutedCommand( "AddCondition", typeof( CustomFilterSelectionControl ) );

		/// <summary>
		/// Removes the condition row given as the command parameter.
		/// </summary>
		public static readonly RoutedCommand RemoveConditionCommand = new RoutedCommand( "RemoveCondition", typeof( CustomFilterSelectionControl ) );

		/// <summary>
		/// Applies the conditions and closes the dialog.
		/// </summary>
		public static readonly RoutedCommand OkCommand = new RoutedCommand( "Ok", typeof( CustomFilterSelectionControl ) );

		/// <summary>
		/// Discards the conditions and closes the dialog.
		/// </summary>
		public static readonly RoutedCommand CancelCommand = new RoutedCommand( "Cancel", typeof( CustomFilterSelectionControl ) );

		#endregion //Commands

		#region Constructors

		static CustomFilterSelectionControl( )
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( CustomFilterSelectionControl ), new FrameworkPropertyMetadata( typeof( CustomFilterSelectionControl ) ) );
		}

		/// <summary>
		/// Initializes a control that edits the conditions of the record filter.
		/// </summary>
		/// <param name="recordFilter">The filter whose conditions are edited.</param>
		/// <param name="recordManager">The record manager whose records the filter applies to.</param>
		public CustomFilterSelectionControl( RecordFilter recordFilter, RecordManager recordManager )
		{
			CoreUtilities.ValidateNotNull( recordFilter, "recordFilter" );

			Field field = recordFilter.Field;

			this._recordFilter = recordFilter;
			this._fieldLayout = field.Owner;
			this._recordManager = recordManager;
			this._filterType = CustomFilterSelectionControlFilterType.RecordFilter;
			this._fields.Add( field );
			this._operators = new List<ComparisonOperator>( ComparisonCondition.GetComparisonOperators( field.FilterOperatorDropDownItemsResolved ) );

			this.LogicalOperator = recordFilter.Conditions.LogicalOperator;

			foreach ( ICondition condition in recordFilter.Conditions )
			{
				ComparisonCondition comparison = condition as ComparisonCondition;

				if ( null != comparison )
					this.AddEntry( field, comparison.Operator, comparison.Value );
				else
					this._otherConditions.Add( condition );
			}

			// the values of the field's records for the operand drop downs
			ResolvedRecordFilterCollection.FilterDropDownItemLoader loader = new ResolvedRecordFilterCollection.FilterDropDownItemLoader(
				this._operandItems, new ResolvedRecordFilterCollection.FieldFilterInfo( recordManager.RecordFiltersResolved, field ),
				null, true, field.ExcelStyleFilterUniqueValueComparer, true );

			loader.PopulatePhase1( );
			loader.PopulatePhase2( false );

			this.Initialize( field.Label ?? field.Name );
		}

		/// <summary>
		/// Initializes a control that edits the cross-field filters of the field layout.
		/// </summary>
		/// <param name="fieldLayout">The field layout whose records are filtered.</param>
		/// <param name="recordManager">The record manager whose records the filters apply to.</param>
		public CustomFilterSelectionControl( FieldLayout fieldLayout, RecordManager recordManager )
		{
			CoreUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );

			this._fieldLayout = fieldLayout;
			this._recordManager = recordManager;
			this._filterType = CustomFilterSelectionControlFilterType.CrossFieldRecordFilter;
			this._fields.AddRange( fieldLayout.Fields );
			this._operators = new List<ComparisonOperator>( (ComparisonOperator[])Enum.GetValues( typeof( ComparisonOperator ) ) );

			CrossFieldRecordFilterGroup group = recordManager.GetCrossFieldRecordFilters( fieldLayout );

			if ( null != group )
			{
				this.LogicalOperator = group.LogicalOperator;

				foreach ( CrossFieldRecordFilterBase filter in group.Filters )
				{
					CrossFieldRecordFilter fieldFilter = filter as CrossFieldRecordFilter;

					if ( null != fieldFilter && null != fieldFilter.Field )
						this.AddEntry( fieldFilter.Field, fieldFilter.Operator, fieldFilter.Operand );
					else
						this._otherConditions.Add( filter );
				}
			}

			this.Initialize( fieldLayout.Description );
		}

		#endregion //Constructors

		#region Properties

		#region CancelMessageText

		/// <summary>
		/// Returns the question asked when the dialog is closed with unapplied changes.
		/// </summary>
		public string CancelMessageText
		{
			get { return DataPresenterBase.GetString( "CustomFilterSelectionControl_CancelMessageText" ); }
		}

		#endregion //CancelMessageText

		#region CancelMessageTitle

		/// <summary>
		/// Returns the title of the question asked when the dialog is closed with unapplied changes.
		/// </summary>
		public string CancelMessageTitle
		{
			get { return DataPresenterBase.GetString( "CustomFilterSelectionControl_CancelMessageTitle" ); }
		}

		#endregion //CancelMessageTitle

		#region Conditions

		/// <summary>
		/// Returns the condition rows.
		/// </summary>
		public ObservableCollection<ConditionEntry> Conditions
		{
			get { return this._conditions; }
		}

		#endregion //Conditions

		#region Fields

		/// <summary>
		/// Returns the fields a condition row can be on.
		/// </summary>
		public IList<Field> Fields
		{
			get { return this._fields; }
		}

		#endregion //Fields

		#region FilterType

		/// <summary>
		/// Returns what the control edits: a record filter or cross-field filters.
		/// </summary>
		public CustomFilterSelectionControlFilterType FilterType
		{
			get { return this._filterType; }
		}

		#endregion //FilterType

		#region IsDirty

		/// <summary>
		/// Returns true if the conditions have been changed and not applied.
		/// </summary>
		public bool IsDirty
		{
			get { return this._isDirty; }
		}

		#endregion //IsDirty

		#region LogicalOperator

		/// <summary>
		/// Identifies the <see cref="LogicalOperator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LogicalOperatorProperty = DependencyProperty.Register( "LogicalOperator",
			typeof( LogicalOperator ), typeof( CustomFilterSelectionControl ), new FrameworkPropertyMetadata( LogicalOperator.And,
				new PropertyChangedCallback( OnLogicalOperatorChanged ) ) );

		private static void OnLogicalOperatorChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			( (CustomFilterSelectionControl)d )._isDirty = true;
		}

		/// <summary>
		/// Returns or sets how the conditions combine.
		/// </summary>
		/// <seealso cref="LogicalOperatorProperty"/>
		public LogicalOperator LogicalOperator
		{
			get { return (LogicalOperator)this.GetValue( CustomFilterSelectionControl.LogicalOperatorProperty ); }
			set { this.SetValue( CustomFilterSelectionControl.LogicalOperatorProperty, value ); }
		}

		#endregion //LogicalOperator

		#region OperandItems

		/// <summary>
		/// Returns the values of the field's records offered as operands (record filters only).
		/// </summary>
		public ObservableCollectionExtended<FilterDropDownItem> OperandItems
		{
			get { return this._operandItems; }
		}

		#endregion //OperandItems

		#region Operators

		/// <summary>
		/// Returns the operators a condition row can use.
		/// </summary>
		public IList<ComparisonOperator> Operators
		{
			get { return this._operators; }
		}

		#endregion //Operators

		#region TitleDescription

		/// <summary>
		/// Identifies the <see cref="TitleDescription"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TitleDescriptionProperty = DependencyProperty.Register( "TitleDescription",
			typeof( string ), typeof( CustomFilterSelectionControl ), new FrameworkPropertyMetadata( null ) );

		/// <summary>
		/// Returns or sets the title shown for the control (the title of the dialog).
		/// </summary>
		/// <seealso cref="TitleDescriptionProperty"/>
		public string TitleDescription
		{
			get { return (string)this.GetValue( CustomFilterSelectionControl.TitleDescriptionProperty ); }
			set { this.SetValue( CustomFilterSelectionControl.TitleDescriptionProperty, value ); }
		}

		#endregion //TitleDescription

		#endregion //Properties

		#region Methods

		#region AddEntry

		private void AddEntry( Field field, ComparisonOperator comparisonOperator, object operand )
		{
			ConditionEntry entry = new ConditionEntry( field, comparisonOperator, operand );

			entry.PropertyChanged += delegate( object sender, PropertyChangedEventArgs e ) { this._isDirty = true; };

			this._conditions.Add( entry );
		}

		#endregion //AddEntry

		#region Apply

		// Makes the rows the conditions of the record filter, or the cross-field filters of the field layout.
		private void Apply( )
		{
			if ( CustomFilterSelectionControlFilterType.RecordFilter == this._filterType )
			{
				ConditionGroup conditions = new ConditionGroup( );

				conditions.LogicalOperator = this.LogicalOperator;

				foreach ( object condition in this._otherConditions )
					conditions.Add( (ICondition)condition );

				foreach ( ConditionEntry entry in this._conditions )
				{
					if ( !GridUtilities.IsNullOrEmpty( entry.Operand ) )
						conditions.Add( new ComparisonCondition( entry.Operator, this.GetOperandValue( entry.Operand ) ) );
				}

				this._recordFilter.ApplyUserChange( conditions );
			}
			else
			{
				CrossFieldRecordFilterGroup group = new CrossFieldRecordFilterGroup( );

				group.LogicalOperator = this.LogicalOperator;

				foreach ( object filter in this._otherConditions )
					group.Filters.Add( ( (CrossFieldRecordFilterBase)filter ).Clone( true ) );

				foreach ( ConditionEntry entry in this._conditions )
				{
					if ( null == entry.Field || GridUtilities.IsNullOrEmpty( entry.Operand ) )
						continue;

					CrossFieldRecordFilter filter = new CrossFieldRecordFilter( entry.Field );

					filter.Operator = entry.Operator;
					filter.Operand = entry.Operand;
					group.Filters.Add( filter );
				}

				this._recordManager.SetCrossFieldRecordFilters( this._fieldLayout, group.Filters.Count > 0 ? group : null, true );
			}

			this._isDirty = false;
		}

		#endregion //Apply

		#region CloseWindow

		private void CloseWindow( bool dialogResult )
		{
			Window window = Window.GetWindow( this );

			if ( null != window )
				window.DialogResult = dialogResult;
		}

		#endregion //CloseWindow

		#region GetOperandValue

		// The value of the operand: the value of the operand drop down item whose text was entered, else the text.
		private object GetOperandValue( object operand )
		{
			string text = operand as string;

			if ( null != text )
			{
				foreach ( FilterDropDownItem item in this._operandItems )
				{
					if ( item.DisplayText == text )
						return item.Value;
				}
			}

			return operand;
		}

		#endregion //GetOperandValue

		#region Initialize

		private void Initialize( object description )
		{
			this.TitleDescription = DataPresenterBase.GetString( "CustomFilterSelectionControl_Title", description );

			if ( this._conditions.Count == 0 )
				this.AddEntry( this._fields.Count > 0 ? this._fields[0] : null, this.GetDefaultOperator( ), null );

			this.CommandBindings.Add( new CommandBinding( AddConditionCommand, delegate( object sender, ExecutedRoutedEventArgs e )
			{
				this.AddEntry( this._fields.Count > 0 ? this._fields[0] : null, this.GetDefaultOperator( ), null );
				this._isDirty = true;
			} ) );

			this.CommandBindings.Add( new CommandBinding( RemoveConditionCommand, delegate( object sender, ExecutedRoutedEventArgs e )
			{
				if ( this._conditions.Remove( e.Parameter as ConditionEntry ) )
					this._isDirty = true;
			} ) );

			this.CommandBindings.Add( new CommandBinding( OkCommand, delegate( object sender, ExecutedRoutedEventArgs e )
			{
				this.Apply( );
				this.CloseWindow( true );
			} ) );

			this.CommandBindings.Add( new CommandBinding( CancelCommand, delegate( object sender, ExecutedRoutedEventArgs e )
			{
				this._isDirty = false;
				this.CloseWindow( false );
			} ) );

			this._isDirty = false;
		}

		private ComparisonOperator GetDefaultOperator( )
		{
			if ( CustomFilterSelectionControlFilterType.RecordFilter == this._filterType )
				return this._fields[0].FilterOperatorDefaultValueResolved;

			return ComparisonOperator.Equals;
		}

		#endregion //Initialize

		#endregion //Methods

		#region ConditionEntry

		/// <summary>
		/// A condition row of the <see cref="CustomFilterSelectionControl"/>: a field, an operator and an operand.
		/// </summary>
		public sealed class ConditionEntry : PropertyChangeNotifier
		{
			private Field _field;
			private ComparisonOperator _operator;
			private object _operand;

			internal ConditionEntry( Field field, ComparisonOperator comparisonOperator, object operand )
			{
				this._field = field;
				this._operator = comparisonOperator;
				this._operand = operand;
			}

			/// <summary>
			/// Returns or sets the field the condition is on.
			/// </summary>
			public Field Field
			{
				get { return this._field; }
				set
				{
					if ( value != this._field )
					{
						this._field = value;
						this.RaisePropertyChangedEvent( "Field" );
					}
				}
			}

			/// <summary>
			/// Returns or sets the operand the field's value is compared with.
			/// </summary>
			public object Operand
			{
				get { return this._operand; }
				set
				{
					if ( !object.Equals( value, this._operand ) )
					{
						this._operand = value;
						this.RaisePropertyChangedEvent( "Operand" );
					}
				}
			}

			/// <summary>
			/// Returns or sets the comparison operator.
			/// </summary>
			public ComparisonOperator Operator
			{
				get { return this._operator; }
				set
				{
					if ( value != this._operator )
					{
						this._operator = value;
						this.RaisePropertyChangedEvent( "Operator" );
					}
				}
			}
		}

		#endregion //ConditionEntry
	}

	#endregion //CustomFilterSelectionControl
}
