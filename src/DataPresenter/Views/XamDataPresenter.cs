using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Licensing;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A data presenter that shows its records through its current <see cref="View"/>, a grid view by default: the
	/// counterpart of <see cref="XamDataGrid"/> among the <see cref="DataPresenterBase"/> controls.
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

			Infragistics.Themes.ThemeManager.RegisterControl(typeof(XamDataPresenter));
		}

		/// <summary>
		/// Initializes a new <see cref="XamDataPresenter"/> that shows its records in its current <see cref="View"/>, a
		/// <see cref="GridView"/> by default; its licence is validated as <see cref="XamDataGrid"/>'s is.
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

			this.CoerceValue(XamDataPresenter.ViewProperty);
		}

		#endregion //Constructors

		#region View

		/// <summary>
		/// Identifies the <see cref="View"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View",
			typeof(ViewBase), typeof(XamDataPresenter), new FrameworkPropertyMetadata(null,
			new PropertyChangedCallback(XamDataPresenter.OnViewChanged), new CoerceValueCallback(XamDataPresenter.OnCoerceView)));

		private static object OnCoerceView(DependencyObject d, object value)
		{
			return value ?? new GridView();
		}

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamDataPresenter)d).CurrentViewInternal = (ViewBase)e.NewValue;
		}

		/// <summary>
		/// Returns or sets the view that shows the records (a <see cref="GridView"/> by default; e.g. a
		/// <see cref="TreeView"/> or a <see cref="CardView"/>).
		/// </summary>
		public ViewBase View
		{
			get { return (ViewBase)this.GetValue(XamDataPresenter.ViewProperty); }
			set { this.SetValue(XamDataPresenter.ViewProperty, value); }
		}

		#endregion //View
	}
}
