using System;

namespace Infragistics.Windows.DataPresenter
{
	public abstract partial class FieldItem
	{
		#region Internal Properties

		#region FieldType

		/// <summary>
		/// Returns <see cref="Infragistics.Windows.DataPresenter.FieldType.Group"/> for an item that groups others: a
		/// <see cref="FieldGroup"/>, or a field that the records are grouped by; otherwise
		/// <see cref="Infragistics.Windows.DataPresenter.FieldType.Field"/>.
		/// </summary>
		internal FieldType FieldType
		{
			get
			{
				if (this is FieldGroup || this.IsGroupBy_Internal)
					return FieldType.Group;

				return FieldType.Field;
			}
		}

		#endregion //FieldType

		#endregion //Internal Properties
	}
}
