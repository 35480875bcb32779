// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace Infragistics.Windows.Controls
{
	#region ConditionGroup

	/// <summary>
	/// A collection of conditions combined with a <see cref="LogicalOperator"/>; itself a condition, so groups nest.
	/// </summary>
	public class ConditionGroup : ObservableCollection<ICondition>, ICondition, ICloneable
	{
		#region Member Variables

		private LogicalOperator _logicalOperator = LogicalOperator.And;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new, empty <see cref="ConditionGroup"/> that combines its conditions with <see cref="Controls.LogicalOperator.And"/>.
		/// </summary>
		public ConditionGroup()
		{
		}

		#endregion //Constructor

		#region Properties

		#region LogicalOperator

		/// <summary>
		/// Gets or sets how the conditions combine.
		/// </summary>
		public LogicalOperator LogicalOperator
		{
			get { return this._logicalOperator; }
			set
			{
				if (value != this._logicalOperator)
				{
					this._logicalOperator = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LogicalOperator"));
				}
			}
		}

		#endregion //LogicalOperator

		#endregion //Properties

		#region Methods

		#region InsertItem

		/// <summary>
		/// Inserts a condition; null conditions and the group itself are refused.
		/// </summary>
		protected override void InsertItem(int index, ICondition item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			if (object.ReferenceEquals(item, this))
				throw new ArgumentException("A condition group cannot contain itself.", "item");

			base.InsertItem(index, item);
		}

		#endregion //InsertItem

		#region IsMet

		/// <summary>
		/// Returns whether <paramref name="value"/> meets all (And) or any (Or) of the conditions; an empty group is always met.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
		public bool IsMet(object value)
		{
			if (this.Count == 0)
				return true;

			bool isAnd = this._logicalOperator == LogicalOperator.And;

			foreach (ICondition condition in this)
			{
				bool met = condition.IsMet(value);

				if (isAnd && !met)
					return false;

				if (!isAnd && met)
					return true;
			}

			return isAnd;
		}

		#endregion //IsMet

		#region ToString

		/// <summary>
		/// Returns the descriptions of the conditions joined by the logical operator.
		/// </summary>
		public override string ToString()
		{
			string separator = this._logicalOperator == LogicalOperator.And ? " And " : " Or ";
			StringBuilder sb = new StringBuilder();

			foreach (ICondition condition in this)
			{
				if (sb.Length > 0)
					sb.Append(separator);

				if (condition is ConditionGroup && ((ConditionGroup)condition).Count > 1)
					sb.Append('(').Append(condition).Append(')');
				else
					sb.Append(condition);
			}

			return sb.ToString();
		}

		#endregion //ToString

		#endregion //Methods

		#region ICloneable Members

		object ICloneable.Clone()
		{
			ConditionGroup clone = new ConditionGroup();

			clone._logicalOperator = this._logicalOperator;

			foreach (ICondition condition in this)
			{
				ICloneable cloneable = condition as ICloneable;

				clone.Add(null != cloneable ? (ICondition)cloneable.Clone() : condition);
			}

			return clone;
		}

		#endregion //ICloneable Members
	}

	#endregion //ConditionGroup
}
