// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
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
		/// Whether deleting a character shifts the characters of the following sections too. The field settings pass it on; this stand-in does not act on it.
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
		/// Which characters a copy or cut puts on the clipboard. The field settings pass it on; this stand-in does not act on it.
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
		/// What is selected when the editor enters edit mode or the user selects all. The field settings pass it on; this stand-in does not act on it.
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
		/// When spin buttons are shown. The field settings pass it on; this stand-in does not act on it.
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
		/// The style of the spin buttons. The field settings pass it on; this stand-in does not act on it.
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
		/// How much a spin changes the value. The field settings pass it on; this stand-in does not act on it.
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
		/// Whether spinning past the minimum or maximum wraps to the other end. The field settings pass it on; this stand-in does not act on it.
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
		/// Whether Tab moves to the next section before it leaves the editor. The field settings pass it on; this stand-in does not act on it.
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
				// the text does not fit the mask (it is not a valid value); the sections keep what they could take
			}
		}

		#endregion //Conversion

		#region Template and Editing

		/// <summary>
		/// Hooks the edit text box (PART_FocusSite) of the template, so that typing fills the positions of the mask.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (this._textBox != null)
			{
				this._textBox.PreviewTextInput -= this.OnTextBoxPreviewTextInput;
				this._textBox.PreviewKeyDown -= this.OnTextBoxPreviewKeyDown;
			}

			base.OnApplyTemplate();

			this._textBox = this.GetTemplateChild(EditorTemplateParts.FocusSite) as TextBox;

			if (this._textBox != null)
			{
				this._textBox.PreviewTextInput += this.OnTextBoxPreviewTextInput;
				this._textBox.PreviewKeyDown += this.OnTextBoxPreviewKeyDown;
			}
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
			// without a mask the text box takes the text as typed
			if (string.IsNullOrEmpty(e.Text) || string.IsNullOrEmpty(this.MaskResolved))
				return;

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

		// puts the prompt character in the editable positions of the range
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
		/// Backspace and Delete empty the selected positions, else the position before (Backspace) or at (Delete) the caret.
		/// </summary>
		private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if ((e.Key != Key.Back && e.Key != Key.Delete) || string.IsNullOrEmpty(this.MaskResolved))
				return;

			TextBox textBox = this._textBox;
			List<SectionBase> sections = this.CreateSections();
			StringBuilder text = new StringBuilder(textBox.Text ?? string.Empty);
			int caret = textBox.SelectionStart;

			if (text.Length != MaskParser.GetText(sections, MaskMode.IncludeBoth, this.PromptChar, this.PadChar).Length)
				return;

			e.Handled = true;

			if (textBox.SelectionLength > 0)
				this.ClearRange(sections, text, caret, textBox.SelectionLength);
			else
			{
				int index = e.Key == Key.Back ? caret - 1 : caret;

				if (index < 0 || index >= text.Length)
					return;

				this.ClearRange(sections, text, index, 1);
				caret = index;
			}

			textBox.Text = text.ToString();
			textBox.Select(caret, 0);
		}

		#endregion //Template and Editing
	}

	#endregion //XamMaskedEditor
}
