using System.ComponentModel;
using System.Windows;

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
		#region Constructors

		static XamDataPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataPresenter), new FrameworkPropertyMetadata(typeof(XamDataPresenter)));

			DataPresenterCommands.LoadCommands();
		}

		/// <summary>
		/// Initializes a new <see cref="XamDataPresenter"/> that shows its records in a <see cref="GridView"/>.
		/// </summary>
		public XamDataPresenter()
		{
			this.CurrentViewInternal = new GridView();
		}

		#endregion //Constructors
	}
}
