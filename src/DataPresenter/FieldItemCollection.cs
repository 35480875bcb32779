using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using System.Collections.Generic;
using Infragistics.Collections;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Collection of <see cref="FieldItem"/> objects this provides support for sorting the collection based on the <see cref="FieldItem.SortComparer"/>
    /// </summary>		
    public class FieldItemCollection : ObservableCollectionExtended<FieldItem>
    {
        #region Private Members

        private FieldLayout _fieldLayout;
        private FieldGroup _parentGroup;

        #endregion //Private Members

        #region Constructors

        /// <summary>
        /// Root collection of a layout. The group constructor below leaves the layout null until
        /// InitializeFieldLayout supplies it.
        /// </summary>
        internal FieldItemCollection( FieldLayout fieldLayout )
        {
            _fieldLayout = fieldLayout;
        }

        internal FieldItemCollection( FieldGroup parentGroup )
        {
            _parentGroup = parentGroup;
        }

        #endregion //Constructors

        #region NotifyItemsChanged

        // Since we are using this collection for collecting collection changed events we
        // need to have the collection raise CollectionChanged events so overrode it
        // here and return true.
        protected override bool NotifyItemsChanged
        {
            get
            {
                return true;
            }
        }
        #endregion //NotifyItemsChanged	

        #region OnItemAdded

        /// <summary>
		/// Called after an item has been added to the collection.
		/// </summary>
		/// <param name="item">Item added to collection.</param>
		protected override void OnItemAdded( FieldItem item )
		{
            // The parent group is assigned before the layout. A group child then picks up the
            // parent's owner through InitializeParentGroup.
            if (null != _parentGroup)
                item.InitializeParentGroup(_parentGroup);

            if (null != _fieldLayout && null != item )
				item.Initialize( _fieldLayout );

            // A field or group is in the layout while it is held by the field layout's items or a group's children.
            if ( null != item )
                item.IsInLayout = true;

			base.OnItemAdded( item );
		}
        #endregion // OnItemAdded

        #region OnItemRemoved

        /// <summary>
		/// Called after an item has been removed from a collection.
		/// </summary>
		/// <param name="itemRemoved">Item removed from collection.</param>
		protected override  void OnItemRemoved( FieldItem itemRemoved )
		{
            // Only group child collections clear the parent; root layout collections have no
            // parent to clear.
            if ( null != _parentGroup )
                itemRemoved.InitializeParentGroup( null );

            if ( null != itemRemoved )
                itemRemoved.IsInLayout = false;

            base.OnItemRemoved( itemRemoved );
        }
        #endregion // OnItemRemoved
        
        #region FieldLayout

        internal FieldLayout FieldLayout
        {
            get
            {
                return _fieldLayout;
            }
        }
        #endregion //FieldLayout

        #region HasGroups

        /// <summary>
        /// Returns true if this collection contains any field groups
        /// </summary>
        internal bool HasGroups
        {
            get
            {
                int count = this.Count;

                // Only direct items are checked; groups nested deeper are not considered.
                for ( int i = 0; i < count; i++ )
                {
                    FieldGroup fieldGroup = this[i] as FieldGroup;

                    if ( fieldGroup != null )
                        return true;
                }

                return false;
            }
        }
        #endregion //HasGroups

        #region ParentGroup

        /// <summary>
        /// Returns the parent group of this collection or null if this collection isn't
        /// contained within a group
        /// </summary>
        internal FieldGroup ParentGroup
        {
            get
            {
                return _parentGroup;
            }
        }
        #endregion //ParentGroup

        #region GetCount

        /// <summary>
        /// Returns the number of <see cref="FieldGroup"/> and/or <see cref="Field"/> objects
        /// in this collection
        /// </summary>
        /// <param name="includeFields">A value that determines whether Field objects are included in the count</param>
        /// <param name="includeFieldGroups">A value that determines whether FieldGroup objects are included in the count</param>
        /// <param name="includeDescendants">True if nested collections should also be considered; false otherwise</param>
        /// <returns>The number of FieldItems stored in this collection that are of the specified type(s)</returns>
        public int GetCount( bool includeFields = true,
            bool includeFieldGroups = true,
            bool includeDescendants = false )
        {
            // For example, [Field, Group(Field, Field)] gives 2 without descendants and 4 with
            // them. Items that are neither fields nor groups are never counted.
            if ( includeFieldGroups == false && includeFields == false )
                return 0;

            int count = 0;

            int localCount = this.Count;

            for ( int i = 0; i < localCount; i++ )
            {
                FieldItem fieldItem = this[i];

                if ( fieldItem is Field )
                {
                    if ( includeFields )
                        count++;
                }
                else
                {
                    FieldGroup group = fieldItem as FieldGroup;

                    if ( group != null )
                    {
                        if ( includeFieldGroups )
                            count++;

                        if ( includeDescendants )
                            count += group.Children.GetCount( includeFields, includeFieldGroups, true );
                    }
                }
            }

            return count;
        }
        #endregion //GetCount
        
        #region GetFieldItems

        /// <summary>
        /// Returns ane enumerable of the FieldGroup and/or Field objects that reside
        /// within this collection
        /// </summary>
        /// <param name="includeFields">Determines whether Field objects are included in the returned collection</param>
        /// <param name="includeFieldGroups">Determines whether FieldGroup objects are included in the returned collection</param>
        /// <param name="includeDescendants">Determines if the returned collectin should include objects oin any nested collectins</param>
        /// <returns>An enumerable of FieldItem objects</returns>
        public IEnumerable<FieldItem> GetFieldItems( bool includeFields = true,
            bool includeFieldGroups = true,
            bool includeDescendants = false )
        {
            // The checks run on first enumeration, not at the call, because this method is an
            // iterator.
            if ( includeFieldGroups == false && includeFields == false )
                yield break;

            int localCount = this.Count;

            Stack<StackEntry> stack = new Stack<StackEntry>();

            StackEntry currentEntry = new StackEntry( this );
            stack.Push( currentEntry );

            // Iterative pre-order walk with an explicit stack: a group is yielded before its
            // children. For example, [A, G(B, C), D] yields A, G, B, C, D.
            while ( stack.Count > 0 )
            {
                currentEntry = stack.Peek();

                // Count is re-read each time an entry resumes, because this is a lazy iterator and
                // the collection may have changed between yields.
                localCount = currentEntry._collection.Count;

                while ( currentEntry.CurrentIndex < localCount )
                {
                    FieldGroup fieldGroup = null;
                    FieldItem fieldItem = currentEntry._collection[currentEntry.CurrentIndex];

                    if ( fieldItem is Field )
                    {
                        if ( includeFields )
                            yield return fieldItem;
                    }
                    else
                    {
                        fieldGroup = fieldItem as FieldGroup;

                        if ( fieldGroup != null )
                        {
                            if ( includeFieldGroups )
                                yield return fieldGroup;
                        }
                    }

                    if ( includeDescendants && fieldGroup != null )
                    {
                        // The index advances before descending, so scanning resumes after the
                        // group once its children are done.
                        currentEntry.CurrentIndex++;

                        stack.Push( new StackEntry( fieldGroup.Children ) );
                        break;
                    }
                    else
                    {
                        currentEntry.CurrentIndex++;
                    }
                }

                // When a child collection was pushed, it is on top and must stay. Only a fully
                // scanned entry is popped.
                if ( currentEntry == stack.Peek() )
                    stack.Pop();
            }
        }
        #endregion //GetFieldItems

        #region GetLastField

        // Added helper method to scan the collection recursively and 
        // return the last child field.
        internal Field GetLastField()
        {
            int localCount = this.Count;

            // Scans from the end and descends into groups; empty groups are skipped. Returns null
            // when no field exists at any depth.
            for (int i = localCount - 1; i >= 0; i--)
            {
                FieldItem fieldItem = this[i];

                Field field = fieldItem as Field;
                if (null != field)
                    return field;

                FieldGroup group = fieldItem as FieldGroup;

                if (null != group)
                {
                    field = group.Children.GetLastField();

                    if (null != field)
                        return field;
                }
            }

            return null;
        }
        #endregion //GetLastField	

        #region GetPrevioousSiblingField

        // Added helper method to return the last field in the previous sibling 
        // non-group item. This is used in the LabelPresenter to provided a
        // friendhly name for use in accessibility automated tools.
        internal Field GetPreviousSiblingField(FieldItem field)
        {
            FieldGroup parentGroup = field.ParentFieldGroup;

            FieldItem previousSibling = null;

            bool foundField = false;
            int localCount = this.Count;
            for (int i = 0; i < localCount; i++)
            {
                FieldItem fi = this[i];

                if (field == fi)
                    foundField = true;
                else
                    previousSibling = fi;

                if (foundField)
                {
                    // When the item is first in its collection, the search continues with the
                    // parent group's own previous sibling. The layout's FieldItems is used when
                    // the parent is a root group.
                    if (previousSibling == null &&
                        parentGroup != null &&
                        parentGroup.Owner != null)
                    {
                        FieldItemCollection c = parentGroup.ParentFieldGroup != null ? parentGroup.ParentFieldGroup.Children : parentGroup.Owner.FieldItems;

                        if (c != null)
                            return c.GetPreviousSiblingField(parentGroup);
                    }
                
                    // A previous group sibling contributes its last nested field.
                    if (previousSibling is FieldGroup)
                    {
                        Field f = (previousSibling as FieldGroup).Children.GetLastField();

                        if (null != f)
                            return f;
                    }
                    else
                        return previousSibling as Field;
                }
                else
                    previousSibling = fi;
            }

            return previousSibling as Field;
        }
        #endregion //GetPreviousSiblingField

        #region InitializeFieldLayout

        internal void InitializeFieldLayout( FieldLayout fieldLayout )
        {
            // Only a new, non-null layout is propagated. Each group item then pushes it further
            // down its own children.
            if ( fieldLayout != null && fieldLayout != _fieldLayout )
			{
				_fieldLayout = fieldLayout;

                foreach ( FieldItem fieldItem in this )
					fieldItem.Initialize( _fieldLayout );
			}
		}

        #endregion //InitializeFieldLayout

        #region InitializeFromMappedFields

        internal void InitializeFromMappedFields( FieldLayout defaultLayout, FieldGroup parentGroup )
        {
            FieldItemCollection mappedFieldItems;

            // With no parent group, the source is the default layout's top-level items;
            // defaultLayout must then be non-null. _fieldLayout must already be set, since every
            // item is translated through it.
            mappedFieldItems = null != parentGroup ? parentGroup.Children : defaultLayout.FieldItems;

            List<FieldItem> itemsToAdd = new List<FieldItem>( );

            foreach ( FieldItem fi in mappedFieldItems )
            {
                FieldItem f = _fieldLayout.GetFieldFromMappedField( fi );

                // Items that have no counterpart in this layout are dropped; the order of the rest
                // is kept.
                if ( null != f )
                    itemsToAdd.Add( f );
            }

            // Contents are replaced in one operation rather than item by item.
            this.ReInitialize( itemsToAdd );
        }
        #endregion // InitializeFromMappedFields	    

        #region StackEntry class

        /// <summary>
        /// Remembers where scanning of one collection resumes after a nested group has been walked.
        /// </summary>
        private class StackEntry
        {
            internal readonly FieldItemCollection _collection;

            internal StackEntry( FieldItemCollection collection )
            {
                _collection = collection;
            }

            public int CurrentIndex { get; set; }
}

        #endregion //StackEntry class
    }
}
