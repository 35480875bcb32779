using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;

namespace Infragistics.Windows.DataPresenter.Internal
{
	/// <summary>
	/// Utility class to allow us to invoke specific methods during runtime. This is required when
	/// we do late binding as vs.net doesn't provide a way to wire up at design time against these 
	/// methods. These methods are made public as we cannot access them through reflection in partial
	/// trust scenarios.
	/// </summary>
	public class PropertyAccessorProxy
	{
		#region Comparer Class

		/// <summary>
		/// Orders values for field sorting. Two values of the same runtime type use IComparable;
		/// everything else is compared as ToString() text in the current culture, with or without
		/// case.
		/// </summary>
		class Comparer : IComparer
		{
			/// <summary>
			/// Shared instances. The comparer holds only its case flag, so one instance per mode is
			/// enough.
			/// </summary>
			public static Comparer Instance = new Comparer( false );
			public static Comparer InstanceIgnoreCase = new Comparer( true );

			#region Private Members

			bool _caseInsensitive = false;

			#endregion // Private Members

			#region Constructor

			private Comparer( bool caseInsensitive )
			{
				_caseInsensitive = caseInsensitive;
			}

			#endregion // Constructor

			#region IComparer Members

			/// <summary>
			/// Compares two objects.
			/// </summary>
			public int Compare(object x, object y)
			{
                IComparable ix = x as IComparable;
                // CompareTo is used only when both values have exactly the same runtime type,
                // because IComparable implementations usually throw for another type. A pair such
                // as 5 and "5" falls through to the text comparison.
                if (null != ix && null != y && ix.GetType() == y.GetType())
                    return ix.CompareTo(y);

                // A null value stays null here rather than becoming a string. StringComparer
                // places null before any string.
                string sx = null != x ? x.ToString() : null;
                string sy = null != y ? y.ToString() : null;

                IComparer nextComp = null;
                if (_caseInsensitive)
                    nextComp = StringComparer.CurrentCultureIgnoreCase;
                else
                    nextComp = StringComparer.CurrentCulture;
                
                return nextComp.Compare(sx, sy);
			}

			#endregion
		}

		#endregion //Class

		/// <summary>
		/// Each of these three fields is per thread. A collection assigned on one thread is not
		/// seen on another, and each new thread starts with null.
		/// </summary>
		[ThreadStatic]
		private static PropertyDescriptorCollection _PropertyDescriptorCollection;

		[ThreadStatic]
		private static List<PropertyDescriptor> _AvailableProperties;

		[ThreadStatic]
		private static List<PropertyDescriptor> _RegisteredProperties;


		internal static PropertyDescriptorCollection PropertyDescriptorCollection
		{
			get { return PropertyAccessorProxy._PropertyDescriptorCollection; }
			set
			{
				// Assigning the same collection again keeps the registered indexes. A different
				// collection clears them, so any index handed out before is no longer valid.
				if (value != PropertyAccessorProxy._PropertyDescriptorCollection)
				{
					PropertyAccessorProxy._PropertyDescriptorCollection = value;

					// Make a copy of the properties
					if (PropertyAccessorProxy._PropertyDescriptorCollection == null)
						PropertyAccessorProxy._AvailableProperties = null;
					else
					{
						// Copied so that claiming descriptors below removes them from this list
						// and leaves the assigned collection unchanged.
						PropertyAccessorProxy._AvailableProperties = new List<PropertyDescriptor>(PropertyAccessorProxy._PropertyDescriptorCollection.Count);

						foreach(PropertyDescriptor descriptor in PropertyAccessorProxy._PropertyDescriptorCollection)
							PropertyAccessorProxy._AvailableProperties.Add(descriptor);
					}

					PropertyAccessorProxy._RegisteredProperties = null;
				}
			}
		}


		/// <summary>
		/// Returns the default field comparer 
		/// </summary>
		/// <returns>The default field comparer.</returns>
		public static IComparer GetToStringComparer()
		{
			return Infragistics.Windows.DataPresenter.Internal.PropertyAccessorProxy.Comparer.Instance;
		}
		/// <summary>
		/// Returns the default case insensitive field comparer 
		/// </summary>
		/// <returns>The default case insensitive field comparer.</returns>
		public static IComparer GetToStringComparer_IgnoreCase()
		{
			return Infragistics.Windows.DataPresenter.Internal.PropertyAccessorProxy.Comparer.InstanceIgnoreCase;
		}

		/// <summary>
		/// Returns a stable index into the registered list. PropertyDescriptorCollection must
		/// already be set on this thread, or the available list is null and this throws. For
		/// example, asking for "A" and then "B" yields 0 and 1, and asking for "A" again yields 0.
		/// </summary>
		internal static int GetPropertyDescriptorIndex(string fieldName)
		{
			if (_RegisteredProperties == null)
				_RegisteredProperties = new List<PropertyDescriptor>();

			int count;
			
			// First, go through the list of properties to find it, remove it and add it to registered list.
			count = _AvailableProperties.Count;
			for (int i = 0; i < count; i++)
			{
				PropertyDescriptor descriptor = _AvailableProperties[i];
				// The name match is ordinal and case-sensitive. Only the first matching descriptor
				// is claimed.
				if (descriptor.Name == fieldName)
				{
					// Remove the descriptor and add it to the registered list
					_AvailableProperties.RemoveAt(i);
					_RegisteredProperties.Add(descriptor);		

					// Return the index
					return _RegisteredProperties.Count - 1;
				}
			}

			// Search in the registered list.
			count = _RegisteredProperties.Count;
			for (int i = 0; i < count; i++)
			{
				PropertyDescriptor descriptor = _RegisteredProperties[i];
				if (descriptor.Name == fieldName)
				{
					return i;
				}
			}

			// An unknown name returns -1. Passing that index to GetValue throws.
			Debug.Fail(string.Format("Couldn't get the PropDescriptor for field '{0}'", fieldName));
			return -1;
		}

		/// <summary>
		/// Returns the value of the property.
		/// </summary>
		/// <param name="item">Property owner.</param>
		/// <param name="index">Index of the registered property</param>
		/// <returns>The value.</returns>
		public static object GetValue(object item, int index)
		{
			// The index must come from GetPropertyDescriptorIndex on this same thread, after the
			// last change of PropertyDescriptorCollection.
			return _RegisteredProperties[index].GetValue(item);
		}

	}

}
