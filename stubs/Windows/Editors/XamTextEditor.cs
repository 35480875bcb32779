// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
	#region XamTextEditor

	/// <summary>
	/// Edits its value as text in a TextBox (the value is converted to and from <see cref="ValueEditor.ValueType"/>, string by default).
	/// </summary>
	public class XamTextEditor : TextEditorBase
	{
		#region Constructor

		static XamTextEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamTextEditor), new FrameworkPropertyMetadata(typeof(XamTextEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamTextEditor), new FrameworkPropertyMetadata(typeof(string)));
		}

		/// <summary>
		/// Creates a text editor.
		/// </summary>
		public XamTextEditor()
		{
		}

		#endregion //Constructor

		#region Properties

		#region AcceptsReturn

		/// <summary>
		/// Identifies the <see cref="AcceptsReturn"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn",
			typeof(bool), typeof(XamTextEditor), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Whether Enter inserts a new line while editing (Ctrl+Enter then ends edit mode).
		/// </summary>
		public bool AcceptsReturn
		{
			get { return (bool)this.GetValue(XamTextEditor.AcceptsReturnProperty); }
			set { this.SetValue(XamTextEditor.AcceptsReturnProperty, value); }
		}

		#endregion //AcceptsReturn

		#region AcceptsTab

		/// <summary>
		/// Identifies the <see cref="AcceptsTab"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AcceptsTabProperty = DependencyProperty.Register("AcceptsTab",
			typeof(bool), typeof(XamTextEditor), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Whether Tab inserts a tab character while editing.
		/// </summary>
		public bool AcceptsTab
		{
			get { return (bool)this.GetValue(XamTextEditor.AcceptsTabProperty); }
			set { this.SetValue(XamTextEditor.AcceptsTabProperty, value); }
		}

		#endregion //AcceptsTab

		#region HorizontalScrollBarVisibility

		/// <summary>
		/// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility",
			typeof(ScrollBarVisibility), typeof(XamTextEditor), new FrameworkPropertyMetadata(ScrollBarVisibility.Hidden));

		/// <summary>
		/// The horizontal scroll bar of the edit text box.
		/// </summary>
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)this.GetValue(XamTextEditor.HorizontalScrollBarVisibilityProperty); }
			set { this.SetValue(XamTextEditor.HorizontalScrollBarVisibilityProperty, value); }
		}

		#endregion //HorizontalScrollBarVisibility

		#region TextAlignment

		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
			typeof(TextAlignment), typeof(XamTextEditor), new FrameworkPropertyMetadata(TextAlignment.Left));

		/// <summary>
		/// The alignment of the text, displayed and edited.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)this.GetValue(XamTextEditor.TextAlignmentProperty); }
			set { this.SetValue(XamTextEditor.TextAlignmentProperty, value); }
		}

		#endregion //TextAlignment

		#region TextWrapping

		/// <summary>
		/// Identifies the <see cref="TextWrapping"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping",
			typeof(TextWrapping), typeof(XamTextEditor), new FrameworkPropertyMetadata(TextWrapping.NoWrap));

		/// <summary>
		/// Whether the text wraps, displayed and edited.
		/// </summary>
		public TextWrapping TextWrapping
		{
			get { return (TextWrapping)this.GetValue(XamTextEditor.TextWrappingProperty); }
			set { this.SetValue(XamTextEditor.TextWrappingProperty, value); }
		}

		#endregion //TextWrapping

		#region VerticalScrollBarVisibility

		/// <summary>
		/// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility",
			typeof(ScrollBarVisibility), typeof(XamTextEditor), new FrameworkPropertyMetadata(ScrollBarVisibility.Hidden));

		/// <summary>
		/// The vertical scroll bar of the edit text box.
		/// </summary>
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)this.GetValue(XamTextEditor.VerticalScrollBarVisibilityProperty); }
			set { this.SetValue(XamTextEditor.VerticalScrollBarVisibilityProperty, value); }
		}

		#endregion //VerticalScrollBarVisibility

		#endregion //Properties

		#region Methods

		internal override bool AcceptsEnterKey
		{
			get { return this.AcceptsReturn; }
		}

		#endregion //Methods
	}

	#endregion //XamTextEditor
}
