using System;
using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>
    /// Event args for the ViewStateChanged event
    /// </summary>
    public class ViewStateChangedEventArgs : RoutedEventArgs
    {
        #region Constructor
        /// <summary>
        /// Creates an instance of the ViewStatedChanged event args
        /// </summary>
        /// <param name="action">The action that triggered the event</param>
        public ViewStateChangedEventArgs(ViewStateChangedAction action)
        {
            // The backing field is declared below. C# field order has no effect on this
            // assignment.
            _action = action;
        }
        #endregion Constructor

        #region Public Properties
        #region Action
        /// <summary>
        /// Returns the <see cref="ViewStateChangedAction"/> that triggered the event
        /// </summary>
        public ViewStateChangedAction Action
        {
            get { return _action; }
        }
        #endregion Action
        #endregion Public Properties

        #region Private Members

        private ViewStateChangedAction _action;

        #endregion Private Members
    }
}
