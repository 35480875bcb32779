// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Windows.Editors
{
	#region SectionsCollection

	/// <summary>
	/// The sections of the mask of a <see cref="XamMaskedEditor"/> in order (see <see cref="XamMaskedEditor.Sections"/>);
	/// it notifies when the mask changes and the sections are replaced.
	/// </summary>
	public class SectionsCollection : ObservableCollection<SectionBase>
	{
		#region Constructor

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public SectionsCollection()
		{
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Replaces the sections with the ones given.
		/// </summary>
		internal void Reset(IEnumerable<SectionBase> sections)
		{
			this.ClearItems();

			foreach (SectionBase section in sections)
				this.Add(section);
		}

		#endregion //Methods
	}

	#endregion //SectionsCollection
}
