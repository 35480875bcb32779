// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics.Windows.Licensing
{
	/// <summary>
	/// The licence granted to a licensed control (what LicenseManager.Validate returns for it).
	/// </summary>
	public class UltraLicense : License
	{
		#region Member Variables

		private string _licenseKey;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="UltraLicense"/> with the licence key that was granted.
		/// </summary>
		/// <param name="licenseKey">The licence key that was granted.</param>
		public UltraLicense(string licenseKey)
		{
			this._licenseKey = licenseKey;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the licence key that was granted.
		/// </summary>
		public override string LicenseKey
		{
			get { return this._licenseKey; }
		}

		#endregion //Properties

		#region Dispose

		/// <summary>
		/// Releases the licence.
		/// </summary>
		public override void Dispose()
		{
			this._licenseKey = null;
		}

		#endregion //Dispose
	}
}
