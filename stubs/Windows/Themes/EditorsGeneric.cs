// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Infragistics.Windows.Themes
{
	#region EditorsGeneric

	/// <summary>
	/// The editors' resources of the Generic theme: the default style of each editor (XamTextEditor, XamMaskedEditor,
	/// XamNumericEditor, XamCurrencyEditor, XamDateTimeEditor, XamCheckEditor, XamComboEditor, ImageEditor, TemplateEditor), keyed by its type.
	/// </summary>
	public class EditorsGeneric : EditorsResourceSet<EditorsGeneric.Locator>
	{
		#region Private Members

		[ThreadStatic]
		private static EditorsGeneric g_Instance;

		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the resource set of this thread (created on first use).
		/// </summary>
		public static EditorsGeneric Instance
		{
			get
			{
				if (EditorsGeneric.g_Instance == null)
					EditorsGeneric.g_Instance = new EditorsGeneric();

				return EditorsGeneric.g_Instance;
			}
		}

		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Creates the resource set, loading the editors' generic styles.
		/// </summary>
		public EditorsGeneric()
		{
		}

		#endregion //Constructor

		#region Nested Type Locator

		/// <summary>
		/// Provides the information necessary to locate the editors' Generic resources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Locator : ResourceSetLocator
		{
			#region Properties

			/// <summary>
			/// The assembly in which the resources are located.
			/// </summary>
			public override Assembly Assembly
			{
				get { return this.GetType().Assembly; }
			}

			/// <summary>
			/// The name of the theme.
			/// </summary>
			public override string Theme
			{
				get { return "Generic"; }
			}

			/// <summary>
			/// The control grouping with which this theme is associated.
			/// </summary>
			public override string Grouping
			{
				get { return "Editors"; }
			}

			/// <summary>
			/// Relative path of the resource dictionary in the assembly.
			/// </summary>
			public override string ResourcePath
			{
				get { return @"ResourceSets\Editors\EditorsGeneric.xaml"; }
			}

			#endregion //Properties
		}

		#endregion //Nested Type Locator
	}

	#endregion //EditorsGeneric
}
