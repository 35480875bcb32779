using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Shows the number of a record (its visible index counted from the field layout's resolved
	/// <see cref="FieldLayout.RecordSelectorNumberStartResolved"/>). The records of a nesting level share the size of their
	/// largest number, kept by the field layout's template record cache. Its data context is the record.
	/// </summary>
	/// <seealso cref="RecordSelector"/>
	public class RecordSelectorNumber : Control, IWeakEventListener
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;
		private Record _record;

		#endregion //Member Variables

		#region Constructor

		static RecordSelectorNumber()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordSelectorNumber), new FrameworkPropertyMetadata(typeof(RecordSelectorNumber)));
			FrameworkElement.DataContextProperty.OverrideMetadata(typeof(RecordSelectorNumber), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDataContextChanged)));
		}

		/// <summary>
		/// Initializes a new <see cref="RecordSelectorNumber"/>
		/// </summary>
		public RecordSelectorNumber()
		{
			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalRecordSelectorNumberStyleSelector);
		}

		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Measures the number and reports its size to the field layout so the numbers of a nesting level share one size.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			Size size = base.MeasureOverride(constraint);
			FieldLayout fl = this.FieldLayout;

			if (null == fl)
				return size;

			Internal.TemplateDataRecordCache cache = fl.TemplateDataRecordCache;

			cache.OnRecordSelectorNumberMeasure(this._record, size);

			Size levelSize = cache.GetRecordSelectorNumberSize(this._record);

			return new Size(Math.Max(size.Width, levelSize.Width), Math.Max(size.Height, levelSize.Height));
		}

		#endregion //Base class overrides

		#region Properties

		#region FieldLayout

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = DependencyProperty.Register("FieldLayout",
			typeof(FieldLayout), typeof(RecordSelectorNumber), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldLayoutChanged)));

		private static void OnFieldLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordSelectorNumber number = (RecordSelectorNumber)d;

			number._styleHelper.InvalidateStyle();
			number.UpdateRecordNumber();
		}

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> of the record.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(RecordSelectorNumber.FieldLayoutProperty); }
			set { this.SetValue(RecordSelectorNumber.FieldLayoutProperty, value); }
		}

		#endregion //FieldLayout

		#region RecordNumber

		private static readonly DependencyPropertyKey RecordNumberPropertyKey = DependencyProperty.RegisterReadOnly("RecordNumber",
			typeof(int), typeof(RecordSelectorNumber), new FrameworkPropertyMetadata(0));

		/// <summary>
		/// Identifies the <see cref="RecordNumber"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordNumberProperty = RecordNumberPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the number shown for the record.
		/// </summary>
		public int RecordNumber
		{
			get { return (int)this.GetValue(RecordSelectorNumber.RecordNumberProperty); }
		}

		#endregion //RecordNumber

		#endregion //Properties

		#region Methods

		private static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordSelectorNumber number = (RecordSelectorNumber)d;

			if (null != number._record)
				PropertyChangedEventManager.RemoveListener(number._record, number, "VisibleIndex");

			number._record = e.NewValue as Record;

			if (null != number._record)
				PropertyChangedEventManager.AddListener(number._record, number, "VisibleIndex");

			number.UpdateRecordNumber();
		}

		private void UpdateRecordNumber()
		{
			Record record = this._record;
			FieldLayout fl = this.FieldLayout ?? (null != record ? record.FieldLayout : null);

			if (null == record || null == fl || record.VisibleIndex < 0)
				this.ClearValue(RecordNumberPropertyKey);
			else
				this.SetValue(RecordNumberPropertyKey, record.VisibleIndex + fl.RecordSelectorNumberStartResolved);
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType != typeof(PropertyChangedEventManager))
				return false;

			if (sender == this._record)
				this.UpdateRecordNumber();

			return true;
		}

		#endregion //Methods
	}
}
