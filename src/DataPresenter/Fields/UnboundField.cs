using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Obsolete - Use <see cref="Field"/> (or one of its editor specific derived classes) with the new <see cref="Field.BindingType"/> property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// The <b>UnboundField</b> object is a <b>FieldItem</b> element that represents a <b>Field</b> whose value is not displayed from an underlying data object (such as a <b>DataRecord</b> in it <b>DataSource</b>. 
    /// </para>
    /// </remarks>
    [Obsolete("Use Field (or one of its editor specific derived classes) with the new BindingType property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties", false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UnboundField : Field
    {
        static UnboundField()
        {
            UnboundField.BindingModeProperty = DependencyProperty.Register("BindingMode",
                typeof(BindingMode), typeof(UnboundField),
                new FrameworkPropertyMetadata(System.Windows.Data.BindingMode.OneWay, new PropertyChangedCallback(OnBindingRelatedPropertyChanged)));

            UnboundField.BindingPathProperty = DependencyProperty.Register("BindingPath", typeof(PropertyPath), typeof(UnboundField),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnBindingRelatedPropertyChanged)));

            UnboundField.BindingRetentionModeProperty = DependencyProperty.Register("BindingRetentionMode",
                typeof(BindingRetentionMode), typeof(UnboundField),
                new FrameworkPropertyMetadata(BindingRetentionMode.AutoRelease, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(UnboundField.OnBindingRetentionModeChanged)));

            Field.DataTypeProperty.OverrideMetadata(typeof(UnboundField), new FrameworkPropertyMetadata(typeof(string)));
            Field.IsUnboundPropertyKey.OverrideMetadata(typeof(UnboundField), new FrameworkPropertyMetadata(KnownBoxes.TrueBox));
            Field.BindingTypeProperty.OverrideMetadata(typeof(UnboundField), new FrameworkPropertyMetadata(BindingType.Unbound));
        }

        /// <summary>
        /// Initializes a new <see cref="UnboundField"/>.
        /// </summary>
        public UnboundField()
        {
        }

        internal override bool HasValidBinding
        {
            get
            {
                if (this.BindingPath != null && this.BindingType == BindingType.Unbound)
                    return true;

                return base.HasValidBinding;
            }
        }

        /// <summary>
        /// Initializes an element with the settings of another element.
        /// </summary>
        /// <param name="source">The element from which to copy.</param>
        protected internal override void InitializeFrom(FieldItem source)
        {
            UnboundField field = source as UnboundField;

            base.InitializeFrom(source);

            if (field != null)
            {
                this.BindingMode = field.BindingMode;
                this.BindingPath = field.BindingPath;
            }
        }

        /// <summary>
        /// Returns <b>true</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingType instead", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsUnbound
        {
            get { return true; }
        }

        private static void OnBindingRelatedPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UnboundField field = target as UnboundField;

            BindingBase binding = field.Binding;

            if ( binding != null )
                field.ValidateBindingSetting( binding );


            field.InitializeIsBoundToRootProperty();

            // only clear the cache if the property was changed after being added to a layout (i.e. Owner is non-null)
            if (field.Owner != null)
                field.Owner._hasUnboundFieldsWithoutBindings = null;		
        }

        /// <summary>
        /// Obsolete - Use <see cref="Field.AlternateBinding"/> instead.
        /// </summary>
        ///  <remarks>
        /// <p class="body">Gets or sets the <see cref="Field.AlternateBinding"/> of the field.</p>
        /// </remarks>
        /// <seealso cref="BindingMode"/>
        /// <seealso cref="BindingPath"/>
        /// <seealso cref="BindingRetentionMode"/>
        [DefaultValue(null), Bindable(false)]
        [Obsolete("Use Field (or one of its editor specific derived classes) with the new BindingType property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties", false)]
        public BindingBase Binding
        {
            get { return this.AlternateBinding; }
            set { this.AlternateBinding = value; }
        }


        /// <summary>
        /// Identifies the <see cref="BindingMode"/> property
        /// </summary>
        /// <seealso cref="BindingMode"/>
        public static readonly DependencyProperty BindingModeProperty;

        /// <summary>
        /// Obsolete. Use <see cref="Field"/> (or one of its editor specific derived classes) with the new <see cref="Field.BindingType"/> property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties
        /// </summary>
        /// <seealso cref="Binding"/>
        /// <seealso cref="BindingPath"/>
        /// <seealso cref="BindingRetentionMode"/>
        [DefaultValue(BindingMode.OneWay)]
        [Obsolete("Use Field (or one of its editor specific derived classes) with the new BindingType property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties", false)]
        public BindingMode BindingMode
        {
            get { return (BindingMode)this.GetValue(BindingModeProperty); }
            set { this.SetValue(BindingModeProperty, value); }
        }


		/// <summary>
		/// Identifies the <see cref="BindingPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingPathProperty;

		/// <summary>
		/// Obsolete - Use <see cref="Field.AlternateBinding"/> instead.
		/// </summary>
		/// <remarks>
		/// <p class="body">When set while the <see cref="Field.BindingType"/> is 'Unbound', the field is considered to have a valid binding.</p>
		/// </remarks>
		/// <seealso cref="Binding"/>
		/// <seealso cref="BindingMode"/>
		/// <seealso cref="BindingRetentionMode"/>
		[DefaultValue(null)]
        [Obsolete("Use Field (or one of its editor specific derived classes) with the new BindingType property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties", false)]
        public PropertyPath BindingPath
        {
			get { return (PropertyPath)this.GetValue(UnboundField.BindingPathProperty); }
			set { this.SetValue(UnboundField.BindingPathProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="BindingRetentionMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BindingRetentionModeProperty;

		private static void OnBindingRetentionModeChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			UnboundField field = target as UnboundField;

			if ( field != null )
			{
				field.SetCurrentValue(Field.AlternateBindingRetentionModeProperty, e.NewValue);
			}
		}

		/// <summary>
		/// Obsolete - Use <see cref="Field.AlternateBindingRetentionModeProperty"/> instead.
		/// </summary>
		/// <remarks>
		/// <p class="body">Specifies whether to auto-release binding objects or to retain them after they are created. Changing this value
		/// updates the field's alternate binding retention mode.</p>
		/// </remarks>
		/// <seealso cref="BindingMode"/>
		/// <seealso cref="BindingPath"/>
		/// <seealso cref="Binding"/>
		[Obsolete("Use Field (or one of its editor specific derived classes) with the new BindingType property set to 'Unbound' or 'UseAlternateBinding' instead. The new 'AlternateBinding' and 'AlternateBindingRetentionMode' properties replace all the UnboundFields 'Binding...' properties", false)]
		[Bindable( true ), Description( "Specifies whether to auto-release binding objects or to retain them after they are created." )]
		[Category( "Behavior" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public BindingRetentionMode BindingRetentionMode
		{
			get { return (BindingRetentionMode)this.GetValue( UnboundField.BindingRetentionModeProperty ); }
			set { this.SetValue( UnboundField.BindingRetentionModeProperty, value ); }
		}
    }
}
