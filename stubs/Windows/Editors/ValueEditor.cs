// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Editors.Events.Internal;
using Infragistics.Windows.Editors.Internal;
using Infragistics.Windows.Editors.Primitives;
using Infragistics.Windows.Themes;

namespace Infragistics.Windows.Editors
{
	#region ValueEditor

	/// <summary>
	/// Base of the editors: a control that holds a <see cref="Value"/> of a <see cref="ValueType"/>, keeps its <see cref="Text"/>
	/// in step through <see cref="Format"/>, <see cref="FormatProvider"/> and <see cref="ValueToTextConverter"/>, and edits it
	/// in an edit mode that starts (<see cref="StartEditMode"/>) and ends (<see cref="EndEditMode(bool, bool)"/>) with the edited
	/// value committed or cancelled. <see cref="ValueConstraint"/> and <see cref="InvalidValueBehavior"/> decide what is valid.
	/// </summary>
	public abstract class ValueEditor : Control
	{
		#region Member Variables

		private static readonly Dictionary<Type, Type> _defaultEditors = ValueEditor.CreateDefaultEditors();
		private static readonly ValueConstraint _noConstraint = new ValueConstraint();

		private int _syncDepth;
		private object _originalValue;

		#endregion //Member Variables

		#region Constructor

		static ValueEditor()
		{
			FocusableProperty.OverrideMetadata(typeof(ValueEditor), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Initializes the editor.
		/// </summary>
		protected ValueEditor()
		{
		}

		#endregion //Constructor

		#region Routed Events

		/// <summary>
		/// Raised before the editor enters edit mode; cancelable.
		/// </summary>
		public static readonly RoutedEvent EditModeStartingEvent = EventManager.RegisterRoutedEvent("EditModeStarting",
			RoutingStrategy.Bubble, typeof(EventHandler<EditorEditModeEventArgs>), typeof(ValueEditor));

		/// <summary>
		/// Raised after the editor entered edit mode.
		/// </summary>
		public static readonly RoutedEvent EditModeStartedEvent = EventManager.RegisterRoutedEvent("EditModeStarted",
			RoutingStrategy.Bubble, typeof(EventHandler<EditorEditModeEventArgs>), typeof(ValueEditor));

		/// <summary>
		/// Raised before the editor leaves edit mode; cancelable unless forced.
		/// </summary>
		public static readonly RoutedEvent EditModeEndingEvent = EventManager.RegisterRoutedEvent("EditModeEnding",
			RoutingStrategy.Bubble, typeof(EventHandler<EditorEditModeEventArgs>), typeof(ValueEditor));

		/// <summary>
		/// Raised after the editor left edit mode.
		/// </summary>
		public static readonly RoutedEvent EditModeEndedEvent = EventManager.RegisterRoutedEvent("EditModeEnded",
			RoutingStrategy.Bubble, typeof(EventHandler<EditorEditModeEventArgs>), typeof(ValueEditor));

		/// <summary>
		/// Raised when an invalid value keeps the editor in edit mode.
		/// </summary>
		public static readonly RoutedEvent EditModeValidationErrorEvent = EventManager.RegisterRoutedEvent("EditModeValidationError",
			RoutingStrategy.Bubble, typeof(EventHandler<EditorValidationErrorEventArgs>), typeof(ValueEditor));

		/// <summary>
		/// Raised when <see cref="Value"/> changes.
		/// </summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
			RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(ValueEditor));

		#endregion //Routed Events

		#region Properties

		#region AcceptsArrowKeysInEditMode

		/// <summary>
		/// Identifies the <see cref="AcceptsArrowKeysInEditMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AcceptsArrowKeysInEditModeProperty = DependencyProperty.Register("AcceptsArrowKeysInEditMode",
			typeof(bool?), typeof(ValueEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Whether the editor uses the arrow keys while in edit mode (null: the editor decides: it does).
		/// </summary>
		public bool? AcceptsArrowKeysInEditMode
		{
			get { return (bool?)this.GetValue(ValueEditor.AcceptsArrowKeysInEditModeProperty); }
			set { this.SetValue(ValueEditor.AcceptsArrowKeysInEditModeProperty, value); }
		}

		#endregion //AcceptsArrowKeysInEditMode

		#region AlwaysValidate

		/// <summary>
		/// Identifies the <see cref="AlwaysValidate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AlwaysValidateProperty = DependencyProperty.Register("AlwaysValidate",
			typeof(bool?), typeof(ValueEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// True: while editing, <see cref="Value"/> follows the text only when the text is valid (meets <see cref="ValueConstraint"/>);
		/// otherwise it follows whenever the text converts to <see cref="ValueType"/> and the constraint is checked when edit mode ends.
		/// </summary>
		public bool? AlwaysValidate
		{
			get { return (bool?)this.GetValue(ValueEditor.AlwaysValidateProperty); }
			set { this.SetValue(ValueEditor.AlwaysValidateProperty, value); }
		}

		#endregion //AlwaysValidate

		#region Format

		/// <summary>
		/// Identifies the <see cref="Format"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format",
			typeof(string), typeof(ValueEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ValueEditor.OnConversionPropertyChanged)));

		/// <summary>
		/// The format used to turn the value into text (e.g. "C" or "d") and to parse text back.
		/// </summary>
		public string Format
		{
			get { return (string)this.GetValue(ValueEditor.FormatProperty); }
			set { this.SetValue(ValueEditor.FormatProperty, value); }
		}

		#endregion //Format

		#region FormatProvider

		/// <summary>
		/// Identifies the <see cref="FormatProvider"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FormatProviderProperty = DependencyProperty.Register("FormatProvider",
			typeof(IFormatProvider), typeof(ValueEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ValueEditor.OnConversionPropertyChanged)));

		/// <summary>
		/// The culture information used to format and parse (null: the current culture).
		/// </summary>
		public IFormatProvider FormatProvider
		{
			get { return (IFormatProvider)this.GetValue(ValueEditor.FormatProviderProperty); }
			set { this.SetValue(ValueEditor.FormatProviderProperty, value); }
		}

		#endregion //FormatProvider

		#region InvalidValueBehavior

		/// <summary>
		/// Identifies the <see cref="InvalidValueBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InvalidValueBehaviorProperty = DependencyProperty.Register("InvalidValueBehavior",
			typeof(InvalidValueBehavior), typeof(ValueEditor), new FrameworkPropertyMetadata(InvalidValueBehavior.Default));

		/// <summary>
		/// What the editor does when edit mode is to end with an invalid value.
		/// </summary>
		public InvalidValueBehavior InvalidValueBehavior
		{
			get { return (InvalidValueBehavior)this.GetValue(ValueEditor.InvalidValueBehaviorProperty); }
			set { this.SetValue(ValueEditor.InvalidValueBehaviorProperty, value); }
		}

		#endregion //InvalidValueBehavior

		#region IsInEditMode

		private static readonly DependencyPropertyKey IsInEditModePropertyKey = DependencyProperty.RegisterReadOnly("IsInEditMode",
			typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the read-only <see cref="IsInEditMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsInEditModeProperty = IsInEditModePropertyKey.DependencyProperty;

		/// <summary>
		/// Whether the editor is in edit mode (its template shows the editing control).
		/// </summary>
		public bool IsInEditMode
		{
			get { return (bool)this.GetValue(ValueEditor.IsInEditModeProperty); }
		}

		#endregion //IsInEditMode

		#region IsReadOnly

		/// <summary>
		/// Identifies the <see cref="IsReadOnly"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly",
			typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(ValueEditor.OnIsReadOnlyChanged)));

		private static void OnIsReadOnlyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor editor = (ValueEditor)target;

			if ((bool)e.NewValue && editor.IsInEditMode)
				editor.EndEditMode(false, true);
		}

		/// <summary>
		/// Whether the value can't be edited: the editor does not enter edit mode.
		/// </summary>
		public bool IsReadOnly
		{
			get { return (bool)this.GetValue(ValueEditor.IsReadOnlyProperty); }
			set { this.SetValue(ValueEditor.IsReadOnlyProperty, value); }
		}

		#endregion //IsReadOnly

		#region Text

		/// <summary>
		/// Identifies the <see cref="Text"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
			typeof(string), typeof(ValueEditor), new FrameworkPropertyMetadata(string.Empty,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(ValueEditor.OnTextChanged)));

		private static void OnTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor editor = (ValueEditor)target;

			if (editor._syncDepth == 0)
				editor.SyncValueWithText();

			editor.OnTextChanged((string)e.OldValue, (string)e.NewValue);
		}

		/// <summary>
		/// The value as text (what the user edits). Setting it converts it to <see cref="Value"/>.
		/// </summary>
		public string Text
		{
			get { return (string)this.GetValue(ValueEditor.TextProperty); }
			set { this.SetValue(ValueEditor.TextProperty, value); }
		}

		#endregion //Text

		#region Value

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
			typeof(object), typeof(ValueEditor), new FrameworkPropertyMetadata(null,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(ValueEditor.OnValueChanged)));

		private static void OnValueChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor editor = (ValueEditor)target;

			if (editor._syncDepth == 0)
				editor.SyncTextWithValue();

			editor.OnValueChanged(e.OldValue, e.NewValue);

			RoutedPropertyChangedEventArgs<object> args = new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueEditor.ValueChangedEvent);
			editor.RaiseEvent(args);
		}

		/// <summary>
		/// The edited value.
		/// </summary>
		public object Value
		{
			get { return this.GetValue(ValueEditor.ValueProperty); }
			set { this.SetValue(ValueEditor.ValueProperty, value); }
		}

		#endregion //Value

		#region ValueConstraint

		/// <summary>
		/// Identifies the <see cref="ValueConstraint"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueConstraintProperty = DependencyProperty.Register("ValueConstraint",
			typeof(ValueConstraint), typeof(ValueEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ValueEditor.OnValueConstraintChanged)));

		private static void OnValueConstraintChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor editor = (ValueEditor)target;

			// while editing, the value follows the text again under the new constraint
			if (editor.IsInEditMode)
				editor.SyncValueWithText();
		}

		/// <summary>
		/// The limits a valid value meets, or null for none.
		/// </summary>
		public ValueConstraint ValueConstraint
		{
			get { return (ValueConstraint)this.GetValue(ValueEditor.ValueConstraintProperty); }
			set { this.SetValue(ValueEditor.ValueConstraintProperty, value); }
		}

		#endregion //ValueConstraint

		#region ValueToTextConverter

		/// <summary>
		/// Identifies the <see cref="ValueToTextConverter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueToTextConverterProperty = DependencyProperty.Register("ValueToTextConverter",
			typeof(IValueConverter), typeof(ValueEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ValueEditor.OnConversionPropertyChanged)));

		/// <summary>
		/// Converts the value to the edit text (Convert) and back (ConvertBack); null for the editor's own conversion.
		/// The converter gets the editor as its parameter.
		/// </summary>
		public IValueConverter ValueToTextConverter
		{
			get { return (IValueConverter)this.GetValue(ValueEditor.ValueToTextConverterProperty); }
			set { this.SetValue(ValueEditor.ValueToTextConverterProperty, value); }
		}

		/// <summary>
		/// The converter in use: <see cref="ValueToTextConverter"/> if set, else the editor's own conversion
		/// (by <see cref="ValueType"/>, <see cref="Format"/> and <see cref="FormatProvider"/>).
		/// </summary>
		public IValueConverter ValueToTextConverterResolved
		{
			get { return this.ValueToTextConverter ?? EditorTextConverter.EditText; }
		}

		#endregion //ValueToTextConverter

		#region ValueType

		/// <summary>
		/// Identifies the <see cref="ValueType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueTypeProperty = DependencyProperty.Register("ValueType",
			typeof(Type), typeof(ValueEditor), new FrameworkPropertyMetadata(typeof(object), new PropertyChangedCallback(ValueEditor.OnConversionPropertyChanged)),
			new ValidateValueCallback(ValueEditor.ValidateValueType));

		private static bool ValidateValueType(object value)
		{
			return value == null || value is Type;
		}

		/// <summary>
		/// The type of <see cref="Value"/>: text is converted to it (null: any, the text itself).
		/// </summary>
		public Type ValueType
		{
			get { return (Type)this.GetValue(ValueEditor.ValueTypeProperty); }
			set { this.SetValue(ValueEditor.ValueTypeProperty, value); }
		}

		#endregion //ValueType

		#region Culture

		internal CultureInfo Culture
		{
			get { return ValueConversionHelper.GetCulture(this.FormatProvider); }
		}

		#endregion //Culture

		#endregion //Properties

		#region Methods

		#region ConvertValueToText

		/// <summary>
		/// Converts a value to its edit text through <see cref="ValueToTextConverterResolved"/>; returns false and the error if it can't.
		/// </summary>
		public bool ConvertValueToText(object value, out string text, out Exception error)
		{
			text = null;

			return this.ConvertToText(this.ValueToTextConverterResolved, value, ref text, out error);
		}

		// Converts a value to text through the converter; returns false and the error if it can't.
		internal bool ConvertToText(IValueConverter converter, object value, ref string text, out Exception error)
		{
			error = null;

			try
			{
				object result = converter.Convert(value, typeof(string), this, this.Culture);

				if (result == DependencyProperty.UnsetValue)
				{
					error = new FormatException("The value can't be converted to text.");
					return false;
				}

				text = result == null ? string.Empty : result as string ?? ValueConversionHelper.ToText(result, null, this.Culture);
				return true;
			}
			catch (Exception e)
			{
				if (e is OutOfMemoryException || e is StackOverflowException)
					throw;

				error = e;
				return false;
			}
		}

		#endregion //ConvertValueToText

		#region ConvertTextToValue

		/// <summary>
		/// Converts edit text to a value of <see cref="ValueType"/> through <see cref="ValueToTextConverterResolved"/>;
		/// returns false and the error if it can't.
		/// </summary>
		public bool ConvertTextToValue(string text, out object value, out Exception error)
		{
			return this.ConvertFromText(this.ValueToTextConverterResolved, text, out value, out error);
		}

		// Converts text to a value of ValueType through the converter; returns false and the error if it can't.
		internal bool ConvertFromText(IValueConverter converter, string text, out object value, out Exception error)
		{
			value = null;
			error = null;

			try
			{
				object result = converter.ConvertBack(text, this.ValueType ?? typeof(object), this, this.Culture);

				if (result == DependencyProperty.UnsetValue || result == Binding.DoNothing)
				{
					error = new FormatException(string.Format("'{0}' can't be converted to a value.", text));
					return false;
				}

				value = result;
				return true;
			}
			catch (Exception e)
			{
				if (e is OutOfMemoryException || e is StackOverflowException)
					throw;

				error = e;
				return false;
			}
		}

		#endregion //ConvertTextToValue

		#region ValueToEditText / EditTextToValue

		/// <summary>
		/// The editor's own conversion of a value to edit text (used when no <see cref="ValueToTextConverter"/> is set).
		/// </summary>
		internal virtual string ValueToEditText(object value, CultureInfo culture)
		{
			return ValueConversionHelper.ToText(value, this.Format, this.FormatProvider ?? culture);
		}

		/// <summary>
		/// The editor's own conversion of edit text to a value of the target type; throws when the text does not convert.
		/// </summary>
		internal virtual object EditTextToValue(string text, Type targetType, CultureInfo culture)
		{
			object result;
			Exception error;

			if (!ValueConversionHelper.TryConvert(text, targetType, this.FormatProvider ?? culture, this.Format, out result, out error))
				throw error;

			return result;
		}

		#endregion //ValueToEditText / EditTextToValue

		#region ValidateValue

		/// <summary>
		/// Returns whether the value converts to <see cref="ValueType"/> and meets <see cref="ValueConstraint"/>.
		/// </summary>
		public virtual bool ValidateValue(object value, out Exception error)
		{
			error = null;
			string message = null;
			ValueConstraint constraint = this.ValueConstraint ?? ValueEditor._noConstraint;

			if (!constraint.Validate(value, this.ValueType, ValueConstraintFlags.All, this.FormatProvider ?? this.Culture, this.Format, ref message))
			{
				error = new ArgumentException(message ?? "The value is not valid.");
				return false;
			}

			return true;
		}

		#endregion //ValidateValue

		#region GetDefaultEditorForType

		/// <summary>
		/// Returns the type of editor that edits values of the data type by default (a nullable type as its underlying type):
		/// XamCheckEditor for bool, XamDateTimeEditor for dates, XamCurrencyEditor for decimal, XamNumericEditor for numbers,
		/// ImageEditor for images, XamTextEditor otherwise.
		/// </summary>
		public static Type GetDefaultEditorForType(Type dataType)
		{
			if (dataType == null)
				return null;

			Type type = Infragistics.CoreUtilities.GetUnderlyingType(dataType);
			Type editorType;

			lock (_defaultEditors)
			{
				if (_defaultEditors.TryGetValue(type, out editorType))
					return editorType;

				foreach (KeyValuePair<Type, Type> pair in _defaultEditors)
				{
					if (pair.Key.IsAssignableFrom(type) && pair.Key != typeof(object))
						return pair.Value;
				}
			}

			return typeof(XamTextEditor);
		}

		private static Dictionary<Type, Type> CreateDefaultEditors()
		{
			Dictionary<Type, Type> editors = new Dictionary<Type, Type>();

			editors[typeof(string)] = typeof(XamTextEditor);
			editors[typeof(bool)] = typeof(XamCheckEditor);
			editors[typeof(DateTime)] = typeof(XamDateTimeEditor);
			editors[typeof(decimal)] = typeof(XamCurrencyEditor);
			editors[typeof(ImageSource)] = typeof(ImageEditor);

			foreach (Type numeric in new Type[] { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
				typeof(long), typeof(ulong), typeof(float), typeof(double) })
				editors[numeric] = typeof(XamNumericEditor);

			return editors;
		}

		#endregion //GetDefaultEditorForType

		#region IsExtentBasedOnValue

		/// <summary>
		/// Whether the editor's size in the orientation depends on its value (so one sample editor can't give the size of all).
		/// </summary>
		public virtual bool IsExtentBasedOnValue(Orientation orientation)
		{
			return true;
		}

		#endregion //IsExtentBasedOnValue

		#region StartEditMode

		/// <summary>
		/// Puts the editor in edit mode (raising EditModeStarting, which may cancel, and EditModeStarted).
		/// Returns whether the editor is in edit mode.
		/// </summary>
		public bool StartEditMode()
		{
			if (this.IsInEditMode)
				return true;

			if (this.IsReadOnly || !this.IsEnabled)
				return false;

			EditorEditModeEventArgs starting = new EditorEditModeEventArgs(ValueEditor.EditModeStartingEvent, this, true, false, EditModeEndingReason.Other);
			this.RaiseEvent(starting);

			if (starting.Cancel)
				return false;

			this._originalValue = this.Value;

			// edit the text of the current value (e.g. a masked editor's prompt characters for no value)
			this.SyncTextWithValue();

			this.SetValue(IsInEditModePropertyKey, true);

			this.OnEditModeStarted();

			this.RaiseEvent(new EditorEditModeEventArgs(ValueEditor.EditModeStartedEvent, this, true, false, EditModeEndingReason.Other));

			return true;
		}

		#endregion //StartEditMode

		#region EndEditMode

		/// <summary>
		/// Ends edit mode, keeping (acceptChanges) or reverting the edited value. Returns whether edit mode ended.
		/// </summary>
		/// <param name="acceptChanges">True to commit the edited value, false to restore the value edit mode started with.</param>
		/// <param name="force">True to end edit mode even if the value is invalid (it is then reverted) or a handler cancels.</param>
		public bool EndEditMode(bool acceptChanges, bool force)
		{
			return this.EndEditMode(acceptChanges, force, EditModeEndingReason.Other);
		}

		/// <summary>
		/// Ends edit mode for the reason, keeping (acceptChanges) or reverting the edited value. Returns whether edit mode ended.
		/// </summary>
		public bool EndEditMode(bool acceptChanges, bool force, EditModeEndingReason reason)
		{
			if (!this.IsInEditMode)
				return true;

			object newValue = null;
			bool isNewValueValid = false;

			if (acceptChanges)
			{
				Exception error;
				bool isValid = this.ConvertTextToValue(this.Text, out newValue, out error)
					&& this.ValidateValue(newValue, out error);

				isNewValueValid = isValid;

				if (!isValid)
				{
					InvalidValueBehavior behavior = this.InvalidValueBehavior;

					if (!force && behavior != InvalidValueBehavior.RevertValue)
					{
						if (behavior != InvalidValueBehavior.RetainValue)
							this.RaiseEvent(new EditorValidationErrorEventArgs(ValueEditor.EditModeValidationErrorEvent, this, error));

						return false;
					}

					acceptChanges = false;
				}
			}

			EditorEditModeEventArgs ending = new EditorEditModeEventArgs(ValueEditor.EditModeEndingEvent, this, acceptChanges, force, reason);
			this.RaiseEvent(ending);

			if (ending.Cancel && !force)
				return false;

			// a handler may turn a cancel into a commit only when the edited value is valid
			if (ending.AcceptChanges && !acceptChanges && !isNewValueValid)
			{
				Exception error;
				isNewValueValid = this.ConvertTextToValue(this.Text, out newValue, out error)
					&& this.ValidateValue(newValue, out error);
			}

			acceptChanges = ending.AcceptChanges && isNewValueValid;

			if (acceptChanges)
			{
				this.SetValueFromEdit(newValue);

				// show the committed value the way the editor formats it
				this.SyncTextWithValue();
			}
			else
			{
				this.SetCurrentValue(ValueEditor.ValueProperty, this._originalValue);
				this.SyncTextWithValue();
			}

			this._originalValue = null;
			this.SetValue(IsInEditModePropertyKey, false);

			this.OnEditModeEnded(acceptChanges);

			this.RaiseEvent(new EditorEditModeEventArgs(ValueEditor.EditModeEndedEvent, this, acceptChanges, force, reason));

			return true;
		}

		#endregion //EndEditMode

		#region OnEditModeStarted / OnEditModeEnded

		/// <summary>
		/// Called after the editor entered edit mode.
		/// </summary>
		protected virtual void OnEditModeStarted()
		{
		}

		/// <summary>
		/// Called after the editor left edit mode (acceptChanges tells whether the edit was kept).
		/// </summary>
		protected virtual void OnEditModeEnded(bool acceptChanges)
		{
		}

		#endregion //OnEditModeStarted / OnEditModeEnded

		#region OnValueChanged / OnTextChanged

		/// <summary>
		/// Called when <see cref="Value"/> changes.
		/// </summary>
		protected virtual void OnValueChanged(object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Called when <see cref="Text"/> changes.
		/// </summary>
		protected virtual void OnTextChanged(string oldText, string newText)
		{
		}

		#endregion //OnValueChanged / OnTextChanged

		#region Synchronization

		/// <summary>
		/// Sets <see cref="Text"/> from <see cref="Value"/>.
		/// </summary>
		internal void SyncTextWithValue()
		{
			string text;
			Exception error;

			if (this.ConvertValueToText(this.Value, out text, out error))
			{
				this._syncDepth++;
				try
				{
					this.SetCurrentValue(ValueEditor.TextProperty, text);
				}
				finally
				{
					this._syncDepth--;
				}
			}

			this.OnConversionInputsChanged();
		}

		/// <summary>
		/// Sets <see cref="Value"/> from <see cref="Text"/> when the text converts (and, with <see cref="AlwaysValidate"/>, is valid).
		/// </summary>
		private void SyncValueWithText()
		{
			object value;
			Exception error;

			if (!this.ConvertTextToValue(this.Text, out value, out error))
				return;

			if (this.AlwaysValidate != true || this.ValidateValue(value, out error))
			{
				this._syncDepth++;
				try
				{
					this.SetCurrentValue(ValueEditor.ValueProperty, value);
				}
				finally
				{
					this._syncDepth--;
				}
			}
		}

		private void SetValueFromEdit(object value)
		{
			this._syncDepth++;
			try
			{
				if (!object.Equals(value, this.Value))
					this.SetCurrentValue(ValueEditor.ValueProperty, value);
			}
			finally
			{
				this._syncDepth--;
			}
		}

		/// <summary>
		/// Called when the value, its type or how it converts changed (after <see cref="Text"/> was updated).
		/// </summary>
		internal virtual void OnConversionInputsChanged()
		{
		}

		private static void OnConversionPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor editor = (ValueEditor)target;

			if (editor.IsInEditMode)
				editor.SyncValueWithText();
			else
				editor.SyncTextWithValue();
		}

		/// <summary>
		/// Re-applies the conversion after a property of a derived editor that affects it changed.
		/// </summary>
		internal static void OnDerivedConversionPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			ValueEditor.OnConversionPropertyChanged(target, e);
		}

		#endregion //Synchronization

		#region Template

		/// <summary>
		/// Applies the template; in edit mode moves the focus into its focus site (the part named PART_FocusSite).
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (this.IsInEditMode)
			{
				IInputElement focusSite = this.GetTemplateChild(EditorTemplateParts.FocusSite) as IInputElement;

				if (focusSite != null && this.IsKeyboardFocusWithin)
					this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate { focusSite.Focus(); }));
			}
		}

		#endregion //Template

		#region Keyboard and Focus

		/// <summary>
		/// Whether the Enter key belongs to the editing control (e.g. a multi-line text box) instead of ending edit mode.
		/// </summary>
		internal virtual bool AcceptsEnterKey
		{
			get { return false; }
		}

		/// <summary>
		/// F2 starts edit mode; in edit mode Enter commits and Escape cancels.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
				return;

			if (!this.IsInEditMode)
			{
				if (e.Key == Key.F2)
					e.Handled = this.StartEditMode();

				return;
			}

			switch (e.Key)
			{
				case Key.Escape:
					e.Handled = this.EndEditMode(false, false, EditModeEndingReason.CancelledByUser);
					break;

				case Key.Enter:
					if (!this.AcceptsEnterKey || (Keyboard.Modifiers & ModifierKeys.Control) != 0)
						e.Handled = this.EndEditMode(true, false, EditModeEndingReason.AcceptedByUser);
					break;
			}
		}

		/// <summary>
		/// Commits the edit when the keyboard focus leaves the editor.
		/// </summary>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);

			if (this.IsInEditMode && !this.IsKeyboardFocusWithin)
				this.EndEditMode(true, false, EditModeEndingReason.LostFocus);
		}

		#endregion //Keyboard and Focus

		#endregion //Methods
	}

	#endregion //ValueEditor
}
