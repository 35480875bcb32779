/*
 * Converts cell values to display text and back for a field, using the same value editor that the
 * field's cells use, and answers questions about how that editor shows values. A static entry
 * point gets an instance through GetCachedConverter, which keeps one instance on the field and
 * rebuilds it when the field layout's template record cache changes version. The constructor takes
 * a snapshot of the editor and its format settings. IsTimePortionVisible works out lazily which
 * date/time parts the editor shows, and GetVisiblePortion uses that result to cut a DateTime down
 * to the shown precision.
 */
using System;
using Infragistics.Windows.Editors;
using System.Windows.Data;
using System.Globalization;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region CellTextConverterInfo

	internal class CellTextConverterInfo
	{
		#region Member Vars

		private Field _field;

		/// <summary>
		/// Either the editor taken from the template cell presenter or a fallback XamTextEditor.
		/// All conversion, validation and the date-portion checks go through this editor.
		/// </summary>
		private ValueEditor _editor;
		private IValueConverter _converter;
		private CultureInfo		_culture;
		private Type			_editAsType;
		/// <summary>
		/// The template cache version seen when this instance was built. GetCachedConverter
		/// compares it with the current version to decide whether to rebuild.
		/// </summary>
		private int				_verifiedTemplateCacheVersion;

		/// <summary>
		/// Null means the time, seconds and milliseconds flags must be worked out again. Only this
		/// flag is reset when sections change, and that alone forces all three to be recomputed on
		/// the next read.
		/// </summary>
		private bool? _cachedIsTimePortionVisible;

		private bool? _cachedIsSecondsPortionVisible;

		private bool? _cachedIsMillisecondsPortionVisible;

		/// <summary>
		/// Created only once, so repeated reads of IsTimePortionVisible do not keep adding trackers
		/// to the same editor.
		/// </summary>
		private PropertyValueTracker _cachedMaskedEditorSectionsTracker;

		private string _format;
		private IFormatProvider _formatProvider;

		#endregion // Member Vars

		#region Constructor

		private CellTextConverterInfo( Field field )
		{
			_field = field;
			ValueEditor editor = null;
			
			// get the editor to use for the field
			FieldLayout fl = field.Owner;
			TemplateDataRecordCache templateCache = fl.TemplateDataRecordCache;
			// Uses the template record's cell presenter so the conversion matches what a real cell
			// of this field would display.
			CellValuePresenter cvp = templateCache.GetCellValuePresenter(field, true);

			if (cvp != null)
				editor = cvp.Editor;

			// When the template has no presenter or no editor, a plain text editor typed to the
			// field's edit-as type is used, so conversion still works.
			if ( editor == null )
			{
				editor			 = new XamTextEditor();
				editor.ValueType = _field.EditAsTypeResolved;
			} 

			IValueConverter converter = null;
			if (editor is TextEditorBase)
				converter = ((TextEditorBase)editor).ValueToDisplayTextConverterResolved;
			else
				converter = editor.ValueToTextConverterResolved;

			_editor						= editor;
			_converter					= converter;
			_culture					= field.ConverterCultureResolved;
			_editAsType					= field.EditAsTypeResolved;
			_verifiedTemplateCacheVersion = templateCache.CacheVersion;

			// Format and provider are copied at build time. Later changes on the editor show up
			// here only after a cache version change makes GetCachedConverter rebuild the
			// instance.
			_format = _editor.Format;
			_formatProvider = _editor.FormatProvider;
		}
		#endregion  // Constructor

		#region Static Methods

		
		#region ConvertCellValue

		public static string ConvertCellValue( object value, Field field )
		{
			CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter( field );
			return info.ConvertCellValue( value );
		}

		public static string ConvertCellValue( DataRecord record, Field field )
		{
			CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter( field );
			return info.ConvertCellValue( record );
		}

		#endregion //ConvertCellValue	
    
		#endregion //Static Methods

		#region Methods

        #region ConvertCellValue

        /// <summary>
        /// Converts the cell value to a string equivalent.
        /// </summary>
        /// <param name="record">Data record for which to get the cell value from.</param>
        /// <returns>String equivalent of the cell value.</returns>
        public string ConvertCellValue( DataRecord record )
        {
            // Reads the value in its edit-as type, which is the form the editor's converters
            // expect.
            return this.ConvertCellValue( record.GetCellValue( _field, CellValueType.EditAsType ) );
        }

        /// <summary>
        /// Converts the cell value to a string representation.
        /// </summary>
        /// <param name="cellValue">Cell value to convert.</param>
        /// <returns>The string equivalent of the cell value.</returns>
        public string ConvertCellValue( object cellValue )
        {
            Exception error;
            return ConvertCellValue( cellValue, out error );
        }

        /// <summary>
        /// Converts the cell value to a string representation.
        /// </summary>
        /// <param name="cellValue">Cell value to convert.</param>
        /// <param name="error">Output parameter. Contains the error that was encountered during conversion.</param>
        /// <returns>The string equivalent of the cell value.</returns>
        public string ConvertCellValue( object cellValue, out Exception error )
        {
            string textValue = null;
            ValueEditor editor = _editor;
            TextEditorBase textEditor = editor as TextEditorBase;

            // Text-based editors go through the display-text path, so the result matches what the
            // cell shows rather than its edit text.
            if ( textEditor != null )
                textEditor.ConvertValueToDisplayText( cellValue, ref textValue, out error );
            else
                editor.ConvertValueToText( cellValue, out textValue, out error );

            // A failed or null conversion gives an empty string, never null. The reason for the
            // failure is left in error.
            if ( null == textValue )
                textValue = string.Empty;

            return textValue;
        }

        #endregion // ConvertCellValue

        #region ConvertDisplayText

        /// <summary>
        /// The reverse of ConvertCellValue: parses display text back into a value through the same
        /// editor. On failure, result and error are whatever the editor's method returns.
        /// </summary>
        internal object ConvertDisplayText( string displayText, out Exception error )
        {
            object result;
            ValueEditor editor = _editor;
            TextEditorBase textEditor = editor as TextEditorBase;

            if ( textEditor != null )
                textEditor.ConvertDisplayTextToValue( displayText, out result, out error );
            else
                editor.ConvertTextToValue( displayText, out result, out error );

            return result;
        }

        #endregion // ConvertDisplayText

        #region GetCachedConverter

        internal static CellTextConverterInfo GetCachedConverter( Field field )
		{
			CellTextConverterInfo value = field._cachedCellTextConverterInfo;
			FieldLayout fl = field.Owner;

			// A cached instance is reused until the template cache version moves on. If the field
			// has no owning layout, a cached instance is kept as it is.
			if ( value == null ||
				( null != fl && value._verifiedTemplateCacheVersion != fl.TemplateDataRecordCache.CacheVersion ) )
				field._cachedCellTextConverterInfo = value = new CellTextConverterInfo( field );

			return value;
		}

		#endregion //GetCachedConverter

		#region GetVisiblePortion

		/// <summary>
		/// Cuts a DateTime down to the parts the editor shows. For example, 14:34:56.789 with no
		/// visible seconds gives 14:34:00, and with seconds but no milliseconds it gives 14:34:56.
		/// </summary>
		internal DateTime GetVisiblePortion( DateTime date )
		{
			// Reading IsTimePortionVisible here also fills the seconds and milliseconds flags that
			// the lines below read.
			if ( !this.IsTimePortionVisible )
				return date.Date;

			if ( this._cachedIsMillisecondsPortionVisible.HasValue && this._cachedIsMillisecondsPortionVisible.Value )
				return date;

			if ( !this._cachedIsSecondsPortionVisible.Value )
				return new DateTime( date.Year, date.Month, date.Day, date.Hour, date.Minute, 0 );

			// Ticks below one second are dropped here too, not only the milliseconds.
			return new DateTime( date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second );
		}

		#endregion //GetVisiblePortion	
    
		#region ValidateValue

		internal bool ValidateValue( object newValue, out Exception error )
		{
			return this._editor.ValidateValue( newValue, out error );
		} 

		#endregion //ValidateValue	
    
		#endregion //Methods

        #region Properties

        #region Private Properties

        #region CompareByText

        /// <summary>
        /// True only for a combo editor that has an items provider. In that case the shown text can
        /// differ from the underlying value, so comparing by text is asked for.
        /// </summary>
        internal bool CompareByText
        {
            get
            {
                XamComboEditor comboEditor = this._editor as XamComboEditor;

                return comboEditor != null && comboEditor.ItemsProvider != null;
            }
        }

        #endregion //CompareByText	
    
		#endregion //Private Properties
			
		#region Internal Properties

		#region Picked Out Editor Properties

		internal ValueEditor Editor
		{
			get { return this._editor; }
		}

		internal string Format
		{
			get
			{
				return this._format;
			}
		} 

		internal IFormatProvider FormatProvider
		{
			get
			{
				return this._formatProvider;
			}
		}

		#endregion // Picked Out Editor Properties

		#region IsTimePortionVisible

		private void OnMaskedEditorSectionsChanged()
		{
			this._cachedIsTimePortionVisible = null;
		}

		internal bool IsTimePortionVisible
		{
			get
			{
				// The block runs once per invalidation. It starts by assuming every part is
				// visible, which is the answer for any editor that is not a masked editor.
				if (!_cachedIsTimePortionVisible.HasValue)
				{
					this._cachedIsTimePortionVisible = true;
					this._cachedIsSecondsPortionVisible = true;

					XamMaskedEditor me = this._editor as XamMaskedEditor;
					if (me != null)
					{
						// This method could get called a lot e.g. form Text property getter of cells in the exported
						// grid, and adding a property tracker each time can be perf. costy. Therefore make sure
						// we add property tracker only once.
						//
						if (this._cachedMaskedEditorSectionsTracker == null)
						{
							// Watches Sections.Count so that a change in the mask's sections
							// clears the cached flag through OnMaskedEditorSectionsChanged.
							this._cachedMaskedEditorSectionsTracker = new PropertyValueTracker(me, "Sections.Count", new PropertyValueTracker.PropertyValueChangedHandler(this.OnMaskedEditorSectionsChanged));
						}

						SectionsCollection sections = me.Sections;
						// Time counts as visible only if the mask has at least one hour section.
						bool value = sections != null && GridUtilities.GetCount(GridUtilities.Filter(sections, new GridUtilities.MeetsCriteria_Type(typeof(HourSection), true))) > 0;
						this._cachedIsTimePortionVisible = value;
						this._cachedIsSecondsPortionVisible =
							null != sections &&
							GridUtilities.GetCount(GridUtilities.Filter(sections, new GridUtilities.MeetsCriteria_Type(typeof(SecondSection), true))) > 0;

						this._cachedIsMillisecondsPortionVisible = false;

						// For DateTime values the Format string can show more than the mask
						// sections do. It is probed by formatting midnight today against slightly
						// later times.
						if (me.ValueType == typeof(DateTime))
						{
							string format = me.Format;

							if (!string.IsNullOrEmpty(format))
							{
								IFormatProvider fp = me.FormatProvider;

								DateTime dt = DateTime.Today;
								DateTime dt1 = dt.Date;
								DateTime dt2 = dt1.AddMilliseconds(3);
								// For example, with format "HH:mm:ss.fff" midnight gives
								// "00:00:00.000" and +3 ms gives "00:00:00.003". The strings
								// differ, so milliseconds count as visible. With "HH:mm" both
								// strings are equal.
								this._cachedIsMillisecondsPortionVisible = dt1.ToString(format, fp) != dt2.ToString(format, fp);

								if ((this._cachedIsSecondsPortionVisible == false))
								{
									// Shown milliseconds imply shown seconds. If milliseconds are
									// not shown, a +3 second probe checks for seconds directly.
									this._cachedIsSecondsPortionVisible = this._cachedIsMillisecondsPortionVisible.Value;

									if ((this._cachedIsSecondsPortionVisible == false))
									{
										DateTime dt3 = dt1.AddSeconds(3);
										this._cachedIsSecondsPortionVisible = dt1.ToString(format, fp) != dt3.ToString(format, fp);

									}
								}
							}

							// Seconds can be shown by the format even when the mask has no hour
							// section. In that case the time portion is marked visible as well.
							if (this._cachedIsSecondsPortionVisible == true)
								this._cachedIsTimePortionVisible = true;
						}
					}
					else
					{
						// Editors that are not masked editors are treated as showing the full
						// value, so GetVisiblePortion returns dates unchanged.
						this._cachedIsMillisecondsPortionVisible = true;
					}

				}
				return this._cachedIsTimePortionVisible.Value;
			}
		} 

		#endregion //IsTimePortionVisible

		#region ShouldExportText

		internal bool ShouldExportText
		{
			get
			{
				return this.CompareByText;
			}
		}

		#endregion //ShouldExportText	
    
		#region Field

		internal Field Field
		{
			get { return this._field; }
		}

		#endregion //Field
	
		#region SortByText

		internal bool SortByText
		{
			get
			{
				XamComboEditor comboEditor = this._editor as XamComboEditor;
				return comboEditor != null && comboEditor.ItemsProvider != null;
			}
		}
		#endregion //SortByText	
    
		#region ValueType

		internal Type ValueType
		{
			get
			{
				// Falls back to object when there is no editor.
				return this._editor != null ? this._editor.ValueType : typeof( object );
			}
		}
		#endregion //ValueType	
    
		#endregion //Internal Properties

        #endregion //Properties

	}

	#endregion //CellTextConverterInfo
}
