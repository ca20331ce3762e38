#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
#endregion

namespace Library.BasePanels
{
    /// <summary>
    /// Asynchronous worker that loads items and hands them to the host
    /// </summary>
    public abstract class LoadWorker<T> : BackgroundWorker
    {
        /// <summary>
        /// The host that shows the loaded items
        /// </summary>
        private ITreeListHost<NewEventArgs<T>> Host { get; set; }

        /// <summary>
        /// Keep the records already shown? Then each run after the first searches only from the
        /// time the previous run began, and the host adds to its nodes instead of replacing them
        /// </summary>
        public bool KeepAllRecord { get; set; }

        /// <summary>
        /// When the previous successful run began
        /// </summary>
        private DateTime LastRun { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="host"></param>
        /// <param name="db"></param>
        /// <param name="itemType"></param>
        protected LoadWorker(ITreeListHost<NewEventArgs<T>> host, object db, ItemType itemType)
        {
            Host = host;
        }

        /// <summary>
        /// Load on the worker thread
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            var started = DateTime.UtcNow;
            e.Result = LoadDB(KeepAllRecord ? LastRun : DateTime.MinValue);
            LastRun = started;
        }

        /// <summary>
        /// Hand the loaded items to the host, unless the run failed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null) Host.LoadNodes((IList<NewEventArgs<T>>)e.Result, KeepAllRecord);
            base.OnRunWorkerCompleted(e);
        }

        /// <summary>
        /// Connect to the database to load the items changed since the timestamp
        /// </summary>
        /// <param name="fromTimestamp"></param>
        /// <returns></returns>
        protected abstract IList<NewEventArgs<T>> LoadDB(DateTime fromTimestamp);

        /// <summary>
        /// Wrap an item for the host
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected NewEventArgs<T> GetArgs(T item)
        {
            return new NewEventArgs<T>(item);
        }
    }
}
