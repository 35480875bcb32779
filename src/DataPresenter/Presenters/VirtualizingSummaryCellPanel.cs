#region Using directives
#if DEBUG
#endif
using System.Windows;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Virtualization;

#endregion // Using directives
namespace Infragistics.Windows.DataPresenter
{
	#region VirtualizingSummaryCellPanel Class

	/// <summary>
	/// Used to layout the cells associated with a summary record
	/// </summary>
	public class VirtualizingSummaryCellPanel : VirtualizingDataRecordCellPanel
	{
		#region CONSTRUCTOR

		/// <summary>
		/// Constructor
		/// </summary>
		public VirtualizingSummaryCellPanel()
		{
		}

		#endregion //CONSTRUCTOR
	} 
	#endregion //VirtualizingSummaryCellPanel Class

}//end namespace
