// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Editors.Internal;
using Infragistics.Windows.Editors.Primitives;

namespace Infragistics.Windows.Editors
{
	#region XamMaskedEditor

	/// <summary>
	/// Edits its value through a <see cref="Mask"/>: the mask is split into <see cref="Sections"/> (literals, placeholders,
	/// number, date and time parts); typed characters must fit their position, the value is taken from the sections
	/// (a number, a date, or text per <see cref="DataMode"/>) and shown per <see cref="DisplayMode"/>. Without a mask it edits plain text.
	/// </summary>
	[TemplatePart(Name = EditorTemplateParts.FocusSite, Type = typeof(TextBox))]
	public class XamMaskedEditor : TextEditorBase
	{
		#region Member Variables

		private TextBox _textBox;
		private ButtonBase _spinUp;
		private ButtonBase _spinDown;

		#endregion //Member Variables

		#region Constructor

		static XamMaskedEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamMaskedEditor), new FrameworkPropertyMetadata(typeof(XamMaskedEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamMaskedEditor), new FrameworkPropertyMetadata(typeof(string)));
			ValueEditor.FormatProviderProperty.OverrideMetadata(typeof(XamMaskedEditor), new FrameworkPropertyMetadata(new PropertyChangedCallback(XamMaskedEditor.OnFormatProviderChanged)));
		}

		private static void OnFormatProviderChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// the culture gives the separators and date patterns of the sections
			XamMaskedEditor editor = (XamMaskedEditor)target;
			editor.Sections.Reset(editor.CreateSections());
			editor.FillSectionsFromText(editor.Text);
		}

		/// <summary>
		/// Creates a masked editor.
		/// </summary>
		public XamMaskedEditor()
		{
			SectionsCollection sections = new SectionsCollection();
			sections.Reset(this.CreateSections());
			this.SetValue(SectionsPropertyKey, sections);

			CommandManager.AddPreviewExecutedHandler(this, new ExecutedRoutedEventHandler(this.OnPreviewCommandExecuted));
		}

		#endregion //Constructor

		#region Properties

		#region AllowShiftingAcrossSections

		/// <summary>
		/// Identifies the <see cref="AllowShiftingAcrossSections"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowShiftingAcrossSectionsProperty = DependencyProperty.Register("AllowShiftingAcrossSections",
			typeof(bool), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Whether deleting a character shifts the characters of the following sections too (not only of its own section).
		/// </summary>
		public bool AllowShiftingAcrossSections
		{
			get { return (bool)this.GetValue(XamMaskedEditor.AllowShiftingAcrossSectionsProperty); }
			set { this.SetValue(XamMaskedEditor.AllowShiftingAcrossSectionsProperty, value); }
		}

		#endregion //AllowShiftingAcrossSections

		#region AutoFillDate

		/// <summary>
		/// Identifies the <see cref="AutoFillDate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoFillDateProperty = DependencyProperty.Register("AutoFillDate",
			typeof(AutoFillDate), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(AutoFillDate.None, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Which missing parts of a date are taken from today's date.
		/// </summary>
		public AutoFillDate AutoFillDate
		{
			get { return (AutoFillDate)this.GetValue(XamMaskedEditor.AutoFillDateProperty); }
			set { this.SetValue(XamMaskedEditor.AutoFillDateProperty, value); }
		}

		#endregion //AutoFillDate

		#region ClipMode

		/// <summary>
		/// Identifies the <see cref="ClipMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ClipModeProperty = DependencyProperty.Register("ClipMode",
			typeof(MaskMode), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(MaskMode.IncludeLiterals));

		/// <summary>
		/// Which characters a copy or cut puts on the clipboard.
		/// </summary>
		public MaskMode ClipMode
		{
			get { return (MaskMode)this.GetValue(XamMaskedEditor.ClipModeProperty); }
			set { this.SetValue(XamMaskedEditor.ClipModeProperty, value); }
		}

		#endregion //ClipMode

		#region DataMode

		/// <summary>
		/// Identifies the <see cref="DataMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataModeProperty = DependencyProperty.Register("DataMode",
			typeof(MaskMode), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(MaskMode.Raw, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Which characters a text value holds (for masks that are not a number or a date).
		/// </summary>
		public MaskMode DataMode
		{
			get { return (MaskMode)this.GetValue(XamMaskedEditor.DataModeProperty); }
			set { this.SetValue(XamMaskedEditor.DataModeProperty, value); }
		}

		#endregion //DataMode

		#region DisplayMode

		/// <summary>
		/// Identifies the <see cref="DisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode",
			typeof(MaskMode), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(MaskMode.IncludeLiterals, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Which characters the display text (outside edit mode) shows.
		/// </summary>
		public MaskMode DisplayMode
		{
			get { return (MaskMode)this.GetValue(XamMaskedEditor.DisplayModeProperty); }
			set { this.SetValue(XamMaskedEditor.DisplayModeProperty, value); }
		}

		#endregion //DisplayMode

		#region Mask

		/// <summary>
		/// Identifies the <see cref="Mask"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask",
			typeof(string), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(XamMaskedEditor.OnMaskChanged)));

		private static void OnMaskChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamMaskedEditor editor = (XamMaskedEditor)target;

			editor.Sections.Reset(editor.CreateSections());
			ValueEditor.OnDerivedConversionPropertyChanged(target, e);
		}

		/// <summary>
		/// The mask (see <see cref="MaskParser"/> for its syntax); null or empty for plain text.
		/// </summary>
		public string Mask
		{
			get { return (string)this.GetValue(XamMaskedEditor.MaskProperty); }
			set { this.SetValue(XamMaskedEditor.MaskProperty, value); }
		}

		/// <summary>
		/// The mask in use: <see cref="Mask"/>, or the editor's default mask for its value type.
		/// </summary>
		internal string MaskResolved
		{
			get
			{
				string mask = this.Mask;
				return string.IsNullOrEmpty(mask) ? this.DefaultMask : mask;
			}
		}

		/// <summary>
		/// The mask used when <see cref="Mask"/> is not set (none for the masked editor itself).
		/// </summary>
		internal virtual string DefaultMask
		{
			get { return null; }
		}

		#endregion //Mask

		#region PadChar

		/// <summary>
		/// Identifies the <see cref="PadChar"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PadCharProperty = DependencyProperty.Register("PadChar",
			typeof(char), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(' ', new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// The character for an empty position in the <see cref="MaskMode.IncludeLiteralsWithPadding"/> mode.
		/// </summary>
		public char PadChar
		{
			get { return (char)this.GetValue(XamMaskedEditor.PadCharProperty); }
			set { this.SetValue(XamMaskedEditor.PadCharProperty, value); }
		}

		#endregion //PadChar

		#region PromptChar

		/// <summary>
		/// Identifies the <see cref="PromptChar"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PromptCharProperty = DependencyProperty.Register("PromptChar",
			typeof(char), typeof(XamMaskedEditor), new FrameworkPropertyMetadata('_', new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// The character shown in an empty position while editing.
		/// </summary>
		public char PromptChar
		{
			get { return (char)this.GetValue(XamMaskedEditor.PromptCharProperty); }
			set { this.SetValue(XamMaskedEditor.PromptCharProperty, value); }
		}

		#endregion //PromptChar

		#region Sections

		private static readonly DependencyPropertyKey SectionsPropertyKey = DependencyProperty.RegisterReadOnly("Sections",
			typeof(SectionsCollection), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="Sections"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SectionsProperty = SectionsPropertyKey.DependencyProperty;

		/// <summary>
		/// The sections of the mask, holding the current text.
		/// </summary>
		public SectionsCollection Sections
		{
			get { return (SectionsCollection)this.GetValue(XamMaskedEditor.SectionsProperty); }
		}

		#endregion //Sections

		#region SelectAllBehavior

		/// <summary>
		/// Identifies the <see cref="SelectAllBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectAllBehaviorProperty = DependencyProperty.Register("SelectAllBehavior",
			typeof(MaskSelectAllBehavior), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(MaskSelectAllBehavior.SelectAllCharacters));

		/// <summary>
		/// What is selected when the editor enters edit mode or the user selects all.
		/// </summary>
		public MaskSelectAllBehavior SelectAllBehavior
		{
			get { return (MaskSelectAllBehavior)this.GetValue(XamMaskedEditor.SelectAllBehaviorProperty); }
			set { this.SetValue(XamMaskedEditor.SelectAllBehaviorProperty, value); }
		}

		#endregion //SelectAllBehavior

		#region SpinButtonDisplayMode

		/// <summary>
		/// Identifies the <see cref="SpinButtonDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SpinButtonDisplayModeProperty = DependencyProperty.Register("SpinButtonDisplayMode",
			typeof(SpinButtonDisplayMode), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(SpinButtonDisplayMode.Never));

		/// <summary>
		/// When the spin buttons are shown (the templates show them while editing unless Never, and outside edit mode when Always).
		/// </summary>
		public SpinButtonDisplayMode SpinButtonDisplayMode
		{
			get { return (SpinButtonDisplayMode)this.GetValue(XamMaskedEditor.SpinButtonDisplayModeProperty); }
			set { this.SetValue(XamMaskedEditor.SpinButtonDisplayModeProperty, value); }
		}

		#endregion //SpinButtonDisplayMode

		#region SpinButtonStyle

		/// <summary>
		/// Identifies the <see cref="SpinButtonStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SpinButtonStyleProperty = DependencyProperty.Register("SpinButtonStyle",
			typeof(Style), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The style of the spin buttons (repeat buttons).
		/// </summary>
		public Style SpinButtonStyle
		{
			get { return (Style)this.GetValue(XamMaskedEditor.SpinButtonStyleProperty); }
			set { this.SetValue(XamMaskedEditor.SpinButtonStyleProperty, value); }
		}

		#endregion //SpinButtonStyle

		#region SpinIncrement

		/// <summary>
		/// Identifies the <see cref="SpinIncrement"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SpinIncrementProperty = DependencyProperty.Register("SpinIncrement",
			typeof(object), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// How much a spin changes the value: a number for numbers; a TimeSpan, a number of days or text such as "1d", "2m" (months),
		/// "1y", "1h", "30n" (minutes), "10s" for dates. Null: 1 (one day for dates).
		/// </summary>
		public object SpinIncrement
		{
			get { return this.GetValue(XamMaskedEditor.SpinIncrementProperty); }
			set { this.SetValue(XamMaskedEditor.SpinIncrementProperty, value); }
		}

		#endregion //SpinIncrement

		#region SpinWrap

		/// <summary>
		/// Identifies the <see cref="SpinWrap"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SpinWrapProperty = DependencyProperty.Register("SpinWrap",
			typeof(bool), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Whether spinning past the <see cref="ValueConstraint"/>'s minimum or maximum wraps to the other end (otherwise it stops there).
		/// </summary>
		public bool SpinWrap
		{
			get { return (bool)this.GetValue(XamMaskedEditor.SpinWrapProperty); }
			set { this.SetValue(XamMaskedEditor.SpinWrapProperty, value); }
		}

		#endregion //SpinWrap

		#region TabNavigation

		/// <summary>
		/// Identifies the <see cref="TabNavigation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TabNavigationProperty = DependencyProperty.Register("TabNavigation",
			typeof(MaskedEditTabNavigation), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(MaskedEditTabNavigation.NextControl));

		/// <summary>
		/// Whether Tab moves to the next section before it leaves the editor.
		/// </summary>
		public MaskedEditTabNavigation TabNavigation
		{
			get { return (MaskedEditTabNavigation)this.GetValue(XamMaskedEditor.TabNavigationProperty); }
			set { this.SetValue(XamMaskedEditor.TabNavigationProperty, value); }
		}

		#endregion //TabNavigation

		#region TrimFractionalZeros

		/// <summary>
		/// Identifies the <see cref="TrimFractionalZeros"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TrimFractionalZerosProperty = DependencyProperty.Register("TrimFractionalZeros",
			typeof(bool), typeof(XamMaskedEditor), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Whether the display text drops the trailing zeros of a number's fraction.
		/// </summary>
		public bool TrimFractionalZeros
		{
			get { return (bool)this.GetValue(XamMaskedEditor.TrimFractionalZerosProperty); }
			set { this.SetValue(XamMaskedEditor.TrimFractionalZerosProperty, value); }
		}

		#endregion //TrimFractionalZeros

		#endregion //Properties

		#region Conversion

		private List<SectionBase> CreateSections()
		{
			try
			{
				return MaskParser.Parse(this.MaskResolved, this.Culture);
			}
			catch (FormatException)
			{
				// a mask that can't be parsed has no sections: no text fits it, so every value but none is invalid
				return new List<SectionBase>();
			}
		}

		private static bool HasSection<T>(List<SectionBase> sections) where T : SectionBase
		{
			return FindSection<T>(sections) != null;
		}

		private static T FindSection<T>(List<SectionBase> sections) where T : SectionBase
		{
			foreach (SectionBase section in sections)
			{
				T match = section as T;
				if (match != null)
					return match;
			}

			return null;
		}

		/// <summary>
		/// Fills the sections from a value: a date into the date and time parts, a number into the number parts, else its text.
		/// </summary>
		private void FillFromValue(List<SectionBase> sections, object value, CultureInfo culture)
		{
			IFormatProvider provider = this.FormatProvider ?? culture;

			if (ValueConversionHelper.IsNullOrEmpty(value))
			{
				foreach (SectionBase section in sections)
					section.Clear();

				return;
			}

			if (HasSection<DateTimeSectionBase>(sections))
			{
				object converted;
				Exception error;
				if (!ValueConversionHelper.TryConvert(value, typeof(DateTime), provider, this.Format, out converted, out error))
					throw error;

				DateTime date = (DateTime)converted;
				bool twelveHour = HasSection<AMPMSection>(sections);

				foreach (SectionBase section in sections)
				{
					if (section is YearSection)
						((YearSection)section).SetNumericValue(section.Length <= 2 ? date.Year % 100 : date.Year);
					else if (section is MonthSection)
						((MonthSection)section).SetNumericValue(date.Month);
					else if (section is DaySection)
						((DaySection)section).SetNumericValue(date.Day);
					else if (section is HourSection)
						((HourSection)section).SetNumericValue(twelveHour ? (date.Hour % 12 == 0 ? 12 : date.Hour % 12) : date.Hour);
					else if (section is MinuteSection)
						((MinuteSection)section).SetNumericValue(date.Minute);
					else if (section is SecondSection)
						((SecondSection)section).SetNumericValue(date.Second);
					else if (section is AMPMSection)
						section.SetEntered((date.Hour < 12 ? "AM" : "PM").Substring(0, Math.Min(2, section.Length)));
					else
						section.Clear();
				}

				return;
			}

			NumberSection number = FindSection<NumberSection>(sections);
			if (number != null)
			{
				object converted;
				Exception error;
				if (!ValueConversionHelper.TryConvert(value, typeof(decimal), provider, this.Format, out converted, out error))
					throw error;

				FractionPart fraction = FindSection<FractionPart>(sections);
				int fractionDigits = fraction != null ? fraction.Length : 0;
				decimal d = Math.Round((decimal)converted, fractionDigits, MidpointRounding.AwayFromZero);

				if (d < 0 && !number.AllowsSign)
					throw new FormatException("The mask does not allow negative numbers.");

				string digits = Math.Abs(d).ToString("F" + fractionDigits, CultureInfo.InvariantCulture);
				string integerPart = digits;
				string fractionPart = string.Empty;
				int dot = digits.IndexOf('.');

				if (dot >= 0)
				{
					integerPart = digits.Substring(0, dot);
					fractionPart = digits.Substring(dot + 1);
				}

				if (d < 0)
					integerPart = "-" + integerPart;

				if (integerPart.Length > number.Length)
					throw new FormatException(string.Format("{0} has more digits than the mask allows.", converted));

				foreach (SectionBase section in sections)
					section.Clear();

				number.SetEntered(integerPart);

				if (fraction != null)
					fraction.SetEntered(fractionPart);

				return;
			}

			MaskParser.Fill(sections, ValueConversionHelper.ToText(value, this.Format, provider), this.PromptChar, this.PadChar, culture);
		}

		/// <summary>
		/// The value the sections hold, converted to the target type: a date, a number, or the text per <see cref="DataMode"/>.
		/// </summary>
		private object GetValueFromSections(List<SectionBase> sections, Type targetType, CultureInfo culture)
		{
			IFormatProvider provider = this.FormatProvider ?? culture;
			bool isEmpty = true;

			foreach (SectionBase section in sections)
			{
				if (section.IsEditable && !section.IsEmpty)
				{
					isEmpty = false;
					break;
				}
			}

			object value;

			if (isEmpty)
				value = null;
			else if (HasSection<DateTimeSectionBase>(sections))
				value = this.GetDate(sections, culture);
			else if (HasSection<NumberSection>(sections))
			{
				NumberSection number = FindSection<NumberSection>(sections);
				FractionPart fraction = FindSection<FractionPart>(sections);
				string digits = number.Digits;
				string text = (number.IsNegative ? "-" : string.Empty) + (digits.Length > 0 ? digits : "0");

				if (fraction != null && fraction.EnteredText.Length > 0)
					text += "." + fraction.GetText(MaskMode.IncludeLiteralsWithPadding, '0', '0');

				value = decimal.Parse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

				if (targetType == null || targetType == typeof(object))
					return value;
			}
			else
				value = MaskParser.GetText(sections, this.DataMode, this.PromptChar, this.PadChar);

			if (value == null)
				return null;

			object result;
			Exception error;
			if (!ValueConversionHelper.TryConvert(value, targetType, provider, this.Format, out result, out error))
				throw error;

			return result;
		}

		private DateTime GetDate(List<SectionBase> sections, CultureInfo culture)
		{
			DateTime today = DateTime.Today;
			YearSection yearSection = FindSection<YearSection>(sections);
			MonthSection monthSection = FindSection<MonthSection>(sections);
			DaySection daySection = FindSection<DaySection>(sections);
			bool hasDate = yearSection != null || monthSection != null || daySection != null;

			int year = today.Year, month = today.Month, day = today.Day;

			if (hasDate)
			{
				AutoFillDate autoFill = this.AutoFillDate;
				int? y = yearSection != null ? yearSection.NumericValue : today.Year;
				int? m = monthSection != null ? monthSection.NumericValue : today.Month;
				int? d = daySection != null ? daySection.NumericValue : 1;

				if (m == null && autoFill == AutoFillDate.MonthAndYear)
					m = today.Month;

				if (y == null && autoFill >= AutoFillDate.Year)
					y = today.Year;

				if (y == null || m == null || d == null)
					throw new FormatException("The date is not complete.");

				year = y.Value;
				if (yearSection != null && yearSection.Length <= 2)
					year = culture.Calendar.ToFourDigitYear(year);

				month = m.Value;
				day = d.Value;
			}

			HourSection hourSection = FindSection<HourSection>(sections);
			MinuteSection minuteSection = FindSection<MinuteSection>(sections);
			SecondSection secondSection = FindSection<SecondSection>(sections);
			AMPMSection ampm = FindSection<AMPMSection>(sections);

			int hour = hourSection != null ? hourSection.NumericValue ?? 0 : 0;
			if (ampm != null)
				hour = hour % 12 + (ampm.IsPM ? 12 : 0);

			int minute = minuteSection != null ? minuteSection.NumericValue ?? 0 : 0;
			int second = secondSection != null ? secondSection.NumericValue ?? 0 : 0;

			return new DateTime(year, month, day, hour, minute, second);
		}

		internal override string ValueToEditText(object value, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(this.MaskResolved))
				return base.ValueToEditText(value, culture);

			List<SectionBase> sections = this.CreateSections();
			this.FillFromValue(sections, value, culture);

			return MaskParser.GetText(sections, MaskMode.IncludeBoth, this.PromptChar, this.PadChar);
		}

		internal override object EditTextToValue(string text, Type targetType, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(this.MaskResolved))
				return base.EditTextToValue(text, targetType, culture);

			List<SectionBase> sections = this.CreateSections();
			MaskParser.Fill(sections, text, this.PromptChar, this.PadChar, culture);

			return this.GetValueFromSections(sections, targetType, culture);
		}

		internal override string ValueToDisplayText(object value, CultureInfo culture)
		{
			if (value == null || value is DBNull || string.IsNullOrEmpty(this.MaskResolved))
				return base.ValueToDisplayText(value, culture);

			if (!string.IsNullOrEmpty(this.Format) && value is IFormattable)
				return ValueConversionHelper.ToText(value, this.Format, this.FormatProvider ?? culture);

			List<SectionBase> sections = this.CreateSections();
			this.FillFromValue(sections, value, culture);

			string text = MaskParser.GetText(sections, this.DisplayMode, this.PromptChar, this.PadChar);

			FractionPart fraction = FindSection<FractionPart>(sections);
			if (this.TrimFractionalZeros && fraction != null)
			{
				string separator = culture.NumberFormat.NumberDecimalSeparator;
				int index = text.LastIndexOf(separator, StringComparison.Ordinal);

				if (index >= 0)
				{
					string trimmed = text.Substring(index + separator.Length).TrimEnd('0', this.PadChar, this.PromptChar);
					text = text.Substring(0, index) + (trimmed.Length > 0 ? separator + trimmed : string.Empty);
				}
			}

			return text.Trim();
		}

		internal override object DisplayTextToValue(string displayText, Type targetType, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(displayText) || displayText == this.NullText)
				return null;

			return this.EditTextToValue(displayText, targetType, culture);
		}

		/// <summary>
		/// Keeps <see cref="Sections"/> holding the current text.
		/// </summary>
		protected override void OnTextChanged(string oldText, string newText)
		{
			base.OnTextChanged(oldText, newText);

			this.FillSectionsFromText(newText);
		}

		private void FillSectionsFromText(string text)
		{
			SectionsCollection sections = this.Sections;

			if (sections == null)
				return;

			try
			{
				MaskParser.Fill(sections, text, this.PromptChar, this.PadChar, this.Culture);
			}
			catch (FormatException)
			{
				// the text does not fit the mask (IsValueValid says so); the sections keep what they could take
			}
		}

		#endregion //Conversion

		#region Template and Editing

		/// <summary>
		/// Hooks the edit text box (PART_FocusSite) and the spin buttons (PART_SpinUp, PART_SpinDown) of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (this._textBox != null)
			{
				this._textBox.PreviewTextInput -= this.OnTextBoxPreviewTextInput;
				this._textBox.PreviewKeyDown -= this.OnTextBoxPreviewKeyDown;
				this._textBox.GotKeyboardFocus -= this.OnTextBoxGotKeyboardFocus;
			}

			if (this._spinUp != null)
				this._spinUp.Click -= this.OnSpinUpClick;

			if (this._spinDown != null)
				this._spinDown.Click -= this.OnSpinDownClick;

			base.OnApplyTemplate();

			this._textBox = this.GetTemplateChild(EditorTemplateParts.FocusSite) as TextBox;
			this._spinUp = this.GetTemplateChild("PART_SpinUp") as ButtonBase;
			this._spinDown = this.GetTemplateChild("PART_SpinDown") as ButtonBase;

			if (this._textBox != null)
			{
				this._textBox.PreviewTextInput += this.OnTextBoxPreviewTextInput;
				this._textBox.PreviewKeyDown += this.OnTextBoxPreviewKeyDown;
				this._textBox.GotKeyboardFocus += this.OnTextBoxGotKeyboardFocus;
			}

			if (this._spinUp != null)
				this._spinUp.Click += this.OnSpinUpClick;

			if (this._spinDown != null)
				this._spinDown.Click += this.OnSpinDownClick;
		}

		private void OnSpinUpClick(object sender, RoutedEventArgs e)
		{
			this.Spin(true);
		}

		private void OnSpinDownClick(object sender, RoutedEventArgs e)
		{
			this.Spin(false);
		}

		private void OnTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			this.SelectAllPerBehavior();
		}

		/// <summary>
		/// Selects the text of the edit box as <see cref="SelectAllBehavior"/> says.
		/// </summary>
		internal void SelectAllPerBehavior()
		{
			TextBox textBox = this._textBox;
			if (textBox == null)
				return;

			if (this.SelectAllBehavior == MaskSelectAllBehavior.SelectAllCharacters || string.IsNullOrEmpty(this.MaskResolved))
			{
				textBox.SelectAll();
				return;
			}

			List<int> positions = this.GetEditablePositions();
			string text = textBox.Text ?? string.Empty;
			char prompt = this.PromptChar;
			int first = -1, last = -1;

			foreach (int position in positions)
			{
				if (position < text.Length && text[position] != prompt)
				{
					if (first < 0)
						first = position;

					last = position;
				}
			}

			if (first < 0)
				textBox.Select(positions.Count > 0 ? positions[0] : 0, 0);
			else
				textBox.Select(first, last - first + 1);
		}

		/// <summary>
		/// The indexes in the edit text of the positions the user fills in (the edit text lays out every section in full).
		/// </summary>
		private List<int> GetEditablePositions()
		{
			List<int> positions = new List<int>();
			int index = 0;

			foreach (SectionBase section in this.CreateSections())
			{
				for (int i = 0; i < section.Length; i++, index++)
				{
					if (section.IsEditable)
						positions.Add(index);
				}
			}

			return positions;
		}

		/// <summary>
		/// Finds the section and position within it of an index of the edit text.
		/// </summary>
		private SectionBase GetSectionAt(List<SectionBase> sections, int index, out int position, out int sectionStart)
		{
			int start = 0;

			foreach (SectionBase section in sections)
			{
				if (index < start + section.Length)
				{
					position = index - start;
					sectionStart = start;
					return section;
				}

				start += section.Length;
			}

			position = -1;
			sectionStart = start;
			return null;
		}

		/// <summary>
		/// Types a character over the position at the caret (skipping literals) if it fits there.
		/// </summary>
		private void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
				return;

			if (string.IsNullOrEmpty(this.MaskResolved))
			{
				foreach (char c in e.Text)
				{
					if (!this.IsCharAllowedWithoutMask(c))
					{
						e.Handled = true;
						break;
					}
				}

				return;
			}

			e.Handled = true;

			TextBox textBox = this._textBox;
			List<SectionBase> sections = this.CreateSections();
			StringBuilder text = new StringBuilder(textBox.Text ?? string.Empty);
			string full = MaskParser.GetText(sections, MaskMode.IncludeBoth, this.PromptChar, this.PadChar);

			if (text.Length != full.Length)
			{
				text.Clear();
				text.Append(full);
			}

			int caret = textBox.SelectionStart;

			// typing over a selection empties it first
			if (textBox.SelectionLength > 0)
				this.ClearRange(sections, text, caret, textBox.SelectionLength);

			foreach (char c in e.Text)
			{
				int position, sectionStart;
				SectionBase section = this.GetSectionAt(sections, caret, out position, out sectionStart);

				// skip literals; typing the literal itself just moves past it
				while (section != null && !section.IsEditable)
				{
					bool typedLiteral = section.IsValidChar(c, position);
					caret = sectionStart + section.Length;
					section = this.GetSectionAt(sections, caret, out position, out sectionStart);

					if (typedLiteral)
						break;
				}

				if (section == null || !section.IsEditable)
					break;

				if (!section.IsValidChar(c, position))
					continue;

				text[caret] = section.ConvertChar(c, position);
				caret++;
			}

			textBox.Text = text.ToString();
			textBox.Select(Math.Min(caret, text.Length), 0);
		}

		/// <summary>
		/// Whether the character may be typed when the editor has no mask (any for the masked editor itself).
		/// </summary>
		internal virtual bool IsCharAllowedWithoutMask(char c)
		{
			return true;
		}

		private void ClearRange(List<SectionBase> sections, StringBuilder text, int start, int length)
		{
			for (int i = start; i < start + length && i < text.Length; i++)
			{
				int position, sectionStart;
				SectionBase section = this.GetSectionAt(sections, i, out position, out sectionStart);

				if (section != null && section.IsEditable)
					text[i] = this.PromptChar;
			}
		}

		/// <summary>
		/// Backspace and Delete empty positions (shifting the following characters left), Tab moves between sections as
		/// <see cref="TabNavigation"/> says, Up and Down spin.
		/// </summary>
		private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
		{
			bool hasMask = !string.IsNullOrEmpty(this.MaskResolved);

			if (!hasMask && e.Key != Key.Up && e.Key != Key.Down)
				return;

			TextBox textBox = this._textBox;
			List<SectionBase> sections = this.CreateSections();
			StringBuilder text = new StringBuilder(textBox.Text ?? string.Empty);
			int caret = textBox.SelectionStart;

			switch (e.Key)
			{
				case Key.Back:
				case Key.Delete:
					{
						if (text.Length != MaskParser.GetText(sections, MaskMode.IncludeBoth, this.PromptChar, this.PadChar).Length)
							return;

						if (textBox.SelectionLength > 0)
							this.ClearRange(sections, text, caret, textBox.SelectionLength);
						else
						{
							int index = e.Key == Key.Back ? caret - 1 : caret;
							if (index < 0 || index >= text.Length)
							{
								e.Handled = true;
								return;
							}

							this.DeleteAndShift(sections, text, index);
							caret = index;
						}

						e.Handled = true;
						textBox.Text = text.ToString();
						textBox.Select(caret, 0);
						break;
					}
				case Key.Tab:
					{
						if (this.TabNavigation != MaskedEditTabNavigation.NextSection || (Keyboard.Modifiers & ModifierKeys.Control) != 0)
							return;

						bool back = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
						int start = 0;
						int target = -1;

						foreach (SectionBase section in sections)
						{
							if (section.IsEditable)
							{
								if (!back && start > caret)
								{
									target = start;
									break;
								}

								if (back && start + section.Length < caret)
									target = start;
							}

							start += section.Length;
						}

						if (target >= 0)
						{
							int position, sectionStart;
							SectionBase section = this.GetSectionAt(sections, target, out position, out sectionStart);
							textBox.Select(target, section != null ? section.Length : 0);
							e.Handled = true;
						}

						break;
					}
				case Key.Up:
				case Key.Down:
					if (this.SpinButtonDisplayMode != SpinButtonDisplayMode.Never || this.AcceptsArrowKeysInEditMode != false)
						e.Handled = this.Spin(e.Key == Key.Up);

					break;
			}
		}

		/// <summary>
		/// Empties the position and moves the following characters of its section (or, with <see cref="AllowShiftingAcrossSections"/>,
		/// of the following editable sections as long as they fit) one position to the left.
		/// </summary>
		private void DeleteAndShift(List<SectionBase> sections, StringBuilder text, int index)
		{
			int position, sectionStart;
			SectionBase section = this.GetSectionAt(sections, index, out position, out sectionStart);

			if (section == null || !section.IsEditable)
				return;

			List<KeyValuePair<SectionBase, int>> chain = new List<KeyValuePair<SectionBase, int>>();
			int start = 0;
			bool reached = false;

			foreach (SectionBase s in sections)
			{
				if (s == section)
					reached = true;

				if (reached && s.IsEditable && (s == section || (this.AllowShiftingAcrossSections && s.GetType() == section.GetType())))
				{
					for (int i = 0; i < s.Length; i++)
					{
						if (start + i >= index)
							chain.Add(new KeyValuePair<SectionBase, int>(s, start + i));
					}
				}
				else if (reached && s != section && s.IsEditable)
					break;

				start += s.Length;
			}

			for (int i = 0; i < chain.Count - 1; i++)
			{
				char next = text[chain[i + 1].Value];
				SectionBase target = chain[i].Key;
				int targetPosition = chain[i].Value - this.GetSectionStart(sections, target);

				if (next != this.PromptChar && !target.IsValidChar(next, targetPosition))
				{
					text[chain[i].Value] = this.PromptChar;
					return;
				}

				text[chain[i].Value] = next;
			}

			if (chain.Count > 0)
				text[chain[chain.Count - 1].Value] = this.PromptChar;
		}

		private int GetSectionStart(List<SectionBase> sections, SectionBase target)
		{
			int start = 0;

			foreach (SectionBase section in sections)
			{
				if (section == target)
					return start;

				start += section.Length;
			}

			return start;
		}

		/// <summary>
		/// Puts the selected characters on the clipboard as <see cref="ClipMode"/> says when copying or cutting in edit mode.
		/// </summary>
		private void OnPreviewCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if ((e.Command != ApplicationCommands.Copy && e.Command != ApplicationCommands.Cut) || this._textBox == null
				|| string.IsNullOrEmpty(this.MaskResolved) || !this.IsInEditMode)
				return;

			TextBox textBox = this._textBox;
			List<SectionBase> sections = this.CreateSections();
			string text = textBox.Text ?? string.Empty;
			int start = textBox.SelectionLength > 0 ? textBox.SelectionStart : 0;
			int length = textBox.SelectionLength > 0 ? textBox.SelectionLength : text.Length;
			MaskMode mode = this.ClipMode;
			StringBuilder clip = new StringBuilder();

			for (int i = start; i < start + length && i < text.Length; i++)
			{
				int position, sectionStart;
				SectionBase section = this.GetSectionAt(sections, i, out position, out sectionStart);
				char c = text[i];
				bool isLiteral = section == null || !section.IsEditable;
				bool isEmpty = !isLiteral && c == this.PromptChar;

				if (isLiteral)
				{
					if (mode == MaskMode.IncludeLiterals || mode == MaskMode.IncludeBoth || mode == MaskMode.IncludeLiteralsWithPadding)
						clip.Append(c);
				}
				else if (!isEmpty)
					clip.Append(c);
				else if (mode == MaskMode.IncludePromptChars || mode == MaskMode.IncludeBoth)
					clip.Append(this.PromptChar);
				else if (mode == MaskMode.IncludeLiteralsWithPadding)
					clip.Append(this.PadChar);
			}

			Clipboard.SetText(clip.ToString());

			if (e.Command == ApplicationCommands.Cut && !this.IsReadOnly)
			{
				StringBuilder remaining = new StringBuilder(text);
				this.ClearRange(sections, remaining, start, length);
				textBox.Text = remaining.ToString();
				textBox.Select(start, 0);
			}

			e.Handled = true;
		}

		#endregion //Template and Editing

		#region Spin

		/// <summary>
		/// Changes the value by <see cref="SpinIncrement"/> up or down (numbers and dates), wrapping or stopping at the
		/// constraint's limits per <see cref="SpinWrap"/>. Returns whether the value changed.
		/// </summary>
		internal bool Spin(bool up)
		{
			if (this.IsReadOnly)
				return false;

			// only numbers and dates spin
			Type valueType = Infragistics.CoreUtilities.GetUnderlyingType(this.ValueType);
			List<SectionBase> maskSections = this.CreateSections();
			if (!Infragistics.Windows.Utilities.IsNumericType(valueType) && valueType != typeof(DateTime)
				&& !HasSection<NumberSection>(maskSections) && !HasSection<DateTimeSectionBase>(maskSections))
				return false;

			if (!this.IsInEditMode && !this.StartEditMode())
				return false;

			CultureInfo culture = this.Culture;
			object current;
			Exception error;

			if (!this.ConvertTextToValue(this.Text, out current, out error))
				return false;

			object next;
			Type type = Infragistics.CoreUtilities.GetUnderlyingType(this.ValueType);
			List<SectionBase> sections = this.CreateSections();
			bool isDate = type == typeof(DateTime) || current is DateTime || HasSection<DateTimeSectionBase>(sections);

			if (isDate)
			{
				DateTime date = current is DateTime ? (DateTime)current : DateTime.Today;
				next = this.SpinDate(date, up);
			}
			else
			{
				object converted;
				decimal number = 0m;

				if (current != null && ValueConversionHelper.TryConvert(current, typeof(decimal), culture, null, out converted, out error) && converted != null)
					number = (decimal)converted;
				else if (current != null)
					return false;

				decimal step = 1m;
				if (this.SpinIncrement != null && ValueConversionHelper.TryConvert(this.SpinIncrement, typeof(decimal), culture, null, out converted, out error) && converted != null)
					step = (decimal)converted;

				next = up ? number + step : number - step;
			}

			next = this.ApplySpinLimits(next, up);

			string text;
			object typed;
			if (!ValueConversionHelper.TryConvert(next, this.ValueType, culture, null, out typed, out error)
				|| !this.ConvertValueToText(typed, out text, out error))
				return false;

			this.SetCurrentValue(ValueEditor.TextProperty, text);
			return true;
		}

		private DateTime SpinDate(DateTime date, bool up)
		{
			object increment = this.SpinIncrement;
			int sign = up ? 1 : -1;

			if (increment is TimeSpan)
				return date.Add(up ? (TimeSpan)increment : ((TimeSpan)increment).Negate());

			string text = increment as string;
			if (!string.IsNullOrEmpty(text))
			{
				text = text.Trim();
				char unit = char.ToLowerInvariant(text[text.Length - 1]);
				int amount;

				if (char.IsLetter(unit) && int.TryParse(text.Substring(0, text.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out amount))
				{
					switch (unit)
					{
						case 'y':
							return date.AddYears(sign * amount);
						case 'm':
							return date.AddMonths(sign * amount);
						case 'w':
							return date.AddDays(sign * 7 * amount);
						case 'd':
							return date.AddDays(sign * amount);
						case 'h':
							return date.AddHours(sign * amount);
						case 'n':
							return date.AddMinutes(sign * amount);
						case 's':
							return date.AddSeconds(sign * amount);
					}
				}
			}

			object days;
			Exception error;
			if (increment != null && ValueConversionHelper.TryConvert(increment, typeof(double), CultureInfo.InvariantCulture, null, out days, out error) && days != null)
				return date.AddDays(sign * (double)days);

			return date.AddDays(sign);
		}

		private object ApplySpinLimits(object value, bool up)
		{
			ValueConstraint constraint = this.ValueConstraint;
			if (constraint == null)
				return value;

			CultureInfo culture = this.Culture;
			object min = constraint.MinInclusive;
			object max = constraint.MaxInclusive;

			if (max != null && ValueConversionHelper.Compare(value, max, culture) > 0)
				return this.SpinWrap && min != null ? min : max;

			if (min != null && ValueConversionHelper.Compare(value, min, culture) < 0)
				return this.SpinWrap && max != null ? max : min;

			return value;
		}

		#endregion //Spin
	}

	#endregion //XamMaskedEditor
}
