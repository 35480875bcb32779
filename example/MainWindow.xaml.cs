using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Example
{
	/// <summary>
	/// The window that hosts the grid, bound to a small list of orders.
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Creates the window and gives the grid its orders.
		/// </summary>
		public MainWindow()
		{
			this.InitializeComponent();

			DateTime day = new DateTime(2026, 12, 1);

			this.grid.DataSource = new ObservableCollection<Order>
			{
				new Order { Customer = "Contoso", Product = "Chairs", Quantity = 12, Amount = 1440m, OrderDate = day },
				new Order { Customer = "Contoso", Product = "Desks", Quantity = 3, Amount = 1050m, OrderDate = day.AddDays(2) },
				new Order { Customer = "Fabrikam", Product = "Lamps", Quantity = 20, Amount = 600m, OrderDate = day.AddDays(1) },
				new Order { Customer = "Fabrikam", Product = "Chairs", Quantity = 4, Amount = 480m, OrderDate = day.AddDays(5) },
				new Order { Customer = "Northwind", Product = "Shelves", Quantity = 6, Amount = 720m, OrderDate = day.AddDays(3) },
			};
		}
	}

	/// <summary>
	/// One order: a row of the grid.
	/// </summary>
	public class Order
	{
		/// <summary>The customer who ordered.</summary>
		public string Customer { get; set; }

		/// <summary>What was ordered.</summary>
		public string Product { get; set; }

		/// <summary>How many were ordered.</summary>
		public int Quantity { get; set; }

		/// <summary>The order's amount.</summary>
		public decimal Amount { get; set; }

		/// <summary>The day of the order.</summary>
		public DateTime OrderDate { get; set; }
	}
}
