namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether and where the user may fix a field so that it does not scroll.
	/// </summary>
	public enum AllowFieldFixing
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The field can not be fixed.
		/// </summary>
		No,

		/// <summary>
		/// The field can be fixed to the near edge.
		/// </summary>
		Near,

		/// <summary>
		/// The field can be fixed to the far edge.
		/// </summary>
		Far,

		/// <summary>
		/// The field can be fixed to either edge.
		/// </summary>
		NearOrFar
	}
}
