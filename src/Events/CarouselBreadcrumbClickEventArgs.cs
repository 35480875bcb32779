using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>
    /// Provides information about the <see cref="XamDataCarousel.CarouselBreadcrumbClick"/> event.
    /// </summary>
    public class CarouselBreadcrumbClickEventArgs : RoutedEventArgs
    {
        private CarouselBreadcrumb _breadcrumb = null;

        #region Constructor

        /// <summary>
        /// Internal, so only the control creates these arguments. The breadcrumb is stored as given
        /// and exposed read-only to handlers.
        /// </summary>
        internal CarouselBreadcrumbClickEventArgs(CarouselBreadcrumb breadcrumb)
        {
            this._breadcrumb = breadcrumb;
        }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the breadcrumb associated with the event.
        /// </summary>
        public CarouselBreadcrumb Breadcrumb
        {
            get { return _breadcrumb; }
        }

        #endregion //Public Properties

        #endregion //Properties
    }
}
