/*
 * Builds equality keys for cell, filter cell and label elements from a field item's resolved
 * styles, editor types, alignment and related settings, so field items with matching settings
 * produce equal keys and matching hash codes. Each key copies these settings once in its
 * constructor and computes its hash there, so a later change to the field's resolved settings does
 * not change an existing key. When the owning data presenter is a report control, the keys fall
 * back to the field item itself, and equality becomes reference identity of the field. A cell key
 * built while cell presenters are in use also embeds the field's label key, so cell keys match
 * only when their label keys match too.
 */
using System;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	#region CellElementKey

	internal class CellElementKey : IEquatable<CellElementKey>
	{
		private bool				_isExpandable;
		private bool				_isVertical;
		private Style				_cellPresenterStyle;
		private Style				_cellValuePresenterStyle;
		private Style				_editorStyle;
		private CellContentAlignment _cellContentAlignment;
		private Type				_editAsType;
		private Type				_editorType;
		private bool				_isPrinting;
		private FieldItem			_field;
		private	bool				_isTreeField;		
		private bool				_isPlaceholderField;
		/// <summary>
		/// Computed once in the constructor from a subset of the fields that Equals compares, so
		/// keys that compare equal always share it. It stays 0 when printing, because the field's
		/// own hash is used then.
		/// </summary>
		private int					_hashCode;
        private LabelElementKey     _labelKey;

		internal CellElementKey( FieldItem fieldItem )
		{
			FieldLayout fieldLayout = fieldItem.Owner;

			// The cell presenter style and the label key are captured only when the layout uses
			// cell presenters. Otherwise both stay null, and null equals null in Equals.
			bool useCellPresenters = fieldLayout != null && fieldLayout.UseCellPresenters;
            if (useCellPresenters)
			    _cellPresenterStyle = fieldItem.CellPresenterStyleResolved;			

			// A null layout is treated as vertical.
			_isVertical = fieldLayout != null ? !fieldLayout.IsHorizontal : true;

			Field field = fieldItem as Field;

			// Only Field items supply the editor, style, alignment and tree settings. Other
			// FieldItem kinds keep the defaults, so their keys compare mostly on presenter style,
			// orientation and label key.
			if ( field != null )
			{ 
				_isExpandable = field.IsExpandableResolved;
				_cellValuePresenterStyle = field.CellValuePresenterStyleResolved;
				_editorStyle = field.EditorStyleResolved;
				_cellContentAlignment = field.CellContentAlignmentResolved;
				_editAsType = field.EditAsTypeResolved;
				_editorType = field.EditorTypeResolved;
				_isTreeField = field.IsTreeField;
				_isPlaceholderField = field.IsPlaceholderForTreeView;
			}

            if (useCellPresenters)
                _labelKey = fieldItem.LabelElementKey;

			_field = fieldItem;
			_isPrinting = fieldLayout.DataPresenter.IsReportControl;

			// A printing key skips the hash computation, and GetHashCode and Equals then use the
			// field item itself, so each field gets its own key.
			if ( _isPrinting )
				return;

			if (_isExpandable)
				_hashCode = 1;

			// Each reference hash is divided by 20 before it is added. For example, an expandable
			// field (1) with a cell value presenter style hashing to 400 (adds 20) and alignment
			// cast to int of 3 gives 24. A tree field adds 153 and a placeholder adds 77.
			if (null != _cellPresenterStyle)
				_hashCode += _cellPresenterStyle.GetHashCode() / 20;

			if (null != _cellValuePresenterStyle)
				_hashCode += _cellValuePresenterStyle.GetHashCode() / 20;

			if (null != _editorStyle)
				_hashCode += _editorStyle.GetHashCode() / 20;

			_hashCode += (int)_cellContentAlignment;

			if (null != _editAsType)
				_hashCode += _editAsType.GetHashCode() / 20;

			if (null != _editorType)
				_hashCode += _editorType.GetHashCode() / 20;

			if (_isTreeField)
				_hashCode += 153;

			if (_isPlaceholderField)
				_hashCode += 77;
		}

		public override bool Equals( object obj )
		{
			CellElementKey key = obj as CellElementKey;

			return this.Equals( key );
		}

		public override int GetHashCode()
		{
			if (_isPrinting)
				return _field.GetHashCode();

			return _hashCode;
		}

		public bool Equals( CellElementKey key )
		{
            if (null == key)
                return false;

			// In printing mode only the same field item instance matches.
			if( _isPrinting )
				return _field == key._field;

			// Orientation and the label key take part in equality but not in the hash. This is
			// consistent, because equal keys still produce equal hashes.
			return _isVertical == key._isVertical &&
				_isExpandable == key._isExpandable &&
                _cellPresenterStyle == key._cellPresenterStyle && 
                _cellValuePresenterStyle == key._cellValuePresenterStyle && 
                _editorStyle == key._editorStyle && 
                _cellContentAlignment == key._cellContentAlignment &&
				_editAsType == key._editAsType &&
				_editorType == key._editorType &&
				_isTreeField == key._isTreeField &&
				_isPlaceholderField == key._isPlaceholderField &&
                object.Equals(_labelKey, key._labelKey) &&
				_field.IsFieldItemEquatable(key._field);
		}

	}

	#endregion //CellElementKey
	
	#region FilterCellElementKey

	/// <summary>
	/// Key for a field's filter cell. Its styles, editor and operand settings come from the field's
	/// filter-specific resolved values rather than the regular cell ones.
	/// </summary>
	internal class FilterCellElementKey : IEquatable<FilterCellElementKey>
	{
		private Style				_cellPresenterStyle;
		private Style				_cellValuePresenterStyle;
		private Style				_editorStyle;
		private Type				_editAsType;
		private Type				_editorType;
		private	FilterOperandUIType	_operandUIType;
		private Visibility			_clearButtonVisibility;
		private Visibility			_filterOperatorVisibility;
        private CellContentAlignment _cellContentAlignment;
		private bool				_isPrinting;
		private FieldItem			_field;
		private int					_hashCode;

		internal FilterCellElementKey( FieldItem field )
		{
			FieldLayout fieldLayout = field.Owner;
            Field scalarField = field as Field;

			// As in the cell key, the cell presenter style is read only when the layout uses cell
			// presenters.
			if ( fieldLayout != null && fieldLayout.UseCellPresenters )
				_cellPresenterStyle = field.CellPresenterStyleResolved;

			// Non-Field items keep the default filter settings, so they match on presenter style
			// and alignment alone.
			if ( scalarField != null )
			{
				_cellValuePresenterStyle = scalarField.GetFieldSettingsStyleResolved( fs=>fs.FilterCellValuePresenterStyle );
				_editorStyle = scalarField.GetFieldSettingsStyleResolved( fs => fs.FilterCellEditorStyle );
				_clearButtonVisibility = scalarField.FilterClearButtonVisibilityResolved;
				_operandUIType = scalarField.FilterOperandUITypeResolved;
				_editorType = scalarField.FilterEditorTypeResolved;
				_editAsType = scalarField.FilterEditAsTypeResolved;
				_filterOperatorVisibility = scalarField.FilterOperatorVisibilityResolved;
			}

            _cellContentAlignment = field.CellContentAlignmentResolved;

			_isPrinting = fieldLayout.DataPresenter.IsReportControl;
			_field = field;

			if ( _isPrinting )
				return;

			// The hash uses only the operand UI type, editor type and edit-as type. Keys that
			// differ only in styles, visibilities or alignment share a hash but are still told
			// apart by Equals.
			_hashCode = _operandUIType.GetHashCode();

			if ( null != _editorType )
				_hashCode += _editorType.GetHashCode();

			if ( null != _editAsType )
				_hashCode += _editAsType.GetHashCode();
		}

		public override bool Equals( object obj )
		{
			FilterCellElementKey key = obj as FilterCellElementKey;

			return this.Equals( key );
		}

		public override int GetHashCode()
		{
			if ( _isPrinting )
				return _field.GetHashCode();

			return _hashCode;
		}

		public override string ToString()
		{
			// Shows the field item, which makes the key readable when inspected.
			return _field.ToString();
		}

		public bool Equals( FilterCellElementKey key )
		{
            if (null == key)
                return false;

			if( _isPrinting )
				return _field == key._field;

			return _cellPresenterStyle == key._cellPresenterStyle &&
				_cellValuePresenterStyle == key._cellValuePresenterStyle &&
				_editorStyle == key._editorStyle &&
				_editAsType == key._editAsType &&
				_editorType == key._editorType &&
				_operandUIType == key._operandUIType &&
				_clearButtonVisibility == key._clearButtonVisibility &&
				_filterOperatorVisibility == key._filterOperatorVisibility && 
                _cellContentAlignment == key._cellContentAlignment;
		}

	}

	#endregion //FilterCellElementKey

    #region LabelElementKey
    /// <summary>
    /// A label key compares either by field item identity or by the values of label style, line
    /// count, alignment and indent level.
    /// </summary>
    internal class LabelElementKey : IEquatable<LabelElementKey>
    {
        private Style _labelPresenterStyle;
        private bool _useFieldAsKey;
        private FieldItem _field;
        private int _lineCount;
        private int _hashCode;
        private int _labelIndentLevel;
        private CellContentAlignment _cellContentAlignment;

        internal LabelElementKey(FieldItem field)
        {
            FieldLayout layout = field.Owner;

            if (layout != null)
            {
                DataPresenterBase dp = field.DataPresenter;
                ViewBase view = dp != null ? dp.CurrentViewInternal : null;

                // The indent level comes from the nesting depth only when the current view indents
                // labels for nested fields. Otherwise it stays 0.
                if (view != null && view.IndentLabelsForNestedFields)
                    _labelIndentLevel = field.NestingDepth;
            }

            FieldGroup fieldGroup = field as FieldGroup;

            // Field groups use their own resolved label presenter style. Any other item is cast to
            // Field to read the label presenter style from its field settings.
            if (fieldGroup != null)
                _labelPresenterStyle = fieldGroup.LabelPresenterStyleResolved;
            else
                _labelPresenterStyle = ((Field)field).GetFieldSettingsStyleResolved(fs => fs.LabelPresenterStyle);            

            _lineCount = field.LabelLineCount;
            _cellContentAlignment = field.CellContentAlignmentResolved;

            // Identity keying is chosen in three cases: a report control, wrapping labels while
            // cell presenters are used, and any field group. In those cases the value fields are
            // still filled but never compared.
            _useFieldAsKey = layout.DataPresenter.IsReportControl;

            if (layout.UseCellPresenters && field.LabelTextWrappingResolved != TextWrapping.NoWrap)
                _useFieldAsKey = true;

            if (fieldGroup != null)
                _useFieldAsKey = true;

            if (_useFieldAsKey)
            {
                _field = field;
                return;
            }

            // For example, line count 2, no label presenter style and indent level 1 gives 2 + 0 +
            // the alignment hash + 100.
            _hashCode = _lineCount.GetHashCode();
            _hashCode += _labelPresenterStyle != null ? _labelPresenterStyle.GetHashCode() : 0;
            _hashCode += _cellContentAlignment.GetHashCode();
            _hashCode += (_labelIndentLevel.GetHashCode() * 100);
        }

        public override int GetHashCode()
        {
            if (_useFieldAsKey)
                return _field.GetHashCode();

            return _hashCode;
        }

        public override bool Equals(object obj)
        {
            return obj is LabelElementKey && Equals((LabelElementKey)obj);
        }

        public bool Equals(LabelElementKey other)
        {
            if (null == other)
                return false;

            if (_useFieldAsKey)
                return _field == other._field;

            return other != null &&
                other._labelPresenterStyle == _labelPresenterStyle &&
                other._lineCount == _lineCount &&
                other._cellContentAlignment == _cellContentAlignment &&
                other._labelIndentLevel == _labelIndentLevel;
        }
    }
    #endregion //LabelElementKey
}
