using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Reporting;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The copy of a data presenter that a report section prints: it shows the source's records through the source's
	/// <see cref="ReportViewBase"/> (DataPresenterBase.ReportView; by default a <see cref="TabularReportView"/>, or a
	/// <see cref="TreeReportView"/> for a tree) and is paginated by the panel of that view.
	/// </summary>
	public class DataPresenterReportControl : DataPresenterExportControlBase, IEmbeddedVisualPaginator
	{
		#region Member Variables

		private ReportSection _section;

		#endregion //Member Variables

		#region Constructors

		static DataPresenterReportControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DataPresenterReportControl), new FrameworkPropertyMetadata(typeof(DataPresenterReportControl)));
		}

		internal DataPresenterReportControl(DataPresenterBase source)
		{
			GridUtilities.ValidateNotNull(source, "source");

			ViewBase sourceView = source.CurrentViewInternal;
			TreeView sourceTreeView = sourceView as TreeView;
			ReportViewBase view = source.ReportView;

			if (null == view)
			{
				if (null != sourceTreeView)
					view = new TreeReportView();
				else
				{
					TabularReportView tabularView = new TabularReportView();

					if (null != sourceView)
						tabularView.Orientation = sourceView.LogicalOrientation;

					view = tabularView;
				}
			}

			TreeReportView treeReportView = view as TreeReportView;

			if (null != treeReportView && null != sourceTreeView)
				treeReportView.InitializeSourceViewSettings(sourceTreeView.ViewSettings);

			// initialized as a control set up in XAML is: the records of a report control load once it is initialized
			this.BeginInit();
			this.CurrentViewInternal = view;

			// a printed page has no group-by area to drag a field to
			this.GroupByAreaLocation = GroupByAreaLocation.None;
			this.InitializeFromSource(source, view);
			this.EndInit();
		}

		#endregion //Constructors

		#region Properties

		#region Paginator

		// the panel of the report view paginates the records
		private IEmbeddedVisualPaginator Paginator
		{
			get { return this.CurrentPanel as IEmbeddedVisualPaginator; }
		}

		#endregion //Paginator

		#region Section

		/// <summary>
		/// Returns the report section being paginated, or null outside a pagination.
		/// </summary>
		internal ReportSection Section
		{
			get { return this._section; }
		}

		#endregion //Section

		#endregion //Properties

		#region IEmbeddedVisualPaginator Members

		void IEmbeddedVisualPaginator.BeginPagination(ReportSection section)
		{
			this._section = section;

			// the panel is created (and reads the section's report settings) by the first layout pass
			if (null == this.Paginator)
			{
				this.ApplyTemplate();
				this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}

			IEmbeddedVisualPaginator paginator = this.Paginator;

			if (null != paginator)
			{
				// the pages show the flattened records, which the data presenter binds to the record list of no export control
				this.VerifyInternalRecords();
				this.RootRecordListControl.ItemsSource = this.InternalRecords;

				paginator.BeginPagination(section);
			}
		}

		object IEmbeddedVisualPaginator.CurrentPageDataContext
		{
			get
			{
				IEmbeddedVisualPaginator paginator = this.Paginator;

				return null != paginator ? paginator.CurrentPageDataContext : null;
			}
		}

		PagePosition IEmbeddedVisualPaginator.CurrentPagePosition
		{
			get
			{
				IEmbeddedVisualPaginator paginator = this.Paginator;

				return null != paginator ? paginator.CurrentPagePosition : PagePosition.InvalidPage;
			}
		}

		int IEmbeddedVisualPaginator.EstimatedPageCount
		{
			get
			{
				IEmbeddedVisualPaginator paginator = this.Paginator;

				return null != paginator ? paginator.EstimatedPageCount : 0;
			}
		}

		int IEmbeddedVisualPaginator.LogicalPageNumber
		{
			get
			{
				IEmbeddedVisualPaginator paginator = this.Paginator;

				return null != paginator ? paginator.LogicalPageNumber : 0;
			}
		}

		int IEmbeddedVisualPaginator.LogicalPagePartNumber
		{
			get
			{
				IEmbeddedVisualPaginator paginator = this.Paginator;

				return null != paginator ? paginator.LogicalPagePartNumber : 0;
			}
		}

		void IEmbeddedVisualPaginator.EndPagination()
		{
			IEmbeddedVisualPaginator paginator = this.Paginator;

			if (null != paginator)
				paginator.EndPagination();

			this._section = null;
		}

		bool IEmbeddedVisualPaginator.MoveToNextPage()
		{
			IEmbeddedVisualPaginator paginator = this.Paginator;

			return null != paginator && paginator.MoveToNextPage();
		}

		bool IEmbeddedVisualPaginator.MoveToPosition(PagePosition pagePosition)
		{
			IEmbeddedVisualPaginator paginator = this.Paginator;

			return null != paginator && paginator.MoveToPosition(pagePosition);
		}

		#endregion //IEmbeddedVisualPaginator Members
	}
}
