using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Licensing;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A data presenter that shows its records through a grid view: the counterpart of <see cref="XamDataGrid"/>
	/// among the <see cref="DataPresenterBase"/> controls.
	/// </summary>
	[TemplatePart(Name = "PART_ContentSiteGrid", Type = typeof(System.Windows.Controls.Grid))]
	[DesignTimeVisible(true)]
	public class XamDataPresenter : DataPresenterBase
	{
		#region Member Variables

		private UltraLicense _license;

		#endregion //Member Variables

		#region Constructors

		static XamDataPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataPresenter), new FrameworkPropertyMetadata(typeof(XamDataPresenter)));

			DataPresenterCommands.LoadCommands();
		}

		/// <summary>
		/// Initializes a new <see cref="XamDataPresenter"/> that shows its records in a <see cref="GridView"/>; its licence
		/// is validated as <see cref="XamDataGrid"/>'s is.
		/// </summary>
		public XamDataPresenter()
		{
			try
			{
				this._license = LicenseManager.Validate(typeof(XamDataPresenter), this) as UltraLicense;
			}
			catch (System.IO.FileNotFoundException)
			{
			}

			this.CurrentViewInternal = new GridView();
		}

		#endregion //Constructors
	}
}
