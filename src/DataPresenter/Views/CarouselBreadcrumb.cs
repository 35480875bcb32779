using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// An element of the breadcrumb trail of a carousel view: it shows (as its content) one of the ancestor records of
	/// the records in view; clicking it raises the CarouselBreadcrumbClick event with it.
	/// </summary>
	public class CarouselBreadcrumb : ContentControl
	{
	}
}
