using System.ComponentModel;
using System.Reflection;
using System;
using System.Windows;
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Provides the resource location information necessary to locate a ResourceSet for the Office2013 theme.
	/// </summary>
	public class DataPresenterOffice2013 : Infragistics.Windows.Themes.DataPresenterResourceSet<DataPresenterOffice2013.Locator>
	{

		#region Private Members

		[ThreadStatic]
		private static DataPresenterOffice2013 g_Instance;
		#endregion //Private Members

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the coresponding ResourceSetLocator
		/// </summary>
		public static DataPresenterOffice2013 Instance
		{
			get
			{
				if (DataPresenterOffice2013.g_Instance == null)
					DataPresenterOffice2013.g_Instance = new DataPresenterOffice2013();

				return DataPresenterOffice2013.g_Instance;
			}
		}
		#endregion //Public Properties

		#endregion //Properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataPresenterOffice2013() { }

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
				get { return "Office2013"; }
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
				get { return @"ResourceSets\DataPresenter\DataPresenterOffice2013_Express.xaml;ResourceSets\DataPresenter\DataPresenterOffice2013.xaml";  }
			}
			#endregion //Public Properties

			#endregion //Properties
		}
		#endregion //Nested Type ResourceSetLocator
	}
}
