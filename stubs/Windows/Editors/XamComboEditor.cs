// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Controls.Editors.Primitives;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors.Primitives;

namespace Infragistics.Windows.Editors
{
	#region XamComboEditor

	/// <summary>
	/// Picks its value from a list: the items of <see cref="ItemsProvider"/> (or of its own <see cref="ItemsSource"/>,
	/// <see cref="DisplayMemberPath"/> and <see cref="ValuePath"/>). The value maps to the display text of its item and back;
	/// text that matches no item is refused when <see cref="LimitToList"/> is true, else converted as text. It edits in a ComboBox
	/// (<see cref="ComboBoxStyle"/>) whose drop down shows the pre and post area templates.
	/// </summary>
	[TemplatePart(Name = EditorTemplateParts.FocusSite, Type = typeof(ComboBox))]
	public class XamComboEditor : TextEditorBase
	{
		#region Member Variables

		private static readonly double DefaultMaxDropDownHeight = SystemParameters.PrimaryScreenHeight / 3;

		private readonly ComboBoxItemsProvider _ownProvider = new ComboBoxItemsProvider();
		private ComboBoxItemsProvider _hookedProvider;
		private ComboBox _comboBox;
		private ButtonBase _dropDownButton;

		#endregion //Member Variables

		#region Constructor

		static XamComboEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamComboEditor), new FrameworkPropertyMetadata(typeof(XamComboEditor)));
		}

		/// <summary>
		/// Creates a combo editor.
		/// </summary>
		public XamComboEditor()
		{
			this.HookProvider();
		}

		#endregion //Constructor

		#region Properties

		#region ComboBoxStyle

		/// <summary>
		/// Identifies the <see cref="ComboBoxStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComboBoxStyleProperty = ComboEditor.ComboBoxStyleProperty.AddOwner(typeof(XamComboEditor));

		/// <summary>
		/// The style of the ComboBox the editor edits with.
		/// </summary>
		public Style ComboBoxStyle
		{
			get { return (Style)this.GetValue(XamComboEditor.ComboBoxStyleProperty); }
			set { this.SetValue(XamComboEditor.ComboBoxStyleProperty, value); }
		}

		#endregion //ComboBoxStyle

		#region DisplayMemberPath

		/// <summary>
		/// Identifies the <see cref="DisplayMemberPath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayMemberPathProperty = ComboBoxItemsProvider.DisplayMemberPathProperty.AddOwner(typeof(XamComboEditor),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(XamComboEditor.OnOwnItemsPropertyChanged)));

		/// <summary>
		/// The path from an item of <see cref="ItemsSource"/> to its display text (when no <see cref="ItemsProvider"/> is set).
		/// </summary>
		public string DisplayMemberPath
		{
			get { return (string)this.GetValue(XamComboEditor.DisplayMemberPathProperty); }
			set { this.SetValue(XamComboEditor.DisplayMemberPathProperty, value); }
		}

		#endregion //DisplayMemberPath

		#region DisplayValueSource

		/// <summary>
		/// Identifies the <see cref="DisplayValueSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayValueSourceProperty = DependencyProperty.Register("DisplayValueSource",
			typeof(DisplayValueSource), typeof(XamComboEditor), new FrameworkPropertyMetadata(DisplayValueSource.DisplayText, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Whether the display text outside edit mode is the item's display text or the value's own text.
		/// </summary>
		public DisplayValueSource DisplayValueSource
		{
			get { return (DisplayValueSource)this.GetValue(XamComboEditor.DisplayValueSourceProperty); }
			set { this.SetValue(XamComboEditor.DisplayValueSourceProperty, value); }
		}

		#endregion //DisplayValueSource

		#region DropDownButtonDisplayMode

		/// <summary>
		/// Identifies the <see cref="DropDownButtonDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownButtonDisplayModeProperty = DependencyProperty.Register("DropDownButtonDisplayMode",
			typeof(DropDownButtonDisplayMode), typeof(XamComboEditor), new FrameworkPropertyMetadata(DropDownButtonDisplayMode.MouseOver));

		/// <summary>
		/// When the drop down button shows outside edit mode (in edit mode the ComboBox shows its own).
		/// </summary>
		public DropDownButtonDisplayMode DropDownButtonDisplayMode
		{
			get { return (DropDownButtonDisplayMode)this.GetValue(XamComboEditor.DropDownButtonDisplayModeProperty); }
			set { this.SetValue(XamComboEditor.DropDownButtonDisplayModeProperty, value); }
		}

		#endregion //DropDownButtonDisplayMode

		#region DropDownButtonStyle

		/// <summary>
		/// Identifies the <see cref="DropDownButtonStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownButtonStyleProperty = ComboEditor.DropDownButtonStyleProperty.AddOwner(typeof(XamComboEditor));

		/// <summary>
		/// The style of the drop down button shown outside edit mode.
		/// </summary>
		public Style DropDownButtonStyle
		{
			get { return (Style)this.GetValue(XamComboEditor.DropDownButtonStyleProperty); }
			set { this.SetValue(XamComboEditor.DropDownButtonStyleProperty, value); }
		}

		#endregion //DropDownButtonStyle

		#region DropDownResizeMode

		/// <summary>
		/// Identifies the <see cref="DropDownResizeMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownResizeModeProperty = DependencyProperty.Register("DropDownResizeMode",
			typeof(PopupResizeMode), typeof(XamComboEditor), new FrameworkPropertyMetadata(PopupResizeMode.None));

		/// <summary>
		/// Whether the user may resize the drop down. The field settings pass it on; this stand-in does not act on it.
		/// </summary>
		public PopupResizeMode DropDownResizeMode
		{
			get { return (PopupResizeMode)this.GetValue(XamComboEditor.DropDownResizeModeProperty); }
			set { this.SetValue(XamComboEditor.DropDownResizeModeProperty, value); }
		}

		#endregion //DropDownResizeMode

		#region IsEditable

		/// <summary>
		/// Identifies the <see cref="IsEditable"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable",
			typeof(bool), typeof(XamComboEditor), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Whether text can be typed (else a value can only be picked from the list).
		/// </summary>
		public bool IsEditable
		{
			get { return (bool)this.GetValue(XamComboEditor.IsEditableProperty); }
			set { this.SetValue(XamComboEditor.IsEditableProperty, value); }
		}

		#endregion //IsEditable

		#region ItemsProvider

		/// <summary>
		/// Identifies the <see cref="ItemsProvider"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsProviderProperty = DependencyProperty.Register("ItemsProvider",
			typeof(ComboBoxItemsProvider), typeof(XamComboEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(XamComboEditor.OnItemsProviderChanged)));

		private static void OnItemsProviderChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamComboEditor editor = (XamComboEditor)target;

			editor.HookProvider();
			editor.OnItemsChanged();
		}

		/// <summary>
		/// The items to pick from, shared with other editors; null to use the editor's own <see cref="ItemsSource"/>.
		/// </summary>
		public ComboBoxItemsProvider ItemsProvider
		{
			get { return (ComboBoxItemsProvider)this.GetValue(XamComboEditor.ItemsProviderProperty); }
			set { this.SetValue(XamComboEditor.ItemsProviderProperty, value); }
		}

		/// <summary>
		/// The provider in use: <see cref="ItemsProvider"/>, or one made of the editor's own items properties.
		/// </summary>
		internal ComboBoxItemsProvider ItemsProviderResolved
		{
			get { return this.ItemsProvider ?? this._ownProvider; }
		}

		#endregion //ItemsProvider

		#region ItemsSource

		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = ComboBoxItemsProvider.ItemsSourceProperty.AddOwner(typeof(XamComboEditor),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(XamComboEditor.OnOwnItemsPropertyChanged)));

		/// <summary>
		/// The items to pick from (when no <see cref="ItemsProvider"/> is set).
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)this.GetValue(XamComboEditor.ItemsSourceProperty); }
			set { this.SetValue(XamComboEditor.ItemsSourceProperty, value); }
		}

		private static void OnOwnItemsPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamComboEditor editor = (XamComboEditor)target;
			DependencyProperty providerProperty;

			if (e.Property == XamComboEditor.ItemsSourceProperty)
				providerProperty = ComboBoxItemsProvider.ItemsSourceProperty;
			else if (e.Property == XamComboEditor.DisplayMemberPathProperty)
				providerProperty = ComboBoxItemsProvider.DisplayMemberPathProperty;
			else
				providerProperty = ComboBoxItemsProvider.ValuePathProperty;

			// the own provider raises ItemsChanged, which resyncs the editor when it is the one in use
			editor._ownProvider.SetValue(providerProperty, e.NewValue);
		}

		#endregion //ItemsSource

		#region LimitToList

		/// <summary>
		/// Identifies the <see cref="LimitToList"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LimitToListProperty = DependencyProperty.Register("LimitToList",
			typeof(bool), typeof(XamComboEditor), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(ValueEditor.OnDerivedConversionPropertyChanged)));

		/// <summary>
		/// Whether only the values of the items are valid (typed text must match an item).
		/// </summary>
		public bool LimitToList
		{
			get { return (bool)this.GetValue(XamComboEditor.LimitToListProperty); }
			set { this.SetValue(XamComboEditor.LimitToListProperty, value); }
		}

		#endregion //LimitToList

		#region MaxDropDownHeight

		/// <summary>
		/// Identifies the <see cref="MaxDropDownHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register("MaxDropDownHeight",
			typeof(double), typeof(XamComboEditor), new FrameworkPropertyMetadata(XamComboEditor.DefaultMaxDropDownHeight));

		/// <summary>
		/// The greatest height of the drop down.
		/// </summary>
		public double MaxDropDownHeight
		{
			get { return (double)this.GetValue(XamComboEditor.MaxDropDownHeightProperty); }
			set { this.SetValue(XamComboEditor.MaxDropDownHeightProperty, value); }
		}

		#endregion //MaxDropDownHeight

		#region MaxDropDownWidth

		/// <summary>
		/// Identifies the <see cref="MaxDropDownWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaxDropDownWidthProperty = DependencyProperty.Register("MaxDropDownWidth",
			typeof(double), typeof(XamComboEditor), new FrameworkPropertyMetadata(double.PositiveInfinity));

		/// <summary>
		/// The greatest width of the drop down.
		/// </summary>
		public double MaxDropDownWidth
		{
			get { return (double)this.GetValue(XamComboEditor.MaxDropDownWidthProperty); }
			set { this.SetValue(XamComboEditor.MaxDropDownWidthProperty, value); }
		}

		#endregion //MaxDropDownWidth

		#region MinDropDownWidth

		/// <summary>
		/// Identifies the <see cref="MinDropDownWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MinDropDownWidthProperty = DependencyProperty.Register("MinDropDownWidth",
			typeof(double), typeof(XamComboEditor), new FrameworkPropertyMetadata(0.0));

		/// <summary>
		/// The least width of the drop down.
		/// </summary>
		public double MinDropDownWidth
		{
			get { return (double)this.GetValue(XamComboEditor.MinDropDownWidthProperty); }
			set { this.SetValue(XamComboEditor.MinDropDownWidthProperty, value); }
		}

		#endregion //MinDropDownWidth

		#region PostDropDownAreaTemplate

		/// <summary>
		/// Identifies the <see cref="PostDropDownAreaTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PostDropDownAreaTemplateProperty = ComboEditor.PostDropDownAreaTemplateProperty.AddOwner(typeof(XamComboEditor));

		/// <summary>
		/// The template of an area below the list in the drop down (its content is the editor).
		/// </summary>
		public DataTemplate PostDropDownAreaTemplate
		{
			get { return (DataTemplate)this.GetValue(XamComboEditor.PostDropDownAreaTemplateProperty); }
			set { this.SetValue(XamComboEditor.PostDropDownAreaTemplateProperty, value); }
		}

		#endregion //PostDropDownAreaTemplate

		#region PreDropDownAreaTemplate

		/// <summary>
		/// Identifies the <see cref="PreDropDownAreaTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PreDropDownAreaTemplateProperty = ComboEditor.PreDropDownAreaTemplateProperty.AddOwner(typeof(XamComboEditor));

		/// <summary>
		/// The template of an area above the list in the drop down (its content is the editor).
		/// </summary>
		public DataTemplate PreDropDownAreaTemplate
		{
			get { return (DataTemplate)this.GetValue(XamComboEditor.PreDropDownAreaTemplateProperty); }
			set { this.SetValue(XamComboEditor.PreDropDownAreaTemplateProperty, value); }
		}

		#endregion //PreDropDownAreaTemplate

		#region ValuePath

		/// <summary>
		/// Identifies the <see cref="ValuePath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValuePathProperty = ComboBoxItemsProvider.ValuePathProperty.AddOwner(typeof(XamComboEditor),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(XamComboEditor.OnOwnItemsPropertyChanged)));

		/// <summary>
		/// The path from an item of <see cref="ItemsSource"/> to its value (when no <see cref="ItemsProvider"/> is set).
		/// </summary>
		public string ValuePath
		{
			get { return (string)this.GetValue(XamComboEditor.ValuePathProperty); }
			set { this.SetValue(XamComboEditor.ValuePathProperty, value); }
		}

		#endregion //ValuePath

		#endregion //Properties

		#region Conversion

		internal override string ValueToEditText(object value, CultureInfo culture)
		{
			string text;

			if (!(value == null || value is DBNull) && this.ItemsProviderResolved.TryGetDisplayText(value, this.FormatProvider ?? culture, out text))
				return text;

			return base.ValueToEditText(value, culture);
		}

		internal override object EditTextToValue(string text, Type targetType, CultureInfo culture)
		{
			object value;

			if (string.IsNullOrEmpty(text))
				return null;

			if (this.ItemsProviderResolved.TryGetValue(text, this.FormatProvider ?? culture, out value))
				return value;

			if (this.LimitToList)
				throw new FormatException(string.Format("'{0}' is not one of the items.", text));

			return base.EditTextToValue(text, targetType, culture);
		}

		internal override string ValueToDisplayText(object value, CultureInfo culture)
		{
			if (value == null || value is DBNull)
				return base.ValueToDisplayText(value, culture);

			if (this.DisplayValueSource == DisplayValueSource.Value)
				return Internal.ValueConversionHelper.ToText(value, this.Format, this.FormatProvider ?? culture);

			return this.ValueToEditText(value, culture);
		}

		/// <summary>
		/// With <see cref="LimitToList"/>, only a value of an item is valid.
		/// </summary>
		public override bool ValidateValue(object value, out Exception error)
		{
			if (!base.ValidateValue(value, out error))
				return false;

			if (this.LimitToList && !(value == null || value is DBNull))
			{
				bool found;
				this.ItemsProviderResolved.FindItemByValue(value, this.FormatProvider ?? this.Culture, out found);

				if (!found)
				{
					error = new ArgumentException("The value is not one of the items.");
					return false;
				}
			}

			return true;
		}

		private void HookProvider()
		{
			ComboBoxItemsProvider provider = this.ItemsProviderResolved;

			if (provider == this._hookedProvider)
				return;

			if (this._hookedProvider != null)
				this._hookedProvider.ItemsChanged -= this.OnProviderItemsChanged;

			this._hookedProvider = provider;
			provider.ItemsChanged += this.OnProviderItemsChanged;
		}

		private void OnProviderItemsChanged(object sender, EventArgs e)
		{
			if (sender == this.ItemsProviderResolved)
				this.OnItemsChanged();
		}

		private void OnItemsChanged()
		{
			this.InitializeComboBox();
			ValueEditor.OnDerivedConversionPropertyChanged(this, new DependencyPropertyChangedEventArgs());
		}

		#endregion //Conversion

		#region Template

		/// <summary>
		/// Hooks the ComboBox (PART_FocusSite) of the edit template and the drop down button (PART_DropDownButton) of the display template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (this._comboBox != null)
				this._comboBox.DropDownOpened -= this.OnDropDownOpened;

			if (this._dropDownButton != null)
				this._dropDownButton.Click -= this.OnDropDownButtonClick;

			base.OnApplyTemplate();

			this._comboBox = this.GetTemplateChild(EditorTemplateParts.FocusSite) as ComboBox;
			this._dropDownButton = this.GetTemplateChild("PART_DropDownButton") as ButtonBase;

			if (this._comboBox != null)
			{
				this.InitializeComboBox();
				this._comboBox.DropDownOpened += this.OnDropDownOpened;
			}

			if (this._dropDownButton != null)
				this._dropDownButton.Click += this.OnDropDownButtonClick;
		}

		private void InitializeComboBox()
		{
			ComboBox comboBox = this._comboBox;
			if (comboBox == null)
				return;

			ComboBoxItemsProvider provider = this.ItemsProviderResolved;

			comboBox.DisplayMemberPath = provider.DisplayMemberPath;
			comboBox.SelectedValuePath = provider.ValuePath;
			comboBox.ItemsSource = provider.ItemsSource;
		}

		private void OnDropDownButtonClick(object sender, RoutedEventArgs e)
		{
			if (!this.StartEditMode())
				return;

			this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
			{
				if (this._comboBox != null && this.IsInEditMode)
				{
					this._comboBox.Focus();
					this._comboBox.IsDropDownOpen = true;
				}
			}));
		}

		/// <summary>
		/// Puts the pre and post areas and the resize grip around the list of the ComboBox's drop down, and applies the width limits.
		/// </summary>
		private void OnDropDownOpened(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			Popup popup = comboBox.Template != null ? comboBox.Template.FindName("PART_Popup", comboBox) as Popup : null;

			if (popup == null)
				return;

			EditorDropDownArea area = popup.Child as EditorDropDownArea;

			if (area == null && popup.Child != null)
			{
				UIElement list = popup.Child;
				popup.Child = null;
				area = new EditorDropDownArea(list);
				popup.Child = area;
			}

			if (area != null)
				area.Initialize(this, this.PreDropDownAreaTemplate, this.PostDropDownAreaTemplate,
					this.MinDropDownWidth, this.MaxDropDownWidth, this.MaxDropDownHeight);
		}

		#endregion //Template
	}

	#endregion //XamComboEditor
}
