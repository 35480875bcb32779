// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Windows
{
	/// <summary>
	/// The strings of the shared Infragistics.Windows library (condition descriptions and the like), looked up by name.
	/// </summary>
	public static class Resources
	{
		#region Member Variables

		private static readonly Dictionary<string, string> _strings = Resources.CreateStrings();

		#endregion //Member Variables

		#region CreateStrings

		private static Dictionary<string, string> CreateStrings()
		{
			Dictionary<string, string> s = new Dictionary<string, string>(StringComparer.Ordinal);

			// {0} is the text of the conditions so far, {1} the text of the next condition
			s["ConditionGroup_Logical_AND"] = "{0} And {1}";
			s["ConditionGroup_Logical_OR"] = "{0} Or {1}";

			// {0} is the text of the conditions of a nested group
			s["ConditionGroup_Group"] = "({0})";

			// the text a special filter operand shows
			s["SpecialFilterOperand_Blanks"] = "(Blanks)";

			return s;
		}

		#endregion //CreateStrings

		#region GetString

		/// <summary>
		/// Returns the string with the name, with the arguments formatted into its placeholders {0}, {1} ...; an unknown
		/// name is returned as it is.
		/// </summary>
		/// <param name="name">The name of the string.</param>
		/// <param name="args">The values of the placeholders.</param>
		public static string GetString(string name, params object[] args)
		{
			if (null == name)
				throw new ArgumentNullException("name");

			string format;

			if (!Resources._strings.TryGetValue(name, out format))
				return name;

			if (null == args || args.Length == 0)
				return format;

			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		#endregion //GetString
	}
}
