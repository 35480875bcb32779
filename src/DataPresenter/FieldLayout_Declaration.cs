namespace Infragistics.Windows.DataPresenter
{
	#region Using directives

	using System;
	using System.Windows;
	using System.Windows.Resources;
#if !SILVERLIGHT
	using System.ComponentModel;
	using System.Security.Permissions;
	using System.Windows.Threading;
#endif



























	using System.Windows.Markup;
	using System.ComponentModel;
	using Infragistics.Windows.DataPresenter.Events;
	using Infragistics.Collections;
	using Infragistics.Windows.DataPresenter.Internal;
	using System.Xml.Serialization;
	using System.Linq;
	
	using Infragistics.Windows.Helpers;
	using Infragistics.AutomationPeers;
	using Infragistics.Shared;
    	#endregion // Using directives

	#region FieldLayout

	/// <summary>
	/// Defines the fields, labels, editors and representation for an instance of a record.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// The <see cref="FieldLayout"/> class defines all of the fields available for a record in an 
	/// <see cref="XamDataGrid"/> or <see cref="DataPresenterBase"/> object. The <see cref="FieldLayout"/> collection 
	/// also defines the editor, label, and representation used for each field in the layout.
	/// </p>
	/// <p class="body">
	/// Field-related information for a <see cref="DataRecord"/> is supplied by the <see cref="FieldLayout"/> 
	/// object that created the record. This information specifically includes the <see cref="FieldCollection"/> 
	/// and <see cref="Settings"/>. All row objects for individual records contain a reference to the 
	/// FieldLayout object that defines their structure and behavior.
	/// </p>
	/// <p class="body">
	/// If a DataSource has been set, the <see cref="FieldLayouts"/> collection will be automatically 
	/// initialized when the data is bound. The number of <see cref="FieldLayout"/> objects in the collection corresponds
	/// to the number of distinct lists available in the data source. Each instance of a FieldLayout provides a unique
	/// perspective of the data in the form of records and fields. You may bind the XamDataGrid and any other UI element 
	/// to the FieldLayout objects in the collection to view the data from a different perspective.
	/// </p>
	/// </remarks>
	/// <seealso cref="FieldLayouts"/>
	/// <seealso cref="FieldLayoutSettings"/>
	/// <seealso cref="FieldLayoutEventArgs"/>
	/// <seealso cref="FieldLayout.Fields"/>
	[DesignTimeVisible(false)]
	[NotifyPropertyChanged]
	[Serializable()]
	public partial class FieldLayout :	
		CoreNotifyPropertyChanged, 
		IHierarchicalBindingPossessor, 
		IRecordsProvider,
		IWeakEventListener,
		ITypedList,
		IWeakElementManager,
        ILayoutChild,
		IDisposable
	{
	}

	#endregion //FieldLayout
}
