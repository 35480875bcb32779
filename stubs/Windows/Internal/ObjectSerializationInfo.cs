// Stand-in for the maker's Infragistics.Windows.Internal library: a small working replacement written from this project's callers.
using System.Collections.Generic;

namespace Infragistics.Windows.Internal
{
	#region ObjectSerializationInfo

	/// <summary>
	/// Describes how an object type is serialized: which properties it has, how to read their values from an instance
	/// and how to create an instance from them. Registered with an Infragistics.Shared.Serialization.ObjectSerializerBase.
	/// </summary>
	public abstract class ObjectSerializationInfo
	{
		/// <summary>
		/// Returns the serialized properties.
		/// </summary>
		public abstract IEnumerable<PropertySerializationInfo> SerializedProperties { get; }

		/// <summary>
		/// Returns the values of the serialized properties of <paramref name="obj"/>, by property name (values left out are not written).
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		public abstract Dictionary<string, object> Serialize(object obj);

		/// <summary>
		/// Creates an instance from the property values read back, by property name.
		/// </summary>
		/// <param name="values">The property values (properties that were not written are absent).</param>
		public abstract object Deserialize(Dictionary<string, object> values);
	}

	#endregion //ObjectSerializationInfo
}
