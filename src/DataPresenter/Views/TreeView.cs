/*
 * A grid view that shows the data presenter's records as an indented tree. It lays out vertically
 * in flattened-hierarchical mode through TreeViewPanel and does not support group-by or auto-fit
 * height. Its settings object lives in the ViewSettings dependency property. OnPropertyChanged
 * moves the PropertyChanged subscription from the old settings object to the new one. When
 * settings values change, the view raises a ViewStateChanged event that asks for a new measure or
 * for the field layouts to be rebuilt. Whether records at different levels can be selected
 * together follows the settings' SelectionDepthMode.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Represents an XamDataTree view.
	/// </summary>

	public class TreeView : GridViewBase
	{
		#region Member Vars

		/// <summary>
		/// Mirrors the current value of ViewSettingsProperty so that its PropertyChanged
		/// subscription can be removed when the value is replaced.
		/// </summary>
		private TreeViewSettings _viewSettings;

		#endregion // Member Vars
			
		#region Constructor

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public TreeView()
		{
			// The getter creates a settings object, and storing it as the property value runs
			// OnPropertyChanged, which subscribes to it from the start.
			this.SetValue(TreeView.ViewSettingsProperty, this.ViewSettings);
		}
		#endregion // Constructor

		#region Base Overrides

		#region OnCoerceViewSettings

		private static object OnCoerceViewSettings(DependencyObject d, object value)
		{
			// Setting null is coerced to a new settings object, so a set never leaves the property
			// null.
			if (value == null)
				return new TreeViewSettings();

			return value;
		}
		#endregion //OnCoerceViewSettings

		#region OnPropertyChanged

		/// <summary>
		/// Invoked when the value of a dependency property has changed.
		/// </summary>
		/// <param name="e">The event data associated with the change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == TreeView.ViewSettingsProperty)
			{
				// Unsubscribes from the old settings before switching, so a replaced settings
				// object no longer raises view changes.
				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged -= this.OnViewSettingsPropertyChanged;

				this._viewSettings = e.NewValue as TreeViewSettings;

				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged += this.OnViewSettingsPropertyChanged;

				// Any replacement of the settings object invalidates measure, because indentation
				// and tree lines may differ.
				this.RaiseViewStateChanged(new DataPresenter.Events.ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateMeasure));
			}
		}
		#endregion //OnPropertyChanged

		#endregion //Base Overrides	
    
		#region ViewSettings

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewSettingsProperty = DependencyProperty.Register("ViewSettings",
			typeof(TreeViewSettings), typeof(TreeView), new FrameworkPropertyMetadata(null, new CoerceValueCallback(TreeView.OnCoerceViewSettings)));

		/// <summary>
		/// Returns an object that identifies settings that are used to configure the TreeView.
		/// </summary>
		/// <see cref="TreeViewSettings"/>
		[Bindable(true)]
		public TreeViewSettings ViewSettings
		{
			get
			{
				// Lazily creates settings if none have been assigned yet.
				if (null == this._viewSettings)
					this._viewSettings = new TreeViewSettings();

				return this._viewSettings;
			}
			set
			{
				this.SetValue(TreeView.ViewSettingsProperty, value);
			}
		}

		/// <summary>
		/// Returns whether the ViewSettings property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeViewSettings()
		{
			return this.ViewSettings != (TreeViewSettings)TreeView.ViewSettingsProperty.DefaultMetadata.DefaultValue;
		}

		/// <summary>
		/// Returns the <see cref="ViewSettings"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetViewSettings()
		{
			this.ClearValue(TreeView.ViewSettingsProperty);
		}
		#endregion //ViewSettings	
    	
		#region GridViewBase overrides

		#region IsAutoFitHeightSupported

		internal protected override bool IsAutoFitHeightSupported
		{
			get { return false; }
		}
		#endregion //IsAutoFitHeightSupported

		#region IsAutoFitWidthSupported

		internal protected override bool IsAutoFitWidthSupported
		{
			get { return true; }
		}
		#endregion //IsAutoFitWidthSupported

		#region IsCrossLevelSelectionSupported

		internal protected override bool IsCrossLevelSelectionSupported
		{ 
			get
			{
				// Any depth mode other than Single allows selection across levels.
				return this.ViewSettings.SelectionDepthMode != SelectionDepthMode.Single;
			}
		}
		#endregion //IsCrossLevelSelectionSupported

		#region IsFixingSupportedForNestedRecords

		internal protected override bool IsFixingSupportedForNestedRecords
		{
			get { return true; }
		}
		#endregion //IsFixingSupportedForNestedRecords

		#region IsGroupBySupported

		internal protected override bool IsGroupBySupported
		{
			get { return false; }
		}
		#endregion //IsGroupBySupported

		#region IsTreeView

		internal override bool IsTreeView
		{
			get { return true; }
		}
		#endregion //IsTreeView

		#region ItemsPanelType

		internal protected override Type ItemsPanelType
		{
			get { return typeof(TreeViewPanel); }
		}

		#endregion //ItemsPanelType

		#region LevelIndentationResolved

		internal override double LevelIndentationResolved
		{
			get
			{
				TreeViewSettings settings = this.ViewSettings;
				if (null == settings)
					return (double)TreeViewSettings.IndentPerLevelProperty.DefaultMetadata.DefaultValue;

				return settings.IndentPerLevel;
			}
		} 
		#endregion //LevelIndentationResolved

		#region LogicalOrientation

		internal protected override Orientation LogicalOrientation
		{
			get { return Orientation.Vertical; }
		}
		#endregion //LogicalOrientation

		#region SupportedDataDisplayMode

		internal protected override DataDisplayMode SupportedDataDisplayMode
		{
			get { return DataDisplayMode.FlattenedHierarchical; }
		}
		#endregion //SupportedDataDisplayMode	
    
		#region GetFieldLayoutTemplateGenerator

		internal protected override FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout)
		{
			// Uses the headered grid generator with vertical orientation, matching the vertical
			// LogicalOrientation below.
			return new HeaderedGridViewFieldLayoutTemplateGenerator(fieldLayout, Orientation.Vertical);
		}
		#endregion //GetFieldLayoutTemplateGenerator	

		#endregion //GridViewBase overrides

		#region Event Handlers

		#region OnViewSettingsPropertyChanged

		private void OnViewSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "AllowLastRecordScrollToTop":
				case "FilterResultsDisplayMode":
				case "IndentPerLevel":
				case "TreeLinePen":
				case "TreeLineVisibility":
					// These settings affect sizing or layout only, so a new measure is enough.
					this.RaiseViewStateChanged(new DataPresenter.Events.ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateMeasure));
					break;
				case "TreeFieldName":
					// Changing the tree field changes which field forms the tree, so the field
					// layouts must be rebuilt, not just measured again. Other property names are
					// ignored.
					this.RaiseViewStateChanged(new DataPresenter.Events.ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateFieldLayouts));
					break;
			}
		}
		#endregion //OnViewSettingsPropertyChanged

		#endregion //Event Handlers
	}
}
