using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	#region CellPlaceholder Class

	/// <summary>
	/// Stands for the cell (or label) of a field in the cell panel of the field layout's template record: it holds the
	/// element that presents the field (a <see cref="CellValuePresenter"/>, a <see cref="LabelPresenter"/>, a
	/// <see cref="FieldGroupLabelPresenter"/> or a <see cref="CellPresenter"/>) so that the template record can measure it.
	/// </summary>
	internal class CellPlaceholder : FrameworkElement
	{
		#region Member Variables

		private readonly bool _useCellPresenters;
		private Control _child;

		[System.ThreadStatic]
		private static int s_measureDepth;

		#endregion //Member Variables

		#region Constructor

		internal CellPlaceholder(bool useCellPresenters)
		{
			this._useCellPresenters = useCellPresenters;
		}

		#endregion //Constructor

		#region Base class overrides

		#region ArrangeOverride

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (null != this._child)
				this._child.Arrange(new Rect(finalSize));

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region GetVisualChild / VisualChildrenCount

		protected override Visual GetVisualChild(int index)
		{
			if (index == 0 && null != this._child)
				return this._child;

			return base.GetVisualChild(index);
		}

		protected override int VisualChildrenCount
		{
			get { return null != this._child ? 1 : 0; }
		}

		#endregion //GetVisualChild / VisualChildrenCount

		#region MeasureOverride

		protected override Size MeasureOverride(Size availableSize)
		{
			if (null == this._child)
				this.CreateChild();

			if (null == this._child)
				return new Size();

			s_measureDepth++;
			try
			{
				this._child.Measure(availableSize);
			}
			finally
			{
				s_measureDepth--;
			}

			return this._child.DesiredSize;
		}

		#endregion //MeasureOverride

		#region OnInitialized

		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);

			this.CreateChild();
		}

		#endregion //OnInitialized

		#endregion //Base class overrides

		#region Properties

		#region ChildCellElement

		// The element that presents the field.
		internal Control ChildCellElement
		{
			get
			{
				if (null == this._child)
					this.CreateChild();

				return this._child;
			}
		}

		#endregion //ChildCellElement

		#region Field

		internal static readonly DependencyProperty FieldProperty = DependencyProperty.Register("Field",
			typeof(FieldItem), typeof(CellPlaceholder), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDefinitionChanged)));

		// The field or field group the placeholder stands for.
		internal FieldItem Field
		{
			get { return (FieldItem)this.GetValue(CellPlaceholder.FieldProperty); }
		}

		private static void OnDefinitionChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			CellPlaceholder ph = (CellPlaceholder)target;

			// while initializing the element is created once both values are known (see OnInitialized)
			if (ph.IsInitialized && null != ph._child)
				ph.EnsureHasOwnControl();
		}

		#endregion //Field

		#region IsInMeasure

		// Whether a placeholder is measuring its element.
		internal static bool IsInMeasure
		{
			get { return s_measureDepth > 0; }
		}

		#endregion //IsInMeasure

		#region IsLabel

		internal static readonly DependencyProperty IsLabelProperty = DependencyProperty.Register("IsLabel",
			typeof(bool), typeof(CellPlaceholder), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnDefinitionChanged)));

		// Whether the placeholder stands for the label (in the header) rather than the cell of the field.
		internal bool IsLabel
		{
			get { return (bool)this.GetValue(CellPlaceholder.IsLabelProperty); }
		}

		#endregion //IsLabel

		#endregion //Properties

		#region Methods

		#region CreateChild

		private void CreateChild()
		{
			FieldItem field = this.Field;

			if (null == field || null != this._child)
				return;

			bool isLabel = this.IsLabel;
			Control child = null;

			if (isLabel)
			{
				ContentControl label = field.CreateLabelPresenter();
				LabelPresenter lp = label as LabelPresenter;

				if (null != lp)
					lp.Field = field as Field;

				child = label;
			}
			else if (this._useCellPresenters)
			{
				child = new CellPresenter(field);
			}
			else if (field is Field)
			{
				CellValuePresenter cvp = ((Field)field).GetCellValuePresenter();
				cvp.Field = (Field)field;
				child = cvp;
			}

			if (null == child)
				return;

			this._child = child;
			this.AddVisualChild(child);

			FieldLayout fl = field.Owner;

			// the template record cache finds the element of the field through its element key
			if (null != fl)
				fl.TemplateDataRecordCache.CacheCellElement(field, child, isLabel);

			this.InvalidateMeasure();
		}

		#endregion //CreateChild

		#region EnsureHasOwnControl

		// Makes sure the element presents the placeholder's own field (it may have been created for an equivalent field).
		internal void EnsureHasOwnControl()
		{
			if (null != this._child && GridUtilities.GetFieldFromControl(this._child) == this.Field &&
				(this._child is CellPresenter) == (this._useCellPresenters && !this.IsLabel))
				return;

			if (null != this._child)
			{
				this.RemoveVisualChild(this._child);
				this._child = null;
			}

			this.CreateChild();
		}

		#endregion //EnsureHasOwnControl

		#endregion //Methods
	}

	#endregion //CellPlaceholder Class
}
