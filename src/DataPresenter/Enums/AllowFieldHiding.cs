namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether the user may hide a field (e.g. by dragging it out or in the field chooser) and how it is hidden.
	/// </summary>
	public enum AllowFieldHiding
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The user can not hide the field.
		/// </summary>
		Never,

		/// <summary>
		/// A field hidden by the user is collapsed.
		/// </summary>
		Collapse,

		/// <summary>
		/// A field hidden by the user is hidden, keeping its space.
		/// </summary>
		Hide
	}
}
