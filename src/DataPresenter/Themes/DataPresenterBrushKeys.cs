using System;
using System.Windows;
using Infragistics.Windows.Themes;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Resource identifiers for resources used in DataPresenter.
    /// </summary>
    public static class DataPresenterBrushKeys
    {

        #region Shared theme

        /// <summary>
        /// Resource key for Brush used by the AndLogicalOperator of the CustomFilterControl
        /// </summary>
        public static readonly ResourceKey AndLogicalOperatorBrush                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "AndLogicalOperatorBrush");
        /// <summary>
        /// Resource key for Brush used as the background of various UI elements of the Infragistics controls including the Editors, ComboxEditor and Notifications brushes.
        /// </summary>
        public static readonly ResourceKey BaseBackgroundKey                            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "BaseBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the background of the AddRowControl
        /// </summary>
        public static readonly ResourceKey AddRowBackgroundKey                          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "AddRowBackgroundKey");
        /// <summary>
        /// resource key for the CornerRadius for the edges of the breadcrumb item
        /// </summary>
        public static readonly ResourceKey BreadcrumbCornerRadiusKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "BreadcrumbCornerRadiusKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the BreadcrumbItem while hovering
        /// </summary>
        public static readonly ResourceKey BreadcrumbItemForegroundHoverKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "BreadcrumbItemForegroundHoverKey");
        /// <summary>
        /// Resource key for Brush used for the outer border of a button in the normal state
        /// </summary>
        public static readonly ResourceKey ButtonNormalOuterBorderBrush                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonNormalOuterBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the inner border of a button in the normal state
        /// </summary>
        public static readonly ResourceKey ButtonNormalInnerBorderBrush                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonNormalInnerBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the center of a button in the normal state
        /// </summary>
        public static readonly ResourceKey ButtonNormalCenterBrush                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonNormalCenterBrush");
        /// <summary>
        /// Resource key for Brush used for the outer border of a button while hovering
        /// </summary>
        public static readonly ResourceKey ButtonHoverOuterBorderBrush                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonHoverOuterBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the inner border of a button while hovering
        /// </summary>
        public static readonly ResourceKey ButtonHoverInnerBorderBrush                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonHoverInnerBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the center of a button while hovering
        /// </summary>
        public static readonly ResourceKey ButtonHoverCenterBrush                       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonHoverCenterBrush");
        /// <summary>
        /// Resource key for Brush used for the outer border of a button while pressed
        /// </summary>
        public static readonly ResourceKey ButtonPressedOuterBorderBrush                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonPressedOuterBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the inner border of a button while pressed
        /// </summary>
        public static readonly ResourceKey ButtonPressedInnerBorderBrush                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonPressedInnerBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the center of a button while pressed
        /// </summary>
        public static readonly ResourceKey ButtonPressedCenterBrush                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonPressedCenterBrush");
        /// <summary>
        /// Resource key for Brush used for the outer border of a button when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonDisabledOuterBorderBrush               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonDisabledOuterBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the inner border of a button when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonDisabledInnerBorderBrush               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonDisabledInnerBorderBrush");
        /// <summary>
        /// Resource key for Brush used for the center of a button when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonDisabledCenterBrush                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonDisabledCenterBrush");
        /// <summary>
        /// Resource key for Brush used for the fill of the border of the ButtonGroup when it is disables
        /// </summary>
        public static readonly ResourceKey ButtonGroupDisabledBorderFillKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupDisabledBorderFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the center of the ButtonGroup when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonGroupDisabledCenterFillKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupDisabledCenterFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the dark separator(vertical and horizontal) of the ButtonGroup when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonGroupDisabledDarkSeparatorFillKey      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupDisabledDarkSeparatorFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the inner border of the ButtonGroup when it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonGroupDisabledInnerBorderFillKey        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupDisabledInnerBorderFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the border of the ButtonGroup when it is when hovered
        /// </summary>
        public static readonly ResourceKey ButtonGroupHoverBorderFillKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupHoverBorderFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the center of the ButtonGroup when it is when hovered
        /// </summary>
        public static readonly ResourceKey ButtonGroupHoverCenterFillKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupHoverCenterFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the border of the ButtonGroup when it is in normal state
        /// </summary>
        public static readonly ResourceKey ButtonGroupNormalBorderFillKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupNormalBorderFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the center of the ButtonGroup when it is in normal state
        /// </summary>
        public static readonly ResourceKey ButtonGroupNormalCenterFillKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupNormalCenterFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the dark separator(vertical and horizontal) of the ButtonGroup when it is in normal state
        /// </summary>
        public static readonly ResourceKey ButtonGroupNormalDividerFillKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupNormalDividerFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill of the inner border of the ButtonGroup when it is in normal state
        /// </summary>
        public static readonly ResourceKey ButtonGroupNormalInnerBorderFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupNormalInnerBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as the background of the active card of the CardView. The position of the active card is determined by the SelectedItemIndex.
        /// </summary>
        public static readonly ResourceKey CardBackgroundKey                            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CardBackgroundKey");
        /// <summary>
        /// Resource key for Brush used for the expansion indicator of a carousel item
        /// </summary>
        public static readonly ResourceKey CarouselItemExpansionIndicatorKey            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CarouselItemExpansionIndicatorKey");
        /// <summary>
        /// Resource key for Brush used as the foreground color of cells that are in the active state
        /// </summary>
        public static readonly ResourceKey CellForegroundActiveKey                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CellForegroundActiveKey");
        /// <summary>
        /// Resource key for Brush used as for the fill of the border of the inner box of the Checkbox when it is in hovered state
        /// </summary>
        public static readonly ResourceKey CheckBoxHoverInnerBoxBorderFillKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxHoverInnerBoxBorderFillKey");
        /// <summary>
        /// Resource key for Brush used for the fill in the center of the inner box of the Checkbox when it is in hovered state
        /// </summary>
        public static readonly ResourceKey CheckBoxHoverInnerBoxCenterFillKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxHoverInnerBoxCenterFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill of the border of the outer box of the Checkbox when it is in hovered state
        /// </summary>
        public static readonly ResourceKey CheckBoxHoverOuterBoxBorderFillKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxHoverOuterBoxBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill of the border of the inner box of the Checkbox when it is in normal state
        /// </summary>
        public static readonly ResourceKey CheckBoxNormalInnerBoxBorderFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxNormalInnerBoxBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill in the center of the inner box of the Checkbox when it is in normal state
        /// </summary>
        public static readonly ResourceKey CheckBoxNormalInnerBoxCenterFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxNormalInnerBoxCenterFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill of the border of the outer box of the Checkbox when it is in normal state
        /// </summary>
        public static readonly ResourceKey CheckBoxNormalOuterBoxBorderFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxNormalOuterBoxBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill in the center of the outer box of the Checkbox when it is in normal state
        /// </summary>
        public static readonly ResourceKey CheckBoxNormalOuterBoxCenterFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxNormalOuterBoxCenterFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill of the border of the inner box of the Checkbox when it is in pressed state
        /// </summary>
        public static readonly ResourceKey CheckBoxPressedInnerBoxBorderFillKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxPressedInnerBoxBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as for the fill in the center of the inner box of the Checkbox when it is in pressed state
        /// </summary>
        public static readonly ResourceKey CheckBoxPressedInnerBoxCenterFillKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CheckBoxPressedInnerBoxCenterFillKey");
        /// <summary>
        /// Resource key for Brush used for the pen used to draw the lines connecting the nodes in the RecordFilter and HierarchicalRecordFilter display modes of the CustomFilterControl
        /// </summary>
        public static readonly ResourceKey ConnectorLinePen                             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ConnectorLinePen");
        /// <summary>
        /// Resource key for Brush used for the pen used to draw the lines connecting the nodes in the RecordFilter and HierarchicalRecordFilter display modes of the CustomFilterControl
        /// </summary>
        [Obsolete("ConnectorLinePenBrush ResourceKey is no longer used. Use ConnectorLinePen ResourceKey instead.", false), EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ResourceKey ConnectorLinePenBrush                         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ConnectorLinePenBrush");
        /// <summary>
        /// Resource key for Brush used as theme defined by the Fill property of the indicator border on the header of the CustomFilterControl.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlHeaderBrush               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlHeaderBrush");
        /// <summary>
        /// Resource key for Brush used as theme defined by the Fill property of the indicator controls on the header of the CustomFilterControl.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlTextblockBrush            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlTextblockBrush");
        /// <summary>
        /// Resource key for Brush used as theme defined by the Fill property of the indicator toolbar that holds the AndLogicalOperator and OrLogicalOperator controls on the header of the CustomFilterControl.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlToolbarBrush              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlToolbarBrush");
        /// <summary>
        /// Resource key for Brush used as the background of the fields of the active record in the CardView. The active record is determined by the ActiveIndex.
        /// </summary>
        public static readonly ResourceKey CVPBackgroundActiveKey                       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBackgroundActiveKey");
        /// <summary>
        /// Resource key for Brush used as the background of the fields of the active record in the CardView if the selected field is in the record. The active record is determined by the ActiveIndex.
        /// </summary>
        public static readonly ResourceKey cvpBackgroundFieldSelectedKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "cvpBackgroundFieldSelectedKey");
        /// <summary>
        /// Resource key for Brush used as the background of the fields of the active record in the CardView.
        /// This resource is used sin the case of the ExpandableRecordCard.
        /// </summary>
        public static readonly ResourceKey CVPBackgroundPrimaryKey                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBackgroundPrimaryKey");
        /// <summary>
        /// Resource key for Brush used as the background of the fields of records which are selected in the CardView that are not the records being currently edited.
        /// </summary>
        public static readonly ResourceKey CVPBackgroundSelectedKey                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBackgroundSelectedKey");
        /// <summary>
        /// Resource key for Brush used as the background of cards that are in the CardView that are neither the active record nor a selected record.
        /// if the ViewType is set to PackedCard or HorizontalCard, the FieldLayoutControlPanel does not use this property
        /// </summary>
        public static readonly ResourceKey CVPBorderKey                                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBorderKey");
        /// <summary>
        /// Resource key for Brush used as the BorderBrush of the FieldLayoutControlPanel when it is a card in the CardView that has focus, has an edit row panel and has a binding FieldLayoutId
        /// </summary>
        public static readonly ResourceKey CVPBorderActiveKey                           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBorderActiveKey");
        /// <summary>
        /// Resource key for Brush used as the border of the of the FieldLayoutControlPanel when the selected field is in the record.
        /// </summary>
        public static readonly ResourceKey CVPBorderFieldSelectedKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBorderFieldSelectedKey");
        /// <summary>
        /// Resource key for Brush used as the background of the fields of the active record in the CardView.
        /// This resource is used in the case of the ExpandableRecordCard.
        /// </summary>
        public static readonly ResourceKey CVPBorderPrimaryKey                          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBorderPrimaryKey");
        /// <summary>
        /// Resource key for Brush used as the border of the of the FieldLayoutControlPanel when it is a card in the CardView that is selected but not the record being currently edited
        /// </summary>
        public static readonly ResourceKey CVPBorderSelectedKey                         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CVPBorderSelectedKey");
        /// <summary>
        /// Resource key for Brush used as the background of the DataRecordCellArea when it is in the active state. The Active state is determined by the property FieldLayoutControlPanel.IsSelected value, this indicates that it's the cell panel of a single record view, the selected record (in the case of the CardView), and all special records (e.g. AddNewRecord, FilterRecord, etc.).
        /// </summary>
        public static readonly ResourceKey DRCABackgroundActiveKey                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABackgroundActiveKey");
        /// <summary>
        /// Resource key for Brush used as the background of the alternate rows of the DataRecordCellArea
        /// </summary>
        public static readonly ResourceKey DRCABackgroundAlternateKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABackgroundAlternateKey");
        /// <summary>
        /// Resource key for Brush used as the background of the DataRecordCellArea when a record contained within it is hovered
        /// </summary>
        public static readonly ResourceKey DRCABackgroundHoverKey                       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABackgroundHoverKey");
        /// <summary>
        /// Resource key for Brush used as the background of the DataRecordCellArea when it is not active
        /// </summary>
        public static readonly ResourceKey DRCABackgroundSelectedKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABackgroundSelectedKey");
        /// <summary>
        /// Resource key for Brush used as the border around the DataRecordCellArea when it is not active
        /// </summary>
        public static readonly ResourceKey DRCABorderKey                                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABorderKey");
        /// <summary>
        /// Resource key for Brush used as the border around the DataRecordCellArea when it is in the active state. The active state is determined by the property FieldLayoutControlPanel.IsSelected value, this indicates that it's the cell panel of a single record view, the selected record (in the case of the CardView), and all special records (e.g. AddNewRecord, FilterRecord, etc.).
        /// </summary>
        public static readonly ResourceKey DRCABorderActiveKey                          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABorderActiveKey");
        /// <summary>
        /// Resource key for Brush used as the border around the DataRecordCellArea when it is in the hovered state
        /// </summary>
        public static readonly ResourceKey DRCABorderHoverKey                           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DRCABorderHoverKey");
        /// <summary>
        /// Resource key for Brush used as the background of the child band header of a data record in the view mode of a masterbreadcrumblabel
        /// </summary>
        public static readonly ResourceKey ExpanderBarBackgroundKey                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the border of the child band header of a data record in the view mode of a masterbreadcrumblabel while hovering
        /// </summary>
        public static readonly ResourceKey ExpanderBarBorderHoverKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBorderHoverKey");
        /// <summary>
        /// Resource key for Brush used as the border of the child band header of a data record in the view mode of a masterbreadcrumblabel
        /// </summary>
        public static readonly ResourceKey ExpanderBarBorderKey                         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBorderKey");
        /// <summary>
        /// Resource key for Brush used as the border of the child band header of a data record in the view mode of a masterbreadcrumblabel while pressed
        /// </summary>
        public static readonly ResourceKey ExpanderBarBorderPressedKey                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBorderPressedKey");
        /// <summary>
        /// Resource key for Brush used as the background of the child band header of a data record in the view mode of a masterbreadcrumblabel while pressed
        /// </summary>
        public static readonly ResourceKey ExpanderBarBackgroundPressedKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBackgroundPressedKey");
        /// <summary>
        /// Resource key for Brush used as the background of the child band header of a data record in the view mode of a masterbreadcrumblabel while hovering
        /// </summary>
        public static readonly ResourceKey ExpanderBarBackgroundHoverKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ExpanderBarBackgroundHoverKey");
        /// <summary>
        /// Resource key for Brush used for the border of indicator controls in the FieldChooser when a drag operation is begun
        /// </summary>
        public static readonly ResourceKey FieldChooserDragBorderBrushKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldChooserDragBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the field names in the field label area, and also used as the default for the ForegroundElements of the cell
        /// </summary>
        public static readonly ResourceKey FieldLayoutForeground                        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldLayoutForeground");
        /// <summary>
        /// Resource key for Brush used for the stroke of the customized splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterStrokeBrush               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterStrokeBrush");
        /// <summary>
        /// Resource key for the Brush used as fill color in the Horizontal splitter for displaying tiles
        /// </summary>
        public static readonly ResourceKey FFSplitterHorizontalTileBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FFSplitterHorizontalTileBrushKey");
        /// <summary>
        /// Resource key for the Brush used as fill color in the vertical splitter for displaying tiles.
        /// </summary>
        public static readonly ResourceKey FFSplitterVerticalTileBrushKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FFSplitterVerticalTileBrushKey");
        /// <summary>
        /// Resource Key for the brush used as the background for the horizontal splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterHorizontalFillBrush       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterHorizontalFillBrush");
        /// <summary>
        /// Resource Key for the brush used as the background for the vertical splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterVerticalFillBrush         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterVerticalFillBrush");
        /// <summary>
        /// Resource key for the Brush used for the stroke of the hot tracked fixed field splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterHottrackStrokeBrush       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterHottrackStrokeBrush");
        /// <summary>
        /// Resource Key for the brush used as the background for the vertical hot tracked splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterVerticalHottrackFillBrush = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterVerticalHottrackFillBrush");
        /// <summary>
        /// Resource Key for the brush used as the background for the horizontal hot tracked splitter.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterHorizontalHottrackFillBrush = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterHorizontalHottrackFillBrush");
        /// <summary>
        /// Resource Key for the brush used to draw the dark line portion of the drag grippy.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterGripperDarkLineBrush      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterGripperDarkLineBrush");
        /// <summary>
        /// Resource Key for the brush used to draw the light line portion of the drag grippy.
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterGripperLightLineBrush     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterGripperLightLineBrush");
        /// <summary>
        /// Resource key for Brush used for the glyph (ie. a ! drawn in the middle of the icon).
        /// </summary>
        public static readonly ResourceKey FixedRecordGlyphBrush                        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedRecordGlyphBrush");
        /// <summary>
        /// Resource key for Brush used for the GroupByAreaMulti brush when a drag operation is active and the field being dragged is movable onto the GroupByAreaMulti.
        /// </summary>
        public static readonly ResourceKey GroupByAreaBackgroundHighlightKey            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByAreaBackgroundHighlightKey");
        /// <summary>
        /// Resource key for Brush used for the encompassing brush used as the background for the GroupByAreaMulti when there are no groups being displayed.
        /// </summary>
        public static readonly ResourceKey GroupByBackgroundKey                         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByBackgroundKey");
        /// <summary>
        /// Resource key for Brush used for the brush used as the highlight when an active drag operation is occurring for the field name in the field chooser, may also be hovered by the mouse, and the drag operation can be dropped onto it.
        /// </summary>
        public static readonly ResourceKey GroupByLabelHighlightKey                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByLabelHighlightKey");
        /// <summary>
        /// Resource key for Brush used for the brush used as the border of the highlight when an active drag operation is occurring for the field name in the field chooser, may also be hovered by the mouse, and the drag operation can be dropped onto it.
        /// </summary>
        public static readonly ResourceKey GroupByLabelHighlightBorderKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByLabelHighlightBorderKey");
        /// <summary>
        /// Resource key for Brush used for the attached to cell stroke in the GroupByRow
        /// </summary>
        public static readonly ResourceKey GroupByMultiLPOuterBackgroundBrushKey        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByMultiLPOuterBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used in the GroupByRow
        /// </summary>
        public static readonly ResourceKey GroupByMultiLPBackgroundBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByMultiLPBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used for the border of the label area that the drag operation associated with the mouse cursor is currently over
        /// </summary>
        public static readonly ResourceKey GroupByMultiLPBorderBrushKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByMultiLPBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the inner border in the GroupByRow
        /// </summary>
        public static readonly ResourceKey GroupByMultiLPInnerBorderBrushKey            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByMultiLPInnerBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the outer bevel of the GroupByRow
        /// </summary>
        public static readonly ResourceKey GroupByMultiLPOuterBevelBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByMultiLPOuterBevelBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of the content area of the GroupByControl
        /// </summary>
        public static readonly ResourceKey GroupByNavBackgroundKey                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByNavBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the background of the content area of the GroupByControl while hovering
        /// </summary>
        public static readonly ResourceKey GroupByNavBackgroundHoverKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByNavBackgroundHoverKey");
        /// <summary>
        /// Resource key for Brush used as the border of the content area of the GroupByControl
        /// </summary>
        public static readonly ResourceKey GroupByNavBorderBrushKey                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByNavBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the content area of the GroupByControl
        /// </summary>
        public static readonly ResourceKey GroupyByForegroundKey                        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupyByForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the GroupByAreaMulti
        /// </summary>
        public static readonly ResourceKey GroupByAreaMultiBackgroundBrush              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByAreaMultiBackgroundBrush");
        /// <summary>
        /// Resource key for Brush used as the fill of the GroupByAreaMulti when dragging a field over it
        /// </summary>
        public static readonly ResourceKey GroupByAreaMultiHighlightBrush               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "GroupByAreaMultiHighlightBrush");
        /// <summary>
        /// Resource key for Brush used for the DataRecordPreviewControl when there is a data error. The DataRecordPreviewControl is used when a record has any hidden cells but the RecordPresenter is large enough to display the record which, in the case of a DataRecord, indicates that there is a data error on one of the hidden cells. In this case the data error indicator is drawn in the resize area whereit would normally be drawn if there were no sufficient room to show the record.
        /// </summary>
        public static readonly ResourceKey DataErrorHighlightBackgroundBrushKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DataErrorHighlightBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used for the border of the DataRecordPreviewControl when there is a data error. The DataRecordPreviewControl is used when a record has any hidden cells but the RecordPresenter is large enough to display the record which, in the case of a DataRecord, indicates that there is a data error on one of the hidden cells. In this case the data error indicator is drawn in the resize area whereit would normally be drawn if there were no sufficient room to show the record.
        /// </summary>
        public static readonly ResourceKey DataErrorHighlightBorderBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DataErrorHighlightBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the icon that indicates a data error when the row is not active or selected. The DataRecordPreviewControl is used when a record has any hidden cells but the RecordPresenter is large enough to display the record which, in the case of a DataRecord, indicates that there is a data error on one of the hidden cells. In this case the data error indicator is drawn in the resize area whereit would normally be drawn if there were no sufficient room to show the record.
        /// </summary>
        public static readonly ResourceKey DataErrorIconForegroundBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DataErrorIconForegroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of the FieldGroupLabelArea
        /// </summary>
        public static readonly ResourceKey FieldGroupLabelBackgroundKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldGroupLabelBackgroundKey");
        /// <summary>
        /// Resource key for CornerRadius used as the radius for the corners of the FieldGroupLabelArea
        /// </summary>
        public static readonly ResourceKey FieldGroupLabelCornerRadiusKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldGroupLabelCornerRadiusKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of the FieldGroupLabelArea
        /// </summary>
        public static readonly ResourceKey FieldGroupLabelForegroundKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldGroupLabelForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the Brush used for the inner stroke of the FieldGroupLabelArea
        /// </summary>
        public static readonly ResourceKey FieldGroupLabelInnerBorderKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldGroupLabelInnerBorderKey");
        /// <summary>
        /// Resource key for Brush used as the Brush used for the outer stroke of the FieldGroupLabelArea
        /// </summary>
        public static readonly ResourceKey FieldGroupLabelOuterBorderKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FieldGroupLabelOuterBorderKey");
        /// <summary>
        /// Resource key for Brush used as the background of the label in a DataRecordCellArea
        /// </summary>
        public static readonly ResourceKey LabelBackgroundKey                           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the label in a DataRecordCellArea
        /// </summary>
        public static readonly ResourceKey LabelForegroundKey                           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the highlight of a label when active. This brush is used only if the header layout mode is set to StandardLabels, which makes the row labels appear like column headers.
        /// </summary>
        public static readonly ResourceKey LabelHighlightKey                            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelHighlightKey");
        /// <summary>
        /// Resource key for Brush used as the middle section of the ShowMore area of a LabelPresenter.
        /// </summary>
        public static readonly ResourceKey LabelPresenterFooterMid                      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelPresenterFooterMid");
        /// <summary>
        /// Resource key for Brush used as the hover color for the middle section of the ShowMore area of a LabelPresenter.
        /// </summary>
        public static readonly ResourceKey LabelPresenterFooterMidHover                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelPresenterFooterMidHover");
        /// <summary>
        /// Resource key for Brush used as the border color for the middle section of the ShowMore area of a LabelPresenter while hovering.
        /// </summary>
        public static readonly ResourceKey LabelPresenterFooterMidBorderHover           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelPresenterFooterMidBorderHover");
        /// <summary>
        /// Resource key for Brush used as the end section of the ShowMore area of a LabelPresenter.
        /// </summary>
        public static readonly ResourceKey LabelPresenterFooterEndBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelPresenterFooterEndBrushKey");
        /// <summary>
        /// Resource key for Brush used as border of each section of the ShowMore area of a LabelPresenter.
        /// </summary>
        public static readonly ResourceKey LabelPresenterFooterBorderBrushKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelPresenterFooterBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the outer border of a menu item that is highlighted because it is being hovered.
        /// </summary>
        public static readonly ResourceKey MenuHighlightOuterBorderBrushFillKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuHighlightOuterBorderBrushFillKey");
        /// <summary>
        /// Resource key for Brush used for the inner background fill of a menu item that is highlighted because it is being hovered.
        /// </summary>
        public static readonly ResourceKey MenuHighlightBackgroundBrushFillKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuHighlightBackgroundBrushFillKey");
        /// <summary>
        /// Resource key for Brush used for the text fill of a menu item that is highlighted because it is being hovered.
        /// </summary>
        public static readonly ResourceKey MenuHighlightTextBrushFillKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuHighlightTextBrushFillKey");
        /// <summary>
        /// Resource key for Brush used as the background of the BackgroundBorder of the NestedContentControl
        /// </summary>
        public static readonly ResourceKey NestedContentBackgroundBorderKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "NestedContentBackgroundBorderKey");
        /// <summary>
        /// Resource key for Brush used by the OrLogicalOperator of the CustomFilterControl
        /// </summary>
        public static readonly ResourceKey OrLogicalOperatorBrush                       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "OrLogicalOperatorBrush");
        /// <summary>
        /// Resource key for Brush used as the background of the label region of a SummaryRecordPresenter
        /// </summary>
        public static readonly ResourceKey SummaryButtonBackgroundKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonBackgroundKey");
        /// <summary>
        /// Resource key for Brush background summary label while hovering
        /// </summary>
        public static readonly ResourceKey SummaryButtonBackgroundHoverKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonBackgroundHoverKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the summary label if it is or contains a text element.
        /// </summary>
        public static readonly ResourceKey SummaryButtonForegroundKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the background of the summary popup
        /// </summary>
        public static readonly ResourceKey SummaryButtonPopupBackgroundKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonPopupBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the border of the summary popup
        /// </summary>
        public static readonly ResourceKey SummaryButtonPopupBorderKey                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonPopupBorderKey");
        /// <summary>
        /// Resource key for Brush used as the inner background of the summary popup
        /// </summary>
        public static readonly ResourceKey SummaryButtonPopupInnerBackgroundKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryButtonPopupInnerBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the background of the command buttons region of a SummaryRecordPresenter
        /// </summary>
        public static readonly ResourceKey SummaryCommandButtonsBackgroundKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryCommandButtonsBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the border of the command buttons region of a SummaryRecordPresenter
        /// </summary>
        public static readonly ResourceKey SummaryCommandButtonsBorderKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryCommandButtonsBorderKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of a SummaryCalculatorSelectionControl item inthe summarypopup
        /// </summary>
        public static readonly ResourceKey SummaryCSCItemForegroundKey                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryCSCItemForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the background of a SummaryRecordPresenter
        /// </summary>
        public static readonly ResourceKey SummaryRecordPresenterBackgroundKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryRecordPresenterBackgroundKey");
        /// <summary>
        /// Resource key for Brush used as the border of a SummaryRecordPresenter
        /// </summary>
        public static readonly ResourceKey SummaryRecordPresenterBorderKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "SummaryRecordPresenterBorderKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the border of the ButtonGroup when it is pressed
        /// </summary>
        public static readonly ResourceKey ButtonGroupPressedBorderFillKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupPressedBorderFillKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the center of the ButtonGroup when it is pressed
        /// </summary>
        public static readonly ResourceKey ButtonGroupPressedCenterFillKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonGroupPressedCenterFillKey");
        /// <summary>
        /// Resource key for the CornerRadius used as the radius for the corners of the GroupByLabelArea or regular labels.
        /// </summary>
        public static readonly ResourceKey LabelCornerRadiusKey                         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelCornerRadiusKey");
        /// <summary>
        /// Resource key for Brush used as the inner border of a label
        /// </summary>
        public static readonly ResourceKey LabelInnerBorderKey                          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelInnerBorderKey");
        /// <summary>
        /// Resource key for Brush used as the outer border of a label
        /// </summary>
        public static readonly ResourceKey LabelOuterBorderKey                          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "LabelOuterBorderKey");
        /// <summary>
        /// Resource key for Brush used as the Background of the FieldLayoutControlPanel when it is a card in the CardView.
        /// </summary>
        public static readonly ResourceKey ViewCardBackgroundBrushKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the BorderBrush of the FieldLayoutControlPanel when it is a card in the CardView
        /// </summary>
        public static readonly ResourceKey ViewCardBorderBrushKey                       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the TextBackgroundBrush of the CardViewControlPanelChrome when it is a card in the CardView.
        /// </summary>
        public static readonly ResourceKey ViewCardChromeBorderBrushKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardChromeBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the the fill of the border of the Glyph of the CardSystemButton
        /// </summary>
        public static readonly ResourceKey CollapseCardGlyphNormalBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CollapseCardGlyphNormalBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill in the center of the Glyph of the CardSystemButton when it is unchecked
        /// </summary>
        public static readonly ResourceKey CollapseCardGlyphPressedBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CollapseCardGlyphPressedBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the border of the Glyph of the CollapseCardButton when it is checked
        /// </summary>
        public static readonly ResourceKey CollapseCardGlyphActiveBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CollapseCardGlyphActiveBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the Path of the Glyph of the CollapseCardButton when the card is checked.
        /// </summary>
        public static readonly ResourceKey CollapseCellGlyphCheckedStrokeBrushKey       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CollapseCellGlyphCheckedStrokeBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the Path background of the Glyph of the CardCollapseButton when the card is checked.
        /// </summary>
        public static readonly ResourceKey CollapseCellGlyphCheckedBackgroundBrushKey   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CollapseCellGlyphCheckedBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill for the Background of the PART_IGButtonThumb of the CardCollapseButton when it is hovered.
        /// </summary>
        public static readonly ResourceKey ViewCardButtonBackgroundHottrackBrushKey     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardButtonBackgroundHottrackBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the border of the PART_IGButtonThumb of the CardCollapseButton when it is hovered.
        /// </summary>
        public static readonly ResourceKey ViewCardButtonBorderHottrackBrushKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardButtonBorderHottrackBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill for the Background of the PART_IGButtonThumb of the CardCollapseButton when it is pressed.
        /// </summary>
        public static readonly ResourceKey ViewCardButtonBackgroundPressedBrushKey      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardButtonBackgroundPressedBrushKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the border of the PART_IGButtonThumb of the CardCollapseButton when it is pressed.
        /// </summary>
        public static readonly ResourceKey ViewCardButtonBorderPressedBrushKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardButtonBorderPressedBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of Card Header area in the normal state.
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderBackgroundNormalBrushKey       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderBackgroundNormalBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Background of PART_ViewCardHeader
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderBorderNormalBrushKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderBorderNormalBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of Card Header area in the active state.
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderBackgroundActiveBrushKey        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderBackgroundActiveBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of PART_ViewCardHeader
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderTextNormalBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderTextNormalBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of PART_ViewCardHeader
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderTextActiveBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderTextActiveBrushKey");
        /// <summary>
        /// Resource key for Brush used as the BackgroundBrush of the CardViewControlPanelChrome when it is a card in the CardView.
        /// </summary>
        public static readonly ResourceKey ViewCardPanelBackgroundBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardPanelBackgroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of the HeaderText is the RecordPresenter associated with the AddRow
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderAddRowHeaderTextBrushKey       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderAddRowHeaderTextBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Background of the HeaderText is the RecordPresenter associated with the AddRow
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderAddRowHeaderBrushKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderAddRowHeaderBrushKey");
        /// <summary>
        /// Resource key for TextBackgroundBrush of CardViewControlPanelChrome when It is in the RecordPresenter associated with the Add Row
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderAddRowCardChromeBrushKey       = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderAddRowCardChromeBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of the HeaderText
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderFilterRecordHeaderBrushKey     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderFilterRecordHeaderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Background of the HeaderText
        /// </summary>
        public static readonly ResourceKey ViewCardHeaderFilterRecordCardChromeBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ViewCardHeaderFilterRecordCardChromeBrushKey");
        /// <summary>
        /// Resource key for Brush used as the OuterBorderBrush of a MenuItem when it is Highlighted. It is used as the border of the PART_HotTrackPath for the control.
        /// </summary>
        public static readonly ResourceKey MenuItemHotTrackOuterBorderBrushKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemHotTrackOuterBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the InnerBorderBrush of the MenuItem when it is Highlighted. It is used as the border of the Rectangle of the IconBell control on a MenuItem.
        /// </summary>
        public static readonly ResourceKey MenuItemHotTrackInnerBorderBrushKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemHotTrackInnerBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the HotTrackFillBrush of a MenuItem when it is Highlighted. It is used as the fill for the PART_TopContainer and PART_BottomContainer grids of the control.
        /// </summary>
        public static readonly ResourceKey MenuItemHotTrackFillBrushKey                 = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemHotTrackFillBrushKey");
        /// <summary>
        /// Resource key for Brush used as the IsCheckedFillBrush of a MenuItem when the mouse hovers over the control and IsChecked is true. It is used as the fill for the Check Mark control on the MenuItem
        /// </summary>
        public static readonly ResourceKey MenuItemCheckMarkStrokeBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemCheckMarkStrokeBrushKey");
        /// <summary>
        /// Resource key for Brush used as the IsCheckedBorderBrush of a MenuItem when it is Checked. It is used as the Border Brush for the IconBell control.
        /// </summary>
        public static readonly ResourceKey MenuItemIsCheckedBorderBrushKey              = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemIsCheckedBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the IsCheckedFillBrush of a MenuItem when it is Checked. It is used as the Fill Brush for the IconBell control.
        /// </summary>
        public static readonly ResourceKey MenuItemIsCheckedFillBrushKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemIsCheckedFillBrushKey");
        /// <summary>
        /// Resource key for Brush used as the arrow fill color of the MenuItem when hovering over the arrow.
        /// </summary>
        public static readonly ResourceKey MenuItemDropDownArrowBrushKey                = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemDropDownArrowBrushKey");
        /// <summary>
        /// Resource key for Brush used as the the arrow fill color of the MenuItem when the mouse is over the non-arrow area of the control.
        /// </summary>
        public static readonly ResourceKey MenuItemHotTrackDropDownArrowBrushKey        = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemHotTrackDropDownArrowBrushKey");
        /// <summary>
        /// Resource key for Brush used as the border of the MenuItemPopup.
        /// </summary>
        public static readonly ResourceKey MenuItemPopupOuterBorderBrushKey             = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemPopupOuterBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Fill of the MenuItemPopup.
        /// </summary>
        public static readonly ResourceKey MenuItemPopupFillBrushKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemPopupFillBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of a MenuItem.
        /// </summary>
        public static readonly ResourceKey MenuItemForegroundBrushKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemForegroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Foreground of the MenuItem when it is Highlighted.
        /// </summary>
        public static readonly ResourceKey MenuItemHotTrackForegroundBrushKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemHotTrackForegroundBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Fill of a MenuItemSeparator.
        /// </summary>
        public static readonly ResourceKey MenuItemSeparatorBrushKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemSeparatorBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Fill of the PART_IconAreaBackground of a MenuItem.
        /// </summary>
        public static readonly ResourceKey MenuItemIconAreaBrushKey                     = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemIconAreaBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Border of the PART_IconBorder of a MenuItem.
        /// </summary>
        public static readonly ResourceKey MenuItemIconAreaBorderBrushKey               = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MenuItemIconAreaBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used for the border that surrounds the search areas
        /// </summary>
        public static readonly ResourceKey RecordFilterTreeSearchBorderBrushKey         = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "RecordFilterTreeSearchBorderBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of the area containing the x button that is drawn in the text area used for searching while hovering.
        /// </summary>
        public static readonly ResourceKey RecordFilterTreeClearSearchFillBrushKey      = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "RecordFilterTreeClearSearchFillBrushKey");
        /// <summary>
        /// Resource key for Brush used as the background of the area containing the x button that is drawn in the text area used for searching while hovering.
        /// </summary>
        public static readonly ResourceKey RecordFilterTreeClearSearchHotTrackFillBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "RecordFilterTreeClearSearchHotTrackFillBrushKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the content area of the GroupByControl while it is disabled
        /// </summary>
        public static readonly ResourceKey ButtonDisabledForegroundKey                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonDisabledForegroundKey");
        /// <summary>
        /// Resource key for Brush used as the foreground of the content area of the GroupByControl while it is hovering
        /// </summary>
        public static readonly ResourceKey ButtonNormalForegroundKey                    = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ButtonNormalForegroundKey");
        /// <summary>
        /// Resource key for Brush used as theme defined by the Foreground property of the header area on the CustomFilterControl.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlHeaderForeground          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlHeaderForeground");
        /// <summary>
        /// Resource key for Brush used as the Background of the summary records.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlSummaryBrushKey           = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlSummaryBrushKey");
        /// <summary>
        /// Resource key for Brush used as the Border of the summary records.
        /// </summary>
        public static readonly ResourceKey CustomFilterControlSummaryBorderKey          = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "CustomFilterControlSummaryBorderKey");
        /// <summary>
        /// Resource key for Brush used for the pen used to draw the tree lines in the RecordFilter and HierarchicalRecordFilter display modes of the CustomFilterControl
        /// </summary>
        public static readonly ResourceKey TreeLinePen                                  = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "TreeLinePen");
        /// <summary>
        /// Resource key for Brush used as the foreground of the WaitForData text and to draw the opaque shape above the cells to dimm them
        /// </summary>
        public static readonly ResourceKey DataPendingOverlayBrushKey                   = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "DataPendingOverlayBrushKey");
        /// <summary>
        /// Resource key for the ImageSource for the IconBell control of the ClearFilterMenuItem.
        /// </summary>
        public static readonly ResourceKey ClearFilterMenuItemImageSourceKey            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "ClearFilterMenuItemImageSourceKey");
        /// <summary>
        /// Resource key for Brush used as the fill of the grippy
        /// </summary>
        public static readonly ResourceKey FixedFieldsSplitterPreviewFillKey            = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "FixedFieldsSplitterPreviewFillKey");
        #endregion //Shared theme

        #region MergedCellArea Theme

        /// <summary>
        /// Resource Key for the Brush used as the cell background in the merged cell area.
        /// </summary>
        public static readonly ResourceKey MergedCellBackgroundKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellBackgroundKey");
        /// <summary>
        /// Resource Key for the Brush used as the border background in the merged cell area.
        /// </summary>
        public static readonly ResourceKey MergedCellBorderBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellBorderBrushKey");
        /// <summary>
        /// Resource Key for the Brush used as the cell background in the merged cell area when the respective field is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellFieldSelectedBackgroundKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellFieldSelectedBackgroundKey");
        /// <summary>
        /// Resource Key for the Brush used as the border background in the merged cell area when the respective field is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellFieldSelectedBorderBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellFieldSelectedBorderBrushKey");
        /// <summary>
        /// Resource Key for the Brush used as the cell background in the merged cell area when a fixed field is involved.
        /// </summary>
        public static readonly ResourceKey MergedCellFieldFixedBackgroundKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellFieldFixedBackgroundKey");
        /// <summary>
        /// Resource Key for the Brush used as the border background in the merged cell area when a fixed field is involved.
        /// </summary>
        public static readonly ResourceKey MergedCellFieldFixedBorderBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellFieldFixedBorderBrushKey");
        /// <summary>
        /// Resource Key for the Brush used as the cell background in the merged cell area when the merged cell is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellSelectedBackgroundKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellSelectedBackgroundKey");        
        /// <summary>
        /// Resource Key for the Brush used as the border background in the merged cell area when the merged cell is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellSelectedBorderBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellSelectedBorderBrushKey");
        /// <summary>
        /// Resource Key for the Brush used as the cell background in the merged cell area when a record is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellRecordSelectedBackgroundKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellRecordSelectedBackgroundKey");        
        /// <summary>
        /// Resource Key for the Brush used as the border background in the merged cell area when a record is selected.
        /// </summary>
        public static readonly ResourceKey MergedCellRecordSelectedBorderBrushKey = new StaticPropertyResourceKey(typeof(DataPresenterBrushKeys), "MergedCellRecordSelectedBorderBrushKey");         


        #endregion // MergedCellArea Theme
    }
}
