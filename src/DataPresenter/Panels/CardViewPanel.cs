using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Virtualization;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The panel of a <see cref="CardView"/>: it lays the record presenters out as cards of one size in lines that
	/// wrap at its edge, rows of cards (Orientation Horizontal) stacked top to bottom or columns of cards (Vertical)
	/// side by side, and scrolls by line of cards. The first card in view is the record at the data presenter's overall
	/// scroll position, which the data presenter passes on through <see cref="SetScrollPosition"/>.
	/// </summary>
	public class CardViewPanel : RecyclingItemsPanel, IViewPanel, IViewPanelInternal, IScrollInfo
	{
		#region Member Variables

		private CardViewSettings _defaultViewSettings;
		private WeakReference _activeRecord;
		private ScrollViewer _scrollOwner;
		private bool _canScrollHorizontally;
		private bool _canScrollVertically;

		private int _scrollPosition;
		private int _firstItemIndex;
		private int _cardsPerLine = 1;
		private int _fullyVisibleLines = 1;
		private int _lineCount;
		private Size _cardSize;
		private Size _lastAvailableSize;
		private List<RecordPresenter> _displayed = new List<RecordPresenter>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CardViewPanel"/>.
		/// </summary>
		public CardViewPanel()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region ArrangeOverride

		/// <summary>
		/// Places the cards in view in their lines, all of one size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			CardViewSettings settings = this.ViewSettings;
			bool rows = this.IsRows;
			Thickness padding = settings.Padding;
			double spacingX = settings.InterCardSpacingX, spacingY = settings.InterCardSpacingY;
			HashSet<UIElement> arranged = new HashSet<UIElement>();

			for (int i = 0; i < this._displayed.Count; i++)
			{
				RecordPresenter rp = this._displayed[i];
				int line = i / this._cardsPerLine;
				int position = i % this._cardsPerLine;
				int column = rows ? position : line;
				int row = rows ? line : position;

				rp.Arrange(new Rect(
					padding.Left + column * (this._cardSize.Width + spacingX),
					padding.Top + row * (this._cardSize.Height + spacingY),
					this._cardSize.Width, this._cardSize.Height));

				rp.IsArrangedInView = true;
				arranged.Add(rp);
			}

			foreach (UIElement child in this.InternalChildren)
			{
				if (arranged.Contains(child))
					continue;

				RecordPresenter rp = child as RecordPresenter;

				if (null != rp)
					rp.IsArrangedInView = false;

				child.Arrange(new Rect());
			}

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region GetCanCleanupItem

		/// <summary>
		/// Keeps the card of the active record (which may hold the keyboard focus) when it scrolls out of view.
		/// </summary>
		protected override bool GetCanCleanupItem(int itemIndex)
		{
			return !GridViewPanel.IsActiveRecordItem(this, this._activeRecord, itemIndex) && base.GetCanCleanupItem(itemIndex);
		}

		#endregion //GetCanCleanupItem

		#region MeasureOverride

		/// <summary>
		/// Generates and measures the cards from the first line in view on until the lines fill the panel.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			DataPresenterBase dp = this.DataPresenter;
			ItemsControl owner = ItemsControl.GetItemsOwner(this);
			IItemContainerGenerator generator = null != owner ? this.ActiveItemContainerGenerator : null;

			if (null == dp || null == generator)
				return new Size();

			GridViewPanel.VerifyAvailableSize(this, dp, ref this._lastAvailableSize, availableSize);

			CardViewSettings settings = this.ViewSettings;
			bool rows = this.IsRows;
			Thickness padding = settings.Padding;
			double spacingX = settings.InterCardSpacingX, spacingY = settings.InterCardSpacingY;
			double width = availableSize.Width, height = availableSize.Height;

			if (double.IsInfinity(width))
				width = SystemParameters.VirtualScreenWidth;

			if (double.IsInfinity(height))
				height = SystemParameters.VirtualScreenHeight;

			width = Math.Max(0, width - padding.Left - padding.Right);
			height = Math.Max(0, height - padding.Top - padding.Bottom);

			ItemCollection items = owner.Items;
			int count = items.Count;
			Size constraint = new Size(
				double.IsNaN(settings.CardWidth) ? double.PositiveInfinity : settings.CardWidth,
				double.IsNaN(settings.CardHeight) ? double.PositiveInfinity : settings.CardHeight);

			// the first card in view starts its line
			int start = Math.Max(0, Math.Min(this._scrollPosition, count - 1));
			start -= start % this._cardsPerLine;

			List<RecordPresenter> oldDisplayed = new List<RecordPresenter>(this._displayed);
			List<Record> oldRecords = oldDisplayed.ConvertAll(rp => null != rp ? rp.Record : null);
			double cardWidth = 0, cardHeight = 0;
			int perLine = 1, lines = 1;

			this._displayed.Clear();
			this.BeginGeneration(start >= this._firstItemIndex ? ScrollDirection.Increment : ScrollDirection.Decrement);

			try
			{
				for (int i = start; i < count; i++)
				{
					RecordPresenter rp = GridViewPanel.GenerateRecordPresenter(this, this.InsertInternalChild, generator, items, i);

					if (null == rp)
						continue;

					rp.Measure(constraint);
					this._displayed.Add(rp);

					cardWidth = double.IsNaN(settings.CardWidth) ? Math.Max(cardWidth, rp.DesiredSize.Width) : settings.CardWidth;
					cardHeight = double.IsNaN(settings.CardHeight) ? Math.Max(cardHeight, rp.DesiredSize.Height) : settings.CardHeight;

					perLine = rows ? CountInLine(width, cardWidth, spacingX) : CountInLine(height, cardHeight, spacingY);
					lines = rows ? CountLines(height, cardHeight, spacingY) : CountLines(width, cardWidth, spacingX);

					if (this._displayed.Count >= perLine * lines)
						break;
				}
			}
			finally
			{
				this.EndGeneration();
			}

			if (dp.RecordContainerRetentionMode == RecordContainerRetentionMode.DiscardDeactivatedContainers)
				this.RemoveAllDeactivatedContainers();

			bool scrollInfoChanged = perLine != this._cardsPerLine || start != this._firstItemIndex
				|| (count + perLine - 1) / perLine != this._lineCount
				|| (rows ? CountInLine(height, cardHeight, spacingY) : CountInLine(width, cardWidth, spacingX)) != this._fullyVisibleLines;

			this._cardSize = new Size(cardWidth, cardHeight);
			this._cardsPerLine = perLine;
			this._firstItemIndex = start;
			this._lineCount = (count + perLine - 1) / perLine;
			this._fullyVisibleLines = rows ? CountInLine(height, cardHeight, spacingY) : CountInLine(width, cardWidth, spacingX);

			if (null != this._scrollOwner && scrollInfoChanged)
				this._scrollOwner.InvalidateScrollInfo();

			if (!GridViewPanel.AreSame(oldDisplayed, this._displayed) || !GridViewPanel.AreSameRecords(oldRecords, this._displayed))
				((IViewPanelInfo)dp).OnRecordsInViewChanged();

			int linesInView = (this._displayed.Count + perLine - 1) / perLine;
			int inLine = Math.Min(perLine, this._displayed.Count);
			double desiredWidth = padding.Left + padding.Right + Extent(rows ? inLine : linesInView, cardWidth, spacingX);
			double desiredHeight = padding.Top + padding.Bottom + Extent(rows ? linesInView : inLine, cardHeight, spacingY);

			return new Size(Math.Min(desiredWidth, availableSize.Width), Math.Min(desiredHeight, availableSize.Height));
		}

		#endregion //MeasureOverride

		#endregion //Base Class Overrides

		#region Properties

		#region DataPresenter

		/// <summary>
		/// Returns the data presenter whose records the panel lays out.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return (DataPresenterBase)this.GetValue(DataPresenterBase.DataPresenterProperty); }
		}

		#endregion //DataPresenter

		#region IsRows

		// the cards fill rows (else columns)
		private bool IsRows
		{
			get { return this.ViewSettings.Orientation == Orientation.Horizontal; }
		}

		#endregion //IsRows

		#region ViewSettings

		/// <summary>
		/// Returns the settings of the card view (default settings when the panel isn't in a card view).
		/// </summary>
		internal CardViewSettings ViewSettings
		{
			get
			{
				CardView view = this.GetValue(DataPresenterBase.CurrentViewProperty) as CardView;

				if (null != view)
					return view.ViewSettings;

				if (null == this._defaultViewSettings)
					this._defaultViewSettings = new CardViewSettings();

				return this._defaultViewSettings;
			}
		}

		#endregion //ViewSettings

		#endregion //Properties

		#region Methods

		#region SetScrollPosition

		/// <summary>
		/// Shows the cards from the line of the record at the overall scroll position on.
		/// </summary>
		internal void SetScrollPosition(int overallScrollPosition)
		{
			if (overallScrollPosition == this._scrollPosition)
				return;

			this._scrollPosition = Math.Max(0, overallScrollPosition);
			this.InvalidateMeasure();

			if (null != this._scrollOwner)
				this._scrollOwner.InvalidateScrollInfo();
		}

		#endregion //SetScrollPosition

		#region Private Methods

		// the number of cards (or lines) that fit whole in the extent (at least one)
		private static int CountInLine(double extent, double cardExtent, double spacing)
		{
			return Math.Max(1, (int)Math.Floor((extent + spacing) / Math.Max(1, cardExtent + spacing)));
		}

		// the number of lines in view, the last one partly
		private static int CountLines(double extent, double cardExtent, double spacing)
		{
			return Math.Max(1, (int)Math.Ceiling((extent + spacing) / Math.Max(1, cardExtent + spacing)));
		}

		private static double Extent(int cards, double cardExtent, double spacing)
		{
			return cards > 0 ? cards * cardExtent + (cards - 1) * spacing : 0;
		}

		private Record GetItem(int index)
		{
			ItemsControl owner = ItemsControl.GetItemsOwner(this);

			return null != owner && index >= 0 && index < owner.Items.Count ? owner.Items[index] as Record : null;
		}

		private int IndexOf(Record record)
		{
			ItemsControl owner = ItemsControl.GetItemsOwner(this);

			return null != owner && null != record ? owner.Items.IndexOf(record) : -1;
		}

		// scrolls to the line of cards (through the data presenter, which passes the position back)
		private void ScrollToLine(double line)
		{
			DataPresenterBase dp = this.DataPresenter;

			if (null == dp || double.IsNaN(line))
				return;

			int target = (int)Math.Max(0, Math.Min(Math.Round(line), this._lineCount - this._fullyVisibleLines));

			if (target * this._cardsPerLine == this._firstItemIndex)
				return;

			IViewPanelInfo info = dp;

			if (!info.IsOkToScroll())
				return;

			info.OverallScrollPosition = target * this._cardsPerLine;
			this.SetScrollPosition(target * this._cardsPerLine);
		}

		private double FirstLine
		{
			get { return this._firstItemIndex / this._cardsPerLine; }
		}

		#endregion //Private Methods

		#endregion //Methods

		#region IViewPanel Members

		PanelLayoutStyle IViewPanel.LayoutStyle
		{
			get { return PanelLayoutStyle.Custom; }
		}

		bool IViewPanel.EnsureCellIsVisible(Cell cell)
		{
			if (null == cell || !((IViewPanel)this).EnsureRecordIsVisible(cell.Record))
				return false;

			CellValuePresenter cvp = CellValuePresenter.FromCell(cell);

			if (null == cvp)
				return false;

			cvp.BringIntoView();
			return true;
		}

		bool IViewPanel.EnsureRecordIsVisible(Record record)
		{
			int index = this.IndexOf(record);

			if (index < 0)
				return false;

			int line = index / this._cardsPerLine;
			double first = this.FirstLine;

			if (line >= first && line < first + this._fullyVisibleLines && this._displayed.Contains(RecordPresenter.FromRecord(record)))
				return true;

			this.ScrollToLine(line < first ? line : line - this._fullyVisibleLines + 1);
			this.UpdateLayout();

			return this._displayed.Contains(RecordPresenter.FromRecord(record));
		}

		Record IViewPanel.GetFirstDisplayedRecord(Type recordType)
		{
			foreach (RecordPresenter rp in this._displayed)
			{
				if (GridViewPanel.IsNavigable(rp.Record, recordType))
					return rp.Record;
			}

			return null;
		}

		Record IViewPanel.GetFirstOverallRecord(Type recordType)
		{
			return GridViewPanel.GetFirstOrLastOverallRecord(this, recordType, false);
		}

		Record IViewPanel.GetLastDisplayedRecord(Type recordType)
		{
			for (int i = this._displayed.Count - 1; i >= 0; i--)
			{
				if (GridViewPanel.IsNavigable(this._displayed[i].Record, recordType))
					return this._displayed[i].Record;
			}

			return null;
		}

		Record IViewPanel.GetLastOverallRecord(Type recordType)
		{
			return GridViewPanel.GetFirstOrLastOverallRecord(this, recordType, true);
		}

		Record IViewPanel.GetNavigationTargetRecord(Record currentRecord, PanelNavigationDirection navigationDirection, ISelectionHost selectionHost,
			bool shiftKeyDown, bool ctlKeyDown, PanelSiblingNavigationStyle siblingNavigationStyle, Type restrictToRecordType)
		{
			int index = this.IndexOf(currentRecord);

			if (index < 0)
				return ((IViewPanel)this).GetFirstDisplayedRecord(restrictToRecordType);

			// within a line the next card, across the lines the card at the same place in the next line
			bool rows = this.IsRows;
			int step;

			switch (navigationDirection)
			{
				case PanelNavigationDirection.Up:
					step = rows ? -this._cardsPerLine : -1;
					break;
				case PanelNavigationDirection.Down:
					step = rows ? this._cardsPerLine : 1;
					break;
				case PanelNavigationDirection.Left:
					step = rows ? -1 : -this._cardsPerLine;
					break;
				case PanelNavigationDirection.Right:
					step = rows ? 1 : this._cardsPerLine;
					break;
				case PanelNavigationDirection.NextDataItem:
					step = 1;
					break;
				default:
					step = -1;
					break;
			}

			Record target = this.GetItem(index + step);

			// skip the records that can't be navigated to, one by one in the same direction
			for (int i = index + step; null != target && !GridViewPanel.IsNavigable(target, restrictToRecordType); target = this.GetItem(i))
				i += Math.Sign(step);

			return target;
		}

		void IViewPanel.OnActiveRecordChanged(Record record)
		{
			this._activeRecord = null != record ? new WeakReference(record) : null;
		}

		void IViewPanel.OnSelectedItemsChanged()
		{
			// the selected cards are drawn selected by their presenters; arrange again so a card whose size depends on it
			// is placed anew
			this.InvalidateArrange();
		}

		void IViewPanel.Scroll(PanelNavigationScrollType scrollType)
		{
			GridViewPanel.ScrollByPage(this, scrollType);
		}

		#endregion //IViewPanel Members

		#region IViewPanelInternal Members

		void IViewPanelInternal.OnRootDataSourceReset()
		{
			this._scrollPosition = 0;
			this._firstItemIndex = 0;
			this.RemoveAllDeactivatedContainers();
			this.InvalidateMeasure();

			if (null != this._scrollOwner)
				this._scrollOwner.InvalidateScrollInfo();
		}

		#endregion //IViewPanelInternal Members

		#region IScrollInfo Members

		/// <summary>
		/// Returns or sets whether the panel may scroll horizontally.
		/// </summary>
		public bool CanHorizontallyScroll
		{
			get { return this._canScrollHorizontally; }
			set { this._canScrollHorizontally = value; }
		}

		/// <summary>
		/// Returns or sets whether the panel may scroll vertically.
		/// </summary>
		public bool CanVerticallyScroll
		{
			get { return this._canScrollVertically; }
			set { this._canScrollVertically = value; }
		}

		/// <summary>
		/// Returns the number of columns of cards (vertical orientation), else 0.
		/// </summary>
		public double ExtentWidth
		{
			get { return this.IsRows ? 0 : this._lineCount; }
		}

		/// <summary>
		/// Returns the number of rows of cards (horizontal orientation), else 0.
		/// </summary>
		public double ExtentHeight
		{
			get { return this.IsRows ? this._lineCount : 0; }
		}

		/// <summary>
		/// Returns the first column of cards in view (vertical orientation).
		/// </summary>
		public double HorizontalOffset
		{
			get { return this.IsRows ? 0 : this.FirstLine; }
		}

		/// <summary>
		/// Returns or sets the scroll viewer that scrolls the panel.
		/// </summary>
		public ScrollViewer ScrollOwner
		{
			get { return this._scrollOwner; }
			set { this._scrollOwner = value; }
		}

		/// <summary>
		/// Returns the first row of cards in view (horizontal orientation).
		/// </summary>
		public double VerticalOffset
		{
			get { return this.IsRows ? this.FirstLine : 0; }
		}

		/// <summary>
		/// Returns the number of rows of cards fully in view (horizontal orientation).
		/// </summary>
		public double ViewportHeight
		{
			get { return this.IsRows ? this._fullyVisibleLines : 0; }
		}

		/// <summary>
		/// Returns the number of columns of cards fully in view (vertical orientation).
		/// </summary>
		public double ViewportWidth
		{
			get { return this.IsRows ? 0 : this._fullyVisibleLines; }
		}

		/// <summary>
		/// Scrolls down a row of cards.
		/// </summary>
		public void LineDown()
		{
			if (this.IsRows) this.ScrollToLine(this.FirstLine + 1);
		}

		/// <summary>
		/// Scrolls left a column of cards.
		/// </summary>
		public void LineLeft()
		{
			if (!this.IsRows) this.ScrollToLine(this.FirstLine - 1);
		}

		/// <summary>
		/// Scrolls right a column of cards.
		/// </summary>
		public void LineRight()
		{
			if (!this.IsRows) this.ScrollToLine(this.FirstLine + 1);
		}

		/// <summary>
		/// Scrolls up a row of cards.
		/// </summary>
		public void LineUp()
		{
			if (this.IsRows) this.ScrollToLine(this.FirstLine - 1);
		}

		/// <summary>
		/// Scrolls the card holding the visual into view.
		/// </summary>
		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			if (null == visual || visual == this || !this.IsAncestorOf(visual))
				return rectangle;

			RecordPresenter rp = Utilities.GetAncestorFromType(visual, typeof(RecordPresenter), true, this) as RecordPresenter;

			if (null != rp && null != rp.Record)
				((IViewPanel)this).EnsureRecordIsVisible(rp.Record);

			return this.IsAncestorOf(visual) ? visual.TransformToAncestor(this).TransformBounds(rectangle) : rectangle;
		}

		/// <summary>
		/// Scrolls down (or right) a line of cards.
		/// </summary>
		public void MouseWheelDown()
		{
			this.ScrollToLine(this.FirstLine + 1);
		}

		/// <summary>
		/// Scrolls left a column of cards.
		/// </summary>
		public void MouseWheelLeft()
		{
			this.LineLeft();
		}

		/// <summary>
		/// Scrolls right a column of cards.
		/// </summary>
		public void MouseWheelRight()
		{
			this.LineRight();
		}

		/// <summary>
		/// Scrolls up (or left) a line of cards.
		/// </summary>
		public void MouseWheelUp()
		{
			this.ScrollToLine(this.FirstLine - 1);
		}

		/// <summary>
		/// Scrolls down a page of rows of cards.
		/// </summary>
		public void PageDown()
		{
			if (this.IsRows) this.ScrollToLine(this.FirstLine + this._fullyVisibleLines);
		}

		/// <summary>
		/// Scrolls left a page of columns of cards.
		/// </summary>
		public void PageLeft()
		{
			if (!this.IsRows) this.ScrollToLine(this.FirstLine - this._fullyVisibleLines);
		}

		/// <summary>
		/// Scrolls right a page of columns of cards.
		/// </summary>
		public void PageRight()
		{
			if (!this.IsRows) this.ScrollToLine(this.FirstLine + this._fullyVisibleLines);
		}

		/// <summary>
		/// Scrolls up a page of rows of cards.
		/// </summary>
		public void PageUp()
		{
			if (this.IsRows) this.ScrollToLine(this.FirstLine - this._fullyVisibleLines);
		}

		/// <summary>
		/// Scrolls to the column of cards (vertical orientation).
		/// </summary>
		public void SetHorizontalOffset(double offset)
		{
			if (!this.IsRows) this.ScrollToLine(offset);
		}

		/// <summary>
		/// Scrolls to the row of cards (horizontal orientation).
		/// </summary>
		public void SetVerticalOffset(double offset)
		{
			if (this.IsRows) this.ScrollToLine(offset);
		}

		#endregion //IScrollInfo Members
	}
}
