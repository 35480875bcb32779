using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Shows the header of a <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> above a record: its content is the field
	/// layout and its content template the field layout's generated header template (a <see cref="HeaderLabelArea"/>).
	/// The field layout keeps a cache of these presenters for the record presenters that show a header.
	/// </summary>
	/// <seealso cref="HeaderLabelArea"/>
	/// <seealso cref="RecordPresenter"/>
	public class HeaderPresenter : ContentControl
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;

		#endregion //Member Variables

		#region Constructor

		static HeaderPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderPresenter), new FrameworkPropertyMetadata(typeof(HeaderPresenter)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(HeaderPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
		}

		/// <summary>
		/// Initializes a new <see cref="HeaderPresenter"/>
		/// </summary>
		public HeaderPresenter()
		{
			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.Content as FieldLayout, dp => dp.InternalHeaderPresenterStyleSelector);
		}

		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Called when the content (the field layout) has changed: selects the style for it.
		/// </summary>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			this._styleHelper.InvalidateStyle();
		}

		#endregion //Base class overrides

		#region InternalVersion

		/// <summary>
		/// Bound to the field layout's internal version: when it changes, the generated header template and the style are taken anew.
		/// </summary>
		internal static readonly DependencyProperty InternalVersionProperty = DependencyProperty.Register("InternalVersion",
			typeof(int), typeof(HeaderPresenter), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnInternalVersionChanged)));

		private static void OnInternalVersionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			HeaderPresenter hp = (HeaderPresenter)d;
			BindingExpression templateBinding = BindingOperations.GetBindingExpression(hp, ContentControl.ContentTemplateProperty);

			if (null != templateBinding)
				templateBinding.UpdateTarget();

			hp._styleHelper.InvalidateStyle();
		}

		#endregion //InternalVersion
	}
}
