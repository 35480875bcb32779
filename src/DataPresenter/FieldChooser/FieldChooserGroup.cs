namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A group of fields the <see cref="FieldChooser"/> can list: the fields of a field layout.
	/// </summary>
	public class FieldChooserGroup
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private string _description;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="FieldChooserGroup"/>.
		/// </summary>
		/// <param name="fieldLayout">The field layout whose fields the group holds.</param>
		/// <param name="description">The text that identifies the group in the field chooser, or null for the description (else key) of the field layout.</param>
		public FieldChooserGroup(FieldLayout fieldLayout, string description)
		{
			this._fieldLayout = fieldLayout;
			this._description = description;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the text that identifies the group in the field chooser.
		/// </summary>
		public string Description
		{
			get
			{
				if (null != this._description || null == this._fieldLayout)
					return this._description;

				if (!string.IsNullOrEmpty(this._fieldLayout.Description))
					return this._fieldLayout.Description;

				return null != this._fieldLayout.Key ? this._fieldLayout.Key.ToString() : null;
			}
		}

		/// <summary>
		/// Returns the field layout whose fields the group holds.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		#endregion //Properties

		#region Base Class Overrides

		/// <summary>
		/// Returns true for a group of the same field layout with the same description.
		/// </summary>
		public override bool Equals(object obj)
		{
			FieldChooserGroup other = obj as FieldChooserGroup;

			return null != other && other._fieldLayout == this._fieldLayout && other._description == this._description;
		}

		/// <summary>
		/// Returns the hash code of the field layout.
		/// </summary>
		public override int GetHashCode()
		{
			return null != this._fieldLayout ? this._fieldLayout.GetHashCode() : 0;
		}

		/// <summary>
		/// Returns the <see cref="Description"/>.
		/// </summary>
		public override string ToString()
		{
			return this.Description ?? string.Empty;
		}

		#endregion //Base Class Overrides
	}
}
