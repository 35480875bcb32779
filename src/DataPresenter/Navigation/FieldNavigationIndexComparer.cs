/*
 * Orders fields for keyboard navigation. Fields in the same layout are compared by navigation
 * index, and fields in different layouts by the layout's index. Fields with no owning layout sort
 * before owned ones.
 */
using System;
using System.Collections.Generic;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldNavigationIndexComparer

    internal class FieldNavigationIndexComparer : ClassComparer<Field>
    {

        #region Constructor
		
		private FieldNavigationIndexComparer()
        {

        }
		#endregion //Constructor


        #region Overrides

        #region CompareOverride

        protected override int CompareOverride(Field x, Field y)
        {
            // Also covers two fields that both have no owner, since null == null.
            if ( x.Owner == y.Owner )
                return x.NavigationIndex.CompareTo( y.NavigationIndex ); 

            if ( x.Owner == null )
                return null == y.Owner ? 0 : -1;

            if ( y.Owner == null )
                return 1;

            // Fields in different layouts that have the same layout index compare as equal.
            return x.Owner.Index.CompareTo( y.Owner.Index );
        }
        #endregion //CompareOverride
        
        #endregion // Overrides

        #region Instance

        internal static readonly IComparer<Field> Instance = new FieldNavigationIndexComparer();

        #endregion //Instance
		
    }

    #endregion //FieldNavigationIndexComparer
}
