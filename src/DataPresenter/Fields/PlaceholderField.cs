using System;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Field used to represent a field of a tree view field layout. The placeholder maps to the field it stands for
    /// (its <b>MappedTreeField</b>) and is only in the layout while that field is in the layout and not collapsed.
    /// </summary>
    /// <remarks>
    /// <para class="note"><b>Note: </b>this class is used internally by the framework and is not intended to be uses in an XAML markup, in code nor is it intended to be sub-classed.</para>
    /// <para class="body">The binding type of a placeholder field is always 'Unbound'; setting any other value throws a <see cref="NotSupportedException"/>.</para>
    /// </remarks>
    internal class PlaceholderField : Field
    {
        private int _placeholderIndex;

        /// <summary>
        /// Makes Unbound the default binding type for placeholders, and the callback rejects any
        /// other value with NotSupportedException.
        /// </summary>
        static PlaceholderField()
        {
            BindingTypeProperty.OverrideMetadata(typeof(PlaceholderField), new FrameworkPropertyMetadata(BindingType.Unbound, new PropertyChangedCallback(PlaceholderField.OnBindingTypeChanged)));
        }

        internal PlaceholderField(FieldLayout owner, Field mappedField)
        {
            // MappedTreeField is assigned before Initialize, so it is already set while the owner
            // is attached.
            this.MappedTreeField = mappedField;
            this.Initialize(owner);
        }

        internal override bool IsInLayout
        {
            get
            {
                // Computed from the mapped field only. The value given to the setter is stored on
                // the base but isn't read here. A placeholder leaves the layout when its mapped
                // field does or when that field is collapsed.
                FieldItem mappedField = this.MappedTreeField;
                return mappedField != null && mappedField.IsInLayout && mappedField.VisibilityResolved != Visibility.Collapsed;
            }
            set
            {
                base.IsInLayout = value;
            }
        }

        public override bool IsPlaceholderForTreeView
        {
            get { return true; }
        }

        internal override bool IsValid
        {
            get
            {
                FieldLayout fieldLayout = this.Owner;
                // Valid only while the owner is a tree view and the mapped field exists and is
                // itself valid.
                return fieldLayout != null && fieldLayout.IsTreeView && this.MappedTreeField != null && this.MappedTreeField.IsValid;
            }
        }

        /// <summary>
        /// Sets the index of this placeholder field.
        /// </summary>
        /// <param name="index">The index of the placeholder.</param>
        /// <seealso cref="IsPlaceholderForTreeView"/>
        internal override void SetPlaceholderIndex(int index)
        {
            this._placeholderIndex = index;
        }

        internal int PlaceholderIndex
        {
            get { return this._placeholderIndex; }
        }

        private static void OnBindingTypeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            BindingType newValue = (BindingType)e.NewValue;

            if (newValue != BindingType.Unbound)
                throw new NotSupportedException(DataPresenterBase.GetString("LE_ArgumentException_40"));
        }
    }
}
