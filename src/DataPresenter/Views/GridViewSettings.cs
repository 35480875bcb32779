using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Settings of a <see cref="GridView"/>: the orientation along which the records follow each other.
	/// </summary>
	public class GridViewSettings : GridViewSettingsBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GridViewSettings"/>.
		/// </summary>
		public GridViewSettings()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region Reset

		/// <summary>
		/// Resets the settings to their default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Reset()
		{
			base.Reset();

			this.ClearValue(GridViewSettings.OrientationProperty);
		}

		#endregion //Reset

		#region ShouldSerialize

		/// <summary>
		/// Returns whether any setting differs from its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerialize()
		{
			return base.ShouldSerialize() ||
				this.Orientation != (Orientation)OrientationProperty.DefaultMetadata.DefaultValue;
		}

		#endregion //ShouldSerialize

		#endregion //Base Class Overrides

		#region Properties

		#region Orientation

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
			typeof(Orientation), typeof(GridViewSettings), new FrameworkPropertyMetadata(KnownBoxes.FromValue(Orientation.Vertical)));

		/// <summary>
		/// Returns or sets whether the records are stacked vertically (fields as columns) or horizontally (fields as
		/// rows).
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)this.GetValue(GridViewSettings.OrientationProperty); }
			set { this.SetValue(GridViewSettings.OrientationProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //Orientation

		#endregion //Properties
	}
}
