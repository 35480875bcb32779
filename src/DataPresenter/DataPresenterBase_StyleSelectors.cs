/*
 * Resolves the WPF Style for each kind of data presenter element by walking a chain of settings
 * objects, and defines small helper types used elsewhere in the presenter. The
 * FieldSettingsStyleSelector base tries the field's own FieldSettings, then the owning
 * FieldLayout's FieldSettings, then the presenter's FieldSettings, and finally the presenter's
 * default style for a configured element type. The FieldLayoutSettingsStyleSelector base does the
 * same with FieldLayoutSettings, trying the layout first and then the presenter. Each concrete
 * selector only works out which Field or FieldLayout applies from the item, the container or a
 * visual ancestor, then hands off to its base. The file also holds AsyncPageCommand, which defers
 * a command until after the next layout pass, and RecordSelectionEnumerator, which walks visible
 * records between a pivot record and a target record.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;

using Infragistics;
using Infragistics.Windows;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.DataSources;

using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Controls;

namespace Infragistics.Windows.DataPresenter
{
	public abstract partial class DataPresenterBase : IGControlBase, IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, IComplexFocusableControl
	{
		#region DrillDownStackItem class

		private partial class DrillDownStackItem
		{
			#region Internal Properties

			/// <summary>
			/// Read-only accessor over a backing field that is assigned elsewhere in this partial
			/// class.
			/// </summary>
			internal RecordListControl RecordListControl
			{
				get { return _recordListControl; }
			}

			/// <summary>
			/// Position stored alongside the RecordListControl; this partial exposes it read-only.
			/// </summary>
			internal System.Windows.Point RecordListControlOffset
			{
				get { return _recordListControlOffset; }
			}

			#endregion // Internal Properties
		}

		#endregion // DrillDownStackItem class

		#region DrillActionItem class

		/// <summary>
		/// Immutable pair of an expand or collapse flag and the record it applies to; both values
		/// are fixed at construction and have no setters.
		/// </summary>
		private class DrillActionItem
		{
			#region Private Variables
			
			private bool _expand;
			private Record _record;

			#endregion // Private Variables

			#region Constructor

			internal DrillActionItem(bool expand, Record record)
			{
				_expand = expand;
				_record = record;
			}

			#endregion // Constructor

			#region Internal Properties

			internal bool Expand
			{
				get { return _expand; }
			}

			internal Record Record
			{
				get { return _record; }
			}

			#endregion // Internal Properties
		}

		#endregion // DrillActionItem class

		#region ListBoxPanelSettings class

		/// <summary>
		/// Mutable holder that pairs a panel with a layout version number; the fields are public to
		/// the enclosing class and are assigned directly.
		/// </summary>
		private class ListBoxPanelSettings
		{
			/// <summary>
			/// Starts at -1, so any layout version of zero or more compares as different from a
			/// freshly created instance.
			/// </summary>
			internal int LayoutVersion = -1;

			internal Panel Panel;
		}

		#endregion // ListBoxPanelSettings class

		#region FieldSettingsStyleSelector

		/// <summary>
		/// Base for selectors whose styles live on FieldSettings; subclasses pass the Style and
		/// StyleSelector dependency properties to read and the element type whose default style is
		/// the final fallback, and that type may be null.
		/// </summary>
		internal abstract class FieldSettingsStyleSelector : StyleSelector
		{
			internal readonly DataPresenterBase _presenter;
			private DependencyProperty _styleProperty;
			private DependencyProperty _selectorProperty;
			private Type _elementType;

			#region Constructor
			protected FieldSettingsStyleSelector(DataPresenterBase presenter, DependencyProperty styleProperty, DependencyProperty selectorProperty, Type elementType)
			{
				_presenter = presenter;
				_styleProperty = styleProperty;
				_selectorProperty = selectorProperty;
				_elementType = elementType;
			}

			#endregion // Constructor

			#region Methods

			#region GetSettingsStyle
			/// <summary>
			/// A selector stored in the settings takes priority; its result is used only if
			/// non-null, otherwise the plain Style property value is returned, which may itself be
			/// null so the caller moves on to the next level.
			/// </summary>
			protected virtual Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = (StyleSelector)settings.GetValue(_selectorProperty);
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? (Style)settings.GetValue(_styleProperty);
			}
			#endregion //GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Resolution order is field settings, then layout FieldSettings, then presenter
			/// FieldSettings, then the default style. When fieldItem is non-null, the fieldLayout
			/// argument is replaced by fieldItem.Owner, so a caller's layout argument only matters
			/// when no field item was found.
			/// </summary>
			protected Style SelectStyle(FieldItem fieldItem, FieldLayout fieldLayout, object item, DependencyObject container)
			{
				Style style;

				if (null != fieldItem)
				{
					Field field = fieldItem as Field;
					if (field != null && field.HasSettings)
					{
						// Only a Field carries its own settings here; any other FieldItem goes
						// straight to its owner's layout settings.
						style = this.GetSettingsStyle(field.Settings, item, container);
						if (null != style)
							return style;
					}

					// if we didn't get a field settings then we want to try the containing layout
					fieldLayout = fieldItem.Owner;
				}

				// For example, a field with no settings whose layout sets a style gets that style
				// here, and the presenter-level settings are never read.
				if (null != fieldLayout && fieldLayout.HasFieldSettings)
				{
					style = this.GetSettingsStyle(fieldLayout.FieldSettings, item, container);
					if (null != style)
						return style;
				}

				// Presenter-wide FieldSettings are the last user-supplied level before falling
				// back to the built-in default.
				if (_presenter.HasFieldSettings)
				{
					style = this.GetSettingsStyle(_presenter.FieldSettings, item, container);
					if (null != style)
						return style;
				}

				// With no element type (the editor selector passes null) nothing is returned,
				// leaving the element's own default style in effect.
				if (null != _elementType)
					return _presenter.GetDefaultStyle(_elementType);
				else
					return null;
			}
			#endregion //SelectStyle

			#endregion // Methods
		}

		#endregion // FieldSettingsStyleSelector

		#region FieldLayoutSettingsStyleSelector

		/// <summary>
		/// Counterpart of FieldSettingsStyleSelector for styles stored on FieldLayoutSettings; the
		/// selector property may be null for elements that have a Style setting but no
		/// StyleSelector setting.
		/// </summary>
		internal abstract class FieldLayoutSettingsStyleSelector : StyleSelector
		{
			internal readonly DataPresenterBase _presenter;
			private DependencyProperty _styleProperty;
			private DependencyProperty _selectorProperty;
			private Type _elementType;

			#region Constructor
			protected FieldLayoutSettingsStyleSelector(DataPresenterBase presenter, DependencyProperty styleProperty, DependencyProperty selectorProperty, Type elementType)
			{
				_presenter = presenter;
				_styleProperty = styleProperty;
				_selectorProperty = selectorProperty;
				_elementType = elementType;
			}

			#endregion // Constructor

			#region Methods

			#region GetSettingsStyle
			/// <summary>
			/// Not virtual, unlike the FieldSettings version, so every subclass reads through the
			/// generic dependency-property path.
			/// </summary>
			protected Style GetSettingsStyle(FieldLayoutSettings settings, object item, DependencyObject container)
			{
				Style style = null;

				// The header selectors pass null for the selector property, so this guard keeps
				// GetValue from being called with a null property and only the Style value is
				// consulted.
				if (null != _selectorProperty)
				{
					StyleSelector selector = (StyleSelector)settings.GetValue(_selectorProperty);

					if (null != selector)
						style = selector.SelectStyle(item, container);
				}

				return style ?? (Style)settings.GetValue(_styleProperty);
			}
			#endregion //GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Two-level lookup: the layout's own settings, then the presenter's
			/// FieldLayoutSettings, then the default style for the element type.
			/// </summary>
			protected Style SelectStyle(FieldLayout fieldLayout, object item, DependencyObject container)
			{
				Style style;

				// TFSBUG - 55471 - Take settings of layout first
				if (null != fieldLayout && fieldLayout.HasSettings)
				{
					// A null fieldLayout skips straight to presenter-level settings, so elements
					// whose layout could not be found still get the presenter-wide style.
					style = this.GetSettingsStyle(fieldLayout.Settings, item, container);
					if (null != style)
						return style;
				}

				// Reached when the layout has no settings or its settings yield no style.
				if (_presenter.HasFieldLayoutSettings)
				{
					style = this.GetSettingsStyle(_presenter.FieldLayoutSettings, item, container);
					if (null != style)
						return style;
				}

				// Final fallback when neither settings level produced a style.
				if (null != _elementType)
					return _presenter.GetDefaultStyle(_elementType);
				else
					return null;
			}
			#endregion //SelectStyle

			#endregion // Methods
		}

		#endregion // FieldLayoutSettingsStyleSelector

		#region DPCellPresenterStyleSelector Class

		/// <summary>
		/// Chooses the CellPresenter style; the field item may be a Field or a FieldGroup.
		/// </summary>
		internal class DPCellPresenterStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPCellPresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.CellPresenterStyleProperty, FieldSettings.CellPresenterStyleSelectorProperty, typeof(CellPresenter))
			{
			}

			#endregion // Constructor

			#region GetSettingsStyle
            /// <summary>
            /// Reads the typed CellPresenterStyleSelector and CellPresenterStyle properties instead
            /// of going through GetValue, with the same selector-first, style-second order as the
            /// base.
            /// </summary>
            protected override Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = settings.CellPresenterStyleSelector;
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? settings.CellPresenterStyle;
			}
			#endregion // GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Finds the field item from the item, then the container, then a visual ancestor, and
			/// calls the base with a null layout so the layout comes from the field item's owner.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				FieldItem fieldItem = null;

                // When the item is a CellPresenter only its Field is taken; a FieldGroup is looked
                // up only on the container path.
                CellPresenter cPresenter = item as CellPresenter;
                if (cPresenter != null)
                    fieldItem = cPresenter.Field;

				// if we don't have a field then try the container
				if (null == fieldItem && null != container)
				{
					// A CellPresenter container may belong to a field group instead of a field, so
					// FieldGroup is tried when Field is null.
					cPresenter = container as CellPresenter;

                    if (cPresenter != null)
                    {
                        fieldItem = cPresenter.Field;

                        if (null == fieldItem)
                            fieldItem = cPresenter.FieldGroup;
                    }
					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldItem && container is Visual)
					{
						// Reads the inherited Field value from the nearest ancestor that carries
						// CellPresenter.FieldProperty, then the FieldGroup property, so elements
						// not typed as CellPresenter still resolve.
						fieldItem = Utilities.GetAncestorPropertyValue((Visual)container, CellPresenter.FieldProperty, _presenter) as FieldItem;

						if (null == fieldItem)
							fieldItem = Utilities.GetAncestorPropertyValue((Visual)container, CellPresenter.FieldGroupProperty, _presenter) as FieldItem;
					}
				}

				// If no field item was found, the base skips straight to presenter-level settings
				// and then the CellPresenter default style.
				return this.SelectStyle(fieldItem, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPCellPresenterStyleSelector Class

		#region DPCellValuePresenterStyleSelector Class

		/// <summary>
		/// Chooses the CellValuePresenter style, with the field's own CellValuePresenterStyle
		/// taking precedence over every settings level.
		/// </summary>
		internal class DPCellValuePresenterStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPCellValuePresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.CellValuePresenterStyleProperty, FieldSettings.CellValuePresenterStyleSelectorProperty, typeof(CellValuePresenter))
			{
			}

			#endregion // Constructor

			#region GetSettingsStyle
			protected override Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = settings.CellValuePresenterStyleSelector;
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? settings.CellValuePresenterStyle;
			}
			#endregion // GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Looks for the Field on a CellValuePresenter item, then on a CellValuePresenter
			/// container, then through the DataItemPresenter.FieldProperty value on a visual
			/// ancestor.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Field field = null;

				CellValuePresenter cvPresenter = item as CellValuePresenter;
				if (null != cvPresenter)
					field = cvPresenter.Field;

				// if we don't have a field then try the container
				if (null == field && null != container)
				{
					cvPresenter = container as CellValuePresenter;

					if (null != cvPresenter)
						field = cvPresenter.Field;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == field && container is Visual)
						field = Utilities.GetAncestorPropertyValue((Visual)container, DataItemPresenter.FieldProperty, _presenter) as Field;
				}

				// first look at the field's style/settings/fieldlayout's settings
				if (null != field)
				{
					// Checked before the settings chain, so a style set through this property
					// overrides any FieldSettings style or selector.
					Style style = field.CellValuePresenterStyle;

					if (null != style)
						return style;
				}

				// Null field is allowed; the base then uses only presenter-level settings and the
				// CellValuePresenter default.
				return this.SelectStyle(field, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPCellValuePresenterStyleSelector Class

		#region DPEditorStyleSelector Class

		/// <summary>
		/// Chooses the ValueEditor style for a cell; no element type is passed, so it returns null
		/// when no field or settings supplies a style.
		/// </summary>
		internal class DPEditorStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPEditorStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.EditorStyleProperty, FieldSettings.EditorStyleSelectorProperty, null)
			{
			}

			#endregion // Constructor

			#region GetSettingsStyle
			protected override Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = settings.EditorStyleSelector;
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? settings.EditorStyle;
			}
			#endregion // GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Any non-null result is checked against ValueEditor as its target type before it is
			/// returned; a null result skips the check.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Style style = this.SelectStyleHelper(item, container);

				// Runs for styles from every source, including the field property and user
				// selectors, so a style aimed at another type is caught here whatever level
				// supplied it.
				if (style != null)
					Utilities.ValidateTargetTypeOfStyle(style, typeof(ValueEditor), "EditorStyle");

				return style;
			}

			/// <summary>
			/// Same field lookup as the CellValuePresenter selector, with the field's EditorStyle
			/// checked ahead of the settings chain.
			/// </summary>
			private Style SelectStyleHelper(object item, DependencyObject container)
			{
				Field field = null;

                if (item is CellValuePresenter)
                    field = ((CellValuePresenter)item).Field;

				// if we don't have a field then try the container
				if (null == field && null != container)
				{
					if (container is CellValuePresenter)
						field = ((CellValuePresenter)container).Field;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == field && container is Visual)
						field = Utilities.GetAncestorPropertyValue((Visual)container, DataItemPresenter.FieldProperty, _presenter) as Field;
				}

				// first look at the field's style/settings/fieldlayout's settings
				if (null != field)
				{
					Style style = field.EditorStyle;

					if (null != style)
						return style;
				}

				return this.SelectStyle(field, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPEditorStyleSelector Class

		#region DPExpandedCellStyleSelector Class

		/// <summary>
		/// Chooses the ExpandedCellPresenter style; unlike the other cell selectors it does not
		/// override GetSettingsStyle, so settings are read through the generic dependency-property
		/// path.
		/// </summary>
		internal class DPExpandedCellStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPExpandedCellStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.ExpandedCellStyleProperty, FieldSettings.ExpandedCellStyleSelectorProperty, typeof(ExpandedCellPresenter))
			{
			}

			#endregion // Constructor

			#region SelectStyle
			/// <summary>
			/// The field is looked up on a CellValuePresenter item or container and then on a
			/// visual ancestor; there is no field-level style shortcut before the settings chain.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Field field = null;

				if (item is CellValuePresenter)
					field = ((CellValuePresenter)item).Field;

				// if we don't have a field then try the container
				if (null == field && null != container)
				{
					if (container is CellValuePresenter)
						field = ((CellValuePresenter)container).Field;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == field && container is Visual)
						field = Utilities.GetAncestorPropertyValue((Visual)container, DataItemPresenter.FieldProperty, _presenter) as Field;
				}

				// A null field leaves only the presenter settings and the ExpandedCellPresenter
				// default.
				return this.SelectStyle(field, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPExpandedCellStyleSelector Class

		#region DPLabelPresenterStyleSelector Class

		/// <summary>
		/// Chooses the LabelPresenter style by resolving the Field from a LabelPresenter item or
		/// container.
		/// </summary>
		internal class DPLabelPresenterStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPLabelPresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.LabelPresenterStyleProperty, FieldSettings.LabelPresenterStyleSelectorProperty, typeof(LabelPresenter))
			{
			}

			#endregion // Constructor

			#region GetSettingsStyle
			protected override Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = settings.LabelPresenterStyleSelector;
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? settings.LabelPresenterStyle;
			}
			#endregion // GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// The ancestor fallback reads DataItemPresenter.FieldProperty, the same property used
			/// by the cell value and editor selectors.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Field field = null;

				if (item is LabelPresenter)
					field = ((LabelPresenter)item).Field;

				// if we don't have a field then try the container
				if (null == field && null != container)
				{
					if (container is LabelPresenter)
						field = ((LabelPresenter)container).Field;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == field && container is Visual)
						field = Utilities.GetAncestorPropertyValue((Visual)container, DataItemPresenter.FieldProperty, _presenter) as Field;
				}

				return this.SelectStyle(field, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPLabelPresenterStyleSelector Class

		#region DPHeaderPresenterStyleSelector Class

		/// <summary>
		/// Chooses the HeaderPresenter style from FieldLayoutSettings only; a null selector
		/// property means no StyleSelector setting is consulted.
		/// </summary>
		internal class DPHeaderPresenterStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPHeaderPresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.HeaderPresenterStyleProperty, null, typeof(HeaderPresenter))
			{
			}

			#endregion // Constructor

			#region SelectStyle
			/// <summary>
			/// The item itself may be the FieldLayout; otherwise the container's DataContext is
			/// used, and a non-FrameworkElement container leaves the layout null.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				FieldLayout fieldLayout = item as FieldLayout;

				if (null == fieldLayout && container is FrameworkElement)
					fieldLayout = ((FrameworkElement)container).DataContext as FieldLayout;

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPHeaderPresenterStyleSelector Class

		#region DPHeaderLabelAreaStyleSelector Class

		/// <summary>
		/// Chooses the HeaderLabelArea style from the layout of the record item, the container, or
		/// an ancestor's HeaderLabelArea.FieldLayoutProperty.
		/// </summary>
		internal class DPHeaderLabelAreaStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPHeaderLabelAreaStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.HeaderLabelAreaStyleProperty, null, typeof(HeaderLabelArea))
			{
			}

			#endregion // Constructor

			#region SelectStyle
			/// <summary>
			/// A record item's layout wins; the container is consulted only when the item is not a
			/// record or its FieldLayout is null.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Record record = item as Record;

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is HeaderLabelArea)
						fieldLayout = ((HeaderLabelArea)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, HeaderLabelArea.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPHeaderLabelAreaStyleSelector Class

		#region DPHeaderPrefixAreaStyleSelector Class

		internal class DPHeaderPrefixAreaStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPHeaderPrefixAreaStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.HeaderPrefixAreaStyleProperty, null, typeof(HeaderPrefixArea))
			{
			}

			#endregion // Constructor

			#region SelectStyle
			/// <summary>
			/// Same record, container, ancestor order as the label area, but the ancestor lookup
			/// reads RecordPrefixArea.FieldLayoutProperty.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Record record = item as Record;

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is HeaderPrefixArea)
						fieldLayout = ((HeaderPrefixArea)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, RecordPrefixArea.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPHeaderPrefixAreaStyleSelector Class

		#region DPMergedCellPresenterStyleSelector Class

		/// <summary>
		/// Chooses the MergedCellPresenter style, with the field's own MergedCellPresenterStyle
		/// ahead of the settings chain.
		/// </summary>
		internal class DPMergedCellPresenterStyleSelector : FieldSettingsStyleSelector
		{
			#region Constructor
			internal DPMergedCellPresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldSettings.MergedCellPresenterStyleProperty, FieldSettings.MergedCellPresenterStyleSelectorProperty, typeof(MergedCellPresenter))
			{
			}

			#endregion // Constructor

			#region GetSettingsStyle
			protected override Style GetSettingsStyle(FieldSettings settings, object item, DependencyObject container)
			{
				StyleSelector selector = settings.MergedCellPresenterStyleSelector;
				Style style = null;

				if (null != selector)
					style = selector.SelectStyle(item, container);

				return style ?? settings.MergedCellPresenterStyle;
			}
			#endregion // GetSettingsStyle

			#region SelectStyle
			/// <summary>
			/// Field comes from a MergedCellPresenter item, then container, then
			/// MergedCellPresenter.FieldProperty on a visual ancestor.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Field field = null;

				MergedCellPresenter mcp = item as MergedCellPresenter;
				if (null != mcp)
					field = mcp.Field;

				// if we don't have a field then try the container
				if (null == field && null != container)
				{
					mcp = container as MergedCellPresenter;

					if (mcp != null)
						field = mcp.Field;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == field && container is Visual)
						field = Utilities.GetAncestorPropertyValue((Visual)container, MergedCellPresenter.FieldProperty, _presenter) as Field;
				}

				if (null != field)
				{
					// Checked before any FieldSettings level, so this style overrides field,
					// layout and presenter settings.
					Style style = field.MergedCellPresenterStyle;

					if (null != style)
						return style;
				}

				return this.SelectStyle(field, null, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPMergedCellPresenterStyleSelector Class

		#region DPRecordPresenterStyleSelector Class

		/// <summary>
		/// Chooses the style for record presenters, sending group-by and expandable-field records
		/// to nested FieldSettings-based selectors and summary records to the default
		/// SummaryRecordPresenter style.
		/// </summary>
		internal class DPRecordPresenterStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Private Variables
			
			#region GroupByRecordStyleSelector Class

			/// <summary>
			/// Group-by record styles live on FieldSettings of the grouped field, so this nested
			/// selector resolves from that field and its layout.
			/// </summary>
			private class GroupByRecordStyleSelector : FieldSettingsStyleSelector
			{
				#region Constructor
				internal GroupByRecordStyleSelector(DataPresenterBase presenter)
					: base(presenter, FieldSettings.GroupByRecordPresenterStyleProperty, FieldSettings.GroupByRecordPresenterStyleSelectorProperty, typeof(GroupByRecordPresenter))
				{
				}

				#endregion // Constructor

				#region SelectStyle
				/// <summary>
				/// The item is expected to be a GroupByRecord; the outer SelectStyle only routes
				/// GroupByRecord items here.
				/// </summary>
				public override Style SelectStyle(object item, DependencyObject container)
				{
					GroupByRecord gbRecord = item as GroupByRecord;
					Field field = gbRecord.AssociatedField; 

					// The record's layout is used only when AssociatedField is null, because a
					// non-null field replaces it with its owner.
					return this.SelectStyle(field, gbRecord.FieldLayout, item, container);
				}
				#endregion // SelectStyle
			}

			#endregion // GroupByRecordStyleSelector Class

			#region ExpandableFieldRecordStyleSelector Class

			/// <summary>
			/// Resolves expandable-field record styles from the associated field's FieldSettings,
			/// falling back to the record's layout.
			/// </summary>
			private class ExpandableFieldRecordStyleSelector : FieldSettingsStyleSelector
			{
				#region Constructor
				internal ExpandableFieldRecordStyleSelector(DataPresenterBase presenter)
					: base(presenter, FieldSettings.ExpandableFieldRecordPresenterStyleProperty, FieldSettings.ExpandableFieldRecordPresenterStyleSelectorProperty, typeof(ExpandableFieldRecordPresenter))
				{
				}

				#endregion // Constructor

				#region SelectStyle
				public override Style SelectStyle(object item, DependencyObject container)
				{
					ExpandableFieldRecord record = item as ExpandableFieldRecord;
					Field field = record.AssociatedField;

					// Same precedence as the group-by selector: field settings, then the owner or
					// record layout, then presenter settings, then the
					// ExpandableFieldRecordPresenter default.
					return this.SelectStyle(field, record.FieldLayout, item, container);
				}
				#endregion // SelectStyle
			}

			#endregion // ExpandableFieldRecordStyleSelector Class
			
			/// <summary>
			/// Created once per outer selector in the constructor and reused on every call.
			/// </summary>
			private GroupByRecordStyleSelector groupBySelector;
			private ExpandableFieldRecordStyleSelector expandableSelector;

			#endregion // Private Variables

			#region Constructor
			/// <summary>
			/// Data record styles come from FieldLayoutSettings; the nested selectors share the
			/// same presenter.
			/// </summary>
			internal DPRecordPresenterStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.DataRecordPresenterStyleProperty, FieldLayoutSettings.DataRecordPresenterStyleSelectorProperty, typeof(DataRecordPresenter))
			{
				this.groupBySelector = new GroupByRecordStyleSelector(presenter);
				this.expandableSelector = new ExpandableFieldRecordStyleSelector(presenter);
			}

			#endregion // Constructor

			#region SelectStyle
			/// <summary>
			/// Dispatches by record type first; only records that are not group-by,
			/// expandable-field or summary records, and non-record items, fall through to the
			/// layout-based lookup.
			/// </summary>
			public override Style SelectStyle(object item, DependencyObject container)
			{
				// Called on every selection before any style is chosen, including summary and
				// group-by records.
				_presenter.VerifyCurrentPanel(item, container);

				Record record = item as Record;

				if (null != record)
				{
					// Type checks run in this order, so a record matching more than one check goes
					// to the first matching selector.
					if (record is GroupByRecord)
						return this.groupBySelector.SelectStyle(record, container);

					if (record is ExpandableFieldRecord)
						return this.expandableSelector.SelectStyle(record, container);

					if (record is SummaryRecord)
						return this.SelectSummaryPresenterStyle(record, container);
				}

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is RecordPresenter)
						fieldLayout = ((RecordPresenter)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, RecordPresenter.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}

			/// <summary>
			/// Always returns the presenter's default SummaryRecordPresenter style, without
			/// consulting any settings.
			/// </summary>
			private Style SelectSummaryPresenterStyle(Record record, DependencyObject container)
			{
				return _presenter.GetDefaultStyle(typeof(SummaryRecordPresenter));
			}
			#endregion // SelectStyle
		}

		#endregion // DPRecordPresenterStyleSelector Class

		#region DPRecordSelectorStyleSelector Class
		/// <summary>
		/// Chooses the RecordSelector style from the record's layout, a RecordSelector container,
		/// or an ancestor's RecordSelector.FieldLayoutProperty.
		/// </summary>
		internal class DPRecordSelectorStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPRecordSelectorStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.RecordSelectorStyleProperty, FieldLayoutSettings.RecordSelectorStyleSelectorProperty, typeof(RecordSelector))
			{
			}
			#endregion //Constructor

			#region SelectStyle
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Record record = item as Record;

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is RecordSelector)
						fieldLayout = ((RecordSelector)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, RecordSelector.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion //SelectStyle
		}
		#endregion //DPRecordSelectorStyleSelector Class

		#region DPRecordSelectorNumberStyleSelector Class
		/// <summary>
		/// Chooses the RecordSelectorNumber style with the same record, container, ancestor lookup
		/// order as the record selector.
		/// </summary>
		internal class DPRecordSelectorNumberStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPRecordSelectorNumberStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.RecordSelectorNumberStyleProperty, FieldLayoutSettings.RecordSelectorNumberStyleSelectorProperty, typeof(RecordSelectorNumber))
			{
			}
			#endregion //Constructor

			#region SelectStyle
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Record record = item as Record;

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is RecordSelectorNumber)
						fieldLayout = ((RecordSelectorNumber)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, RecordSelectorNumber.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion //SelectStyle
		}
		#endregion //DPRecordSelectorNumberStyleSelector Class

		#region DPRecordCellAreaStyleSelector Class

		/// <summary>
		/// Chooses the DataRecordCellArea style by the same order, reading
		/// DataRecordCellArea.FieldLayoutProperty on an ancestor.
		/// </summary>
		internal class DPRecordCellAreaStyleSelector : FieldLayoutSettingsStyleSelector
		{
			#region Constructor
			internal DPRecordCellAreaStyleSelector(DataPresenterBase presenter)
				: base(presenter, FieldLayoutSettings.DataRecordCellAreaStyleProperty, FieldLayoutSettings.DataRecordCellAreaStyleSelectorProperty, typeof(DataRecordCellArea))
			{
			}

			#endregion // Constructor

			#region SelectStyle
			public override Style SelectStyle(object item, DependencyObject container)
			{
				Record record = item as Record;

				FieldLayout fieldLayout = null;

				if (null != record)
					fieldLayout = record.FieldLayout;

				// if we don't have a field then try the container
				if (null == fieldLayout && null != container)
				{
					if (container is DataRecordCellArea)
						fieldLayout = ((DataRecordCellArea)container).FieldLayout;

					// If the container is from virtualized column header presenter, then 
					// we may not have a strongly typed container.
					if (null == fieldLayout && container is Visual)
						fieldLayout = Utilities.GetAncestorPropertyValue((Visual)container, DataRecordCellArea.FieldLayoutProperty, _presenter) as FieldLayout;
				}

				return this.SelectStyle(fieldLayout, item, container);
			}
			#endregion // SelectStyle
		}

		#endregion // DPRecordCellAreaStyleSelector Class

		#region AsyncPageCommand Class
		/// <summary>
		/// Defers a routed command until the presenter has finished its next layout pass, then
		/// hands itself to the presenter at Background priority.
		/// </summary>
		private class AsyncPageCommand
		{
			#region Private Members

			private DataPresenterBase _dp;
			private RoutedCommand _command;

			#endregion //Private Members			

			#region Constructor

			/// <summary>
			/// Subscribing in the constructor means creating an instance arms it; the first
			/// LayoutUpdated after that triggers processing.
			/// </summary>
			internal AsyncPageCommand( DataPresenterBase dp )
			{
				_dp = dp;
				((UIElement)_dp).LayoutUpdated += new EventHandler( OnLayoutUpdated );
			}

			#endregion //Constructor			

			#region Command
			internal RoutedCommand Command
			{
				get{ return _command; }
				set{ _command = value; }
			}
			#endregion //Command

			#region Methods

			#region Detach
			/// <summary>
			/// Removal succeeds with a new delegate because delegate equality compares target and
			/// method; calling this twice is harmless.
			/// </summary>
			internal void Detach()
			{
				((UIElement)_dp).LayoutUpdated -= new EventHandler( OnLayoutUpdated );
			}
			#endregion //Detach

			#region OnLayoutUpdated
			/// <summary>
			/// Detaching first makes this run once, even though LayoutUpdated fires after every
			/// layout pass.
			/// </summary>
			private void OnLayoutUpdated( object sender, EventArgs e )
			{
				this.Detach();
				// Background priority lets pending layout and render work finish before
				// ProcessCommand runs.
				_dp.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Background, new GridUtilities.MethodDelegate( ProcessCommand ) );
			}
			#endregion //OnLayoutUpdated

			#region ProcessCommand
			/// <summary>
			/// The presenter receives this whole object, so Command should be set before the layout
			/// pass completes.
			/// </summary>
			private void ProcessCommand()
			{
				_dp.ApplyAsyncCommand( this );
			}
			#endregion //ProcessCommand
	
			#endregion //Methods
		}
		#endregion //AsyncPageCommand Class

		#region KeyDownInfo Class
		/// <summary>
		/// Records a key, its modifiers and the time it was pressed; all three can be changed after
		/// construction.
		/// </summary>
		private class KeyDownInfo
		{
			#region Member Variables

			private int _tickCount;
			private Key _key;
			private ModifierKeys _modifiers;

			#endregion //Member Variables

			#region Constructor
			internal KeyDownInfo( Key key, ModifierKeys modifiers )
			{
				// Environment.TickCount is milliseconds since system start and wraps around, so
				// comparisons between two values should use differences.
				_tickCount = Environment.TickCount;
				_key = key;
				_modifiers = modifiers;
			}

			#endregion //Constructor

			#region Properties
			internal Key Key
			{
				get { return _key;}
				set { _key = value;}
			}
			internal ModifierKeys Modifiers
			{
				get { return _modifiers;}
				set { _modifiers = value;}
			}
			internal int TickCount
			{
				get { return _tickCount;}
				set { _tickCount = value;}
			}
			#endregion //Properties
		}
		#endregion //KeyDownInfo Class
		
		#region RecordSelectionEnumerator Class

		private partial class RecordSelectionEnumerator : IEnumerator
		{
			#region Private Members

			/// <summary>
			/// _record is the target at which enumeration stops; _pivotRcd is the starting point
			/// and is not itself yielded.
			/// </summary>
			private Record _record;
			private Record _pivotRcd;
			private Record _currentRecord;

			/// <summary>
			/// _forward chooses the direction; _eofReached makes Current and MoveNext throw once
			/// the end has been reached.
			/// </summary>
			private bool _forward;
			private bool _eofReached;

			/// <summary>
			/// +1 forward or -1 backward, added to each level's current index.
			/// </summary>
			private int _step;

			/// <summary>
			/// Index 0 is the pivot's own sibling collection and each higher index is the next
			/// ancestor's collection, up to the root.
			/// </summary>
			private AncestorLevel[] _ancestorLevels;
			#endregion //Private Members

			#region Constructor
			/// <summary>
			/// Reset runs here so the ancestor levels exist before the first MoveNext; the pivot
			/// must be non-null because Reset reads its NestingDepth.
			/// </summary>
			internal RecordSelectionEnumerator(Record record, Record pivotRcd, bool forward)
			{
				_record = record;
				_pivotRcd = pivotRcd;

				_forward = forward;
				_step = forward ? 1 : -1;

				this.Reset();
			}
			#endregion //Constructor

			#region IEnumerator Members
			/// <summary>
			/// Null means either before the first MoveNext or after the end, and each case throws
			/// an InvalidOperationException with a different resource message.
			/// </summary>
			public object Current
			{
				get 
				{
					if (_currentRecord == null)
					{
						if (_eofReached)
							throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_26"));

						throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_25"));
					}

					return _currentRecord;
				}
			}

			/// <summary>
			/// Each call returns the next visible record after the current one, and the call after
			/// the target has been returned reports the end.
			/// </summary>
			public bool MoveNext()
			{
				if (_eofReached)
					throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_26"));

				// if we're at the target then we're at the end
				if (_currentRecord == _record)
				{
					// The target itself has already been yielded, so the end is recognised on the
					// following call; clearing the current record makes Current throw afterwards.
					_currentRecord = null;
					_eofReached = true;

					return false;
				}

				// otherwise move to the next non-filtered sibling
				bool retry = true;

				// note - this could get into an infinite loop if we are given a pivot record and a test record 
				// that are not in the same collection 
				while (retry)
					_currentRecord = this.GetNextSiblingRecord(0, out retry);

				// Null here means every ancestor level ran out of records before the target was
				// met.
				if (null == _currentRecord)
				{
					_eofReached = true;
					return false;
				}

				return true;
			}
			#endregion //IEnumerator Members

			#region Methods

			#region GetNextSiblingRecord
			/// <summary>
			/// Advances the given level to its next visible sibling; when the level runs out it
			/// moves the level above and, if that yields a record, reloads this level with that
			/// record's children and sets retry so the caller calls again.
			/// </summary>
			private Record GetNextSiblingRecord( int levelIndex, out bool retry )
			{
				retry = false;

				// Past the root level there is nowhere left to move, so enumeration ends.
				if (levelIndex >= _ancestorLevels.Length)
					return null;

				// move on to the next record at this level
				AncestorLevel level = _ancestorLevels[levelIndex];
				// The index is advanced before reading, which is why the pivot at its starting
				// index is never returned.
				level._currentIndex += _step;

				// Example: forward from index 2 where index 3 is collapsed and index 4 is visible;
				// 3 is skipped and index 4 is returned.
				while (level._currentIndex >= 0 && level._currentIndex < level._siblings.Count)
				{
					Record sibling = level._siblings[level._currentIndex];

					// skip filtered out records
					if (Visibility.Visible != sibling.VisibilityResolved)
					{
						level._currentIndex += _step;
						continue;
					}

					return sibling;
				} 

				// there may be multiple levels we have to rise since its possible that there may be multiple
				// parents that don't have any more unfiltered records
				bool upperRetry = true;
				Record upperRecord = null;

				// note - this could get into an infinite loop if we are given a pivot record and a test record 
				// that are not in the same collection 
				while (upperRetry)
					upperRecord = this.GetNextSiblingRecord(levelIndex + 1, out upperRetry);

				// No more records at any higher level, so this level is finished too.
				if (null == upperRecord)
					return null;

				// for descending records we want to start at the beginning/end of the child records
				level._siblings = upperRecord.ChildRecordsInternal;

				// Setting -1 forward or Count backward means the retry's first step lands on index
				// 0 or Count - 1 of the new child collection.
				if (_forward)
					level._currentIndex = -1;
				else
					level._currentIndex = level._siblings.Count;

				// retry the loop
				retry = true;
				// The ancestor record found above is not yielded; only records at the pivot's
				// depth are returned.
				return null;
			}
			#endregion //GetNextSiblingRecord

			#region Reset
			/// <summary>
			/// Rebuilds every ancestor level from the pivot, so enumeration restarts just after the
			/// pivot and a previous end is cleared.
			/// </summary>
			public void Reset()
			{
				_currentRecord = null;
				_eofReached = false;

				// A depth of n gives n + 1 levels: the pivot's own collection plus one per
				// ancestor.
				int maxLevel = _pivotRcd.NestingDepth + 1;
				_ancestorLevels = new AncestorLevel[ maxLevel ];
				Record parentRecord = _pivotRcd;

				// Each step moves to the parent record, so level i holds the collection and index
				// of the pivot's i-th ancestor.
				for ( int i = 0; i < maxLevel; i++ )
				{
					_ancestorLevels[ i ] = new AncestorLevel(parentRecord);
					parentRecord = parentRecord.ParentRecord;
				}	
			}
			#endregion //Reset

			#endregion //Methods

			#region AncestorLevel Class
			internal partial class AncestorLevel
			{
				/// <summary>
				/// Index within _siblings of the record last visited at this level; it may move one
				/// step past either end before the level is refilled.
				/// </summary>
				internal int _currentIndex;
				internal RecordCollectionBase _siblings;

				/// <summary>
				/// Starts at the record's own position in its parent collection, so the first step
				/// moves to its neighbour.
				/// </summary>
				internal AncestorLevel(Record record)
				{
					_siblings = record.ParentCollection;
					_currentIndex = record.Index;
				}
			}
			#endregion //AncestorLevel Class
		}
		#endregion //RecordSelectionEnumerator Class
    } // DataPresenterBase
} // Infragistics.Windows.DataPresenter
