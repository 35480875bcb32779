using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors;

using Infragistics.Windows.DataPresenter.Internal;


namespace Infragistics.Windows.DataPresenter
{
    #region CurrencyField Class

    /// <summary>
    /// A <see cref="Field"/> that is displayed using a currency editor and whose value must be numeric.
    /// </summary>
    /// <remarks>
    /// <para class="body">By default, this field will use a feature-rich <see cref="XamCurrencyEditor"/> as its <see cref="Field.Editor"/>.</para>
    /// </remarks>
    public class CurrencyField : MaskedTextField
    {
        #region Base Class Overrides

        #region DefaultEditAsType

        /// <summary>
        /// Returns the type of value that this field uses for editing.  This value is used when a <see cref="FieldLayout.DefaultCellValuePresenter"/> or a 
        /// <see cref="FieldLayout.CellValuePresenters"/> item instantiates its <see cref="CellValuePresenter.Editor"/> and sets its <see cref="ValueEditor.EditAsType"/> property.
        /// </summary>
        /// <value>Type <b>decimal</b> is the default behavior.</value>
        protected override Type DefaultEditAsType
        {
            // Editors for this field edit the value as decimal unless an edit type is set for the
            // field. Decimal holds amounts such as 0.10 exactly, which double cannot.
            get { return typeof(decimal); }
        }

        #endregion //DefaultEditAsType	
    
        #region DefaultEditorType

        /// <summary>
        /// Returns <see cref="XamCurrencyEditor"/>.
        /// </summary>
        protected override Type DefaultEditorType
        {
            // Overrides the editor that MaskedTextField would otherwise supply with the currency
            // editor.
            get { return typeof(XamCurrencyEditor); }
            
        }

        #endregion //DefaultEditorType

		#region ExpandEnumerablesByDefault

		/// <summary>
		/// Returns a boolean indicating whether to expand the columns of 
		/// records created for cells containing enumerable objects for this field.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Overriding this property will have no effect on columns
		/// that have been explicitly added since once added to the FieldCollection for the FieldLayout, 
		/// the expansion column generator ignores the columns.</para></remarks>
		protected override bool ExpandEnumerablesByDefault
		{
			// Keeps enumerable cell values of this field unexpanded by default. Fields already in
			// the FieldCollection are unaffected.
			get { return false; }
		}

		#endregion //ExpandEnumerablesByDefault 

        #endregion //Base Class Overrides

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="CurrencyField"/>
        /// </summary>
        public CurrencyField() : base() { }

        #endregion //Constructor
    }

    #endregion //CurrencyField Class
}
