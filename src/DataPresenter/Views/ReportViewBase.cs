using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the views a data presenter is printed through (see DataPresenterBase.ReportView): the records flattened
	/// into one list laid out page by page, with the options of which state of the printed data presenter's records is
	/// left out of the report.
	/// </summary>
	public abstract class ReportViewBase : ViewBase, IExportOptions
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ReportViewBase"/>.
		/// </summary>
		protected ReportViewBase()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region HasLogicalOrientation

		/// <summary>
		/// Returns true: the records follow each other along the <see cref="ViewBase.LogicalOrientation"/>.
		/// </summary>
		internal protected override bool HasLogicalOrientation
		{
			get { return true; }
		}

		#endregion //HasLogicalOrientation

		#region HorizontalScrollBarVisibility

		/// <summary>
		/// Returns Disabled: a printed page shows no scroll bar; the panel is given the page.
		/// </summary>
		internal protected override ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return ScrollBarVisibility.Disabled; }
		}

		#endregion //HorizontalScrollBarVisibility

		#region IsGroupBySupported

		/// <summary>
		/// Returns true: the grouped records are printed with their group-by records.
		/// </summary>
		internal protected override bool IsGroupBySupported
		{
			get { return true; }
		}

		#endregion //IsGroupBySupported

		#region IsSummaryRecordSupported

		/// <summary>
		/// Returns true: the summary records are printed.
		/// </summary>
		internal protected override bool IsSummaryRecordSupported
		{
			get { return true; }
		}

		#endregion //IsSummaryRecordSupported

		#region ItemsPanelType

		/// <summary>
		/// Returns the panel that lays out the records page by page.
		/// </summary>
		internal protected override Type ItemsPanelType
		{
			get { return typeof(TabularReportViewPanel); }
		}

		#endregion //ItemsPanelType

		#region SupportedDataDisplayMode

		/// <summary>
		/// Returns FlattenedHierarchical: the expanded child records are printed after their parent.
		/// </summary>
		internal protected override DataDisplayMode SupportedDataDisplayMode
		{
			get { return DataDisplayMode.FlattenedHierarchical; }
		}

		#endregion //SupportedDataDisplayMode

		#region VerticalScrollBarVisibility

		/// <summary>
		/// Returns Disabled: a printed page shows no scroll bar; the panel is given the page.
		/// </summary>
		internal protected override ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return ScrollBarVisibility.Disabled; }
		}

		#endregion //VerticalScrollBarVisibility

		#region GetFieldLayoutTemplateGenerator

		/// <summary>
		/// Returns a grid generator along the view's orientation.
		/// </summary>
		internal protected override FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout)
		{
			return new GridViewFieldLayoutTemplateGenerator(fieldLayout, this.LogicalOrientation);
		}

		#endregion //GetFieldLayoutTemplateGenerator

		#endregion //Base Class Overrides

		#region Properties

		#region CellPageSpanStrategy

		/// <summary>
		/// Identifies the <see cref="CellPageSpanStrategy"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellPageSpanStrategyProperty = DependencyProperty.Register("CellPageSpanStrategy",
			typeof(CellPageSpanStrategy), typeof(ReportViewBase), new FrameworkPropertyMetadata(CellPageSpanStrategy.Continue));

		/// <summary>
		/// Returns or sets what happens to a cell that does not fit across the page: it continues on the next page, or
		/// the next page starts with it.
		/// </summary>
		public CellPageSpanStrategy CellPageSpanStrategy
		{
			get { return (CellPageSpanStrategy)this.GetValue(ReportViewBase.CellPageSpanStrategyProperty); }
			set { this.SetValue(ReportViewBase.CellPageSpanStrategyProperty, value); }
		}

		#endregion //CellPageSpanStrategy

		#region ExcludeExpandedState

		/// <summary>
		/// Identifies the <see cref="ExcludeExpandedState"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExcludeExpandedStateProperty = DependencyProperty.Register("ExcludeExpandedState",
			typeof(bool), typeof(ReportViewBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the printed records leave out which records are expanded in the data presenter.
		/// </summary>
		public bool ExcludeExpandedState
		{
			get { return (bool)this.GetValue(ReportViewBase.ExcludeExpandedStateProperty); }
			set { this.SetValue(ReportViewBase.ExcludeExpandedStateProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //ExcludeExpandedState

		#region ExcludeRecordFilters

		/// <summary>
		/// Identifies the <see cref="ExcludeRecordFilters"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExcludeRecordFiltersProperty = DependencyProperty.Register("ExcludeRecordFilters",
			typeof(bool), typeof(ReportViewBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the printed records leave out which records the data presenter's filters filter out.
		/// </summary>
		public bool ExcludeRecordFilters
		{
			get { return (bool)this.GetValue(ReportViewBase.ExcludeRecordFiltersProperty); }
			set { this.SetValue(ReportViewBase.ExcludeRecordFiltersProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //ExcludeRecordFilters

		#region ExcludeRecordSizing

		/// <summary>
		/// Identifies the <see cref="ExcludeRecordSizing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExcludeRecordSizingProperty = DependencyProperty.Register("ExcludeRecordSizing",
			typeof(bool), typeof(ReportViewBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the printed records leave out the sizes the records' cells were given in the data
		/// presenter.
		/// </summary>
		public bool ExcludeRecordSizing
		{
			get { return (bool)this.GetValue(ReportViewBase.ExcludeRecordSizingProperty); }
			set { this.SetValue(ReportViewBase.ExcludeRecordSizingProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //ExcludeRecordSizing

		#region ExcludeRecordVisibility

		/// <summary>
		/// Identifies the <see cref="ExcludeRecordVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExcludeRecordVisibilityProperty = DependencyProperty.Register("ExcludeRecordVisibility",
			typeof(bool), typeof(ReportViewBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the printed records leave out which records are hidden in the data presenter.
		/// </summary>
		public bool ExcludeRecordVisibility
		{
			get { return (bool)this.GetValue(ReportViewBase.ExcludeRecordVisibilityProperty); }
			set { this.SetValue(ReportViewBase.ExcludeRecordVisibilityProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //ExcludeRecordVisibility

		#endregion //Properties
	}
}
