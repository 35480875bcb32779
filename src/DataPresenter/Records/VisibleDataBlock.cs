using System;
using System.Collections.Generic;
using Infragistics.Collections;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region VisibleDataBlock
	/// <summary>
	/// Represents a block of grid data that is currently visible in the grid.
	/// </summary>
	public class VisibleDataBlock
	{
		#region Member Variables

		private List<DataRecord> _records;
		private List<FieldItem> _fields;
		private RecordManager _recordManager;

		#endregion //Member Variables
		
		#region Cache Management

		private static int g_CreateCount;

		internal class VisibleDataBlockCache
		{
			// Need to avoid a memory leak so use weak references.
			//
			private WeakList<DataRecord> _records;
			private WeakList<FieldItem> _fields;

			internal VisibleDataBlockCache()
			{
				_records = new WeakList<DataRecord>();
				_fields = new WeakList<FieldItem>();
			}

			internal void ClearLists()
			{
				_records.Clear();
				_fields.Clear();
			}

			internal void Initialize(VisibleDataBlock block)
			{
				this.ClearLists();
				_records.AddRange(block._records);
				_fields.AddRange(block._fields);
			}

			internal bool IsSame(VisibleDataBlock block)
			{
				if (!GridUtilities.CompareLists(_records, block._records) ||
					!GridUtilities.CompareLists(_fields, block._fields)
					)
					return false;

				return true;
			}
		}
		#endregion //Cache Management

		#region Constructor

		private VisibleDataBlock() { }

		#endregion //Constructor

		#region Methods

		#region Internal Methods

		#region CacheVisibleBlockInfo

		internal static void CacheVisibleBlockInfo(DataPresenterBase dp, List<VisibleDataBlock> blocks)
		{
			// since the caller should be doing the locking, we should not do it here
			//
			List<VisibleDataBlockCache> list = dp._lastVisibleDataBlocks;

			if (list == null)
				dp._lastVisibleDataBlocks = list = new List<VisibleDataBlockCache>();

			int i = 0;

			for (int len = blocks.Count; i < len; i++)
			{
				if (i == list.Count)
					list.Add(new VisibleDataBlockCache());

				list[i].Initialize(blocks[i]);
			}

			for (int len = blocks.Count; i < list.Count; i++)
				list[i].ClearLists();

			list.RemoveRange(blocks.Count, list.Count - blocks.Count);
		}

		#endregion //CacheVisibleBlockInfo

		#region Create

		internal static List<VisibleDataBlock> Create(DataPresenterBase dp)
		{
			List<RecordPresenter> visibleRecordPresenters = dp.GetRecordPresentersInView(true, false, false, true);
			return Create(visibleRecordPresenters);
		}

		#endregion //Create

		#region Create(recordpresenters)

		internal static List<VisibleDataBlock> Create(List<RecordPresenter> recordPresenters)
		{
			List<VisibleDataBlock> blocks = new List<VisibleDataBlock>();
			Dictionary<RecordManager, VisibleDataBlock> recordManagerToDataBlock = new Dictionary<RecordManager, VisibleDataBlock>();

			VisibleDataBlock lastBlock = null;

			for (int recordPresenterIndex = 0, recordPresenterCount = recordPresenters.Count; recordPresenterIndex < recordPresenterCount; recordPresenterIndex++)
			{
				RecordPresenter recordPresenter = recordPresenters[recordPresenterIndex];

				if (recordPresenter is DataRecordPresenter)
				{
                    DataRecordPresenter drp = recordPresenter as DataRecordPresenter;

					DataRecord record = drp.Record as DataRecord;

					// we only need data records
					if (record != null && record.IsDataRecord)
					{
						RecordManager cm = record.RecordManager;

						if (null == lastBlock || lastBlock._recordManager != cm)
						{
							if (!recordManagerToDataBlock.TryGetValue(cm, out lastBlock))
							{
								lastBlock = new VisibleDataBlock();
								lastBlock._recordManager = cm;

								blocks.Add(lastBlock);
								recordManagerToDataBlock[cm] = lastBlock;
							}
						}

						if (lastBlock._records == null)
							lastBlock._records = new List<DataRecord>();

						lastBlock._records.Add(record);

						// get the first record presenter's list of fields
						if (lastBlock._fields == null)
						{
							// Since we are iterating the record presenter desc already we can just
							// get the panel from it rather than re-run the visual search over again.
							//
                            VirtualizingDataRecordCellPanel panel = null;

                            if (drp != null)
                                panel = drp.AssociatedVirtualizingDataRecordCellPanel;

                            if (panel == null)
                                panel = Utilities.GetDescendantFromType<VirtualizingDataRecordCellPanel>(recordPresenter, true, null);

							if (panel != null)
								lastBlock._fields = panel.GetFieldsInView(null);
							else
								lastBlock._fields = new List<FieldItem>();
						}
					}
				}
			}

			return blocks;
		}

		#endregion //Create(recordpresenters)

		#region RaiseCellsInViewChanged

		internal static void RaiseCellsInViewChanged(DataPresenterBase dp)
		{
			List<VisibleDataBlock> currentVisibleBlocks = Create(dp);
			List<VisibleDataBlockCache> lastVisibleBlocks = dp._lastVisibleDataBlocks;
	
			if (lastVisibleBlocks != null)
			{
				if (lastVisibleBlocks.Count == currentVisibleBlocks.Count)
				{
					bool isChanged = false;
					for (int i = 0, count = lastVisibleBlocks.Count; i < count; i++)
					{
						if (!lastVisibleBlocks[i].IsSame(currentVisibleBlocks[i]))
						{
							isChanged = true;
							break;
						}
					}

					if (!isChanged)
						return;
				}
			}

			// Seems like in some cases the values from the getter of CellsInView property are not always
			// what this method sees as the current visible blocks. To work around that issue, cache the
			// current visible blocks we know of and the getter CellsInView property from the actual same
			// cache.
			//
			CacheVisibleBlockInfo(dp, currentVisibleBlocks);

			CellsInViewChangedEventArgs ccva = new CellsInViewChangedEventArgs(currentVisibleBlocks);
			dp.RaiseCellsInViewChanged(ccva);			
		}

		#endregion //RaiseCellsInViewChanged
		#endregion //Internal Methods
		#endregion //Methods

		#region Properties

		#region Public Properties

		#region Fields

		/// <summary>
		/// Returns a list of objects describing the <see cref="Field"/> items within the block.
		/// </summary>
		public List<FieldItem> Fields
		{
			get { return this._fields; }
		}
		#endregion //Fields

		#region RecordManager

		/// <summary>
		/// Identifies the <see cref="RecordManager"/> to which the data records belong.
		/// </summary>
		public RecordManager RecordManager
		{
			get { return this._recordManager; }
		} 
		#endregion //RecordManager

		#region Records
		
		/// <summary>
		/// The data records from the <see cref="DataSource"/> that are currently visible. The list does not include 
		/// Cells in the view that are part of summary records for example. Any data records that are partially 
		/// visible are included in the list.
		/// </summary>
		public List<DataRecord> Records
		{
			get { return this._records; }
		} 
		#endregion //Records

		#endregion //Public Properties

		#endregion //Properties
	}

	#endregion //VisibleDataBlock
}
