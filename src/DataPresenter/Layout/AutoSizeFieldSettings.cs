namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What to auto size of a field (label and/or cells) and which records to take the cell values from.
	/// </summary>
	internal struct AutoSizeFieldSettings
	{
		#region Member Variables

		/// <summary>
		/// The parts of the field that are auto sized.
		/// </summary>
		internal FieldAutoSizeOptions Options;

		/// <summary>
		/// The records whose cells are measured.
		/// </summary>
		internal FieldAutoSizeScope Scope;

		#endregion //Member Variables

		#region Constructor

		internal AutoSizeFieldSettings(FieldAutoSizeOptions options, FieldAutoSizeScope scope)
		{
			this.Options = options;
			this.Scope = scope;
		}

		#endregion //Constructor
	}
}
