// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
// Part of the stand-in for the maker's report host (see Report).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// The pages of a <see cref="Report"/>: the visual's paginator is created, begins paginating for the report's
	/// section, shows each page laid out at the page size (the drawing of each is kept) until
	/// <see cref="IEmbeddedVisualPaginator.MoveToNextPage"/> finds none, and ends paginating.
	/// </summary>
	internal class ReportPaginator : DocumentPaginator
	{
		#region Member Variables

		private Report _report;
		private IEmbeddedVisualPaginatorFactory _factory;
		private Size _pageSize = new Size(96 * 8.5, 96 * 11);
		private List<Drawing> _pages;

		#endregion //Member Variables

		#region Constructor

		internal ReportPaginator(Report report, IEmbeddedVisualPaginatorFactory factory)
		{
			this._report = report;
			this._factory = factory;
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns true: the pages are made when the count is asked for.
		/// </summary>
		public override bool IsPageCountValid
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the number of pages.
		/// </summary>
		public override int PageCount
		{
			get
			{
				this.VerifyPages();
				return this._pages.Count;
			}
		}

		/// <summary>
		/// Gets/sets the size of a page (default Letter: 8.5 by 11 inches); the pages are made again for a new size.
		/// </summary>
		public override Size PageSize
		{
			get { return this._pageSize; }
			set
			{
				if (value != this._pageSize)
				{
					this._pageSize = value;
					this._pages = null;
				}
			}
		}

		/// <summary>
		/// Returns null: the pages come from a visual, not from a document.
		/// </summary>
		public override IDocumentPaginatorSource Source
		{
			get { return null; }
		}

		/// <summary>
		/// Returns the page of the number (from 0), or <see cref="DocumentPage.Missing"/> past the last page.
		/// </summary>
		public override DocumentPage GetPage(int pageNumber)
		{
			this.VerifyPages();

			if (pageNumber < 0 || pageNumber >= this._pages.Count)
				return DocumentPage.Missing;

			DrawingVisual visual = new DrawingVisual();

			using (DrawingContext dc = visual.RenderOpen())
				dc.DrawDrawing(this._pages[pageNumber]);

			Rect page = new Rect(this._pageSize);

			return new DocumentPage(visual, this._pageSize, page, page);
		}

		#endregion //Base Class Overrides

		#region Methods

		#region GetDrawing

		// the drawing of the visual and its visible descendants, as they are placed, clipped and faded
		private static Drawing GetDrawing(Visual visual)
		{
			DrawingGroup group = new DrawingGroup();
			TransformGroup transform = new TransformGroup();
			Transform visualTransform = VisualTreeHelper.GetTransform(visual);
			Vector offset = VisualTreeHelper.GetOffset(visual);

			if (null != visualTransform)
				transform.Children.Add(visualTransform);

			transform.Children.Add(new TranslateTransform(offset.X, offset.Y));

			group.Transform = transform;
			group.ClipGeometry = VisualTreeHelper.GetClip(visual);
			group.Opacity = VisualTreeHelper.GetOpacity(visual);

			DrawingGroup content = VisualTreeHelper.GetDrawing(visual);

			if (null != content)
				group.Children.Add(content);

			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(visual); i < count; i++)
			{
				Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
				UIElement element = child as UIElement;

				if (null != child && (null == element || element.Visibility == Visibility.Visible))
					group.Children.Add(ReportPaginator.GetDrawing(child));
			}

			return group;
		}

		#endregion //GetDrawing

		#region VerifyPages

		// paginates the visual once for the page size
		private void VerifyPages()
		{
			if (null != this._pages)
				return;

			List<Drawing> pages = new List<Drawing>();
			IEmbeddedVisualPaginator paginator = this._factory.Create();
			UIElement element = (UIElement)paginator;
			Rect page = new Rect(this._pageSize);

			paginator.BeginPagination(new ReportSection(this._report));

			try
			{
				do
				{
					// the paginator shows its current page once laid out at the page size
					element.Measure(page.Size);
					element.Arrange(page);
					element.UpdateLayout();

					pages.Add(ReportPaginator.GetDrawing(element));
				}
				while (paginator.MoveToNextPage());
			}
			finally
			{
				paginator.EndPagination();
			}

			this._pages = pages;
		}

		#endregion //VerifyPages

		#endregion //Methods
	}
}
