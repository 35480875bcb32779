namespace Infragistics.Windows.DataPresenter
{
	#region Using directives
	using Infragistics.Controls.Layouts.Primitives;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Serialization;
#if !SILVERLIGHT
#endif
	
	
	
	
	
	
	
	
	using Infragistics.Windows.Helpers;
	
	
	using Infragistics.Windows.Editors;
	using Infragistics.Windows.DataPresenter.Internal;

	using Infragistics.Windows.DataPresenter.Events;



using Infragistics.Shared;
using Infragistics.Collections;

	#endregion // Using directives
}
