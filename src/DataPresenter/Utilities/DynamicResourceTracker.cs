/*
 * Watches a DynamicResourceString and, each time its Value changes, calls the given callback with
 * a stored property name. This lets the owner raise its own change notification. The handler is
 * attached in the constructor.
 */
using Infragistics.Shared;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	internal class DynamicResourceTracker
	{
		public delegate void RaisePropertyValueChanged( string propName );

		private DynamicResourceString _dr;
		private RaisePropertyValueChanged _callback;
		private string _callbackPropName;

		internal DynamicResourceTracker( DynamicResourceString dr, RaisePropertyValueChanged propChangeCallback, string callbackPropName )
		{
			this._dr = dr;
			this._callback = propChangeCallback;
			this._callbackPropName = callbackPropName;
			dr.PropertyChanged += new PropertyChangedEventHandler( this.Resource_PropertyChanged );
		}

		private void Resource_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Changes to any property other than Value are ignored.
			if ( "Value" == e.PropertyName )
				_callback( this._callbackPropName );
		}
	}
}
