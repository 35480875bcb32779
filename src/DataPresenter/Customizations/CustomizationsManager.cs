using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using Infragistics.Windows.DataPresenter.Calculations;

namespace Infragistics.Windows.DataPresenter
{
	#region CustomizationsManager Class

	/// <summary>
	/// Saves the customizations of the field layouts of a <see cref="DataPresenterBase"/> as XML (field extents, field
	/// positions, fixed states and visibility, sorting and grouping, record filters, cross field record filters, summaries
	/// and calculation settings) and applies loaded ones to the field layouts as they get their fields.
	/// </summary>
	/// <remarks>
	/// <para class="body">A saved field layout is matched by its <see cref="FieldLayout.Key"/>, else by the names of its
	/// fields (the same names with strict field matching, else one set containing the other). Customizations of fields
	/// that don't exist yet are applied when they are generated (see <see cref="ApplyCustomizations"/>).</para>
	/// </remarks>
	internal class CustomizationsManager
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private List<PendingFieldLayout> _pending;

		#endregion //Member Variables

		#region Constructor

		internal CustomizationsManager(DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Methods

		#region ApplyCustomizations

		/// <summary>
		/// Applies the loaded customizations to the field layouts that have fields and to the fields not customized yet.
		/// </summary>
		internal void ApplyCustomizations()
		{
			if (null == this._pending || this._pending.Count == 0)
				return;

			foreach (FieldLayout fieldLayout in this._dataPresenter.FieldLayouts)
			{
				if (fieldLayout.Fields.Count == 0)
					continue;

				PendingFieldLayout entry = this._pending.Find(p => p.Target == fieldLayout);

				if (null == entry)
				{
					entry = this._pending.Find(p => null == p.Target && p.Matches(fieldLayout));

					if (null == entry)
						continue;

					entry.Target = fieldLayout;
				}

				this.Apply(entry);
			}

			// done with the field layouts whose saved fields all got their customizations
			this._pending.RemoveAll(p => null != p.Target && p.AppliedFields.Count == p.FieldNames.Count);
		}

		#endregion //ApplyCustomizations

		#region ClearCustomizations

		/// <summary>
		/// Clears the customizations of the specified kinds from every field layout (and from the loaded ones not applied yet).
		/// </summary>
		internal void ClearCustomizations(CustomizationType customizations)
		{
			if (null != this._pending)
			{
				foreach (PendingFieldLayout entry in this._pending)
					entry.Excluded |= customizations;
			}

			foreach (FieldLayout fieldLayout in this._dataPresenter.FieldLayouts)
				fieldLayout.ClearCustomizations(customizations);
		}

		#endregion //ClearCustomizations

		#region LoadCustomizations

		/// <summary>
		/// Loads customizations saved by <see cref="SaveCustomizations(Stream, bool)"/>.
		/// </summary>
		internal void LoadCustomizations(Stream stream, CustomizationType customizationsToExclude, bool useStrictFieldMatching)
		{
			GridUtilities.ValidateNotNull(stream, "stream");

			XmlDocument document = new XmlDocument();

			document.Load(stream);
			this.LoadCustomizations(document, customizationsToExclude, useStrictFieldMatching);
		}

		/// <summary>
		/// Loads customizations saved by <see cref="SaveCustomizations(bool)"/>.
		/// </summary>
		internal void LoadCustomizations(string customizations, CustomizationType customizationsToExclude, bool useStrictFieldMatching)
		{
			GridUtilities.ValidateNotNull(customizations, "customizations");

			XmlDocument document = new XmlDocument();

			document.LoadXml(customizations);
			this.LoadCustomizations(document, customizationsToExclude, useStrictFieldMatching);
		}

		private void LoadCustomizations(XmlDocument document, CustomizationType customizationsToExclude, bool useStrictFieldMatching)
		{
			this._pending = new List<PendingFieldLayout>();

			foreach (XmlElement element in document.DocumentElement.SelectNodes(FieldLayoutElement))
				this._pending.Add(new PendingFieldLayout(element, customizationsToExclude, useStrictFieldMatching));

			this.ApplyCustomizations();
		}

		#endregion //LoadCustomizations

		#region SaveCustomizations

		/// <summary>
		/// Saves the customizations of the field layouts into the stream.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		/// <param name="saveFieldPositionInfoAlways">True to save the positions of the fields even if the user didn't move any.</param>
		internal void SaveCustomizations(Stream stream, bool saveFieldPositionInfoAlways)
		{
			GridUtilities.ValidateNotNull(stream, "stream");

			this.CreateDocument(saveFieldPositionInfoAlways).Save(stream);
		}

		/// <summary>
		/// Returns the customizations of the field layouts as XML.
		/// </summary>
		/// <param name="saveFieldPositionInfoAlways">True to save the positions of the fields even if the user didn't move any.</param>
		internal string SaveCustomizations(bool saveFieldPositionInfoAlways)
		{
			return this.CreateDocument(saveFieldPositionInfoAlways).OuterXml;
		}

		private XmlDocument CreateDocument(bool saveFieldPositionInfoAlways)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("customizations");
			DataPresenterObjectSerializer serializer = new DataPresenterObjectSerializer();

			document.AppendChild(root);

			foreach (FieldLayout fieldLayout in this._dataPresenter.FieldLayouts)
			{
				if (fieldLayout.Fields.Count > 0)
					root.AppendChild(SaveFieldLayout(document, serializer, fieldLayout, saveFieldPositionInfoAlways));
			}

			return document;
		}

		private static XmlElement SaveFieldLayout(XmlDocument document, DataPresenterObjectSerializer serializer, FieldLayout fieldLayout, bool saveFieldPositionInfoAlways)
		{
			XmlElement element = document.CreateElement(FieldLayoutElement);

			if (null != fieldLayout.Key)
				element.SetAttribute("key", fieldLayout.Key.ToString());

			// the ids the saved filters use to refer to the fields
			fieldLayout.ClearFieldIdMap();

			LayoutInfo layoutInfo = fieldLayout.GetFieldLayoutInfo(saveFieldPositionInfoAlways, false);
			int id = 0;

			foreach (Field field in fieldLayout.Fields)
			{
				XmlElement fieldElement = AppendElement(element, "field");

				fieldLayout.FieldIdMap[field] = id;
				fieldElement.SetAttribute("name", field.Name);
				fieldElement.SetAttribute("id", Format(id++));

				Field.FieldResizeInfo resizeInfo = field.ExplicitResizeInfoIfAllocated;

				for (int i = 0; i < ExtentAttributes.Length && null != resizeInfo; i++)
				{
					FieldSize size = resizeInfo.GetSize(i < 2, i % 2 == 0);

					if (size.HasExplicitSize)
						fieldElement.SetAttribute(ExtentAttributes[i], Format(size.Value) + "," + size.Type);
				}

				// hiding or fixing a field need not give it position info
				fieldElement.SetAttribute("visibility", field.Visibility.ToString());
				fieldElement.SetAttribute("fixedLocation", field.FixedLocation.ToString());

				ItemLayoutInfo itemInfo;

				if (null != layoutInfo && layoutInfo.TryGetValue(field, out itemInfo))
				{
					fieldElement.SetAttribute("column", Format(itemInfo.Column));
					fieldElement.SetAttribute("row", Format(itemInfo.Row));
					fieldElement.SetAttribute("columnSpan", Format(itemInfo.ColumnSpan));
					fieldElement.SetAttribute("rowSpan", Format(itemInfo.RowSpan));
					fieldElement.SetAttribute("isCollapsed", (field.Visibility != Visibility.Visible).ToString());
				}

				if (null != field.CalculationSettings)
					AppendXml(fieldElement, serializer.SaveAsXml(field.CalculationSettings));
			}

			XmlElement sorted = AppendElement(element, "sortedFields");

			foreach (FieldSortDescription sort in fieldLayout.SortedFields)
			{
				XmlElement sortElement = AppendElement(sorted, "sortedField");

				sortElement.SetAttribute("name", null != sort.Field ? sort.Field.Name : sort.FieldName);
				sortElement.SetAttribute("direction", sort.Direction.ToString());
				sortElement.SetAttribute("isGroupBy", sort.IsGroupBy.ToString());
			}

			XmlElement filters = AppendElement(element, "recordFilters");

			foreach (RecordFilter filter in fieldLayout.RecordFilters)
			{
				if (filter.HasConditions)
					AppendXml(filters, serializer.SaveAsXml(filter));
			}

			if (null != fieldLayout.CrossFieldRecordFilters)
				AppendXml(AppendElement(element, "crossFieldRecordFilters"), serializer.SaveAsXml(fieldLayout.CrossFieldRecordFilters));

			XmlElement summaries = AppendElement(element, "summaryDefinitions");

			foreach (SummaryDefinition summary in fieldLayout.SummaryDefinitions)
				AppendXml(summaries, serializer.SaveAsXml(summary));

			return element;
		}

		#endregion //SaveCustomizations

		#region Apply

		// applies the customizations of the saved field layout to its field layout: those of the fields not customized
		// yet, and the first time those of the field layout
		private void Apply(PendingFieldLayout entry)
		{
			DataPresenterBase dp = this._dataPresenter;
			FieldLayout fieldLayout = entry.Target;
			DataPresenterObjectSerializer serializer = new DataPresenterObjectSerializer();
			bool wasApplying = dp.IsApplyingCustomizations;

			dp.IsApplyingCustomizations = true;
			dp.OnBeforeApplyCustomizations();

			try
			{
				fieldLayout.ClearFieldIdMap();

				LayoutInfo layoutInfo = null;

				foreach (XmlElement fieldElement in entry.Element.SelectNodes("field"))
				{
					string name = fieldElement.GetAttribute("name");
					Field field = GridUtilities.GetField(fieldLayout, name, false);

					if (null == field)
						continue;

					fieldLayout.FieldIdMap[field] = ParseInt(fieldElement, "id");
					serializer.RegisterFieldTypeForAttributeParsing(field);

					if (!entry.AppliedFields.Add(name))
						continue;

					if (entry.IsIncluded(CustomizationType.FieldExtent))
					{
						for (int i = 0; i < ExtentAttributes.Length; i++)
						{
							string[] parts = fieldElement.GetAttribute(ExtentAttributes[i]).Split(',');

							if (parts.Length == 2)
							{
								field.ExplicitResizeInfo.SetSize(i < 2, i % 2 == 0, new FieldSize(
									double.Parse(parts[0], CultureInfo.InvariantCulture), (ItemSizeType)Enum.Parse(typeof(ItemSizeType), parts[1])));
							}
						}
					}

					if (entry.IsIncluded(CustomizationType.FieldPosition) && fieldElement.HasAttribute("visibility"))
					{
						field.Visibility = (Visibility)Enum.Parse(typeof(Visibility), fieldElement.GetAttribute("visibility"));
						field.FixedLocation = (FixedFieldLocation)Enum.Parse(typeof(FixedFieldLocation), fieldElement.GetAttribute("fixedLocation"));
					}

					if (entry.IsIncluded(CustomizationType.FieldPosition) && fieldElement.HasAttribute("column"))
					{
						ItemLayoutInfo itemInfo = new ItemLayoutInfo(ParseInt(fieldElement, "column"), ParseInt(fieldElement, "row"),
							ParseInt(fieldElement, "columnSpan"), ParseInt(fieldElement, "rowSpan"));

						itemInfo.IsCollapsed = bool.Parse(fieldElement.GetAttribute("isCollapsed"));

						if (null == layoutInfo)
							layoutInfo = new LayoutInfo(fieldLayout);

						layoutInfo.Add(field, itemInfo);
					}

					XmlElement calculationElement = fieldElement.FirstChild as XmlElement;

					if (entry.IsIncluded(CustomizationType.Calculations) && null != calculationElement)
						field.CalculationSettings = serializer.ParseXml(calculationElement.OuterXml, typeof(FieldCalculationSettings)) as FieldCalculationSettings;
				}

				// the positions of fields generated later are merged with the ones already applied
				if (null != layoutInfo)
					fieldLayout.SetFieldLayoutInfo(layoutInfo, entry.IsFieldLayoutApplied, true, null, null);

				if (!entry.IsFieldLayoutApplied)
				{
					entry.IsFieldLayoutApplied = true;
					this.ApplyFieldLayoutCustomizations(entry, serializer);
				}
			}
			finally
			{
				dp.IsApplyingCustomizations = wasApplying;
				dp.OnAfterApplyCustomizations();
			}
		}

		// sorting and grouping, record filters, cross field record filters and summaries
		private void ApplyFieldLayoutCustomizations(PendingFieldLayout entry, DataPresenterObjectSerializer serializer)
		{
			FieldLayout fieldLayout = entry.Target;
			XmlElement element;

			if (entry.IsIncluded(CustomizationType.GroupingAndSorting) && null != (element = entry.Element["sortedFields"]))
			{
				fieldLayout.SortedFields.Clear();

				foreach (XmlElement sortElement in element.SelectNodes("sortedField"))
				{
					string name = sortElement.GetAttribute("name");

					if (null != GridUtilities.GetField(fieldLayout, name, false))
					{
						fieldLayout.SortedFields.Add(new FieldSortDescription(name,
							(ListSortDirection)Enum.Parse(typeof(ListSortDirection), sortElement.GetAttribute("direction")),
							bool.Parse(sortElement.GetAttribute("isGroupBy"))));
					}
				}
			}

			if (entry.IsIncluded(CustomizationType.RecordFilters) && null != (element = entry.Element["recordFilters"]))
			{
				foreach (RecordFilter filter in fieldLayout.RecordFilters)
					filter.Clear();

				foreach (XmlElement filterElement in element.ChildNodes)
				{
					RecordFilter filter = serializer.ParseXml(filterElement.OuterXml, typeof(RecordFilter)) as RecordFilter;
					Field field = null != filter ? filter.ResolveField(fieldLayout) : null;

					if (null != field)
						fieldLayout.RecordFilters[field].InitializeFrom(filter, false, true);
				}
			}

			// the element is saved only for a field layout that has cross field record filters
			if (entry.IsIncluded(CustomizationType.CrossFieldRecordFilters))
				fieldLayout.CrossFieldRecordFilters = null != (element = entry.Element["crossFieldRecordFilters"]) && null != element.FirstChild
					? serializer.ParseXml(element.FirstChild.OuterXml, typeof(CrossFieldRecordFilterGroup)) as CrossFieldRecordFilterGroup : null;

			if (entry.IsIncluded(CustomizationType.Summaries) && null != (element = entry.Element["summaryDefinitions"]))
			{
				// a saved calculator of the application's own is the one of the field layout's summaries of that name
				serializer.RegisterInfo(typeof(SummaryDefinition), new SummaryDefinition.SerializationInfo(new List<SummaryDefinition>(fieldLayout.SummaryDefinitions)));
				fieldLayout.SummaryDefinitions.Clear();

				foreach (XmlElement summaryElement in element.ChildNodes)
				{
					SummaryDefinition summary = serializer.ParseXml(summaryElement.OuterXml, typeof(SummaryDefinition)) as SummaryDefinition;

					if (null != summary)
						fieldLayout.SummaryDefinitions.Add(summary);
				}
			}
		}

		#endregion //Apply

		#region Helpers

		private const string FieldLayoutElement = "fieldLayout";

		// by index: label width, label height, cell width, cell height
		private static readonly string[] ExtentAttributes = { "labelWidth", "labelHeight", "cellWidth", "cellHeight" };

		private static XmlElement AppendElement(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		private static void AppendXml(XmlElement parent, string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return;

			XmlDocumentFragment fragment = parent.OwnerDocument.CreateDocumentFragment();

			fragment.InnerXml = xml;
			parent.AppendChild(fragment);
		}

		private static string Format(double value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static int ParseInt(XmlElement element, string name)
		{
			return int.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
		}

		#endregion //Helpers

		#endregion //Methods

		#region PendingFieldLayout Class

		// the loaded customizations of one field layout, until all its fields got them
		private class PendingFieldLayout
		{
			internal readonly XmlElement Element;
			internal readonly string Key;
			internal readonly HashSet<string> FieldNames = new HashSet<string>();
			internal readonly HashSet<string> AppliedFields = new HashSet<string>();
			internal readonly bool UseStrictFieldMatching;
			internal CustomizationType Excluded;
			internal FieldLayout Target;
			internal bool IsFieldLayoutApplied;

			internal PendingFieldLayout(XmlElement element, CustomizationType excluded, bool useStrictFieldMatching)
			{
				this.Element = element;
				this.Key = element.HasAttribute("key") ? element.GetAttribute("key") : null;
				this.Excluded = excluded;
				this.UseStrictFieldMatching = useStrictFieldMatching;

				foreach (XmlElement fieldElement in element.SelectNodes("field"))
					this.FieldNames.Add(fieldElement.GetAttribute("name"));
			}

			internal bool IsIncluded(CustomizationType customization)
			{
				return 0 == (this.Excluded & customization);
			}

			internal bool Matches(FieldLayout fieldLayout)
			{
				if (null != this.Key)
					return null != fieldLayout.Key && this.Key == fieldLayout.Key.ToString();

				HashSet<string> names = new HashSet<string>();

				foreach (Field field in fieldLayout.Fields)
					names.Add(field.Name);

				if (this.UseStrictFieldMatching)
					return names.SetEquals(this.FieldNames);

				return names.IsSubsetOf(this.FieldNames) || names.IsSupersetOf(this.FieldNames);
			}
		}

		#endregion //PendingFieldLayout Class
	}

	#endregion //CustomizationsManager Class
}
