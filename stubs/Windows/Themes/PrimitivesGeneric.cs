// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// The shared primitives' resources of the Generic theme.
	/// </summary>
	public class PrimitivesGeneric : PrimitivesResourceSet<PrimitivesGeneric.Locator>
	{
		#region Private Members

		[ThreadStatic]
		private static PrimitivesGeneric g_Instance;

		#endregion //Private Members

		#region Instance

		/// <summary>
		/// Returns the resource set of this thread (resource dictionaries belong to the thread that created them).
		/// </summary>
		public static PrimitivesGeneric Instance
		{
			get
			{
				if (null == PrimitivesGeneric.g_Instance)
					PrimitivesGeneric.g_Instance = new PrimitivesGeneric();

				return PrimitivesGeneric.g_Instance;
			}
		}

		#endregion //Instance

		#region Constructor

		/// <summary>
		/// Creates the resource set.
		/// </summary>
		public PrimitivesGeneric()
		{
		}

		#endregion //Constructor

		#region Locator

		/// <summary>
		/// Locates the Generic theme's primitives resources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Locator : ResourceSetLocator
		{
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
			/// The grouping of the shared primitive controls.
			/// </summary>
			public override string Grouping
			{
				get { return "Primitives"; }
			}

			/// <summary>
			/// The XAML file of the resources.
			/// </summary>
			public override string ResourcePath
			{
				get { return @"ResourceSets\Primitives\PrimitivesGeneric.xaml"; }
			}
		}

		#endregion //Locator
	}
}
