/*
 * Static helpers for record collections and the record manager. They create or reuse the
 * synchronizers that keep group-by and data records in step with their source lists, and share one
 * Disposable across a collection hierarchy. They also read the data source as an ICollectionView,
 * look up fields by name and build a LinqQueryManager over the data source.
 */
using System;
using System.Windows.Markup;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.DataPresenter.Internal;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
   internal class VUtils
   {
      /// <summary>
      /// A new GroupsSynchronizer is built only when none exists, the group list is a different
      /// instance, or the collection's GroupByField differs from the one the current synchronizer
      /// holds; otherwise nothing is rebuilt.
      /// </summary>
      internal static void CreateGroupByRecordsSynchronizerHelper(SortedFieldsToCollectionViewSynchronizer collectionViewSynchronizer, RecordCollectionBase groupByRecordsColl, IList<object> groupObjects)
      {
         if (groupByRecordsColl._groupsSynchronizer == null
             || groupObjects != groupByRecordsColl._groupsSynchronizer._source
             || groupByRecordsColl.GroupByField != groupByRecordsColl._groupsSynchronizer._groupByField)
         {
            // The group-by field is set up before the synchronizer is constructed, so the new
            // synchronizer is built against the current field.
            groupByRecordsColl.InitializeGroupByField();

            Disposable disposable = VUtils.GetDisposableHelper(groupByRecordsColl);

            groupByRecordsColl._groupsSynchronizer = new GroupsSynchronizer(collectionViewSynchronizer, groupByRecordsColl, groupObjects, disposable);

            // The new synchronizer is synchronized immediately, so the group records exist when
            // this returns.
            groupByRecordsColl._groupsSynchronizer.Synchronize();
         }
      }

      /// <summary>
      /// Takes the parent collection's groups synchronizer Disposable first, then its records
      /// synchronizer's, and creates a new one only when neither exists. Synchronizers under one
      /// parent therefore share a flag, and disposing it makes each of them tear itself down on its
      /// next source event.
      /// </summary>
      internal static Disposable GetDisposableHelper(RecordCollectionBase records)
      {
         // first navigate to the root of the collections
         RecordCollectionBase parentCollection = GridUtilities.GetParentCollection(records);

         Disposable disposable = parentCollection == null ? null :
             parentCollection._groupsSynchronizer != null ?
                parentCollection._groupsSynchronizer._disposable :
                parentCollection._recordsSynchronizer != null ?
                   parentCollection._recordsSynchronizer._disposable :
                   null;

         return disposable ?? new Disposable();
      }

      /// <summary>
      /// Rebuilds only when no synchronizer exists or the data list is a different instance by
      /// reference; changes inside the same list are left to the existing synchronizer's change
      /// handling.
      /// </summary>
      internal static void CreateDataRecordsSynchronizerHelper(RecordCollectionBase dataRecords, IList<object> dataObjects)
      {
         if (dataRecords._recordsSynchronizer == null ||
             dataObjects != dataRecords._recordsSynchronizer._source)
         {
            Disposable disposable = VUtils.GetDisposableHelper(dataRecords);

            dataRecords._recordsSynchronizer = new DataRecordsSynchronizer(dataRecords, dataObjects, disposable);

            dataRecords._recordsSynchronizer.Synchronize();
         }
      }

      /// <summary>
      /// Returns null when the data source is not an ICollectionView.
      /// </summary>
      internal static ICollectionView GetCollectionView(RecordManager rm)
      {
          return rm.DataSource as ICollectionView;
      }

      internal static IEnumerable GetCollectionViewSourceItems(RecordManager rm)
      {
          ICollectionView cv = VUtils.GetCollectionView(rm);
          return (cv == null) ? null : cv.SourceCollection;
      }

      internal static string GetPropertyName(FieldSortDescription fsd)
      {
         return fsd.FieldName;
      }

      internal static string GetPropertyName(Field field)
      {
         return field.Name;
      }

      /// <summary>
      /// A null or empty name returns null; otherwise the first field whose name
      /// GridUtilities.AreKeysEqual accepts is returned.
      /// </summary>
      internal static Field GetField(FieldLayout fieldLayout, string propertyName)
      {
         if ( !string.IsNullOrEmpty( propertyName ) )
         {
            foreach (Field field in fieldLayout.Fields)
            {
               if (GridUtilities.AreKeysEqual(VUtils.GetPropertyName(field), propertyName))
                  return field;
            }
         }

         return null;
      }


        /// <summary>
        /// Creates a <see cref="LinqQueryManager"/> object based on the procvided colelction.
        /// </summary>
        /// <param name="rm">The record manger.</param>
        /// <param name="useSourceCollection">Indicates if the source collection is used when performing the linq queyr (will not be re-enumerated against)</param>
        /// <param name="caseInsensitive">When comparing strings the comparison will be performed in a case insensitive manner. This property accepts a value of true or false. Comparison determines whether case sensitivity is used when comparing string constants with corresponding key values.</param>
        /// <returns>A LinqQueryManager object used to execute Linq queries against the collection.</returns>
        internal static LinqQueryManager CreateLinqQueryManager(RecordManager rm, bool useSourceCollection, bool caseInsensitive)
        {
            // With a view, the element type comes from the view, and when useSourceCollection is
            // set the view's SourceCollection is queried, falling back to the view itself if that
            // is null. Without a view the data source is used directly, and null is returned when
            // there is no source or no element type.
            ICollectionView cv = VUtils.GetCollectionView(rm);
            if (cv != null)
            {
                Type listType = LinqQueryManager.GetListElementType(cv, true);
                if (null != listType)
                {
                    IEnumerable items = useSourceCollection ? cv.SourceCollection : null;
                    if (items == null)
                        items = cv;

                    return new LinqQueryManager(items, listType, caseInsensitive);
                }
            }
            else
            {
                IEnumerable items = rm.DataSource;
                Type listType = items != null ? LinqQueryManager.GetListElementType(items, true) : null;

                if (null != listType)
                    return new LinqQueryManager(items, listType, caseInsensitive);
            }

            return null;
        }
   }
}
