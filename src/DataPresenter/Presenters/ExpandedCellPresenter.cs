using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Infragistics.Windows;
using Infragistics.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Internal;
using System.Windows.Automation.Peers;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A <see cref="CellValuePresenter"/> derived class used to present the content of an expanded <see cref="ExpandableFieldRecord"/>
	/// </summary>
	public class ExpandedCellPresenter : CellValuePresenter
	{
		#region Member Vars

		private DataPresenterBase _presenter;
		private ExpandableFieldRecord _record;

		#endregion // Member Vars

		#region Constructor

		static ExpandedCellPresenter()
		{
			// Ovveride the DefaultStyleKey so we can control its look
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandedCellPresenter), new FrameworkPropertyMetadata(typeof(ExpandedCellPresenter)));

			// TFS65980
			// Set alignment to left/top
			HorizontalAlignmentProperty.OverrideMetadata(typeof(ExpandedCellPresenter), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
			VerticalAlignmentProperty.OverrideMetadata(typeof(ExpandedCellPresenter), new FrameworkPropertyMetadata(VerticalAlignment.Top));
        }

        internal ExpandedCellPresenter(DataPresenterBase dataPresenter, ExpandableFieldRecord record)
        { 
			// cache off the reference to the data presenter
			this._presenter = dataPresenter;
		    _record = record;

			// TFS65980
			// Listen for the record's PropertyChanged event without being rooted
			PropertyChangedEventManager.AddListener(_record, this, string.Empty);

			// bind to the RenderVersion prop so we can invalidate our styles whenever it changes
			this.SetBinding(RenderVersionProperty, Utilities.CreateBindingObject(DataPresenterBase.RenderVersionProperty, BindingMode.OneWay, dataPresenter));
		}

		#endregion //Constructor

		#region Base class overrides

		// BR09793
		//
		/// <summary>
		/// Overriden. Called to modify the value to be set on the Value property.
		/// </summary>
		/// <param name="value">Value that will be cooerced.</param>
		/// <returns>New value that will be set on the property.</returns>
		protected override object OnCoerceValue(object value)
		{
            // TFS50230
            CVPValueWrapper wrapper = value as CVPValueWrapper;
            
            if (wrapper != null)
				value = wrapper._value;

			this.Content = value;

			return value;
		}

		/// <summary>
		/// Called when the <see cref="CellValuePresenter.Field"/> has raised its PropertyChanged notification
		/// </summary>
		/// <param name="e">The arguments associated with the event</param>
		protected override void OnFieldPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnFieldPropertyChanged(e);

			string propertyName = e.PropertyName;

			#region PropertyName == ExpandedCellStyleResolved

			if (propertyName == "ExpandedCellStyleResolved")
			{
                InvalidateStyleSelector();
			} 
			#endregion //PropertyName == ExpandedCellStyleResolved
		}

        /// <summary>
        /// Called when the value of a <see cref="DependencyProperty"/> has changed
        /// </summary>
        /// <param name="e">The event arguments for the property changed event</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

			if (e.Property == RenderVersionProperty)
				this.InvalidateStyleSelector();
		}

		#region OnRecordPropertyChanged

        /// <summary>
        /// Called when the <see cref="CellValuePresenter.Record"/> has raised its PropertyChanged notification
        /// </summary>
        /// <param name="e">The event arguments associated with the event</param>
        protected override void OnRecordPropertyChanged(PropertyChangedEventArgs e)
        {
            // release the content and stop listening to the record
            // once the record has been collapsed
            //
            if (e.PropertyName == "IsExpanded"
                && !_record.IsExpanded)
            {
                this.ClearValue(ContentControl.ContentProperty);

                PropertyChangedEventManager.RemoveListener(_record, this, string.Empty);
            }
        }
        #endregion //OnRecordPropertyChanged

		#endregion //Base class overrides	
   
		#region Properties

		#region Public Properties

		#region Orientation

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
			typeof(Orientation), typeof(ExpandedCellPresenter), new FrameworkPropertyMetadata(Orientation.Horizontal));

		/// <summary>
		/// Gets/sets the orientation. Available options are Vertical and Horizontal.
		/// </summary>
		/// <seealso cref="OrientationProperty"/>
		public Orientation Orientation
		{
			get
			{
				return (Orientation)this.GetValue(ExpandedCellPresenter.OrientationProperty);
			}
			set
			{
				this.SetValue(ExpandedCellPresenter.OrientationProperty, KnownBoxes.FromValue(value));
			}
		}
		#endregion //Orientation	

		#region RenderVersion

		// This private dp is used to pick up changes so we can redraw the styles stored and cached
		// in the resource dictionary

		internal static readonly DependencyProperty RenderVersionProperty = DependencyProperty.Register("RenderVersion",
			typeof(int), typeof(ExpandedCellPresenter), new FrameworkPropertyMetadata(0));

		internal int RenderVersion
		{
			get
			{
				return (int)this.GetValue(ExpandedCellPresenter.RenderVersionProperty);
			}
			set
			{
				this.SetValue(ExpandedCellPresenter.RenderVersionProperty, value);
			}
		}
		#endregion // RenderVersion
		#endregion // Public Properties
    
		#endregion //Properties
    }
}
