// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// The settings that decide how a report paginates its sections.
	/// </summary>
	public class ReportSettings : INotifyPropertyChanged
	{
		#region Member Variables

		private HorizontalPaginationMode _horizontalPaginationMode = HorizontalPaginationMode.Mosaic;
		private PagePrintOrder _pagePrintOrder = PagePrintOrder.Horizontal;
		private RepeatType _repeatType = RepeatType.PageBreak;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// Gets/sets what happens to content wider than a page (default Mosaic).
		/// </summary>
		public HorizontalPaginationMode HorizontalPaginationMode
		{
			get { return this._horizontalPaginationMode; }
			set
			{
				if (value != this._horizontalPaginationMode)
				{
					this._horizontalPaginationMode = value;
					this.OnPropertyChanged("HorizontalPaginationMode");
				}
			}
		}

		/// <summary>
		/// Gets/sets the order of pages of content larger than a page in both directions (default Horizontal).
		/// </summary>
		public PagePrintOrder PagePrintOrder
		{
			get { return this._pagePrintOrder; }
			set
			{
				if (value != this._pagePrintOrder)
				{
					this._pagePrintOrder = value;
					this.OnPropertyChanged("PagePrintOrder");
				}
			}
		}

		/// <summary>
		/// Gets/sets when repeated content such as headers is printed again (default PageBreak).
		/// </summary>
		public RepeatType RepeatType
		{
			get { return this._repeatType; }
			set
			{
				if (value != this._repeatType)
				{
					this._repeatType = value;
					this.OnPropertyChanged("RepeatType");
				}
			}
		}

		#endregion //Properties

		#region Events

		/// <summary>
		/// Raised when a setting changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises <see cref="PropertyChanged"/>.
		/// </summary>
		/// <param name="propertyName">The name of the changed setting.</param>
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion //Events
	}
}
