using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The view of a <see cref="XamDataGrid"/>: the records as rows (or columns, see
	/// <see cref="GridViewSettings.Orientation"/>) of cells under a header of field labels.
	/// </summary>
	public class GridView : GridViewBase
	{
		#region Member Vars

		private GridViewSettings _viewSettings;

		#endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GridView()
		{
			this.SetValue(GridView.ViewSettingsProperty, this.ViewSettings);
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region LogicalOrientation

		/// <summary>
		/// Returns the orientation of the <see cref="ViewSettings"/>.
		/// </summary>
		internal protected override Orientation LogicalOrientation
		{
			get { return this.ViewSettings.Orientation; }
		}

		#endregion //LogicalOrientation

		#region OnPropertyChanged

		/// <summary>
		/// Invoked when the value of a dependency property has changed.
		/// </summary>
		/// <param name="e">The event data associated with the change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == GridView.ViewSettingsProperty)
			{
				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged -= this.OnViewSettingsPropertyChanged;

				this._viewSettings = e.NewValue as GridViewSettings;

				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged += this.OnViewSettingsPropertyChanged;

				this.RaiseViewStateChanged(new ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateFieldLayouts));
			}
		}

		#endregion //OnPropertyChanged

		#endregion //Base Class Overrides

		#region ViewSettings

		private static object OnCoerceViewSettings(DependencyObject d, object value)
		{
			if (value == null)
				return new GridViewSettings();

			return value;
		}

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewSettingsProperty = DependencyProperty.Register("ViewSettings",
			typeof(GridViewSettings), typeof(GridView), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridView.OnCoerceViewSettings)));

		/// <summary>
		/// Returns or sets the settings of the view.
		/// </summary>
		/// <see cref="GridViewSettings"/>
		[Bindable(true)]
		public GridViewSettings ViewSettings
		{
			get
			{
				if (null == this._viewSettings)
					this._viewSettings = new GridViewSettings();

				return this._viewSettings;
			}
			set
			{
				this.SetValue(GridView.ViewSettingsProperty, value);
			}
		}

		#endregion //ViewSettings

		#region Event Handlers

		private void OnViewSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// the orientation changes the layout of the field layouts; the other settings only the panel's
			ViewStateChangedAction action = e.PropertyName == "Orientation"
				? ViewStateChangedAction.InvalidateFieldLayouts
				: ViewStateChangedAction.InvalidateMeasure;

			this.RaiseViewStateChanged(new ViewStateChangedEventArgs(action));
		}

		#endregion //Event Handlers
	}
}
