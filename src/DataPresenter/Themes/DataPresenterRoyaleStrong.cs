using System.ComponentModel;
using System.Reflection;
using System;
using System.Windows;
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Provides the resource location information necessary to locate a ResourceSet for the RoyaleStrong theme.
	/// </summary>
	public class DataPresenterRoyaleStrong : Infragistics.Windows.Themes.DataPresenterResourceSet<DataPresenterRoyaleStrong.Locator>
	{

		#region Private Members

		[ThreadStatic]
		private static DataPresenterRoyaleStrong g_Instance;
		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the coresponding ResourceSetLocator
		/// </summary>
		public static DataPresenterRoyaleStrong Instance
		{
			get
			{
				if (DataPresenterRoyaleStrong.g_Instance == null)
					DataPresenterRoyaleStrong.g_Instance = new DataPresenterRoyaleStrong();

				return DataPresenterRoyaleStrong.g_Instance;
			}
		}
		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataPresenterRoyaleStrong() { }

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
				get { return "RoyaleStrong"; }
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
				get { return @"ResourceSets\DataPresenter\DataPresenterRoyaleStrong_Express.xaml;ResourceSets\DataPresenter\DataPresenterRoyaleStrong.xaml";  }
			}
			#endregion //Public Properties

			#endregion //Properties
		}
		#endregion //Nested Type ResourceSetLocator
	}
}
