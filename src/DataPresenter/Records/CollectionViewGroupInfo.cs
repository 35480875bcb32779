using System;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The <see cref="GroupInfo"/> of a group-by record that stands for a group of a collection view.
	/// </summary>
	internal class CollectionViewGroupInfo : GroupInfo
	{
		#region Member Variables

		private CollectionViewGroup _group;

		#endregion //Member Variables

		#region Constructor

		internal CollectionViewGroupInfo( CollectionViewGroup group )
		{
			if ( null == group )
				throw new ArgumentNullException( "group" );

			this._group = group;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the number of items in the group (the items of its sub-groups included).
		/// </summary>
		internal override int ChildCount
		{
			get { return this._group.ItemCount; }
		}

		/// <summary>
		/// Returns the group of the collection view.
		/// </summary>
		internal CollectionViewGroup CollectionViewGroup
		{
			get { return this._group; }
		}

		/// <summary>
		/// Returns null: the group-by record describes the group from its value.
		/// </summary>
		internal override string Description
		{
			get { return null; }
		}

		/// <summary>
		/// Returns the name of the group, i.e. the value its items share.
		/// </summary>
		internal override object Value
		{
			get { return this._group.Name; }
		}

		#endregion //Properties
	}
}
