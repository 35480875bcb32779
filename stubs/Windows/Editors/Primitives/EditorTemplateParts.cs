// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors.Primitives
{
	#region EditorTemplateParts

	/// <summary>
	/// Names of the parts an editor looks for in its template.
	/// </summary>
	public static class EditorTemplateParts
	{
		/// <summary>
		/// The element of the edit template that gets the keyboard focus when the editor enters edit mode.
		/// </summary>
		public const string FocusSite = "PART_FocusSite";
	}

	#endregion //EditorTemplateParts
}
