using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
    #region MaskedTextField Class

    /// <summary>
    /// A <see cref="Field"/> which provides the ability to restrict user-entry using a Mask.
    /// </summary>
    /// <remarks>
    /// <p class="body">The XamMaskedEditor editor provides the ability to mask user-input based on a Mask, PromptChar, and PadChar. This field provides the ability to use the XamMaskedEditor in a <b>DataPresenter</b>.</p>
    /// <p class="body">The code snippet below shows a simple example of how to use the MaskedTextField:</p>
    /// <p class="code"><u>Markup</u></p>
    /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
    ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
    ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
    ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
    ///     &lt;igDP:XamDataGrid.FieldSettings>
    ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
    ///     &lt;/igDP:XamDataGrid.FieldSettings>
    ///     &lt;igDP:XamDataGrid.Resources>
    ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
    ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
    ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" />
    ///         &lt;/igDP:FieldLayout>
    ///     &lt;/igDP:XamDataGrid.Resources>
    ///     &lt;igDP:XamDataGrid.FieldLayouts>
    ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
    ///             &lt;igDP:FieldLayout.Settings>
    ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
    ///             &lt;/igDP:FieldLayout.Settings>
    ///         &lt;/igDP:FieldLayout>
    ///     &lt;/igDP:XamDataGrid.FieldLayouts>
    /// &lt;/igDP:XamDataGrid></p>
    /// <p class="code"><u>Code-Behind</u></p>
    /// <p class="code">FieldLayout layout = new FieldLayout();
    /// MaskedTextField mtf = new MaskedTextField( );
    /// mtf.Label = "Part Number";
    /// mtf.Name = "F2";
    /// mtf.LabelWidth = 175;
    /// mtf.Mask = "AA-999";
    /// layout.Fields.Add(mtf);</p>
    /// </remarks>
    /// <seealso cref="Field"/>
    /// <seealso cref="TextFieldBase"/>
    [StyleTypedProperty(Property = "SpinButtonStyle", StyleTargetType = typeof(RepeatButton))]
    public class MaskedTextField : TextFieldBase
    {
        #region Properties

        #region EditorProperties

        #region AllowShiftingAcrossSections

        /// <summary>
        /// Identifies the <see cref="AllowShiftingAcrossSections"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AllowShiftingAcrossSectionsProperty = DependencyProperty.Register("AllowShiftingAcrossSections",
            typeof(Nullable<bool>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnAllowShiftingAcrossSectionsChanged)));

        private static void OnAllowShiftingAcrossSectionsChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.AllowShiftingAcrossSections, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether characters may be shifted across the sections of the mask while the user edits the value.
        /// </summary>	
        /// <seealso cref="AllowShiftingAcrossSectionsProperty"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public Nullable<bool> AllowShiftingAcrossSections
        {
            get
            {
                return (Nullable<bool>)this.GetValue(AllowShiftingAcrossSectionsProperty);
            }
            set
            {
                this.SetValue(AllowShiftingAcrossSectionsProperty, value);
            }
        }

        #endregion //AllowShiftingAcrossSections

        #region AutoFillDate

        /// <summary>
        /// Identifies the <see cref="AutoFillDate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AutoFillDateProperty = DependencyProperty.Register("AutoFillDate",
            typeof(Nullable<AutoFillDate>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnAutoFillDateChanged)));

        private static void OnAutoFillDateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.AutoFillDate, e.NewValue);
        }

        /// <summary>
        /// Gets or sets how the missing parts of a partially entered date are filled in when a date <see cref="Mask"/> is used.
        /// </summary>	
        /// <seealso cref="AutoFillDateProperty"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<AutoFillDate>))]
        public Nullable<AutoFillDate> AutoFillDate
        {
            get
            {
                return (Nullable<AutoFillDate>)this.GetValue(MaskedTextField.AutoFillDateProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.AutoFillDateProperty, value);
            }
        }

        #endregion //AutoFillDate

        #region ClipMode

        /// <summary>
        /// Identifies the <see cref="ClipMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ClipModeProperty = DependencyProperty.Register("ClipMode",
            typeof(Nullable<MaskMode>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnClipModeChanged)));

        private static void OnClipModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.ClipMode, e.NewValue);
        }

        /// <summary>
        /// Gets or sets how the value is formatted when it is copied or cut to the clipboard.
        /// </summary>	
        /// <remarks>
        /// <p class="body">The mode can be set in a variable inside your application to allow your code to set the desired mode within your code block (i.e., either at run-time or through the Code-Behind). If you wish to set this property in the XAML you could set it using ClipMode="Raw" The code snippet below shows how to set this property in the XAML.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" ClipMode="Raw" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.ClipMode = MaskMode.Raw;
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameters that should match this property are: ClipMode = "Raw" in XAML or mtf.ClipMode = MaskMode.Raw; in Code-Behind.</p>
        /// </remarks>
        /// <seealso cref="ClipModeProperty"/>
        /// <seealso cref="DataModeProperty"/>
        /// <seealso cref="DisplayModeProperty"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<MaskMode>))]
        public Nullable<MaskMode> ClipMode
        {
            get
            {
                return (Nullable<MaskMode>)this.GetValue(MaskedTextField.ClipModeProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.ClipModeProperty, value);
            }
        }

        #endregion //ClipMode

        #region DataMode

        /// <summary>
        /// Identifies the <see cref="DataMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DataModeProperty = DependencyProperty.Register("DataMode",
            typeof(Nullable<MaskMode>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnDataModeChanged)));

        private static void OnDataModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.DataMode, e.NewValue);
        }

        /// <summary>
        /// Gets or sets how the when the value obtained from the editor is formatted for the data source.
        /// </summary>	
        /// <remarks>
        /// <p class="body">The mode can be set in a variable inside your application to allow your code to set the desired mode within your code block (i.e., either at run-time or through the Code-Behind). If you wish to set this property in the XAML you could set it using DataMode="Raw" The code snippet below shows how to set this property in the XAML.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" DataMode="Raw" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.DataMode = MaskMode.Raw;
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameters that should match this property are: DataMode = "Raw" in XAML or mtf.DataMode = MaskMode.Raw; in Code-Behind.</p>
        /// </remarks>
        /// <seealso cref="ClipModeProperty"/>
        /// <seealso cref="DataModeProperty"/>
        /// <seealso cref="DisplayModeProperty"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<MaskMode>))]
        public Nullable<MaskMode> DataMode
        {
            get
            {
                return (Nullable<MaskMode>)this.GetValue(MaskedTextField.DataModeProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.DataModeProperty, value);
            }
        }

        #endregion //DataMode

        #region DisplayMode

        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode",
            typeof(Nullable<MaskMode>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnDisplayModeChanged)));

        private static void OnDisplayModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.DisplayMode, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the mode in which the value should be displayed.
        /// </summary>	
        /// <remarks>
        /// <p class="body">The mode can be set in a variable inside your application to allow your code to set the desired mode within your code block (i.e., either at run-time or through the Code-Behind). If you wish to set this property in the XAML you could set it using DisplayMode="Raw" The code snippet below shows how to set this property in the XAML.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" DisplayMode="Raw" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.DisplayMode = MaskMode.Raw;
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameters that should match this property are: DisplayMode = "Raw" in XAML or mtf.DisplayMode = MaskMode.Raw; in Code-Behind.</p>
        /// </remarks>
        /// <seealso cref="ClipModeProperty"/>
        /// <seealso cref="DataModeProperty"/>
        /// <seealso cref="DisplayModeProperty"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<MaskMode>))]
        public Nullable<MaskMode> DisplayMode
        {
            get
            {
                return (Nullable<MaskMode>)this.GetValue(MaskedTextField.DisplayModeProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.DisplayModeProperty, value);
            }
        }

        #endregion //DisplayMode

        #region Mask

        /// <summary>
        /// Identifies the <see cref="Mask"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MaskProperty = XamMaskedEditor.MaskProperty.AddOwner(typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnMaskChanged)));

        private static void OnMaskChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.Mask, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the mask used to control the user input
        /// </summary>	
        /// <value>
        /// <p class="body">This mask is based on the mask rules that are discussed in the "Understanding XamMaskedEditor | Mask" topic.</p>
        /// </value>
        /// <remarks>
        /// <p class="body">The MaskedTextField similates the XamMaskedEditor's output with its <see cref="Field"/> properties. The following example specifies a MaskedTextField with a Mask specified.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameter that should match this property is: Mask = "AA-999".</p>
        /// </remarks>
        /// <seealso cref="MaskProperty"/>
        public string Mask
        {
            get
            {
                return (string)this.GetValue(MaskedTextField.MaskProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.MaskProperty, value);
            }
        }

        #endregion //Mask

        #region PadChar

        /// <summary>
        /// Identifies the <see cref="PadChar"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PadCharProperty = DependencyProperty.Register("PadChar",
            typeof(Nullable<char>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnPadCharChanged)));

        private static void OnPadCharChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.PadChar, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the character that will be used to replace characters that the user has not entered where not overridden by prompt chars and if their type matches the cell's mask.
        /// </summary>	
        /// <remarks>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" PadChar="*" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.PadChar = '*';
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameter that should match this property is: PadChar = "*" in XAML or mtf.PadChar = '*'; in Code-Behind.</p>
        /// </remarks>
        /// <seealso cref="PadCharProperty"/>
        /// <seealso cref="PromptChar"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<char>))]
        public Nullable<char> PadChar
        {
            get
            {
                return (Nullable<char>)this.GetValue(MaskedTextField.PadCharProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.PadCharProperty, value);
            }
        }

        #endregion //PadChar

        #region PromptChar

        /// <summary>
        /// Identifies the <see cref="PromptChar"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PromptCharProperty = DependencyProperty.Register("PromptChar",
            typeof(Nullable<char>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnPromptCharChanged)));

        private static void OnPromptCharChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.PromptChar, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the character that represents the editable portions of the XamMaskedEditor's display mask.
        /// </summary>	
        /// <remarks>
        /// <p class="body">The prompt character is displayed in each editable position that the user has not yet filled in.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" PromptChar="." />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set this through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.PromptChar = '.';
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to construct a similar <see cref="FieldLayout"/> to the one above. The parameter that should match this property is: PromptChar="." in XAML or mtf.PromptChar = '.'; in Code-Behind.</p>
        /// </remarks>
        /// <seealso cref="PromptCharProperty"/>
        /// <seealso cref="PadChar"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<char>))]
        public Nullable<char> PromptChar
        {
            get
            {
                return (Nullable<char>)this.GetValue(MaskedTextField.PromptCharProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.PromptCharProperty, value);
            }
        }

        #endregion //PromptChar

        #region SelectAllBehavior

        /// <summary>
        /// Identifies the <see cref="SelectAllBehavior"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SelectAllBehaviorProperty = DependencyProperty.Register("SelectAllBehavior",
            typeof(Nullable<MaskSelectAllBehavior>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSelectAllBehaviorChanged)));

        private static void OnSelectAllBehaviorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.SelectAllBehavior, e.NewValue);
        }

        /// <summary>
        /// Gets or sets a value that determines how to respond to several user commands as they relate to selecting all the text in the edit-area.
        /// </summary>
        /// <seealso cref="SelectAllBehaviorProperty"/>
        [TypeConverter(typeof(Helpers.NullableConverter<MaskSelectAllBehavior>))]
        public Nullable<MaskSelectAllBehavior> SelectAllBehavior
        {
            get
            {
                return (Nullable<MaskSelectAllBehavior>)this.GetValue(MaskedTextField.SelectAllBehaviorProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.SelectAllBehaviorProperty, value);
            }
        }

        #endregion //SelectAllBehavior

        #region SpinButtonDisplayMode

        /// <summary>
        /// Identifies the <see cref="SpinButtonDisplayMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SpinButtonDisplayModeProperty = DependencyProperty.Register("SpinButtonDisplayMode",
            typeof(Nullable<SpinButtonDisplayMode>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSpinButtonDisplayModeChanged)));

        private static void OnSpinButtonDisplayModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.SpinButtonDisplayMode, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether or not to show the spin buttons
        /// </summary>	
        /// <seealso cref="SpinButtonDisplayModeProperty"/>
        /// <seealso cref="SpinButtonStyle"/>
        /// <seealso cref="SpinIncrement"/>
        /// <seealso cref="SpinWrap"/>
        [Bindable(true)]
        [TypeConverterAttribute(typeof(Helpers.NullableConverter<SpinButtonDisplayMode>))]
        public Nullable<SpinButtonDisplayMode> SpinButtonDisplayMode
        {
            get
            {
                return (Nullable<SpinButtonDisplayMode>)this.GetValue(MaskedTextField.SpinButtonDisplayModeProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.SpinButtonDisplayModeProperty, value);
            }
        }

        #endregion //SpinButtonDisplayMode

        #region SpinButtonStyle

        /// <summary>
        /// Identifies the <see cref="SpinButtonStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SpinButtonStyleProperty = XamMaskedEditor.SpinButtonStyleProperty.AddOwner(typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSpinButtonStyleChanged)));

        private static void OnSpinButtonStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.SpinButtonStyle, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the style which will be applied to the spin buttons.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property allows you to apply a style to the spin buttons, which are of type RepeatButton. The code snippet below shows how to set this property in the XAML.</p>
        /// <p class="code"><u>Markup</u></p>
        /// <p class="code">&lt;igDP:XamDataGrid NewRecordPlacement="FixedAtTopOrLeft">
        ///     &lt;igDP:XamDataGrid.FieldLayoutSettings>
        ///         &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///     &lt;/igDP:XamDataGrid.FieldLayoutSettings>
        ///     &lt;igDP:XamDataGrid.FieldSettings>
        ///         &lt;igDP:FieldSettings LabelLocation="InCellLeft">&lt;/igDP:FieldSettings>
        ///     &lt;/igDP:XamDataGrid.FieldSettings>
        ///     &lt;igDP:XamDataGrid.Resources>
        ///         &lt;igDP:FieldLayout x:Key="FieldLayout1">
        ///             &lt;igDP:TextField Label="Text w/o mask" Name="field1" />
        ///             &lt;igDP:MaskedTextField Label="Part Number" Name="field2" Mask="AA-999" LabelWidth="175" SpinButtonStyle="{StaticResource SpinButtonStyle}" />
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.Resources>
        ///     &lt;igDP:XamDataGrid.FieldLayouts>
        ///         &lt;igDP:FieldLayout Reference="FieldLayout1">
        ///             &lt;igDP:FieldLayout.Settings>
        ///                 &lt;igDP:FieldLayoutSettings AllowAddNew="True">&lt;/igDP:FieldLayoutSettings>
        ///             &lt;/igDP:FieldLayout.Settings>
        ///         &lt;/igDP:FieldLayout>
        ///     &lt;/igDP:XamDataGrid.FieldLayouts>
        /// &lt;/igDP:XamDataGrid></p>
        /// <p class="body">However, if you would like to set a custom style through the Xam<b>DataPresenter</b> component in the CodeBehind, the steps you would need to perform are outlined below:</p>
        /// <p class="body">1) Create a FieldLayout.</p>
        /// <p class="body">2) Create a MaskedTextField and specify a Mask for it.</p>
        /// <p class="body">3) Add the MaskedTextField to the FieldLayout.</p>
        /// <p class="body">4) Add the FieldLayout to the DataPresenter.</p>
        /// <p class="body">The following code snippet contains the code you would need:</p>
        /// <p class="code"><u>Code-Behind</u></p>
        /// <p class="code">FieldLayout layout = new FieldLayout();
        /// MaskedTextField mtf = new MaskedTextField( );
        /// mtf.Label = "Part Number";
        /// mtf.Name = "F2";
        /// mtf.LabelWidth = 175;
        /// mtf.Mask = "AA-999";
        /// mtf.SpinButtonStyle = (Style)xamDataPresenter1.Resources["SpinButtonStyle"];
        /// layout.Fields.Add(mtf);</p>
        /// <p class="body">The code snippet above shows how to apply a custom style to the XamMaskedEditor through the FieldLayout. Notice that the specification of this property specifically is giving it the a Style object. The code example above uses a Style name "SpinButtonStyle" that was defined in the resources of xamDataPresenter1, which is what the <b>xamDataPresenter1.Resources["SpinButtonStyle"]</b> call is referring to.</p>
        /// </remarks>
        /// <seealso cref="SpinButtonDisplayModeProperty"/>
        /// <seealso cref="SpinButtonDisplayMode"/>
        /// <seealso cref="SpinIncrement"/>
        /// <seealso cref="SpinWrap"/>
        [Bindable(true)]
        public Style SpinButtonStyle
        {
            get
            {
                return (Style)this.GetValue(MaskedTextField.SpinButtonStyleProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.SpinButtonStyleProperty, value);
            }
        }

        #endregion //SpinButtonStyle

        #region SpinIncrement

        /// <summary>
        /// Identifies the <see cref="SpinIncrement"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SpinIncrementProperty = XamMaskedEditor.SpinIncrementProperty.AddOwner(typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSpinIncrementChanged)));

        private static void OnSpinIncrementChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.SpinIncrement, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the increment to add/subtract when the spin buttons are pressed.
        /// </summary>	
        /// <seealso cref="SpinIncrementProperty"/>
        /// <seealso cref="SpinButtonDisplayMode"/>
        /// <seealso cref="SpinButtonStyle"/>
        /// <seealso cref="SpinWrap"/>
        [Bindable(true)]
        public object SpinIncrement
        {
            get
            {
                return this.GetValue(MaskedTextField.SpinIncrementProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.SpinIncrementProperty, value);
            }
        }

        #endregion //SpinIncrement

        #region SpinWrap

        /// <summary>
        /// Identifies the <see cref="SpinWrap"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SpinWrapProperty = DependencyProperty.Register("SpinWrap",
            typeof(Nullable<bool>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSpinWrapChanged)));

        private static void OnSpinWrapChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.SpinWrap, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether the value will wrap around at when the spin buttons are pressed and the maximum or minimum value is exceeded.
        /// </summary>	
        /// <seealso cref="SpinWrapProperty"/>
        /// <seealso cref="SpinButtonDisplayMode"/>
        /// <seealso cref="SpinButtonStyle"/>
        /// <seealso cref="SpinIncrement"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public Nullable<bool> SpinWrap
        {
            get
            {
                return (Nullable<bool>)this.GetValue(MaskedTextField.SpinWrapProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.SpinWrapProperty, value);
            }
        }

        #endregion //SpinWrap

        #region TabNavigation

        /// <summary>
        /// Identifies the <see cref="TabNavigation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TabNavigationProperty = DependencyProperty.Register("TabNavigation",
            typeof(Nullable<MaskedEditTabNavigation>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnTabNavigationChanged)));

        private static void OnTabNavigationChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.TabNavigation, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the what the XamMaskedEditor should perform when the user presses the TAB or SHIFT TAB keys.
        /// </summary>
        /// <seealso cref="TabNavigationProperty"/>
        [TypeConverter(typeof(Helpers.NullableConverter<MaskedEditTabNavigation>))]
        public Nullable<MaskedEditTabNavigation> TabNavigation
        {
            get
            {
                return (Nullable<MaskedEditTabNavigation>)this.GetValue(MaskedTextField.TabNavigationProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.TabNavigationProperty, value);
            }
        }

        #endregion //TabNavigation

        #region TrimFractionalZeros

        /// <summary>
        /// Identifies the <see cref="TrimFractionalZeros"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TrimFractionalZerosProperty = DependencyProperty.Register("TrimFractionalZeros",
            typeof(Nullable<bool>), typeof(MaskedTextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnTrimFractionalZerosChanged)));

        private static void OnTrimFractionalZerosChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.TrimFractionalZeros, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether trailing zeros in the fractional part will be removed from the value when it is not being edited.
        /// </summary>
        /// <seealso cref="TrimFractionalZerosProperty"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public Nullable<bool> TrimFractionalZeros
        {
            get
            {
                return (Nullable<bool>)this.GetValue(MaskedTextField.TrimFractionalZerosProperty);
            }
            set
            {
                this.SetValue(MaskedTextField.TrimFractionalZerosProperty, value);
            }
        }

        #endregion //TrimFractionalZeros

        #endregion //EditorProperties

        #endregion //Properties
        
        #region Base Overrides

        #region DefaultEditorType

        /// <summary>
        /// Gets the default <see cref="ValueEditor"/> type that will be created if the <see cref="EditorType"/> has not been explicitly set and the DefaultEditor property in the <see cref="FieldSettings"/> object has not been set. 
        /// </summary>
        protected override Type DefaultEditorType
        {
            get { return typeof(XamMaskedEditor); }
        }

        #endregion //DefaultEditorType	
        
        #endregion //Base Overrides
    }

    #endregion //MaskedTextField Class

    #region NumericField Class

    /// <summary>
    /// A <see cref="Field"/> which may be used to display and edit numeric values.
    /// </summary>
    /// <remarks>
    /// <p class="body">The XamNumericEditor is used as the default editor for this field, and masking may be applied similar to the MaskedTextField.</p>
    /// <p class="body">The code snippet below shows a simple example of how to use the NumericField:</p>
    /// <p class="code"><u>Code-Behind</u></p>
    /// <p class="code">FieldLayout layout = new FieldLayout( );
    /// NumericField fl = new NumericField( );
    /// fl.Name = "F1";
    /// fl.Label = "MyNumber";
    /// fl.DataType = typeof(int);
    /// layout.Fields.Add(fl);
    /// xamGrid.FieldLayouts.Add(layout);</p>
    /// <p class="code"><u>Markup</u></p>
    /// <p class="code">&lt;igDP:XamDataGrid x:Name="xamGrid">
    ///     &lt;igDP:XamDataGrid.FieldLayouts>
    ///         &lt;igDP:FieldLayout>
    ///             &lt;igDP:NumericField Name="F1" Label="MyNumber" DataType="{x:Type sys:Int32}" />
    ///         &lt;/igDP:FieldLayout>
    ///     &lt;/igDP:XamDataGrid.FieldLayouts>
    /// &lt;/igDP:XamDataGrid></p>
    /// </remarks>
    /// <seealso cref="Field"/>
    /// <seealso cref="FieldSettings"/>
    public class NumericField : MaskedTextField
    {
        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="NumericField"/>
        /// </summary>
        public NumericField()
        {
        }

        #endregion //Constructor	

        #region Base Overrides

        #region DefaultEditAsType

        /// <summary>
        /// Gets the default <see cref="Field.EditAsType"/> that will be used if the <see cref="Field.EditAsType"/> has not been explicitly set. 
        /// </summary>
        protected override Type DefaultEditAsType
        {
            get
            {
                Type dataType = this.DataType;

                if (dataType == typeof(double) ||
                    dataType == typeof(float) ||
                    dataType == typeof(short) ||
                    dataType == typeof(int) ||
                    dataType == typeof(long) ||
                    dataType == typeof(sbyte) ||
                    dataType == typeof(byte) ||
                    dataType == typeof(decimal) ||
                    dataType == typeof(UInt16) ||
                    dataType == typeof(UInt32) ||
                    dataType == typeof(UInt64))
                {
                    return dataType;
                }

                return typeof(double);
            }
        }

        #endregion //DefaultEditAsType	
    
        #region DefaultEditorType

        /// <summary>
        /// Gets the default <see cref="Editors.ValueEditor"/> type that will be created if the <see cref="Field.EditorType"/> has not been explicitly set and the DefaultEditor property in the <see cref="FieldSettings"/> object has not been set. 
        /// </summary>
        protected override Type DefaultEditorType
        {
            get { return typeof(XamNumericEditor); }
        }

        #endregion //DefaultEditorType	        
    
        #region ExpandEnumerablesByDefault

        /// <summary>
        /// Gets the value for the ExpandEnumerablesByDefault property if it hasn't been explicitly set.
        /// </summary>
        protected override bool ExpandEnumerablesByDefault
        {
            get { return false; }
        }

        #endregion //ExpandEnumerablesByDefault	
    
        #endregion //Base Overrides
    }

    #endregion //NumericField Class

    #region TemplateField Class

    /// <summary>
    /// A <see cref="Field"/> for displaying and editing values are rendered using a template.
    /// </summary>
    /// <remarks>
    /// <p class="body">The template used to display the value when the <see cref="Field"/> is not in edit mode is set using the <see cref="DisplayTemplate"/> and/or <see cref="DisplayTemplateSelector"/>. The template used to display the value when the <see cref="Field"/> is in edit mode is set using the <see cref="EditTemplate"/> and/or <see cref="EditTemplateSelector"/>.</p>
    /// </remarks>
    /// <seealso cref="Field"/>
    /// <seealso cref="FieldSettings"/>
    public class TemplateField : Field
    {
        #region Properties

        #region EditorProperties

        #region DisplayTemplateSelector

        /// <summary>
        /// Identifies the <see cref="DisplayTemplateSelector"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayTemplateSelectorProperty = DependencyProperty.Register("DisplayTemplateSelector",
            typeof(DataTemplateSelector), typeof(TemplateField),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDisplayTemplateSelectorChanged)));

        private static void OnDisplayTemplateSelectorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.DisplayTemplateSelector, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplateSelector"/> used to select the <see cref="DataTemplate"/> to use when displaying the value when not in edit mode.
        /// </summary>	
        /// <seealso cref="DisplayTemplateSelectorProperty"/>
        /// <seealso cref="DisplayTemplate"/>
        /// <seealso cref="EditTemplateSelector"/>
        /// <seealso cref="EditTemplate"/>
        [Browsable(false)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTemplateSelector DisplayTemplateSelector
        {
            get
            {
                return (DataTemplateSelector)this.GetValue(TemplateField.DisplayTemplateSelectorProperty);
            }
            set
            {
                this.SetValue(TemplateField.DisplayTemplateSelectorProperty, value);
            }
        }

        #endregion //DisplayTemplateSelector	
    
        #region DisplayTemplate

        /// <summary>
        /// Identifies the <see cref="DisplayTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty DisplayTemplateProperty = DependencyProperty.Register("DisplayTemplate",
            typeof(DataTemplate), typeof(TemplateField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnDisplayTemplateChanged)));

        private static void OnDisplayTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.DisplayTemplate, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> used to display the value when not in edit mode.
        /// </summary>	
        /// <seealso cref="DisplayTemplateProperty"/>
        /// <seealso cref="DisplayTemplateSelector"/>
        /// <seealso cref="EditTemplate"/>
        /// <seealso cref="EditTemplateSelector"/>
        [Bindable(true)]
        public DataTemplate DisplayTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(TemplateField.DisplayTemplateProperty);
            }
            set
            {
                this.SetValue(TemplateField.DisplayTemplateProperty, value);
            }
        }

        #endregion //DisplayTemplate	
    
        #region EditTemplateSelector

        /// <summary>
        /// Identifies the <see cref="EditTemplateSelector"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EditTemplateSelectorProperty = DependencyProperty.Register("EditTemplateSelector",
            typeof(DataTemplateSelector), typeof(TemplateField),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnEditTemplateSelectorChanged)));

        private static void OnEditTemplateSelectorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.EditTemplateSelector, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplateSelector"/> used to select the <see cref="DataTemplate"/> to use when displaying the value when in edit mode.
        /// </summary>	
        /// <seealso cref="EditTemplateSelectorProperty"/>
        /// <seealso cref="EditTemplate"/>
        /// <seealso cref="DisplayTemplateSelector"/>
        /// <seealso cref="DisplayTemplate"/>
        [Browsable(false)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTemplateSelector EditTemplateSelector
        {
            get
            {
                return (DataTemplateSelector)this.GetValue(TemplateField.EditTemplateSelectorProperty);
            }
            set
            {
                this.SetValue(TemplateField.EditTemplateSelectorProperty, value);
            }
        }

        #endregion //EditTemplateSelector	
    
        #region EditTemplate

        /// <summary>
        /// Identifies the <see cref="EditTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register("EditTemplate",
            typeof(DataTemplate), typeof(TemplateField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnEditTemplateChanged)));

        private static void OnEditTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.EditTemplate, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> used to display the value when in edit mode.
        /// </summary>	
        /// <seealso cref="EditTemplateProperty"/>
        /// <seealso cref="EditTemplateSelector"/>
        /// <seealso cref="DisplayTemplateSelector"/>
        /// <seealso cref="DisplayTemplate"/>
        [Bindable(true)]
        public DataTemplate EditTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(TemplateField.EditTemplateProperty);
            }
            set
            {
                this.SetValue(TemplateField.EditTemplateProperty, value);
            }
        }

        #endregion //EditTemplate

        #endregion //EditorProperties	

        #endregion //Properties	

        #region Base Overrides

        #region DefaultEditAsType

        /// <summary>
        /// Gets the default <see cref="Field.EditAsType"/> that will be used if the <see cref="Field.EditAsType"/> has not been explicitly set.
        /// </summary>
        protected override Type DefaultEditAsType
        {
            get { return typeof(object); }
        }

        #endregion //DefaultEditAsType	

        #region DefaultEditorType

        /// <summary>
        /// Gets the default <see cref="Editors.ValueEditor"/> type that will be created if the <see cref="Field.EditorType"/> has not been explicitly set and the DefaultEditor property in the <see cref="FieldSettings"/> object has not been set. 
        /// </summary>
        protected override Type DefaultEditorType
        {
            get { return typeof(TemplateEditor); }
        }

        #endregion //DefaultEditorType	

        #region ExpandEnumerablesByDefault

        /// <summary>
        /// Gets the value for the ExpandEnumerablesByDefault property if it hasn't been explicitly set.
        /// </summary>
        protected override bool ExpandEnumerablesByDefault
        {
            get { return false; }
        }

        #endregion //ExpandEnumerablesByDefault	
    
        #endregion //Base Overrides
    }
    #endregion //TemplateField Class

    #region TextField Class

    /// <summary>
    /// A <see cref="Field"/> which displays its value as text.
    /// </summary>
    /// <remarks>
    /// <p class="body">The value will usually be converted to a string using its ToString method.</p>
    /// <p class="body">The TextField may contain more then one line of text. To allow the editor to accept and display multiple lines of text, set the <see cref="AcceptsReturn"/> or <see cref="TextWrapping"/> property. To accept the ENTER key as a new line character, set the <see cref="AcceptsReturn"/> property to <b>true</b>. The <see cref="VerticalScrollBarVisibility"/> and <see cref="HorizontalScrollBarVisibility"/> properties determine when the scroll bars appear within the editor. Set the <see cref="VerticalScrollBarVisibility"/> and <see cref="HorizontalScrollBarVisibility"/> properties to Auto if you only want the scroll bars available when there is more text than the editor can display. To wrap text that is too long onto the next line, set the <see cref="TextWrapping"/> property to <b>Wrap</b>.</p>
    /// <p class="note"><b>Note:</b> If accepting tab characters in the input is desired the <see cref="AcceptsTab"/> property should be set to <b>true</b>. This will cause the editor to insert them rather than letting WPF navigate to the next UI element when tab or Shift+tab are pressed.</p>
    /// </remarks>
    /// <seealso cref="Field"/>
    /// <seealso cref="FieldSettings"/>
    /// <seealso cref="NumericField"/>
    public class TextField : TextFieldBase
    {
        #region Properties

        #region EditorProperties

        #region AcceptsReturn

        /// <summary>
        /// Identifies the <see cref="AcceptsReturn"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn",
            typeof(Nullable<bool>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnAcceptsReturnChanged)));

        private static void OnAcceptsReturnChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.AcceptsReturn, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether the Enter key processed by a <see cref="XamTextEditor"/> object or passed along to the default handler in the containing DataPresenter.
        /// </summary>	
        /// <value>Returns or sets a Boolean value that specifies whether the Enter key processed by the XamTextEditor object or passed along to the default behavior in the containing DataPresenter or input form. true if the Enter key is processed by XamTextEditor; false if the Enter key is passed to the default handler in the containing control.</value>
        /// <seealso cref="AcceptsReturnProperty"/>
        /// <seealso cref="AcceptsTab"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public Nullable<bool> AcceptsReturn
        {
            get
            {
                return (Nullable<bool>)this.GetValue(TextField.AcceptsReturnProperty);
            }
            set
            {
                this.SetValue(TextField.AcceptsReturnProperty, value);
            }
        }

        #endregion // AcceptsReturn

        #region AcceptsTab

        /// <summary>
        /// Identifies the <see cref="AcceptsTab"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AcceptsTabProperty = DependencyProperty.Register("AcceptsTab",
            typeof(Nullable<bool>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnAcceptsTabChanged)));

        private static void OnAcceptsTabChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.AcceptsTab, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether the Tab key user input is processed by a <see cref="XamTextEditor"/> text field or as tab ordering navigation in the containing DataPresenter.
        /// </summary>	
        /// <value>Returns or sets a Boolean value that specifies whether the TAB key user input is processed by a XamTextEditor text field or work as tab ordering navigation in the containing DataPresenter or input form. true if the TAB key user input is processed by XamTextEditor; false if the TAB key causes navigation to the next element in tab order in the parent DataPresenter control.</value>
        /// <seealso cref="AcceptsTabProperty"/>
        /// <seealso cref="AcceptsReturn"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public Nullable<bool> AcceptsTab
        {
            get
            {
                return (Nullable<bool>)this.GetValue(TextField.AcceptsTabProperty);
            }
            set
            {
                this.SetValue(TextField.AcceptsTabProperty, value);
            }
        }

        #endregion // AcceptsTab	
    
        #region HorizontalScrollBarVisibility

        /// <summary>
        /// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility",
            typeof(Nullable<ScrollBarVisibility>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnHorizontalScrollBarVisibilityChanged)));

        private static void OnHorizontalScrollBarVisibilityChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.HorizontalScrollbarVisibility, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether a horizontal scrollbar will be provided within the editor.
        /// </summary>	
        /// <seealso cref="HorizontalScrollBarVisibilityProperty"/>
        /// <seealso cref="VerticalScrollBarVisibility"/>
        [Bindable(true)]
        [TypeConverter(typeof(Helpers.NullableConverter<ScrollBarVisibility>))]
        public Nullable<ScrollBarVisibility> HorizontalScrollBarVisibility
        {
            get
            {
                return (Nullable<ScrollBarVisibility>)this.GetValue(TextField.HorizontalScrollBarVisibilityProperty);
            }
            set
            {
                this.SetValue(TextField.HorizontalScrollBarVisibilityProperty, value);
            }
        }
        #endregion // HorizontalScrollBarVisibility
    
        #region TextAlignment

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
            typeof(Nullable<TextAlignment>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnTextAlignmentyChanged)));

        private static void OnTextAlignmentyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.TextAlignment, e.NewValue);
        }

        /// <summary>
        /// Gets or sets the TextAlignment property of the editor which specifies the horizontal alignment of the text.
        /// </summary>	
        /// <seealso cref="TextAlignmentProperty"/>
        /// <seealso cref="TextField.VerticalScrollBarVisibilityProperty"/>
        /// <seealso cref="TextField.VerticalScrollBarVisibility"/>
        /// <seealso cref="TextField.HorizontalScrollBarVisibilityProperty"/>
        /// <seealso cref="TextField.HorizontalScrollBarVisibility"/>
        [Bindable(true)]
        [TypeConverter(typeof(Helpers.NullableConverter<TextAlignment>))]
        public Nullable<TextAlignment> TextAlignment
        {
            get
            {
                return (Nullable<TextAlignment>)this.GetValue(TextField.TextAlignmentProperty);
            }
            set
            {
                this.SetValue(TextField.TextAlignmentProperty, value);
            }
        }

        #endregion //TextAlignment
    
        #region TextWrapping

        /// <summary>
        /// Identifies the <see cref="TextWrapping"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping",
            typeof(Nullable<TextWrapping>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnTextWrappingyChanged)));

        private static void OnTextWrappingyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.TextWrapping, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether the editor will wrap lines on lines longer than the width of the editor.
        /// </summary>
        /// <value>A TextWrapping enumeration values that indicate which wrapping is in effect while text entry occurs.</value>
        /// <seealso cref="TextWrappingProperty"/>
        /// <seealso cref="TextField.VerticalScrollBarVisibilityProperty"/>
        /// <seealso cref="TextField.VerticalScrollBarVisibility"/>
        /// <seealso cref="TextField.HorizontalScrollBarVisibilityProperty"/>
        /// <seealso cref="TextField.HorizontalScrollBarVisibility"/>
        [Bindable(true)]
        [TypeConverter(typeof(Helpers.NullableConverter<TextWrapping>))]
        public Nullable<TextWrapping> TextWrapping
        {
            get
            {
                return (Nullable<TextWrapping>)this.GetValue(TextField.TextWrappingProperty);
            }
            set
            {
                this.SetValue(TextField.TextWrappingProperty, value);
            }
        }

        #endregion //TextWrapping
    
        #region VerticalScrollBarVisibility

        /// <summary>
        /// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility",
            typeof(Nullable<ScrollBarVisibility>), typeof(TextField),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnVerticalScrollBarVisibilityChanged)));

        private static void OnVerticalScrollBarVisibilityChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.VerticalScrollbarVisibility, e.NewValue);
        }

        /// <summary>
        /// Gets or sets whether a vertical scrollbar will be provided within the editor.
        /// </summary>	
        /// <seealso cref="VerticalScrollBarVisibilityProperty"/>
        /// <seealso cref="HorizontalScrollBarVisibility"/>
        [Bindable(true)]
        [TypeConverter(typeof(Helpers.NullableConverter<ScrollBarVisibility>))]
        public Nullable<ScrollBarVisibility> VerticalScrollBarVisibility
        {
            get
            {
                return (Nullable<ScrollBarVisibility>)this.GetValue(TextField.VerticalScrollBarVisibilityProperty);
            }
            set
            {
                this.SetValue(TextField.VerticalScrollBarVisibilityProperty, value);
            }
        }
        #endregion //VerticalScrollBarVisibility	

        #endregion //EditorProperties

        #endregion //Properties	

        #region Base Overrides

        #region DefaultEditAsType

        /// <summary>
        /// Gets the default <see cref="Field.EditAsType"/> that will be used if the <see cref="Field.EditAsType"/> has not been explicitly set.
        /// </summary>
        protected override Type DefaultEditAsType
        {
            get { return typeof(string); }
        }

        #endregion //DefaultEditAsType	

        #region DefaultEditorType

        /// <summary>
        /// Gets the default <see cref="Editors.ValueEditor"/> type that will be created if the <see cref="Field.EditorType"/> has not been explicitly set and the DefaultEditor property in the <see cref="FieldSettings"/> object has not been set. 
        /// </summary>
        protected override Type DefaultEditorType
        {
            get { return typeof(XamTextEditor); }
        }

        #endregion //DefaultEditorType	
    
        #endregion //Base Overrides	
    }

    #endregion //TextField Class
}
