using System.Windows;

namespace Example
{
	/// <summary>
	/// The example program: one window that hosts a XamDataGrid.
	/// </summary>
	public partial class App : Application
	{
	}
}
