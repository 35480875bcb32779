// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
	#region XamDateTimeEditor

	/// <summary>
	/// Edits a date (a DateTime by default) through a date mask (the culture's short date, "{date}", unless
	/// <see cref="XamMaskedEditor.Mask"/> says otherwise), with a drop down calendar when <see cref="AllowDropDown"/> is true.
	/// </summary>
	[TemplatePart(Name = "PART_Calendar", Type = typeof(System.Windows.Controls.Calendar))]
	public class XamDateTimeEditor : XamMaskedEditor
	{
		#region Member Variables

		private System.Windows.Controls.Calendar _calendar;

		#endregion //Member Variables

		#region Constructor

		static XamDateTimeEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDateTimeEditor), new FrameworkPropertyMetadata(typeof(XamDateTimeEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamDateTimeEditor), new FrameworkPropertyMetadata(typeof(DateTime)));
		}

		/// <summary>
		/// Creates a date editor.
		/// </summary>
		public XamDateTimeEditor()
		{
		}

		#endregion //Constructor

		#region Properties

		#region AllowDropDown

		/// <summary>
		/// Identifies the <see cref="AllowDropDown"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowDropDownProperty = DependencyProperty.Register("AllowDropDown",
			typeof(bool), typeof(XamDateTimeEditor), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Whether the edit template offers a drop down calendar to pick the date.
		/// </summary>
		public bool AllowDropDown
		{
			get { return (bool)this.GetValue(XamDateTimeEditor.AllowDropDownProperty); }
			set { this.SetValue(XamDateTimeEditor.AllowDropDownProperty, value); }
		}

		#endregion //AllowDropDown

		#region EraDisplayMode

		/// <summary>
		/// Identifies the <see cref="EraDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EraDisplayModeProperty = DependencyProperty.Register("EraDisplayMode",
			typeof(EraDisplayMode), typeof(XamDateTimeEditor), new FrameworkPropertyMetadata(EraDisplayMode.None));

		/// <summary>
		/// Whether the display text shows the era of the date. The field settings pass it on; this stand-in does not act on it.
		/// </summary>
		public EraDisplayMode EraDisplayMode
		{
			get { return (EraDisplayMode)this.GetValue(XamDateTimeEditor.EraDisplayModeProperty); }
			set { this.SetValue(XamDateTimeEditor.EraDisplayModeProperty, value); }
		}

		#endregion //EraDisplayMode

		#endregion //Properties

		#region Methods

		internal override string DefaultMask
		{
			get { return "{date}"; }
		}

		/// <summary>
		/// Hooks the drop down calendar (PART_Calendar) of the template: picking a date sets the value (keeping its time).
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (this._calendar != null)
				this._calendar.SelectedDatesChanged -= this.OnCalendarSelectedDatesChanged;

			base.OnApplyTemplate();

			this._calendar = this.GetTemplateChild("PART_Calendar") as System.Windows.Controls.Calendar;

			if (this._calendar != null)
			{
				if (this.Value is DateTime)
				{
					this._calendar.SelectedDate = ((DateTime)this.Value).Date;
					this._calendar.DisplayDate = ((DateTime)this.Value).Date;
				}

				this._calendar.SelectedDatesChanged += this.OnCalendarSelectedDatesChanged;
			}
		}

		private void OnCalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			DateTime? picked = this._calendar.SelectedDate;

			if (picked == null || this.IsReadOnly || !this.AllowDropDown)
				return;

			DateTime date = picked.Value.Date;
			if (this.Value is DateTime)
				date = date.Add(((DateTime)this.Value).TimeOfDay);

			object value;
			string text;
			Exception error;

			if (!Internal.ValueConversionHelper.TryConvert(date, this.ValueType, this.Culture, null, out value, out error)
				|| !this.ConvertValueToText(value, out text, out error))
				return;

			if (!this.IsInEditMode)
				this.StartEditMode();

			this.SetCurrentValue(ValueEditor.TextProperty, text);
		}

		#endregion //Methods
	}

	#endregion //XamDateTimeEditor
}
