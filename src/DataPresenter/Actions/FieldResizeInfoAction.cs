/*
 * Holds snapshots of field sizing for undo and redo. FieldResizeInfoAction captures each field
 * item's explicit resize info plus the preferred extents of the layout's template grid rows and
 * columns. Perform first snapshots the current state with Create as its undo, then writes the
 * stored values back and bumps the layout manager version. FieldGroupExpansionAction expands a
 * field group and returns itself.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldResizeInfoAction

	internal class FieldResizeInfoAction : DataPresenterAction
	{
		FieldLayout _fieldLayout;
		Field.FieldResizeInfo[] _resizeInfos;
		/// <summary>
		/// Preferred widths when _isWidth is true, otherwise heights, one per grid row layout item;
		/// _colExtents holds the same for columns.
		/// </summary>
		double[] _rowExtents;
		double[] _colExtents;
		bool _isWidth;

		internal FieldResizeInfoAction( FieldLayout fl, Field.FieldResizeInfo[] resizeInfos, double[] rowExtents, double[] colExtents, bool isWidth )
			: base( fl.DataPresenter )
		{
			this._fieldLayout = fl;
			this._resizeInfos = resizeInfos;
			this._rowExtents = rowExtents;
			this._colExtents = colExtents;
			this._isWidth = isWidth;
		}

		protected internal override bool CanPerform( object context )
		{
			// The action stays performable while at least one captured field is still valid.
			foreach ( Field.FieldResizeInfo fri in this._resizeInfos )
				if ( IsValid( fri.Field ) )
					return true;

			return false;
		}

		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
			// Any later field extent change on the same layout supersedes this snapshot, so the
			// action is dropped.
			if ( object.ReferenceEquals( fieldLayout, this._fieldLayout ) && (customizationType & CustomizationType.FieldExtent) != 0 )
				return null;
			
			return base.OnCustomizationsChanged( fieldLayout, customizationType );
		}

		protected internal override Helpers.ActionHistory.ActionBase Perform( object context )
		{
			// The undo snapshot must be taken before the stored values are applied, or it would
			// capture those values instead of the current sizes.
			FieldResizeInfoAction undo = Create(this._fieldLayout, this._isWidth);

			foreach ( Field.FieldResizeInfo fri in this._resizeInfos )
			{
				// Values are copied into the field's existing ExplicitResizeInfo object rather
				// than replacing it.
				Field.FieldResizeInfo target = fri.Field.ExplicitResizeInfo;
				target.InitializeFrom( fri );
			}

			TemplateDataRecordCache lt = this._fieldLayout.TemplateDataRecordCache;

			if ( null != this._rowExtents )
				PerformImpl( this._rowExtents, lt.GridRowLayoutItems, this._isWidth );

			if ( null != this._colExtents )
				PerformImpl( this._colExtents, lt.GridColumnLayoutItems, this._isWidth );

			// When we set the actual width/height, we don't bump the version numbers so
			// we'll do that here.
			//
			this._fieldLayout.BumpLayoutManagerVersion();

			return undo;
		}

		static internal FieldResizeInfoAction Create( FieldLayout fieldLayout, bool isWidth )
		{
			List<Field.FieldResizeInfo> resizeInfos = new List<Field.FieldResizeInfo>();

			// Each resize info is cloned so that later resizing cannot change the snapshot.
			foreach ( FieldItem fi in fieldLayout.FieldItems.GetFieldItems(true, true, true) )
				resizeInfos.Add( fi.ExplicitResizeInfo.Clone() );

			TemplateDataRecordCache lt = fieldLayout.TemplateDataRecordCache;

			return new FieldResizeInfoAction( fieldLayout, resizeInfos.ToArray(), GetExtents( lt.GridRowLayoutItems, isWidth ), GetExtents( lt.GridColumnLayoutItems, isWidth ), isWidth );
		}

		static private double[] GetExtents( IList<GridDefinitionLayoutItem> layoutItems, bool isWidth )
		{
			List<double> extents = new List<double>();

			foreach(GridDefinitionLayoutItem item in layoutItems)
				extents.Add(isWidth ? item.PreferredWidth : item.PreferredHeight );

			return extents.ToArray();
		}

		static private void PerformImpl( double[] extents, IList<GridDefinitionLayoutItem> layoutItems, bool isWidth )
		{
			// Only the overlapping range is applied. With 4 layout items and 3 stored extents,
			// items 0 to 2 are set and item 3 keeps its size.
			for ( int i = 0, count = Math.Min( layoutItems.Count, extents.Length ); i < count; i++ )
			{
				GridDefinitionLayoutItem item = layoutItems[i];

				if ( isWidth )
					item.SetPreferredWidth( extents[i], ItemSizeType.Explicit );
				else
					item.SetPreferredHeight( extents[i], ItemSizeType.Explicit );
			}
		}
	}
	#endregion //FieldResizeInfoAction 

	#region FieldGroupExpansionAction

	/// <summary>
	/// Simple action that is used to re-apply the isCollapsed for a FieldGroup after an undelete.
	/// </summary>
	internal class FieldGroupExpansionAction : DataPresenterAction
	{
		#region Member Variables

		private FieldGroup _group;

		#endregion //Member Variables

		#region Constructor

		internal FieldGroupExpansionAction( FieldGroup group )
			: base( group.Owner.DataPresenter )
		{
			this._group = group;
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Always performable; the group is not checked.
		/// </summary>
		protected internal override bool CanPerform( object context )
		{
			return true;
		}

		protected internal override Helpers.ActionHistory.ActionBase Perform( object context )
		{
			// Returning this makes undo and redo repeat the same expansion.
			this.DataPresenter.ToggleFieldGroupIsCollapsed( this._group, false );
			return this;
		} 

		#endregion //Base Class Overrides
	}

	#endregion //FieldGroupExpansionAction
}
