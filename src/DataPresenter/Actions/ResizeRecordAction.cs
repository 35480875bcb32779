/*
 * Records and restores the per-record explicit widths or heights of a data record's layout items.
 * Create snapshots each wrapper item's explicit extent, keyed by its inner layout item. Perform
 * takes a fresh snapshot as its undo, then writes the stored values back to the matching wrappers.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	#region ResizeRecordAction Class

	internal class ResizeRecordAction : DataRecordAction
	{
		private Dictionary<ILayoutItem, double?> _extents;
		private bool _isWidth;

		private ResizeRecordAction( bool isWidth, DataRecord record ) : base( record )
		{
			this._extents = new Dictionary<ILayoutItem, double?>();
			this._isWidth = isWidth;
		}

		protected internal override ActionBase Perform( object context )
		{
			if ( false == this.CanPerform( context ) )
				return null;

			FieldGridBagLayoutManager flm = this.Record.GetLayoutManager( true );

			ResizeRecordAction undo = Create(this.Record, this._isWidth);

			foreach( ILayoutItem l in flm.LayoutItems )
			{
				IWrapperLayoutItem w = l as IWrapperLayoutItem;

				double? value;

				// Wrappers whose inner item has no stored entry keep their current size; a stored
				// null is written back as null.
				if ( null != w && this._extents.TryGetValue( w.InnerLayoutItem, out value ) )
				{
					if (this._isWidth)
						w.ExplicitWidth = value;
					else
						w.ExplicitHeight = value;
				}
			}

			return undo;
		}

		static internal ResizeRecordAction Create(Record targetRecord, bool isWidth)
		{
			DataRecord dataRecord = targetRecord as DataRecord;

			// Records that are not data records get no snapshot, so null is returned.
			if (null == dataRecord)
				return null;

			FieldGridBagLayoutManager flm = targetRecord.GetLayoutManager( true );
			ResizeRecordAction undo = new ResizeRecordAction(isWidth, dataRecord);

			foreach (ILayoutItem l in flm.LayoutItems)
			{
				IWrapperLayoutItem w = l as IWrapperLayoutItem;

				if (null != w)
					undo._extents[w.InnerLayoutItem] = isWidth ? w.ExplicitWidth : w.ExplicitHeight;
			}

			return undo;
		}
	}
	#endregion //ResizeRecordAction Class
}
