using System.ComponentModel;
using System.Reflection;
using System;
using System.Windows;
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Provides the resource location information necessary to locate a ResourceSet for the Office2k7Silver theme.
	/// </summary>
	public class DataPresenterOffice2k7Silver : Infragistics.Windows.Themes.DataPresenterResourceSet<DataPresenterOffice2k7Silver.Locator>
	{

		#region Private Members

		[ThreadStatic]
		private static DataPresenterOffice2k7Silver g_Instance;
		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the coresponding ResourceSetLocator
		/// </summary>
		public static DataPresenterOffice2k7Silver Instance
		{
			get
			{
				if (DataPresenterOffice2k7Silver.g_Instance == null)
					DataPresenterOffice2k7Silver.g_Instance = new DataPresenterOffice2k7Silver();

				return DataPresenterOffice2k7Silver.g_Instance;
			}
		}
		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataPresenterOffice2k7Silver() { }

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
				get { return "Office2k7Silver"; }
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
				get { return @"ResourceSets\DataPresenter\DataPresenterOffice2k7Silver_Express.xaml;ResourceSets\DataPresenter\DataPresenterOffice2k7Silver.xaml";  }
			}
			#endregion //Public Properties

			#endregion //Properties
		}
		#endregion //Nested Type ResourceSetLocator
	}
}
