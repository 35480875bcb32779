using System;
using System.Collections.Generic;
using System.Globalization;

#region SR Class

/// <summary>
/// The product's strings: messages, titles and descriptions, looked up by name.
/// </summary>
internal static class SR
{
	#region Member Variables

	private static readonly Dictionary<string, string> _strings = CreateStrings( );

	#endregion //Member Variables

	#region Methods

	#region GetString

	/// <summary>
	/// Returns the string with the specified name.
	/// </summary>
	/// <param name="name">The name of the string.</param>
	internal static string GetString( string name )
	{
		return GetString( name, null );
	}

	/// <summary>
	/// Returns the string with the specified name, with the arguments formatted into its placeholders.
	/// </summary>
	/// <param name="name">The name of the string.</param>
	/// <param name="args">The values of the placeholders {0}, {1} ... of the string.</param>
	internal static string GetString( string name, params object[] args )
	{
		if ( null == name )
			throw new ArgumentNullException( "name" );

		string format;

		// an unknown name shows as itself so the missing string is easy to spot
		if ( !_strings.TryGetValue( name, out format ) )
			return name;

		if ( null == args || args.Length == 0 )
			return format;

		return string.Format( CultureInfo.CurrentCulture, format, args );
	}

	#endregion //GetString

	#region CreateStrings

	private static Dictionary<string, string> CreateStrings( )
	{
		Dictionary<string, string> s = new Dictionary<string, string>( StringComparer.Ordinal );

		// records
		s["FieldChooser_Title"] = "Field Chooser";
		s["RecordNumberSeparator"] = ".";
		s["AddRecordDescription"] = "Add record";
		s["FilterRecordDescription"] = "Filter record";
		s["SummaryRecordDescription"] = "Summary record";
		s["GroupByDescription_Format_OneChild"] = "{0} ({1} item)";
		s["GroupByDescription_Format_NotOneChild"] = "{0} ({1} items)";
		s["GroupByDescription_NullValue_Literal"] = "(Empty)";
		s["GroupByOutlookDate_Older"] = "Older";
		s["GroupByOutlookDate_LastMonth"] = "Last Month";
		s["GroupByOutlookDate_EarlierThisMonth"] = "Earlier this Month";
		s["GroupByOutlookDate_LastWeek"] = "Last Week";
		s["GroupByOutlookDate_EarlierThisWeek"] = "Earlier this Week";
		s["GroupByOutlookDate_Yesterday"] = "Yesterday";
		s["GroupByOutlookDate_Today"] = "Today";
		s["GroupByOutlookDate_Tomorrow"] = "Tomorrow";
		s["GroupByOutlookDate_LaterThisWeek"] = "Later this Week";
		s["GroupByOutlookDate_NextWeek"] = "Next Week";
		s["GroupByOutlookDate_LaterThisMonth"] = "Later this Month";
		s["GroupByOutlookDate_NextMonth"] = "Next Month";
		s["GroupByOutlookDate_BeyondNextMonth"] = "Beyond Next Month";

		// data errors
		s["DataErrorMessageTitle"] = "Data Error";
		s["DataErrorCancelUpdateUnableToCancel"] = "Unable to discard the changes of the record: {0}";
		s["DataErrorCellUpdateUnableToConvert"] = "Unable to convert the value of the cell: {0}";
		s["DataErrorCellUpdateUnableToUpdate"] = "Unable to update the value of the cell: {0}";
		s["DataErrorDeleteRecordUnableToDelete"] = "Unable to delete the record: {0}";
		s["DataErrorUnableToCreateInstance"] = "Unable to create a new item of type {0}: {1}";
		s["DataErrorUpdateRecordUnableToUpdate"] = "Unable to update the record: {0}";

		// deleting records
		s["DeleteMultipleRecordsPrompt"] = "You have selected {0} records for deletion. Do you want to delete them?";
		s["DeleteRecordsMessageTitle"] = "Delete Records";
		s["DeleteSingleRecordMessageTitle"] = "Delete Record";
		s["DeleteSingleRecordPrompt"] = "Do you want to delete the selected record?";

		// exporting and reports
		s["ExportOperationDisabled_Message"] = "The operation '{0}' is not available while exporting.";
		s["ExportOperationDisabled_Title"] = "Operation Not Available";
		s["UIOperation_Edit"] = "Edit";
		s["UIOperation_ClearCellContents"] = "Clear cell contents";
		s["UIOperation_Paste"] = "Paste";
		s["UIOperation_DeleteRecord"] = "Delete record";
		s["UIOperation_Undo"] = "Undo";
		s["UIOperation_FieldAutoSizing"] = "Auto-size field";
		s["UIOperation_FieldFixing"] = "Fix field";
		s["UIOperation_FieldGrouping"] = "Group by field";
		s["UIOperation_FieldMoving"] = "Move field";
		s["UIOperation_FieldResizing"] = "Resize field";
		s["UIOperation_FieldSorting"] = "Sort field";
		s["UIOperation_FieldSummaries"] = "Field summaries";
		s["UIOperation_FieldVisibility"] = "Show or hide field";
		s["UIOperation_RecordExpandCollapse"] = "Expand or collapse record";
		s["UIOperation_RecordFiltering"] = "Filter records";
		s["UIOperation_RecordFixing"] = "Fix record";
		s["UIOperation_RecordResizing"] = "Resize record";
		s["LE_SetDataSourceDuringExport"] = "The DataSource can't be set while an export is in progress.";
		s["LE_InvalidMoveToPagePosition"] = "'{0}' is not a valid page position.";

		// calculations and summaries
		s["CalculationAdapter_InvalidValue"] = "The value is not a valid calculation adapter.";
		s["CalculationAdapter_NotMultiUse"] = "The calculation adapter is already used by another control and can't be shared.";
		s["InvalidSummaryStringFormats_1"] = "The summary string formats '{0}' are not valid.";
		s["InvalidSummaryStringFormats_2"] = "Unexpected character '{0}' at position {1} in the summary string formats '{2}'.";
		s["InvalidSummaryStringFormats_3"] = "The summary string formats end unexpectedly at position {0}: '{1}'.";

		// filters
		s["CrossFieldRecordFilter_Description"] = "Cross field record filter";
		s["CrossFieldRecordFilter_InvalidField_Description"] = "Cross field record filter (the field can't be found in the field layout)";
		s["ExcelStyleFilter_ClearFilter"] = "Clear Filter From \"{0}\"";
		s["ExcelStyleFilter_CustomFilter"] = "Custom Filter...";
		s["ExcelStyleFilter_SelectAll"] = "(Select All)";
		s["FilterDropDown_Blanks"] = "(Blanks)";
		s["CustomFilterSelectionControl_Title"] = "Custom Filter: {0}";
		s["CustomFilterSelectionControl_CancelMessageText"] = "Discard the changes made to the filter conditions?";
		s["CustomFilterSelectionControl_CancelMessageTitle"] = "Custom Filter";
		s["LE_MismatchedFieldLayoutInRecordFilter"] = "The field '{0}' does not belong to the field layout of the record filters.";

		// exceptions
		s["LE_ArgumentException_3"] = "The field layout must belong to the FieldLayouts collection of the data presenter.";
		s["LE_ArgumentException_4"] = "The cell must have a field and a record that belong to a field layout.";
		s["LE_ArgumentException_5"] = "The cell belongs to another data presenter.";
		s["LE_ArgumentException_6"] = "The record belongs to another data presenter.";
		s["LE_ArgumentException_7"] = "The record of the data item belongs to another data presenter.";
		s["LE_ArgumentException_8"] = "The items panel type of the view must be a non-abstract type derived from Panel.";
		s["LE_ArgumentException_9"] = "The record of the cell belongs to another data presenter.";
		s["LE_ArgumentException_10"] = "The record belongs to another data presenter.";
		s["LE_ArgumentException_11"] = "Only fields can be compared.";
		s["LE_ArgumentException_13"] = "The record belongs to another data presenter.";
		s["LE_ArgumentException_15"] = "The field must be in the Fields collection of its field layout before it can be made the primary field.";
		s["LE_ArgumentException_16"] = "The field must be in the Fields collection of its field layout before it can be made the scroll tip field.";
		s["LE_ArgumentException_40"] = "The binding type of a placeholder field can only be Unbound.";
		s["LE_ArgumentException_FieldNotInRecordFieldLayout"] = "The field does not belong to the field layout of the record.";
		s["LE_ArgumentNullException_2"] = "The data presenter can't be null.";
		s["LE_ArgumentNullException_4"] = "The field of an expandable field record can't be null.";
		s["LE_FieldBinding_InvalidUse"] = "A FieldBinding can't be used to set the '{0}' property.";
		s["LE_FieldBinding_InvalidUse_ToBinding"] = "A FieldBinding can't be used as the binding of the '{0}' property.";
		s["LE_InvalidOperationException_4"] = "There is no selection strategy for the current cell.";
		s["LE_InvalidOperationException_5"] = "The field's layout is not associated with a data presenter.";
		s["LE_InvalidOperationException_7"] = "The DataSource can't be set while the DataItems collection has items. Use either DataSource or DataItems.";
		s["LE_InvalidOperationException_8"] = "Items can't be added to the DataItems collection while the DataSource is set.";
		s["LE_InvalidOperationException_9"] = "The field already belongs to another field layout.";
		s["LE_InvalidOperationException_10"] = "The field layout already belongs to another data presenter.";
		s["LE_InvalidOperationException_14"] = "The fixed location is not allowed for the record '{0}'.";
		s["LE_InvalidOperationException_25"] = "There is no current item: the current position is before the first item.";
		s["LE_InvalidOperationException_26"] = "There is no current item: the current position is after the last item.";
		s["LE_InvalidOperationException_26B"] = "The AlternateBinding of an UnboundField can't be set together with its '{0}' property.";
		s["LE_InvalidOperationException_29"] = "The field layout belongs to another data presenter.";
		s["LE_InvalidOperationException_31"] = "The item already belongs to another field group.";
		s["LE_InvalidOperationException_32"] = "The field group belongs to another field layout.";
		s["LE_InvalidOperationException_33"] = "The item '{0}' is a root item of the field layout and can't belong to a field group.";
		s["LE_InvalidOperationException_34"] = "The filter already belongs to another field layout.";
		s["LE_InvalidOperationException_35"] = "The field of the filter belongs to another field layout.";
		s["LE_InvalidOperationException_36"] = "The filter already belongs to another filter group.";
		s["LE_InvalidOperationException_NoFieldLayoutForItem"] = "No field layout could be found or created for the data item.";
		s["LE_InvalidOperationException_NoPropertyDescriptor"] = "The data item has no property for the field '{0}'.";
		s["LE_InvalidOperationException_ReadOnlyProperty"] = "The property of the field '{0}' is read-only.";
		s["LE_InvalidOperationException_TemplateRecordWithoutDataPresenter"] = "The template record can't be created before the field layout belongs to a data presenter.";
		s["LE_NotInFieldLayoutFields"] = "The field is not in the Fields collection of its field layout.";
		s["LE_NotSupportedException_3"] = "The property is read-only.";
		s["LE_NotSupportedException_4"] = "The template part of type '{0}' named '{1}' of the {2} must be a {0}, not a {3}.";
		s["LE_NotSupportedException_5"] = "AcceptChanges can't be set to true when the end of edit mode is forced.";
		s["LE_NotSupportedException_6"] = "Records don't store owner data.";
		s["LE_NotSupportedException_7"] = "Records don't store owner data.";
		s["LE_NotSupportedException_8"] = "The field '{0}' of the sort description is not in the field layout '{1}'.";
		s["LE_NotSupportedException_14"] = "Only property change notifications of single items are supported from a thread other than the UI thread.";

		return s;
	}

	#endregion //CreateStrings

	#endregion //Methods
}

#endregion //SR Class
