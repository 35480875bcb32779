using System;
using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Gives access to the data presenter's strings (see <see cref="SR"/>) as <see cref="DynamicResourceString"/>
	/// objects that a binding can follow.
	/// </summary>
	public static class Resources
	{
		#region GetDynamicResourceString

		/// <summary>
		/// Returns a <see cref="DynamicResourceString"/> whose value is the string with the specified name, with the
		/// arguments formatted into its placeholders.
		/// </summary>
		/// <param name="name">The name of the string.</param>
		/// <param name="args">The values of the placeholders of the string.</param>
		public static DynamicResourceString GetDynamicResourceString(string name, params object[] args)
		{
			return new DynamicResourceString(delegate { return SR.GetString(name, args); });
		}

		#endregion //GetDynamicResourceString
	}
}
