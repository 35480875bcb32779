using System.ComponentModel;
using System.Reflection;
using System;
using System.Windows;
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Provides the resource location information necessary to locate a ResourceSet for the RoyalLight theme.
	/// </summary>
	public class DataPresenterRoyalLight : Infragistics.Windows.Themes.DataPresenterResourceSet<DataPresenterRoyalLight.Locator>
	{

		#region Private Members

		[ThreadStatic]
		private static DataPresenterRoyalLight g_Instance;
		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the coresponding ResourceSetLocator
		/// </summary>
		public static DataPresenterRoyalLight Instance
		{
			get
			{
				if (DataPresenterRoyalLight.g_Instance == null)
					DataPresenterRoyalLight.g_Instance = new DataPresenterRoyalLight();

				return DataPresenterRoyalLight.g_Instance;
			}
		}
		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataPresenterRoyalLight() { }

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
				get { return "RoyalLight"; }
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
				get { return @"ResourceSets\DataPresenter\DataPresenterRoyalLight_Express.xaml;ResourceSets\DataPresenter\DataPresenterRoyalLight.xaml";  }
			}
			#endregion //Public Properties

			#endregion //Properties
		}
		#endregion //Nested Type ResourceSetLocator
	}
}
