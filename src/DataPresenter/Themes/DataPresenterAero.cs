using System.ComponentModel;
using System.Reflection;
using System;
using System.Windows;
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Provides the resource location information necessary to locate a ResourceSet for the Aero theme.
	/// </summary>
	public class DataPresenterAero : Infragistics.Windows.Themes.DataPresenterResourceSet<DataPresenterAero.Locator>
	{

		#region Private Members

		[ThreadStatic]
		private static DataPresenterAero g_Instance;
		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the coresponding ResourceSetLocator
		/// </summary>
		public static DataPresenterAero Instance
		{
			get
			{
				if (DataPresenterAero.g_Instance == null)
					DataPresenterAero.g_Instance = new DataPresenterAero();

				return DataPresenterAero.g_Instance;
			}
		}
		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataPresenterAero() { }

		#endregion //Constructor

		#region Nested Type ResourceSetLocator

		/// <summary>
		/// Provides the infomation necessary to locate a ResourceSet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Locator : Infragistics.Windows.Themes.ResourceSetLocator
		{
			#region Properties

			#region Public Properties

			/// <summary>
			/// The assembly in which the resource is located.
			/// </summary>
			public override Assembly Assembly
			{
				get { return this.GetType().Assembly; }
			}

			/// <summary>
			/// The name of the theme. This value is used to request the theme by name.
			/// </summary>
			public override string Theme
			{
				get { return "Aero"; }
			}

			/// <summary>
			/// The control grouping with which this theme is associated.
			/// </summary>
			public override string Grouping
			{
				get { return "DataPresenter"; }
			}

			/// <summary>
			/// Relative url which indicates the location of the theme file.
			/// </summary>
			public override string ResourcePath
			{
				get { return @"ResourceSets\DataPresenter\DataPresenterAero_Express.xaml;ResourceSets\DataPresenter\DataPresenterAero.xaml";  }
			}
			#endregion //Public Properties

			#endregion //Properties
		}
		#endregion //Nested Type ResourceSetLocator
	}
}
