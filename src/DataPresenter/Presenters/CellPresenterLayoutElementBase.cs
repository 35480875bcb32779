using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.DataPresenter
{
	#region CellPresenterLayoutElementBase Class

	/// <summary>
	/// The element within the template of a <see cref="CellPresenter"/> that holds the label presenter and the
	/// <see cref="DataPresenter.CellValuePresenter"/> of the presented field and arranges them as the field's label location
	/// says (a grid-bag layout of the label and the cell).
	/// </summary>
	/// <seealso cref="CellPresenter"/>
	public class CellPresenterLayoutElementBase : FrameworkElement
	{
		#region Member Variables

		private ContentControl _labelPresenter;
		private CellValuePresenter _cellValuePresenter;
		private FieldItem _field;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CellPresenterLayoutElementBase"/>
		/// </summary>
		public CellPresenterLayoutElementBase()
		{
		}

		#endregion //Constructor

		#region Base class overrides

		#region ArrangeOverride

		/// <summary>
		/// Arranges the label and the cell value presenter within the final size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Rect cellRect, labelRect;

			this.CalculateRects(finalSize, out cellRect, out labelRect);

			if (null != this._labelPresenter)
				this._labelPresenter.Arrange(labelRect);

			if (null != this._cellValuePresenter)
				this._cellValuePresenter.Arrange(cellRect);

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region GetVisualChild / VisualChildrenCount

		/// <summary>
		/// Returns the label presenter (index 0 when there is one) or the cell value presenter.
		/// </summary>
		protected override Visual GetVisualChild(int index)
		{
			if (null != this._labelPresenter)
			{
				if (index == 0)
					return this._labelPresenter;

				index--;
			}

			if (index == 0 && null != this._cellValuePresenter)
				return this._cellValuePresenter;

			return base.GetVisualChild(index);
		}

		/// <summary>
		/// Returns the number of presenters held.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return (null != this._labelPresenter ? 1 : 0) + (null != this._cellValuePresenter ? 1 : 0); }
		}

		#endregion //GetVisualChild / VisualChildrenCount

		#region MeasureOverride

		/// <summary>
		/// Measures the label and the cell value presenter and returns the size of their layout.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (this._field != this.GetOwnerField())
				this.InitializeElements();

			Rect cellRect, labelRect;

			Size size = this.CalculateRects(availableSize, out cellRect, out labelRect);

			if (null != this._labelPresenter)
				this._labelPresenter.Measure(labelRect.Size);

			if (null != this._cellValuePresenter)
				this._cellValuePresenter.Measure(cellRect.Size);

			return size;
		}

		#endregion //MeasureOverride

		#region OnVisualParentChanged

		/// <summary>
		/// Creates the presenters once the element is in the template of its cell presenter.
		/// </summary>
		protected override void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged(oldParent);

			this.InitializeElements();
		}

		#endregion //OnVisualParentChanged

		#endregion //Base class overrides

		#region Properties

		#region CellPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenter.CellPresenter"/> whose template holds the element.
		/// </summary>
		public CellPresenter CellPresenter
		{
			get
			{
				return this.TemplatedParent as CellPresenter
					?? Utilities.GetAncestorFromType(this, typeof(CellPresenter), true) as CellPresenter;
			}
		}

		#endregion //CellPresenter

		#region CellValuePresenter

		/// <summary>
		/// Returns the <see cref="DataPresenter.CellValuePresenter"/> of the cell, or null for a field group.
		/// </summary>
		public CellValuePresenter CellValuePresenter
		{
			get { return this._cellValuePresenter; }
		}

		#endregion //CellValuePresenter

		#region LabelPresenter

		/// <summary>
		/// Returns the element presenting the label (a <see cref="DataPresenter.LabelPresenter"/> or a <see cref="FieldGroupLabelPresenter"/>).
		/// </summary>
		public ContentControl LabelPresenter
		{
			get { return this._labelPresenter; }
		}

		#endregion //LabelPresenter

		#region Record

		/// <summary>
		/// Returns the record of the cell (the DataContext).
		/// </summary>
		public Record Record
		{
			get { return this.DataContext as Record; }
		}

		#endregion //Record

		#endregion //Properties

		#region Methods

		#region CalculateRects

		// Lays out the label and the cell within the size with the field's cell presenter layout manager; returns the size used.
		private Size CalculateRects(Size availableSize, out Rect cellRect, out Rect labelRect)
		{
			FieldItem field = this._field;

			cellRect = labelRect = Rect.Empty;

			if (null == field || null == field.Owner)
			{
				if (null != this._cellValuePresenter)
					cellRect = new Rect(availableSize);
				else if (null != this._labelPresenter)
					labelRect = new Rect(availableSize);

				return new Size();
			}

			CPGridBagLayoutManager lm = field.GetCPLayoutManager(availableSize);

			try
			{
				lm.Initialize(this, new Rect(availableSize), Rect.Empty, Rect.Empty);

				cellRect = null != this._cellValuePresenter ? lm.CellRect : Rect.Empty;
				labelRect = null != this._labelPresenter ? lm.LabelRect : Rect.Empty;
			}
			finally
			{
				field.ReleaseCPLayoutManager(lm);
			}

			Rect overall = Rect.Union(cellRect, labelRect);

			if (cellRect.IsEmpty)
				cellRect = new Rect();

			if (labelRect.IsEmpty)
				labelRect = new Rect();

			return overall.IsEmpty ? new Size() : new Size(overall.Right, overall.Bottom);
		}

		#endregion //CalculateRects

		#region GetOwnerField

		private FieldItem GetOwnerField()
		{
			CellPresenter cp = this.CellPresenter;

			return null != cp ? cp.FieldItem : null;
		}

		#endregion //GetOwnerField

		#region InitializeElements

		// (Re)creates the label presenter and the cell value presenter for the field of the cell presenter.
		internal void InitializeElements()
		{
			FieldItem field = this.GetOwnerField();

			if (field != this._field)
			{
				this.ReleaseElements();

				this._field = field;

				if (null != field)
				{
					// the label is shown unless the field layout hides the labels
					FieldLayout fl = field.Owner;

					if (null == fl || fl.LabelLocationResolved != LabelLocation.Hidden)
					{
						ContentControl label = field.GetLabelPresenter();
						LabelPresenter lp = label as LabelPresenter;

						if (null != lp)
							lp.Field = field as Field;
						else if (label is FieldGroupLabelPresenter)
							((FieldGroupLabelPresenter)label).FieldGroup = field as FieldGroup;

						this._labelPresenter = label;
						this.AddVisualChild(label);
					}

					Field f = field as Field;

					if (null != f)
					{
						CellValuePresenter cvp = f.GetCellValuePresenter();
						cvp.Field = f;

						this._cellValuePresenter = cvp;
						this.AddVisualChild(cvp);
					}
				}
			}

			this.InvalidateMeasure();
			this.InvalidateArrange();

			if (null != this._labelPresenter)
				this._labelPresenter.InvalidateMeasure();

			if (null != this._cellValuePresenter)
				this._cellValuePresenter.InvalidateMeasure();
		}

		#endregion //InitializeElements

		#region ReleaseElements

		private void ReleaseElements()
		{
			FieldItem field = this._field;

			if (null != this._labelPresenter)
			{
				this.RemoveVisualChild(this._labelPresenter);

				if (null != field)
					field.ReleaseLabelPresenter(this._labelPresenter);

				this._labelPresenter = null;
			}

			if (null != this._cellValuePresenter)
			{
				this.RemoveVisualChild(this._cellValuePresenter);

				Field f = field as Field;

				if (null != f)
					f.ReleaseCellValuePresenter(this._cellValuePresenter);

				this._cellValuePresenter = null;
			}
		}

		#endregion //ReleaseElements

		#endregion //Methods
	}

	#endregion //CellPresenterLayoutElementBase Class
}
