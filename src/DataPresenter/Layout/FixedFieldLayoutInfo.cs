namespace Infragistics.Windows.DataPresenter.Internal
{
	/// <summary>
	/// What the field layout holds in the way of fixed fields: whether any (top level) field is fixed to an edge and
	/// whether any can be fixed. Worked out again when the field layout's fixed field version changes.
	/// </summary>
	internal class FixedFieldLayoutInfo
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private int _verifiedVersion = -1;
		private bool _hasFixedFields;
		private bool _hasFixableFields;

		#endregion //Member Variables

		#region Constructor

		internal FixedFieldLayoutInfo(FieldLayout fieldLayout)
		{
			GridUtilities.ValidateNotNull(fieldLayout);

			this._fieldLayout = fieldLayout;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns true if a field can be fixed.
		/// </summary>
		internal bool HasFixableFields
		{
			get
			{
				this.Verify();
				return this._hasFixableFields;
			}
		}

		/// <summary>
		/// Returns true if a field is fixed to the near or far edge.
		/// </summary>
		internal bool HasFixedFields
		{
			get
			{
				this.Verify();
				return this._hasFixedFields;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Called when the rows and columns of the field positions were swapped: the fixed state is worked out again.
		/// </summary>
		internal void FlipFieldPositions()
		{
			this._verifiedVersion = -1;
		}

		private void Verify()
		{
			FieldLayout fl = this._fieldLayout;
			int version = fl.FixedFieldVersion;

			if (version == this._verifiedVersion)
				return;

			this._verifiedVersion = version;
			this._hasFixedFields = this._hasFixableFields = false;

			DataPresenterBase dp = fl.DataPresenter;

			if (null == dp || !dp.IsFixedFieldsSupportedResolved)
				return;

			foreach (FieldItem fi in fl.FieldItems)
			{
				if (!fi.IsInLayout || fi.VisibilityResolved == System.Windows.Visibility.Collapsed)
					continue;

				if (fi.ActualFixedLocation != FixedFieldLocation.Scrollable)
					this._hasFixedFields = true;

				if (fi.AllowFixingResolved != AllowFieldFixing.No)
					this._hasFixableFields = true;
			}
		}

		#endregion //Methods
	}
}
