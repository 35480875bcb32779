using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Resizing;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The card of a record in a <see cref="CardView"/>: a header over the record's cells, which can be collapsed to
	/// the header alone, and whose width and height the user can resize (see <see cref="CardViewSettings"/>).
	/// </summary>
	public class CardViewCard : HeaderedContentControl, IResizableElement
	{
		#region Constructor

		static CardViewCard()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CardViewCard), new FrameworkPropertyMetadata(typeof(CardViewCard)));
		}

		/// <summary>
		/// Initializes a new <see cref="CardViewCard"/>.
		/// </summary>
		public CardViewCard()
		{
		}

		#endregion //Constructor

		#region Properties

		#region IsCollapsed

		/// <summary>
		/// Identifies the <see cref="IsCollapsed"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register("IsCollapsed",
			typeof(bool), typeof(CardViewCard), new FrameworkPropertyMetadata(KnownBoxes.FalseBox,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Returns or sets whether the card shows only its header (its cells are hidden and it can't be resized).
		/// </summary>
		public bool IsCollapsed
		{
			get { return (bool)this.GetValue(CardViewCard.IsCollapsedProperty); }
			set { this.SetValue(CardViewCard.IsCollapsedProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsCollapsed

		#endregion //Properties

		#region IResizableElement Members

		// the record the card shows
		object IResizableElement.ResizeContext
		{
			get { return this.DataContext as Record; }
		}

		#endregion //IResizableElement Members
	}
}
