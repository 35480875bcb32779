using System;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Describes how a <see cref="Field"/> takes part in the sorting of its <see cref="FieldLayout"/>: the field,
	/// the direction and whether the records are also grouped by it.
	/// </summary>
	/// <remarks>
	/// <para class="body">Instances are held by the <see cref="FieldLayout.SortedFields"/> collection. Once sealed
	/// (as the sort descriptions handed to the Sorting events are) the field, direction and group by state
	/// can no longer be set.</para>
	/// </remarks>
	/// <seealso cref="FieldSortDescriptionCollection"/>
	public class FieldSortDescription
	{
		#region Private Members

		private Field _field;
		private string _fieldName;
		private ListSortDirection _direction;
		private bool _isGroupBy;
		private bool _isSealed;

		#endregion //Private Members

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="FieldSortDescription"/> with an ascending direction.
		/// </summary>
		public FieldSortDescription()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="FieldSortDescription"/> for the field with the specified name.
		/// </summary>
		/// <param name="fieldName">The <see cref="FieldItem.Name"/> of the field to sort by.</param>
		/// <param name="direction">The sort direction.</param>
		/// <param name="isGroupBy">True to also group the records by the field.</param>
		public FieldSortDescription(string fieldName, ListSortDirection direction, bool isGroupBy)
		{
			this._fieldName = fieldName;
			this._direction = direction;
			this._isGroupBy = isGroupBy;
		}

		#endregion //Constructors

		#region Properties

		#region Direction

		/// <summary>
		/// Returns or sets the direction in which the field is sorted.
		/// </summary>
		public ListSortDirection Direction
		{
			get { return this._direction; }
			set
			{
				this.VerifyNotSealed();
				this._direction = value;
			}
		}

		#endregion //Direction

		#region Field

		/// <summary>
		/// Returns or sets the field to sort by. Setting it also sets the <see cref="FieldName"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">A description created with only a <see cref="FieldName"/> returns null here until the
		/// owning collection's field layout resolves the name to one of its fields.</para>
		/// </remarks>
		public Field Field
		{
			get { return this._field; }
			set
			{
				this.VerifyNotSealed();
				this._field = value;

				if (null != value)
					this._fieldName = value.Name;
			}
		}

		#endregion //Field

		#region FieldName

		/// <summary>
		/// Returns or sets the name of the field to sort by.
		/// </summary>
		public string FieldName
		{
			get
			{
				if (null != this._field)
					return this._field.Name;

				return this._fieldName;
			}
			set
			{
				this.VerifyNotSealed();
				this._fieldName = value;

				// a field whose name differs no longer matches the description
				if (null != this._field && this._field.Name != value)
					this._field = null;
			}
		}

		#endregion //FieldName

		#region IsGroupBy

		/// <summary>
		/// Returns or sets whether the records are grouped by the field as well as sorted by it.
		/// </summary>
		public bool IsGroupBy
		{
			get { return this._isGroupBy; }
			set
			{
				this.VerifyNotSealed();
				this._isGroupBy = value;
			}
		}

		#endregion //IsGroupBy

		#endregion //Properties

		#region Methods

		#region Clone

		/// <summary>
		/// Returns an unsealed copy of this description.
		/// </summary>
		public FieldSortDescription Clone()
		{
			FieldSortDescription clone = new FieldSortDescription(this._fieldName, this._direction, this._isGroupBy);
			clone._field = this._field;
			return clone;
		}

		#endregion //Clone

		#region GetToggleDirection

		/// <summary>
		/// Returns the direction opposite to the current <see cref="Direction"/>.
		/// </summary>
		public ListSortDirection GetToggleDirection()
		{
			return this._direction == ListSortDirection.Ascending
				? ListSortDirection.Descending
				: ListSortDirection.Ascending;
		}

		#endregion //GetToggleDirection

		#region ResolveField

		// Lets the owning collection bind a description created by name to the field of its field layout.
		internal void ResolveField(Field field)
		{
			this._field = field;

			if (null != field)
				this._fieldName = field.Name;
		}

		#endregion //ResolveField

		#region Seal

		/// <summary>
		/// Prevents any further change of the field, direction or group by state through the public setters.
		/// </summary>
		public void Seal()
		{
			this._isSealed = true;
		}

		#endregion //Seal

		#region ToggleDirection

		// Reverses the direction, and the field's sort state with it; used by the sorting logic on descriptions of the
		// field layout's SortedFields that are already sealed.
		internal void ToggleDirection()
		{
			this._direction = this.GetToggleDirection();

			if (null != this._field)
				FieldSortDescriptionCollection.SetSortStatus(this._field, this._isGroupBy, this);
		}

		#endregion //ToggleDirection

		#region VerifyNotSealed

		private void VerifyNotSealed()
		{
			if (this._isSealed)
				throw new InvalidOperationException("The FieldSortDescription is sealed and can not be modified.");
		}

		#endregion //VerifyNotSealed

		#endregion //Methods
	}
}
