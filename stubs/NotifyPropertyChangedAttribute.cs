// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System;

namespace Infragistics
{
	/// <summary>
	/// Declares that the instances of a class raise PropertyChanged when their public properties change.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class NotifyPropertyChangedAttribute : Attribute
	{
	}
}
