// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Controls
{
	#region SpecialFilterOperands

	/// <summary>
	/// The special operands a <see cref="ComparisonCondition"/> can compare with.
	/// </summary>
	public static class SpecialFilterOperands
	{
		#region Blanks

		/// <summary>
		/// Matches the blank values (null, DBNull and empty text); with <see cref="ComparisonOperator.NotEquals"/>, the others.
		/// </summary>
		public static readonly SpecialFilterOperandBase Blanks = new BlanksOperand();

		private class BlanksOperand : SpecialFilterOperandBase
		{
			public override string Name
			{
				get { return "Blanks"; }
			}

			public override bool IsMatch(ComparisonOperator comparisonOperator, object value)
			{
				bool isBlank = ValueConversionHelper.IsNullOrEmpty(value);

				return ComparisonOperator.NotEquals == comparisonOperator ? !isBlank : isBlank;
			}

			// shown as the operand lists name it
			public override string ToString()
			{
				return Resources.GetString("SpecialFilterOperand_Blanks");
			}
		}

		#endregion //Blanks
	}

	#endregion //SpecialFilterOperands
}
