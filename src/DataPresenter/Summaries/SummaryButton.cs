using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The button in a field's label that opens a <see cref="SummaryCalculatorSelectionControl"/> for the field; shown
	/// while the field's <see cref="Infragistics.Windows.DataPresenter.Field.AllowSummariesResolved"/> is true.
	/// </summary>
	/// <remarks>
	/// <para class="body">A click raises the data presenter's <see cref="DataPresenterBase.SummarySelectionControlOpening"/>
	/// event and, unless it is canceled, drops the control down below the button; its closing raises
	/// <see cref="DataPresenterBase.SummarySelectionControlClosed"/>.</para>
	/// </remarks>
	/// <seealso cref="LabelPresenter"/>
	public class SummaryButton : Button
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="SummaryButton"/>
		/// </summary>
		public SummaryButton()
		{
			Binding visibility = new Binding("Field.AllowSummariesResolved");
			visibility.RelativeSource = RelativeSource.Self;
			visibility.Converter = new BooleanToVisibilityConverter();
			visibility.FallbackValue = Visibility.Collapsed;

			this.SetBinding(UIElement.VisibilityProperty, visibility);
		}

		#endregion //Constructor

		#region Field

		/// <summary>
		/// Identifies the <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = DependencyProperty.Register("Field",
			typeof(Field), typeof(SummaryButton), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Returns or sets the field whose summaries the button lets the user choose.
		/// </summary>
		/// <seealso cref="FieldProperty"/>
		public Field Field
		{
			get { return (Field)this.GetValue(SummaryButton.FieldProperty); }
			set { this.SetValue(SummaryButton.FieldProperty, value); }
		}

		#endregion //Field

		#region OnClick

		/// <summary>
		/// Raises the <see cref="DataPresenterBase.SummarySelectionControlOpening"/> event and, unless it is canceled, opens
		/// the summary selection control of the field.
		/// </summary>
		protected override void OnClick()
		{
			base.OnClick();

			Field field = this.Field;
			DataPresenterBase dp = null != field ? field.DataPresenter : null;

			if (null == dp)
				return;

			SummaryCalculatorSelectionControl control = new SummaryCalculatorSelectionControl();
			control.SetValue(SummaryCalculatorSelectionControl.FieldPropertyKey, field);

			SummarySelectionControlOpeningEventArgs args = new SummarySelectionControlOpeningEventArgs(field, control);
			dp.RaiseSummarySelectionControlOpening(args);

			if (args.Cancel)
				return;

			Popup popup = new Popup();
			popup.Child = control;
			popup.PlacementTarget = this;
			popup.StaysOpen = false;
			popup.Closed += delegate
			{
				dp.RaiseSummarySelectionControlClosed(new SummarySelectionControlClosedEventArgs(field, control._summariesChanged));
			};
			popup.IsOpen = true;
		}

		#endregion //OnClick
	}
}
