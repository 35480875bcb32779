using System;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The panel of a <see cref="GridView"/>: it lists the records with their expanded descendants flattened into one
	/// list (the records at all overall scroll positions), each nested record indented under the cells of its ancestors.
	/// </summary>
	public class GridViewPanelFlat : GridViewPanel
	{
		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="GridViewPanelFlat"/> class.
		/// </summary>
		public GridViewPanelFlat()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region DoesRecordHaveHeaderAndChildrenBeforeIt

		/// <summary>
		/// Returns whether the data record follows an expanded sibling with child records in view, so that its field
		/// layout's header is shown again above it (unless the header is placed on top only).
		/// </summary>
		internal override bool DoesRecordHaveHeaderAndChildrenBeforeIt(Record record, HeaderPlacement headerPlacement, int? visibleIndex)
		{
			FieldLayout fl = null != record ? record.FieldLayout : null;

			if (headerPlacement == HeaderPlacement.OnTopOnly || !(record is DataRecord) || null == fl || !fl.HasSeparateHeader)
				return false;

			ViewableRecordCollection siblings = null != record.ParentCollection ? record.ParentCollection.ViewableRecords : null;

			if (null == siblings)
				return false;

			int index = visibleIndex ?? siblings.IndexOf(record);

			if (index < 1 || index > siblings.Count)
				return false;

			Record previous = siblings[index - 1];
			ViewableRecordCollection children = previous.IsExpanded ? previous.ViewableChildRecords : null;

			return null != children && children.Count > 0;
		}

		#endregion //DoesRecordHaveHeaderAndChildrenBeforeIt

		#region GetRecordIndent

		/// <summary>
		/// Returns the indent of a nested record: the offsets of the cell areas of its ancestors within their presenters,
		/// so that each level starts under the cells of its parent.
		/// </summary>
		internal override double GetRecordIndent(Record record)
		{
			double indent = 0;

			for (Record parent = null != record ? record.ParentRecord : null; null != parent; parent = parent.ParentRecord)
			{
				FieldLayout fl = parent.FieldLayout;

				if (null != fl)
					indent += fl.TemplateDataRecordCache.GetRecordOffset(parent, true);
			}

			return indent;
		}

		#endregion //GetRecordIndent

		#endregion //Base Class Overrides
	}
}
