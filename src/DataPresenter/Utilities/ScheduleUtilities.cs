/*
 * Small static helpers: a dictionary insert that allocates the dictionary only when needed, string
 * lookups passed on to the global SR resource class, and null filtering of an argument list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows;
using Infragistics.Windows.Helpers;
using Infragistics.Shared;
using Infragistics.Windows.DataPresenter.Internal;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    internal class ScheduleUtilities
    {
		#region AddEntryHelper

        /// <summary>
        /// A null value is neither stored nor causes a dictionary to be allocated, so the result
        /// can still be null; callers must keep the returned reference, because a new dictionary is
        /// created when map is null.
        /// </summary>
        internal static Dictionary<TKey, TValue> AddEntryHelper<TKey, TValue>( Dictionary<TKey, TValue> map, TKey key, TValue value )
        {
            if ( value != null )
            {
                if ( map == null )
                    map = new Dictionary<TKey, TValue>();

                map[key] = value;
            }

            return map;
        }

        #endregion //AddEntryHelper	
    
                    #region GetString

        internal static string GetString( string name )
        {
            return global::SR.GetString(name);
        }

        internal static string GetString( string name, params object[] args )
        {
            return global::SR.GetString(name, args);
        }

        #endregion // GetString

        #region GetNonNullValues
        /// <summary>
        /// Takes the provided values and returns an array of them without including any null values.
        /// </summary>
        /// <param name="values">The values to filter non-null values from</param>
        /// <returns>An array containing the non-null values.</returns>
        internal static T[] GetNonNullValues<T>(params T[] values) where T : class
        {
            List<T> nonNull = new List<T>();

            // The remaining values keep their order; e.g. (a, null, b) yields [a, b], and all
            // nulls give an empty array.
            for (int i = 0; i < values.Length; i++)
            {
                T value = values[i];

                if (null != value)
                    nonNull.Add(value);
            }

            return nonNull.ToArray();
        }
        #endregion // GetNonNullValues
	}
}
