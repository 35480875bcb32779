using System;
using System.ComponentModel;
using System.Windows;


namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the settings of the grid like views (<see cref="GridView"/>, <see cref="TreeView"/>). A change of any
	/// of its dependency properties is notified through <see cref="DependencyObjectNotifier.PropertyChanged"/> under the
	/// property's name, which the view and its panel listen to.
	/// </summary>
	public abstract class GridViewSettingsBase : DependencyObjectNotifier
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GridViewSettingsBase"/>.
		/// </summary>
		protected GridViewSettingsBase()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region OnPropertyChanged

		/// <summary>
		/// Notifies the change of a dependency property through PropertyChanged.
		/// </summary>
		/// <param name="e">The change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			this.RaisePropertyChangedEvent(e.Property.Name);
		}

		#endregion //OnPropertyChanged

		#endregion //Base Class Overrides

		#region Properties

		#region AllowLastRecordScrollToTop

		/// <summary>
		/// Identifies the <see cref="AllowLastRecordScrollToTop"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowLastRecordScrollToTopProperty = DependencyProperty.Register("AllowLastRecordScrollToTop",
			typeof(bool), typeof(GridViewSettingsBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the records can be scrolled until the last one is at the top of the view (else the
		/// scrolling stops when the last record comes into view).
		/// </summary>
		public bool AllowLastRecordScrollToTop
		{
			get { return (bool)this.GetValue(GridViewSettingsBase.AllowLastRecordScrollToTopProperty); }
			set { this.SetValue(GridViewSettingsBase.AllowLastRecordScrollToTopProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //AllowLastRecordScrollToTop

		#endregion //Properties

		#region Methods

		#region OnControlInitialized

		/// <summary>
		/// Invoked once, when a panel of the view first uses these settings: a hook for settings that need to set up
		/// some state then.
		/// </summary>
		protected internal virtual void OnControlInitialized()
		{
		}

		#endregion //OnControlInitialized

		#region Reset

		/// <summary>
		/// Resets the settings to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			this.ClearValue(GridViewSettingsBase.AllowLastRecordScrollToTopProperty);
		}

		#endregion //Reset

		#region ShouldSerialize

		/// <summary>
		/// Returns whether any setting differs from its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerialize()
		{
			return this.AllowLastRecordScrollToTop != (bool)AllowLastRecordScrollToTopProperty.DefaultMetadata.DefaultValue;
		}

		#endregion //ShouldSerialize

		#endregion //Methods
	}
}
