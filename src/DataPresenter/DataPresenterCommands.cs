/*
 * Defines the routed commands that the data presenter controls expose for navigation, editing,
 * selection, filtering, fixing, clipboard work and export. It also supplies the keyboard routing
 * for those commands. The static constructor creates every command field, then passes the command
 * wrappers to the inherited Commands<DataPresenterBase>.Initialize, so any first use of the class
 * leaves the command table ready. At run time the base class turns key presses into command
 * executions through ProcessKeyboardInput. The override only adds a focus-scope check, so a
 * presenter ignores keys typed in another focus scope. The private gesture helpers expand one key
 * and a set of allowed modifiers into one KeyGesture for each modifier subset.
 */
using Infragistics.Windows.Commands;
using System.Windows.Input;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    #region DataPresenterCommands

    /// <summary>
    /// Command and CommandBinding instances used by the <see cref="XamDataGrid"/> and <see cref="XamDataCarousel"/> controls.
    /// </summary>
    /// <remarks>
    /// <para class="body">The declaration for this class lists all of the commands which correspond to some 
    /// user interface action of the control that hosts a <see cref="DataPresenterBase"/>versioned editor control.</para>
    /// </remarks>
    /// <seealso cref="DataPresenterBase"/>
    /// <seealso cref="DataPresenterCommands"/>
    /// <seealso cref="DataPresenterCommands.ClearAllSelected"/>
    /// <seealso cref="DataPresenterCommands.ExpandRecord"/>
    /// <seealso cref="DataPresenterCommands.CollapseRecord"/>
    /// <seealso cref="DataPresenterCommands.StartEditMode"/>
    /// <seealso cref="DataPresenterCommands.EndEditModeAndDiscardChanges"/>
    /// <seealso cref="DataPresenterCommands.EndEditModeAndAcceptChanges"/>
    /// <seealso cref="DataPresenterCommands.EndEditModeAndCommitRecord"/>
    /// <seealso cref="DataPresenterCommands.CommitChangesToActiveRecord"/>
    /// <seealso cref="DataPresenterCommands.DiscardChangesToActiveRecord"/>
    /// <seealso cref="DataPresenterCommands.CommitChangesToAllRecords"/>
    /// <seealso cref="DataPresenterCommands.DiscardChangesToAllRecords"/>
    /// <seealso cref="DataPresenterCommands.CellAbove"/>
    /// <seealso cref="DataPresenterCommands.CellBelow"/>
    /// <seealso cref="DataPresenterCommands.CellLeft"/>
    /// <seealso cref="DataPresenterCommands.CellRight"/>
    /// <seealso cref="DataPresenterCommands.CellNext"/>
    /// <seealso cref="DataPresenterCommands.CellPrevious"/>
    /// <seealso cref="DataPresenterCommands.CellNextByTab"/>
    /// <seealso cref="DataPresenterCommands.CellPreviousByTab"/>
    /// <seealso cref="DataPresenterCommands.CellFirstInRecord"/>
    /// <seealso cref="DataPresenterCommands.CellLastInRecord"/>
    /// <seealso cref="DataPresenterCommands.CellFirstDisplayed"/>
    /// <seealso cref="DataPresenterCommands.CellLastDisplayed"/>
    /// <seealso cref="DataPresenterCommands.CellFirstOverall"/>
    /// <seealso cref="DataPresenterCommands.CellLastOverall"/>
    /// <seealso cref="DataPresenterCommands.CellPageAbove"/>
    /// <seealso cref="DataPresenterCommands.CellPageBelow"/>
    /// <seealso cref="DataPresenterCommands.CellPageLeft"/>
    /// <seealso cref="DataPresenterCommands.CellPageRight"/>
    /// <seealso cref="DataPresenterCommands.FlipOrientation"/>
    /// <seealso cref="DataPresenterCommands.RecordAbove"/>
    /// <seealso cref="DataPresenterCommands.RecordBelow"/>
    /// <seealso cref="DataPresenterCommands.RecordLeft"/>
    /// <seealso cref="DataPresenterCommands.RecordRight"/>
    /// <seealso cref="DataPresenterCommands.RecordNext"/>
    /// <seealso cref="DataPresenterCommands.RecordPrevious"/>
    /// <seealso cref="DataPresenterCommands.RecordFirstDisplayed"/>
    /// <seealso cref="DataPresenterCommands.RecordLastDisplayed"/>
    /// <seealso cref="DataPresenterCommands.RecordFirstOverall"/>
    /// <seealso cref="DataPresenterCommands.RecordLastOverall"/>
    /// <seealso cref="DataPresenterCommands.RecordPageAbove"/>
    /// <seealso cref="DataPresenterCommands.RecordPageBelow"/>
    /// <seealso cref="DataPresenterCommands.RecordPageLeft"/>
    /// <seealso cref="DataPresenterCommands.RecordPageRight"/>
    /// <seealso cref="DataPresenterCommands.ShowCrossFieldRecordFilters"/>
    /// <seealso cref="DataPresenterCommands.ShowFieldChooser"/>
    /// <seealso cref="DataPresenterCommands.ToggleActiveCellSelectionState"/>
    /// <seealso cref="DataPresenterCommands.ToggleActiveRecordSelectionState"/>
    /// <seealso cref="DataPresenterCommands.DeleteSelectedDataRecords"/>
    /// <seealso cref="DataPresenterCommands.ToggleFilterOperatorDropDown"/>
    /// <seealso cref="DataPresenterCommands.ClearActiveCellFilters"/>
    /// <seealso cref="DataPresenterCommands.ClearActiveRecordCellFilters"/>
    /// <seealso cref="DataPresenterCommands.FixFieldNear"/>
    /// <seealso cref="DataPresenterCommands.FixFieldFar"/>
    /// <seealso cref="DataPresenterCommands.UnfixField"/>
    /// <seealso cref="DataPresenterCommands.FixRecordTop"/>
    /// <seealso cref="DataPresenterCommands.FixRecordBottom"/>
    /// <seealso cref="DataPresenterCommands.UnfixRecord"/>
    /// <seealso cref="DataPresenterCommands.Cut"/>
    /// <seealso cref="DataPresenterCommands.Copy"/>
    /// <seealso cref="DataPresenterCommands.Paste"/>
    /// <seealso cref="DataPresenterCommands.Undo"/>
    /// <seealso cref="DataPresenterCommands.Redo"/>
    /// <seealso cref="DataPresenterCommands.ClearCellContents"/>
    /// <seealso cref="DataPresenterCommands.ClearCrossFieldRecordFilters"/>
    /// <seealso cref="DataPresenterCommands.ToggleFieldGroupIsCollapsed"/>
    /// <seealso cref="DataPresenterCommands.ToggleRecordIsExpanded"/>
    /// <seealso cref="DataPresenterCommands.AutoSizeField"/>
    /// <seealso cref="DataPresenterCommands.ToggleCardCollapsedState"/>
    /// <seealso cref="DataPresenterCommands.ToggleEmptyCardCellsCollapsedState"/>
    /// <seealso cref="DataPresenterCommands.CancelExport"/>
    public partial class DataPresenterCommands : Commands<DataPresenterBase>
    {
        #region Private Members

        /// <summary>
        /// Shift and Control combined. When passed to CreateGestureCombinations as the allowed
        /// modifiers, this yields four gestures for a key: Shift+Control, Shift, Control and no
        /// modifier.
        /// </summary>
        private const ModifierKeys AllCtrlShiftModifiers = ModifierKeys.Shift | ModifierKeys.Control;

        /// <summary>
        /// Backing store for Instance. It stays null until Instance is first read, and the static
        /// constructor never sets it.
        /// </summary>
        private static DataPresenterCommands g_instance;

        #endregion // Private Members

        #region Commands

        /// <summary>
        /// Each command field is readonly and is assigned once in the static constructor below.
        /// Code and XAML that hold a reference to a command therefore always see the same instance
        /// for the life of the process.
        /// </summary>
        public static readonly RoutedCommand ClearAllSelected;
        public static readonly RoutedCommand ExpandRecord;
        public static readonly RoutedCommand CollapseRecord;
        public static readonly RoutedCommand StartEditMode;
        public static readonly RoutedCommand EndEditModeAndDiscardChanges;
        public static readonly RoutedCommand EndEditModeAndAcceptChanges;
        public static readonly RoutedCommand EndEditModeAndCommitRecord;
        public static readonly RoutedCommand CommitChangesToActiveRecord;
        public static readonly RoutedCommand DiscardChangesToActiveRecord;
        public static readonly RoutedCommand CommitChangesToAllRecords;
        public static readonly RoutedCommand DiscardChangesToAllRecords;
        public static readonly RoutedCommand CellAbove;
        public static readonly RoutedCommand CellBelow;
        public static readonly RoutedCommand CellLeft;
        public static readonly RoutedCommand CellRight;
        public static readonly RoutedCommand CellNext;
        public static readonly RoutedCommand CellPrevious;
        public static readonly RoutedCommand CellNextByTab;
        public static readonly RoutedCommand CellPreviousByTab;
        public static readonly RoutedCommand CellFirstInRecord;
        public static readonly RoutedCommand CellLastInRecord;
        public static readonly RoutedCommand CellFirstDisplayed;
        public static readonly RoutedCommand CellLastDisplayed;
        public static readonly RoutedCommand CellFirstOverall;
        public static readonly RoutedCommand CellLastOverall;
        public static readonly RoutedCommand CellPageAbove;
        public static readonly RoutedCommand CellPageBelow;
        public static readonly RoutedCommand CellPageLeft;
        public static readonly RoutedCommand CellPageRight;
        public static readonly RoutedCommand FlipOrientation;
        public static readonly RoutedCommand RecordAbove;
        public static readonly RoutedCommand RecordBelow;
        public static readonly RoutedCommand RecordLeft;
        public static readonly RoutedCommand RecordRight;
        public static readonly RoutedCommand RecordNext;
        public static readonly RoutedCommand RecordPrevious;
        public static readonly RoutedCommand RecordFirstDisplayed;
        public static readonly RoutedCommand RecordLastDisplayed;
        public static readonly RoutedCommand RecordFirstOverall;
        public static readonly RoutedCommand RecordLastOverall;
        public static readonly RoutedCommand RecordPageAbove;
        public static readonly RoutedCommand RecordPageBelow;
        public static readonly RoutedCommand RecordPageLeft;
        public static readonly RoutedCommand RecordPageRight;
        public static readonly RoutedCommand ShowCrossFieldRecordFilters;
        public static readonly RoutedCommand ShowFieldChooser;
        public static readonly RoutedCommand ToggleActiveCellSelectionState;
        public static readonly RoutedCommand ToggleActiveRecordSelectionState;
        public static readonly RoutedCommand DeleteSelectedDataRecords;
        public static readonly RoutedCommand ToggleFilterOperatorDropDown;
        public static readonly RoutedCommand ClearActiveCellFilters;
        public static readonly RoutedCommand ClearActiveRecordCellFilters;
        public static readonly RoutedCommand FixFieldNear;
        public static readonly RoutedCommand FixFieldFar;
        public static readonly RoutedCommand UnfixField;
        public static readonly RoutedCommand FixRecordTop;
        public static readonly RoutedCommand FixRecordBottom;
        public static readonly RoutedCommand UnfixRecord;
        /// <summary>
        /// Cut, Copy, Paste, Undo and Redo are typed as RoutedCommand like the others. The static
        /// constructor fills them with the platform's ApplicationCommands instances rather than new
        /// IGRoutedCommand objects.
        /// </summary>
        public static readonly RoutedCommand Cut;
        public static readonly RoutedCommand Copy;
        public static readonly RoutedCommand Paste;
        public static readonly RoutedCommand Undo;
        public static readonly RoutedCommand Redo;
        public static readonly RoutedCommand ClearCellContents;
        public static readonly RoutedCommand ClearCrossFieldRecordFilters;
        public static readonly RoutedCommand ToggleFieldGroupIsCollapsed;
        public static readonly RoutedCommand ToggleRecordIsExpanded;
        public static readonly RoutedCommand AutoSizeField;
        public static readonly RoutedCommand ToggleCardCollapsedState;
        public static readonly RoutedCommand ToggleEmptyCardCellsCollapsedState;
        public static readonly RoutedCommand CancelExport;

        #endregion // Commands

        #region Constructor

        /// <summary>
        /// Runs once per AppDomain, before the first access to any static member. LoadCommands
        /// exists only to trigger it. The fields must all be assigned before the final Initialize
        /// call, because the wrappers it receives read them.
        /// </summary>
        static DataPresenterCommands()
        {
            // In every call here, the string matches the field name and the owner type is
            // DataPresenterCommands. The two numeric arguments go to IGRoutedCommand unchanged,
            // and their meaning is defined by that type.
            ClearAllSelected = new IGRoutedCommand("ClearAllSelected", typeof(DataPresenterCommands), 0, 1);
            ExpandRecord = new IGRoutedCommand("ExpandRecord", typeof(DataPresenterCommands), 16, 8);
            CollapseRecord = new IGRoutedCommand("CollapseRecord", typeof(DataPresenterCommands), 0, 24);

            // StartEditMode and ToggleActiveCellSelectionState pass the same numeric pair.
            // Commands with identical arguments are still separate RoutedCommand instances, told
            // apart by identity.
            StartEditMode = new IGRoutedCommand("StartEditMode", typeof(DataPresenterCommands), 1048576, 2048);
            // The three EndEditMode commands share identical numeric arguments. They differ only
            // in name and instance, so whatever handles them must switch on the command object,
            // not on these numbers.
            EndEditModeAndDiscardChanges = new IGRoutedCommand("EndEditModeAndDiscardChanges", typeof(DataPresenterCommands), 0, 1050624);
            EndEditModeAndAcceptChanges = new IGRoutedCommand("EndEditModeAndAcceptChanges", typeof(DataPresenterCommands), 0, 1050624);
            EndEditModeAndCommitRecord = new IGRoutedCommand("EndEditModeAndCommitRecord", typeof(DataPresenterCommands), 0, 1050624);
            CommitChangesToActiveRecord = new IGRoutedCommand("CommitChangesToActiveRecord", typeof(DataPresenterCommands), 0, 4194308);
            DiscardChangesToActiveRecord = new IGRoutedCommand("DiscardChangesToActiveRecord", typeof(DataPresenterCommands), 0, 4194308);
            // CommitChangesToAllRecords and DiscardChangesToAllRecords pass zero for both numbers,
            // as do the fixing, filter-dialog, field chooser and card commands further down.
            CommitChangesToAllRecords = new IGRoutedCommand("CommitChangesToAllRecords", typeof(DataPresenterCommands), 0, 0);
            DiscardChangesToAllRecords = new IGRoutedCommand("DiscardChangesToAllRecords", typeof(DataPresenterCommands), 0, 0);

            // All eight single-step cell moves, from CellAbove through CellPreviousByTab, pass
            // identical arguments. Adding a new cell move with different numbers sets it apart
            // from this group.
            CellAbove = new IGRoutedCommand("CellAbove", typeof(DataPresenterCommands), 0, 2048);
            CellBelow = new IGRoutedCommand("CellBelow", typeof(DataPresenterCommands), 0, 2048);
            CellLeft = new IGRoutedCommand("CellLeft", typeof(DataPresenterCommands), 0, 2048);
            CellRight = new IGRoutedCommand("CellRight", typeof(DataPresenterCommands), 0, 2048);
            CellNext = new IGRoutedCommand("CellNext", typeof(DataPresenterCommands), 0, 2048);
            CellPrevious = new IGRoutedCommand("CellPrevious", typeof(DataPresenterCommands), 0, 2048);
            CellNextByTab = new IGRoutedCommand("CellNextByTab", typeof(DataPresenterCommands), 0, 2048);
            CellPreviousByTab = new IGRoutedCommand("CellPreviousByTab", typeof(DataPresenterCommands), 0, 2048);
            CellFirstInRecord = new IGRoutedCommand("CellFirstInRecord", typeof(DataPresenterCommands), 4096, 4);
            CellLastInRecord = new IGRoutedCommand("CellLastInRecord", typeof(DataPresenterCommands), 8192, 4);
            CellFirstDisplayed = new IGRoutedCommand("CellFirstDisplayed", typeof(DataPresenterCommands), 16384, 0);
            CellLastDisplayed = new IGRoutedCommand("CellLastDisplayed", typeof(DataPresenterCommands), 32768, 0);
            CellFirstOverall = new IGRoutedCommand("CellFirstOverall", typeof(DataPresenterCommands), 65536, 0);
            CellLastOverall = new IGRoutedCommand("CellLastOverall", typeof(DataPresenterCommands), 131072, 0);
            // The four cell page commands reuse the second argument of the single-step cell moves,
            // but each has its own first argument.
            CellPageAbove = new IGRoutedCommand("CellPageAbove", typeof(DataPresenterCommands), 537460736, 2048);
            CellPageBelow = new IGRoutedCommand("CellPageBelow", typeof(DataPresenterCommands), 537526272, 2048);
            CellPageLeft = new IGRoutedCommand("CellPageLeft", typeof(DataPresenterCommands), 268763136, 2048);
            CellPageRight = new IGRoutedCommand("CellPageRight", typeof(DataPresenterCommands), 268828672, 2048);
            // The last argument here does not fit in 32 bits. The matching IGRoutedCommand
            // parameter must therefore be a 64-bit or wider type, and narrowing it to int would
            // break compilation of this line.
            FlipOrientation = new IGRoutedCommand("FlipOrientation", typeof(DataPresenterCommands), 0, 8589934592);

            // The record navigation commands mirror the cell ones. Single steps share one argument
            // pair, while the displayed, overall and page variants each carry their own first
            // argument.
            RecordAbove = new IGRoutedCommand("RecordAbove", typeof(DataPresenterCommands), 0, 4);
            RecordBelow = new IGRoutedCommand("RecordBelow", typeof(DataPresenterCommands), 0, 4);
            RecordLeft = new IGRoutedCommand("RecordLeft", typeof(DataPresenterCommands), 0, 4);
            RecordRight = new IGRoutedCommand("RecordRight", typeof(DataPresenterCommands), 0, 4);
            RecordNext = new IGRoutedCommand("RecordNext", typeof(DataPresenterCommands), 0, 4);
            RecordPrevious = new IGRoutedCommand("RecordPrevious", typeof(DataPresenterCommands), 0, 4);
            RecordFirstDisplayed = new IGRoutedCommand("RecordFirstDisplayed", typeof(DataPresenterCommands), 32, 0);
            RecordLastDisplayed = new IGRoutedCommand("RecordLastDisplayed", typeof(DataPresenterCommands), 64, 0);
            RecordFirstOverall = new IGRoutedCommand("RecordFirstOverall", typeof(DataPresenterCommands), 128, 0);
            RecordLastOverall = new IGRoutedCommand("RecordLastOverall", typeof(DataPresenterCommands), 256, 0);
            RecordPageAbove = new IGRoutedCommand("RecordPageAbove", typeof(DataPresenterCommands), 537395328, 4);
            RecordPageBelow = new IGRoutedCommand("RecordPageBelow", typeof(DataPresenterCommands), 537395456, 4);
            RecordPageLeft = new IGRoutedCommand("RecordPageLeft", typeof(DataPresenterCommands), 268697728, 4);
            RecordPageRight = new IGRoutedCommand("RecordPageRight", typeof(DataPresenterCommands), 268697856, 4);
            ShowCrossFieldRecordFilters = new IGRoutedCommand("ShowCrossFieldRecordFilters", typeof(DataPresenterCommands), 0, 0);
            ShowFieldChooser = new IGRoutedCommand("ShowFieldChooser", typeof(DataPresenterCommands), 0, 0);

            // ToggleActiveCellSelectionState uses the same arguments as StartEditMode.
            // ToggleActiveRecordSelectionState uses those of the single-step record moves.
            ToggleActiveCellSelectionState = new IGRoutedCommand("ToggleActiveCellSelectionState", typeof(DataPresenterCommands), 1048576, 2048);
            ToggleActiveRecordSelectionState = new IGRoutedCommand("ToggleActiveRecordSelectionState", typeof(DataPresenterCommands), 0, 4);
            DeleteSelectedDataRecords = new IGRoutedCommand("DeleteSelectedDataRecords", typeof(DataPresenterCommands), 0, 2097152);
            ToggleFilterOperatorDropDown = new IGRoutedCommand("ToggleFilterOperatorDropDown", typeof(DataPresenterCommands), 0, 8388608);
            ClearActiveCellFilters = new IGRoutedCommand("ClearActiveCellFilters", typeof(DataPresenterCommands), 0, 25165824);
            ClearActiveRecordCellFilters = new IGRoutedCommand("ClearActiveRecordCellFilters", typeof(DataPresenterCommands), 0, 100663296);
            // The six fix and unfix commands pass zeros for both numbers and are otherwise plain
            // named commands.
            FixFieldNear = new IGRoutedCommand("FixFieldNear", typeof(DataPresenterCommands), 0, 0);
            FixFieldFar = new IGRoutedCommand("FixFieldFar", typeof(DataPresenterCommands), 0, 0);
            UnfixField = new IGRoutedCommand("UnfixField", typeof(DataPresenterCommands), 0, 0);
            FixRecordTop = new IGRoutedCommand("FixRecordTop", typeof(DataPresenterCommands), 0, 0);
            FixRecordBottom = new IGRoutedCommand("FixRecordBottom", typeof(DataPresenterCommands), 0, 0);
            UnfixRecord = new IGRoutedCommand("UnfixRecord", typeof(DataPresenterCommands), 0, 0);

            // Reusing the ApplicationCommands instances means that a menu item, toolbar button or
            // binding aimed at the standard Cut, Copy, Paste, Undo or Redo reaches the presenter's
            // handlers. These commands keep the platform's own default key gestures, such as
            // Ctrl+C, and are not built through IGRoutedCommand.
            Cut = ApplicationCommands.Cut;
            Copy = ApplicationCommands.Copy;
            Paste = ApplicationCommands.Paste;
            Undo = ApplicationCommands.Undo;
            Redo = ApplicationCommands.Redo;
            // ClearCellContents is a new command, unlike the clipboard and undo entries just above
            // it, so it has no platform default gesture.
            ClearCellContents = new IGRoutedCommand("ClearCellContents", typeof(DataPresenterCommands), 0, 0);

            ClearCrossFieldRecordFilters = new IGRoutedCommand("ClearCrossFieldRecordFilters", typeof(DataPresenterCommands), 0, 0);

            ToggleFieldGroupIsCollapsed = new IGRoutedCommand("ToggleFieldGroupIsCollapsed", typeof(DataPresenterCommands), 0, 0);
            ToggleRecordIsExpanded = new IGRoutedCommand("ToggleRecordIsExpanded", typeof(DataPresenterCommands), 0, 0);

            AutoSizeField = new IGRoutedCommand("AutoSizeField", typeof(DataPresenterCommands), 0, 0);

            ToggleCardCollapsedState = new IGRoutedCommand("ToggleCardCollapsedState", typeof(DataPresenterCommands), 0, 0);
            ToggleEmptyCardCellsCollapsedState = new IGRoutedCommand("ToggleEmptyCardCellsCollapsedState", typeof(DataPresenterCommands), 0, 0);

            // CancelExport is the last command created, right before the wrappers are handed to
            // Initialize.
            CancelExport = new IGRoutedCommand("CancelExport", typeof(DataPresenterCommands), 0, 1073741824);

            // call this last since it will require the preceding lines to have been called
            DataPresenterCommands.Initialize(GetCommandWrappers());
        }

        #endregion // Constructor

        #region Public Members

            #region LoadCommands
        
        /// <summary>
        /// Forces static constructor to execute thereby initializing commands and command wrappers.
        /// </summary>
        public static void LoadCommands()
        {
            // static constructor will execute
        } 
        #endregion // LoadCommands

        #endregion // Public Members

        #region Internal Members

        /// <summary>
        /// Returns the singleton instance of the DataPresenterCommands object.
        /// </summary>
        internal static DataPresenterCommands Instance
        {
            // Lazy getter. The object is built on the first read, not by the static constructor,
            // so reading Instance is what creates it.
            get
            {
                // Only the first read reaches the constructor. Every later read returns the same
                // object stored in g_instance.
                if (g_instance == null)
                    g_instance = new DataPresenterCommands();

                // Never null after the check above.
                return g_instance;
            }
        }

        #endregion // Internal Members

        #region Overrides

            #region ProcessKeyboardInput

        /// <summary>
        /// Processes keyboard and processes executing commands if applicable.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        /// <param name="commandHost">Command host</param>
        /// <returns></returns>
        public override bool ProcessKeyboardInput(KeyEventArgs e, ICommandHost commandHost)
        {
            // If the host is not a DataPresenterBase, dp is null. The focus-scope test is then
            // skipped and the key goes straight to the base processing.
            DataPresenterBase dp = commandHost as DataPresenterBase;

            // commands cannot be processed off the current focused DataPresenter
            // check the focus scope of the focused element vs. the command host
            if ( dp != null )
            {
                // The keyboard focus can be null when nothing has focus. In that case the scope
                // test below is skipped and the base logic still runs.
                DependencyObject focusedElement = Keyboard.FocusedElement as DependencyObject;

                // Focus scopes are compared, not the elements themselves. For example, if focus
                // sits in a Menu or ToolBar, which are their own focus scopes, or inside another
                // presenter in a separate scope, the scopes differ. This host then returns false
                // without running any command.
                if (focusedElement != null &&
                    (FocusManager.GetFocusScope(focusedElement) != FocusManager.GetFocusScope(dp))  )
                    return false;
            }

            // The base class matches the key against the registered command gestures and executes
            // any match. Its result is returned as-is.
            return base.ProcessKeyboardInput(e, commandHost);

        } 
            #endregion // ProcessKeyboardInput
        #endregion // Overrides

        #region Private Members

            #region CreateGestureCombinations
        /// <summary>
        /// Builds one KeyGesture for each combination of Shift, Control and Alt whose flags are all
        /// present in modifiers, plus a bare-key gesture. For example, with Key.Home and
        /// Shift|Control it returns four gestures: Shift+Control+Home, Shift+Home, Control+Home and
        /// Home. The Windows flag is never copied into any gesture.
        /// </summary>
        private static InputGestureCollection CreateGestureCombinations(Key key, ModifierKeys modifiers)
        {
            // A fresh collection on each call, so callers may add to or change the result without
            // affecting other commands.
            InputGestureCollection gestures = new InputGestureCollection();

            // Each call below tests one fixed modifier set against the allowed modifiers. The
            // eight sets cover every subset of Alt, Shift and Control, so no combination is
            // produced twice.
            AddGesture(gestures, key, modifiers, ModifierKeys.Shift | ModifierKeys.Control);
            // The Alt+Shift+Control gesture is added only when all three flags are allowed. With
            // AllCtrlShiftModifiers it is skipped.
            AddGesture(gestures, key, modifiers, ModifierKeys.Alt | ModifierKeys.Shift | ModifierKeys.Control);
            AddGesture(gestures, key, modifiers, ModifierKeys.Alt | ModifierKeys.Shift);
            AddGesture(gestures, key, modifiers, ModifierKeys.Alt | ModifierKeys.Control);
            AddGesture(gestures, key, modifiers, ModifierKeys.Shift);
            AddGesture(gestures, key, modifiers, ModifierKeys.Control);
            AddGesture(gestures, key, modifiers, ModifierKeys.Alt);
            // ModifierKeys.None is zero, so this test always passes and every result contains the
            // bare key.
            AddGesture(gestures, key, modifiers, ModifierKeys.None);

            // Gestures appear in the order of the calls above. Entries whose test failed are
            // simply absent.
            return gestures;
        }
            #endregion // CreateGestureCombinations

            #region AddGesture
        /// <summary>
        /// Adds a gesture for key with exactly modifierToCheck, but only when every flag of
        /// modifierToCheck is also set in gestureModifiers.
        /// </summary>
        private static void AddGesture(InputGestureCollection gestures, Key key, ModifierKeys gestureModifiers, ModifierKeys modifierToCheck)
        {
            // A subset test. For example, Shift|Control & Alt|Shift gives Shift, which is not
            // Alt|Shift, so nothing is added. Shift|Control & Shift gives Shift, which matches, so
            // the gesture is added.
            if ((gestureModifiers & modifierToCheck) == modifierToCheck)
            {
                // The gesture uses modifierToCheck, not gestureModifiers. Extra allowed flags such
                // as Windows never reach the gesture, and each added gesture carries one exact
                // modifier set.
                gestures.Add(new KeyGesture(key, modifierToCheck));
            }
        }
            #endregion // AddGesture

        #endregion //Private Members
    }
    #endregion // DataPresenterCommands
}
