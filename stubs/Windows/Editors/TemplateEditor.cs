// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
	#region TemplateEditor

	/// <summary>
	/// Shows its value through data templates: <see cref="DisplayDataTemplate"/> (or <see cref="DisplayDataTemplateSelector"/>)
	/// outside edit mode and <see cref="EditDataTemplate"/> (or <see cref="EditDataTemplateSelector"/>, else the display one)
	/// in edit mode. <see cref="ActiveDataTemplate"/> and <see cref="ActiveDataTemplateSelector"/> are the ones in use.
	/// </summary>
	public class TemplateEditor : ValueEditor
	{
		#region Constructor

		static TemplateEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TemplateEditor), new FrameworkPropertyMetadata(typeof(TemplateEditor)));
		}

		/// <summary>
		/// Creates a template editor.
		/// </summary>
		public TemplateEditor()
		{
		}

		#endregion //Constructor

		#region Properties

		#region ActiveDataTemplate

		private static readonly DependencyPropertyKey ActiveDataTemplatePropertyKey = DependencyProperty.RegisterReadOnly("ActiveDataTemplate",
			typeof(DataTemplate), typeof(TemplateEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="ActiveDataTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveDataTemplateProperty = ActiveDataTemplatePropertyKey.DependencyProperty;

		/// <summary>
		/// The data template in use for the current mode.
		/// </summary>
		public DataTemplate ActiveDataTemplate
		{
			get { return (DataTemplate)this.GetValue(TemplateEditor.ActiveDataTemplateProperty); }
		}

		private static readonly DependencyPropertyKey ActiveDataTemplateSelectorPropertyKey = DependencyProperty.RegisterReadOnly("ActiveDataTemplateSelector",
			typeof(DataTemplateSelector), typeof(TemplateEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="ActiveDataTemplateSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveDataTemplateSelectorProperty = ActiveDataTemplateSelectorPropertyKey.DependencyProperty;

		/// <summary>
		/// The data template selector in use for the current mode.
		/// </summary>
		public DataTemplateSelector ActiveDataTemplateSelector
		{
			get { return (DataTemplateSelector)this.GetValue(TemplateEditor.ActiveDataTemplateSelectorProperty); }
		}

		private static void OnTemplateInputChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			TemplateEditor editor = (TemplateEditor)target;
			DataTemplate template = editor.DisplayDataTemplate;
			DataTemplateSelector selector = editor.DisplayDataTemplateSelector;

			if (editor.IsInEditMode && (editor.EditDataTemplate != null || editor.EditDataTemplateSelector != null))
			{
				template = editor.EditDataTemplate;
				selector = editor.EditDataTemplateSelector;
			}

			editor.SetValue(ActiveDataTemplatePropertyKey, template);
			editor.SetValue(ActiveDataTemplateSelectorPropertyKey, selector);
		}

		#endregion //ActiveDataTemplate

		#region DisplayDataTemplate

		/// <summary>
		/// Identifies the <see cref="DisplayDataTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayDataTemplateProperty = DependencyProperty.Register("DisplayDataTemplate",
			typeof(DataTemplate), typeof(TemplateEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TemplateEditor.OnTemplateInputChanged)));

		/// <summary>
		/// The template of the value outside edit mode.
		/// </summary>
		public DataTemplate DisplayDataTemplate
		{
			get { return (DataTemplate)this.GetValue(TemplateEditor.DisplayDataTemplateProperty); }
			set { this.SetValue(TemplateEditor.DisplayDataTemplateProperty, value); }
		}

		#endregion //DisplayDataTemplate

		#region DisplayDataTemplateSelector

		/// <summary>
		/// Identifies the <see cref="DisplayDataTemplateSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayDataTemplateSelectorProperty = DependencyProperty.Register("DisplayDataTemplateSelector",
			typeof(DataTemplateSelector), typeof(TemplateEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TemplateEditor.OnTemplateInputChanged)));

		/// <summary>
		/// Picks the template of the value outside edit mode.
		/// </summary>
		public DataTemplateSelector DisplayDataTemplateSelector
		{
			get { return (DataTemplateSelector)this.GetValue(TemplateEditor.DisplayDataTemplateSelectorProperty); }
			set { this.SetValue(TemplateEditor.DisplayDataTemplateSelectorProperty, value); }
		}

		#endregion //DisplayDataTemplateSelector

		#region EditDataTemplate

		/// <summary>
		/// Identifies the <see cref="EditDataTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditDataTemplateProperty = DependencyProperty.Register("EditDataTemplate",
			typeof(DataTemplate), typeof(TemplateEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TemplateEditor.OnTemplateInputChanged)));

		/// <summary>
		/// The template of the value in edit mode (its elements bind to the editor's Value to change it).
		/// </summary>
		public DataTemplate EditDataTemplate
		{
			get { return (DataTemplate)this.GetValue(TemplateEditor.EditDataTemplateProperty); }
			set { this.SetValue(TemplateEditor.EditDataTemplateProperty, value); }
		}

		#endregion //EditDataTemplate

		#region EditDataTemplateSelector

		/// <summary>
		/// Identifies the <see cref="EditDataTemplateSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditDataTemplateSelectorProperty = DependencyProperty.Register("EditDataTemplateSelector",
			typeof(DataTemplateSelector), typeof(TemplateEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TemplateEditor.OnTemplateInputChanged)));

		/// <summary>
		/// Picks the template of the value in edit mode.
		/// </summary>
		public DataTemplateSelector EditDataTemplateSelector
		{
			get { return (DataTemplateSelector)this.GetValue(TemplateEditor.EditDataTemplateSelectorProperty); }
			set { this.SetValue(TemplateEditor.EditDataTemplateSelectorProperty, value); }
		}

		#endregion //EditDataTemplateSelector

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Switches to the edit template.
		/// </summary>
		protected override void OnEditModeStarted()
		{
			base.OnEditModeStarted();

			TemplateEditor.OnTemplateInputChanged(this, new DependencyPropertyChangedEventArgs());
		}

		/// <summary>
		/// Switches back to the display template.
		/// </summary>
		protected override void OnEditModeEnded(bool acceptChanges)
		{
			base.OnEditModeEnded(acceptChanges);

			TemplateEditor.OnTemplateInputChanged(this, new DependencyPropertyChangedEventArgs());
		}

		#endregion //Methods
	}

	#endregion //TemplateEditor
}
