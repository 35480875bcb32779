using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Runs the exports of a data presenter: each one makes a copy of it (a <see cref="DataPresenterExportControl"/>)
	/// and passes the copy's records to the exporter, all at once (<see cref="Export"/>) or a slice at a time from the
	/// dispatcher (<see cref="ExportAsync(IDataPresenterExporterAsync, IExportOptions, bool, TimeSpan, TimeSpan)"/>).
	/// While any runs, the data presenter's ExportStatus is Exporting.
	/// </summary>
	internal class ExportHelper
	{
		#region Constants

		private static readonly TimeSpan DefaultSliceDuration = TimeSpan.FromMilliseconds(50);
		private static readonly TimeSpan DefaultSliceInterval = TimeSpan.FromMilliseconds(10);

		#endregion //Constants

		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private List<ExportOperation> _operations = new List<ExportOperation>();
		private RecordExportStatusControl _statusControl;

		#endregion //Member Variables

		#region Constructor

		internal ExportHelper(DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Properties

		#region InternalStatusControl

		/// <summary>
		/// Returns the control that shows the progress of the asynchronous exports that asked for it, while one runs;
		/// else null.
		/// </summary>
		internal RecordExportStatusControl InternalStatusControl
		{
			get { return this._statusControl; }
		}

		#endregion //InternalStatusControl

		#endregion //Properties

		#region Methods

		#region CancelExport

		/// <summary>
		/// Cancels every asynchronous export of the data presenter (the CancelExport command); returns true if one ran.
		/// </summary>
		internal bool CancelExport(DataPresenterBase dataPresenter)
		{
			if (dataPresenter != this._dataPresenter)
				return false;

			bool canceled = false;

			foreach (ExportOperation operation in this._operations.ToArray())
				canceled |= this.EndOperation(operation, true);

			return canceled;
		}

		/// <summary>
		/// Cancels the asynchronous export that the exporter is doing; returns true if it was running.
		/// </summary>
		internal bool CancelExport(IDataPresenterExporterAsync exporter)
		{
			foreach (ExportOperation operation in this._operations.ToArray())
			{
				if (operation._exporter == exporter)
					return this.EndOperation(operation, true);
			}

			return false;
		}

		#endregion //CancelExport

		#region Export

		/// <summary>
		/// Exports the records right away: the exporter gets every record before this returns.
		/// </summary>
		internal void Export(IDataPresenterExporter exporter, IExportOptions options)
		{
			ExportOperation operation = this.BeginOperation(exporter, options, false);
			bool completed = false;

			try
			{
				while (operation.ProcessNextRecord())
				{
				}

				completed = true;
			}
			finally
			{
				this.EndOperation(operation, !completed);
			}
		}

		#endregion //Export

		#region ExportAsync

		/// <summary>
		/// Starts exporting the records a slice at a time, with the default slice length and pause.
		/// </summary>
		internal void ExportAsync(IDataPresenterExporterAsync exporter, IExportOptions options, bool showExportStatus)
		{
			this.ExportAsync(exporter, options, showExportStatus, DefaultSliceDuration, DefaultSliceInterval);
		}

		/// <summary>
		/// Starts exporting the records a slice at a time: every <paramref name="interval"/> the dispatcher passes records
		/// to the exporter for up to <paramref name="duration"/>.
		/// </summary>
		/// <param name="exporter">The exporter.</param>
		/// <param name="options">The options of the export, or null.</param>
		/// <param name="showExportStatus">True to show the progress over the data area.</param>
		/// <param name="duration">How long a slice may take.</param>
		/// <param name="interval">The pause between slices.</param>
		internal void ExportAsync(IDataPresenterExporterAsync exporter, IExportOptions options, bool showExportStatus, TimeSpan duration, TimeSpan interval)
		{
			if (duration <= TimeSpan.Zero)
				throw new ArgumentOutOfRangeException("duration");

			if (interval < TimeSpan.Zero)
				throw new ArgumentOutOfRangeException("interval");

			ExportOperation operation = this.BeginOperation(exporter, options, showExportStatus);

			// the timer starts as it is created
			operation._duration = duration;
			operation._timer = new DispatcherTimer(interval, DispatcherPriority.Background, delegate(object sender, EventArgs e)
			{
				this.ProcessSlice(operation);
			}, this._dataPresenter.Dispatcher);
		}

		private void ProcessSlice(ExportOperation operation)
		{
			bool completed = false;
			bool failed = true;

			try
			{
				Stopwatch watch = Stopwatch.StartNew();

				while (!completed && watch.Elapsed < operation._duration)
					completed = !operation.ProcessNextRecord();

				failed = false;
			}
			finally
			{
				if (completed || failed)
					this.EndOperation(operation, failed);
				else
					this.UpdateStatusControl();
			}
		}

		#endregion //ExportAsync

		#region BeginOperation

		private ExportOperation BeginOperation(IDataPresenterExporter exporter, IExportOptions options, bool showExportStatus)
		{
			GridUtilities.ValidateNotNull(exporter, "exporter");

			DataPresenterBase dp = this._dataPresenter;

			// end pending edits so the copy sees the committed values
			dp.EndEditMode(true, false);

			ExportOperation operation = new ExportOperation(exporter, showExportStatus);
			operation._exportControl = new DataPresenterExportControl(dp, options);

			this._operations.Add(operation);
			dp.ExportStatus = RecordExportStatus.Exporting;

			if (showExportStatus && null == this._statusControl)
			{
				this._statusControl = new RecordExportStatusControl();
				Grid.SetRowSpan(this._statusControl, 2);
				dp.AddStatusControl(this._statusControl);
			}

			this.UpdateStatusControl();

			try
			{
				exporter.BeginExport(operation._exportControl, options);
			}
			catch
			{
				this.EndOperation(operation, true);
				throw;
			}

			operation.Start();

			return operation;
		}

		#endregion //BeginOperation

		#region EndOperation

		// Ends the operation (once) and returns true if it was running.
		private bool EndOperation(ExportOperation operation, bool canceled)
		{
			if (!this._operations.Remove(operation))
				return false;

			if (null != operation._timer)
				operation._timer.Stop();

			try
			{
				operation._exporter.EndExport(canceled);
			}
			finally
			{
				operation._exportControl.DataSource = null;

				if (this._operations.Count == 0)
					this._dataPresenter.ExportStatus = RecordExportStatus.NotExporting;

				this.UpdateStatusControl();
			}

			return true;
		}

		#endregion //EndOperation

		#region UpdateStatusControl

		private void UpdateStatusControl()
		{
			if (null == this._statusControl)
				return;

			int count = 0;
			bool shown = false;

			foreach (ExportOperation operation in this._operations)
			{
				if (operation._showExportStatus)
				{
					shown = true;
					count += operation._processedRecordCount;
				}
			}

			if (shown)
			{
				this._statusControl.ProcessedRecordCount = count;
				return;
			}

			this._dataPresenter.RemoveStatusControl(this._statusControl);
			this._statusControl = null;
		}

		#endregion //UpdateStatusControl

		#endregion //Methods

		#region ExportOperation Class

		// One export: the copy being walked and the position of the walk (an enumerator per nesting level).
		private class ExportOperation
		{
			internal IDataPresenterExporter _exporter;
			internal bool _showExportStatus;
			internal DataPresenterExportControl _exportControl;
			internal DispatcherTimer _timer;
			internal TimeSpan _duration;
			internal int _processedRecordCount;
			private Stack<IEnumerator<Record>> _enumerators = new Stack<IEnumerator<Record>>();

			internal ExportOperation(IDataPresenterExporter exporter, bool showExportStatus)
			{
				this._exporter = exporter;
				this._showExportStatus = showExportStatus;
			}

			internal void Start()
			{
				RecordCollectionBase records = this._exportControl.RecordManager.Current;

				if (null != records)
					this._enumerators.Push(records.GetEnumerator());
			}

			// Passes the next shown record (parents before children) to the exporter; false when there is none left.
			internal bool ProcessNextRecord()
			{
				while (this._enumerators.Count > 0)
				{
					IEnumerator<Record> enumerator = this._enumerators.Peek();

					if (!enumerator.MoveNext())
					{
						this._enumerators.Pop().Dispose();
						continue;
					}

					Record record = enumerator.Current;

					if (null == record || record.VisibilityResolved == Visibility.Collapsed)
						continue;

					this._exporter.ProcessRecord(record);
					this._processedRecordCount++;

					RecordCollectionBase children = record.IsExpanded ? record.ChildRecordsInternal : null;

					if (null != children && children.Count > 0)
						this._enumerators.Push(children.GetEnumerator());

					return true;
				}

				return false;
			}
		}

		#endregion //ExportOperation Class
	}
}
