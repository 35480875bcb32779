using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A report view that prints the records as a tree: top to bottom, the tree field of each record indented by its
	/// nesting level as the <see cref="TreeViewSettings"/> say.
	/// </summary>
	public class TreeReportView : ReportViewBase
	{
		#region Member Vars

		private TreeViewSettings _sourceViewSettings;

		#endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public TreeReportView()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region IsTreeView

		internal override bool IsTreeView
		{
			get { return true; }
		}

		#endregion //IsTreeView

		#region LevelIndentationResolved

		internal override double LevelIndentationResolved
		{
			get { return this.ViewSettingsResolved.IndentPerLevel; }
		}

		#endregion //LevelIndentationResolved

		#region GetFieldLayoutTemplateGenerator

		/// <summary>
		/// Returns a generator of the records' cells under a header, as the tree view's.
		/// </summary>
		internal protected override FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout)
		{
			return new HeaderedGridViewFieldLayoutTemplateGenerator(fieldLayout, Orientation.Vertical);
		}

		#endregion //GetFieldLayoutTemplateGenerator

		#endregion //Base Class Overrides

		#region Properties

		#region ViewSettings

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewSettingsProperty = DependencyProperty.Register("ViewSettings",
			typeof(TreeViewSettings), typeof(TreeReportView), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Returns or sets the settings of the printed tree; when null those of the printed tree view are used.
		/// </summary>
		public TreeViewSettings ViewSettings
		{
			get { return (TreeViewSettings)this.GetValue(TreeReportView.ViewSettingsProperty); }
			set { this.SetValue(TreeReportView.ViewSettingsProperty, value); }
		}

		#endregion //ViewSettings

		#region ViewSettingsResolved

		/// <summary>
		/// Returns the settings of the printed tree: the <see cref="ViewSettings"/>, else those of the printed data
		/// presenter's tree view, else the default settings.
		/// </summary>
		internal TreeViewSettings ViewSettingsResolved
		{
			get
			{
				TreeViewSettings settings = this.ViewSettings ?? this._sourceViewSettings;

				if (null == settings)
					this._sourceViewSettings = settings = new TreeViewSettings();

				return settings;
			}
		}

		#endregion //ViewSettingsResolved

		#endregion //Properties

		#region Methods

		#region InitializeSourceViewSettings

		// the settings of the tree view of the data presenter being printed
		internal void InitializeSourceViewSettings(TreeViewSettings settings)
		{
			this._sourceViewSettings = settings;
		}

		#endregion //InitializeSourceViewSettings

		#endregion //Methods
	}
}
