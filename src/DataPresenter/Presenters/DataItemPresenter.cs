using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The base of the elements that show an item of a <see cref="Infragistics.Windows.DataPresenter.Field"/> in a record
	/// (its cell value or its label).
	/// </summary>
	/// <seealso cref="CellValuePresenter"/>
	/// <seealso cref="LabelPresenter"/>
	public abstract class DataItemPresenter : ContentControl
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataItemPresenter"/>
		/// </summary>
		protected DataItemPresenter()
		{
		}

		#endregion //Constructor

		#region Field

		/// <summary>
		/// Identifies the <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = DependencyProperty.Register("Field",
			typeof(Field), typeof(DataItemPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.Field"/> whose item the presenter shows.
		/// </summary>
		public Field Field
		{
			get { return (Field)this.GetValue(DataItemPresenter.FieldProperty); }
			set { this.SetValue(DataItemPresenter.FieldProperty, value); }
		}

		#endregion //Field

		#region IsDragIndicator

		/// <summary>
		/// Identifies the <see cref="IsDragIndicator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDragIndicatorProperty = DependencyProperty.Register("IsDragIndicator",
			typeof(bool), typeof(DataItemPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the presenter is the image of a field being dragged.
		/// </summary>
		public bool IsDragIndicator
		{
			get { return (bool)this.GetValue(DataItemPresenter.IsDragIndicatorProperty); }
			set { this.SetValue(DataItemPresenter.IsDragIndicatorProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsDragIndicator
	}
}
