using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	#region CellPresenter Class

	/// <summary>
	/// Presents the cell of a field together with its label (used when the field layout shows the labels within the cells,
	/// e.g. in cards). Its template holds a <see cref="CellPresenterLayoutElementBase"/> that creates and arranges the
	/// <see cref="LabelPresenter"/> and the <see cref="CellValuePresenter"/>.
	/// </summary>
	/// <seealso cref="CellPresenterLayoutElementBase"/>
	[TemplatePart(Name = "PART_CellPresenterLayoutElement", Type = typeof(CellPresenterLayoutElementBase))]
	public class CellPresenter : CellPresenterBase
	{
		#region Member Variables

		private CellPresenterLayoutElementBase _layoutElement;

		#endregion //Member Variables

		#region Constructor

		static CellPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CellPresenter), new FrameworkPropertyMetadata(typeof(CellPresenter)));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(CellPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridUtilities.CoerceFieldElementVisibility)));
		}

		/// <summary>
		/// Initializes a new <see cref="CellPresenter"/>
		/// </summary>
		public CellPresenter()
		{
		}

		internal CellPresenter(FieldItem fieldItem)
		{
			if (fieldItem is FieldGroup)
				this.FieldGroup = (FieldGroup)fieldItem;
			else
				this.Field = fieldItem as Field;
		}

		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Called when the template has been applied: finds the layout element.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this._layoutElement = this.GetTemplateChild("PART_CellPresenterLayoutElement") as CellPresenterLayoutElementBase
				?? Utilities.GetDescendantFromType<CellPresenterLayoutElementBase>(this, true, null);
		}

		#endregion //Base class overrides

		#region Properties

		#region CellValuePresenter

		/// <summary>
		/// Returns the <see cref="CellValuePresenter"/> of the cell, or null (e.g. for a field group).
		/// </summary>
		public CellValuePresenter CellValuePresenter
		{
			get
			{
				CellPresenterLayoutElementBase element = this.LayoutElement;

				return null != element ? element.CellValuePresenter : null;
			}
		}

		#endregion //CellValuePresenter

		#region Field

		/// <summary>
		/// Identifies the <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = DependencyProperty.Register("Field",
			typeof(Field), typeof(CellPresenter), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldItemChanged)));

		/// <summary>
		/// Returns or sets the field whose cell is presented.
		/// </summary>
		public Field Field
		{
			get { return (Field)this.GetValue(CellPresenter.FieldProperty); }
			set { this.SetValue(CellPresenter.FieldProperty, value); }
		}

		private static void OnFieldItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			CellPresenter cp = (CellPresenter)target;
			FieldItem field = cp.FieldItem;

			cp.SetValue(GridUtilities.FieldVisibilityProperty, null != field ? (object)field.VisibilityResolved : DependencyProperty.UnsetValue);
			cp.InvalidateLayoutElement();
		}

		#endregion //Field

		#region FieldGroup

		/// <summary>
		/// Identifies the <see cref="FieldGroup"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldGroupProperty = DependencyProperty.Register("FieldGroup",
			typeof(FieldGroup), typeof(CellPresenter), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldItemChanged)));

		/// <summary>
		/// Returns or sets the field group whose label is presented (a group has no cell).
		/// </summary>
		public FieldGroup FieldGroup
		{
			get { return (FieldGroup)this.GetValue(CellPresenter.FieldGroupProperty); }
			set { this.SetValue(CellPresenter.FieldGroupProperty, value); }
		}

		#endregion //FieldGroup

		#region FieldItem

		/// <summary>
		/// Returns the field or field group presented.
		/// </summary>
		public FieldItem FieldItem
		{
			get { return (FieldItem)this.Field ?? this.FieldGroup; }
		}

		#endregion //FieldItem

		#region LabelPresenter

		/// <summary>
		/// Returns the element that presents the label: a <see cref="DataPresenter.LabelPresenter"/> or, for a field group,
		/// a <see cref="FieldGroupLabelPresenter"/>.
		/// </summary>
		public ContentControl LabelPresenter
		{
			get
			{
				CellPresenterLayoutElementBase element = this.LayoutElement;

				return null != element ? element.LabelPresenter : null;
			}
		}

		#endregion //LabelPresenter

		#region LayoutElement

		internal CellPresenterLayoutElementBase LayoutElement
		{
			get
			{
				if (null == this._layoutElement)
					this.ApplyTemplate();

				return this._layoutElement;
			}
		}

		#endregion //LayoutElement

		#endregion //Properties

		#region Methods

		#region InvalidateLayoutElement

		// Makes the layout element recreate (for another field) and remeasure the label and the cell value presenter.
		internal void InvalidateLayoutElement()
		{
			if (null != this._layoutElement)
				this._layoutElement.InitializeElements();
		}

		#endregion //InvalidateLayoutElement

		#endregion //Methods
	}

	#endregion //CellPresenter Class
}
