using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region FixedFieldSplitter Class

	/// <summary>
	/// The line that a <see cref="VirtualizingDataRecordCellPanel"/> shows between the fields fixed to an edge and the
	/// scrollable fields.
	/// </summary>
	/// <seealso cref="VirtualizingDataRecordCellPanel"/>
	/// <seealso cref="FixedFieldLocation"/>
	public class FixedFieldSplitter : Control
	{
		#region Constructor

		static FixedFieldSplitter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FixedFieldSplitter), new FrameworkPropertyMetadata(typeof(FixedFieldSplitter)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(FixedFieldSplitter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
		}

		/// <summary>
		/// Initializes a new <see cref="FixedFieldSplitter"/>
		/// </summary>
		public FixedFieldSplitter()
		{
		}

		internal FixedFieldSplitter(Orientation orientation)
		{
			this.SetValue(OrientationPropertyKey, KnownBoxes.FromValue(orientation));
		}

		#endregion //Constructor

		#region Properties

		#region Orientation

		private static readonly DependencyPropertyKey OrientationPropertyKey = DependencyProperty.RegisterReadOnly("Orientation",
			typeof(Orientation), typeof(FixedFieldSplitter), new FrameworkPropertyMetadata(Orientation.Vertical));

		/// <summary>
		/// Identifies the read-only <see cref="Orientation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = OrientationPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the direction of the splitter line: Vertical when the fields scroll horizontally.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)this.GetValue(FixedFieldSplitter.OrientationProperty); }
		}

		#endregion //Orientation

		#endregion //Properties
	}

	#endregion //FixedFieldSplitter Class
}
