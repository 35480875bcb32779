using System.Runtime.CompilerServices;

namespace Infragistics.Windows.Themes.Internal
{
	/// <summary>
	/// Loads available resource set associations for controls found in the DataPresenter assembly.
	/// </summary>
	public class DataPresenterAssemblyResourceSetLoader : AssemblyResourceSetLoader
	{
		#region OnRegisterResourceSets

		/// <summary>
		/// Called when resource sets are being registered.
		/// </summary>
		/// <param name="groupingName"></param>
		protected override void OnRegisterResourceSets( string groupingName )
		{
			if ( null == groupingName ||
				"DataPresenter" == groupingName )
			{
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterGeneric.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOnyx.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterAero.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterRoyale.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterRoyaleStrong.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterLunaNormal.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterLunaOlive.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterLunaSilver.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOffice2k7Blue.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOffice2k7Black.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOffice2k7Silver.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterPrintBasic.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOffice2010Blue.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterOffice2013.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterIGTheme.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterMetro.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterMetroDark.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterRoyalDark.Locator>.Location );
				RegisterResourceSet( DataPresenterResourceSet<DataPresenterRoyalLight.Locator>.Location );
			}
		}

		#endregion //OnRegisterResourceSets
	}
}
