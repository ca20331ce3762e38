#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using Library.BasePanels;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Task;
using PELDEBEX.Client.Global;
using NewEventArgs=PELDEBEX.Client.Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Task.Task>;

#endregion

namespace PELDEBEX.Client.Task.Components
{
    /// <summary>
    /// Asynchronous worker to load the tasks on the panel that I own
    /// </summary>
    public class MyFilteredLoadWorker :
        LoadWorker<ServerCluster.Task.Task>
    {
        /// <summary>
        /// Show tasks that I own?
        /// </summary>
        private bool ShowMine { get; set; }

        /// <summary>
        /// Show tasks that I gave to others?
        /// </summary>
        private bool ShowOthers { get; set; }

        /// <summary>
        /// Show tasks that are shared to me?
        /// </summary>
        private bool ShowShared { get; set; }

        /// <summary>
        /// Paramterized constructor
        /// </summary>
        /// <param name="host"></param>
        public MyFilteredLoadWorker(ITreeListHost<NewEventArgs> host) 
            : base(host, ServerProvider.Server.TaskDB, ItemType.Task)
        {
            //see the base for information - this is used to set the default value for the 
            //searching
            KeepAllRecord = true;
        }

        /// <summary>
        /// Connect to the database to load the items that we need
        /// </summary>
        /// <param name="fromTimestamp"></param>
        /// <returns></returns>
        protected override IList<NewEventArgs> LoadDB(DateTime fromTimestamp)
        {
            //Get the items
            var items = GetItems(fromTimestamp);

            //Now parse this into a new list and return
            var retVal = new List<NewEventArgs>();
            // Each task is wrapped as it comes, so an empty result gives an empty list and never a
            // null.
            foreach (var item in items)
                retVal.Add(GetArgs(item));

            return retVal;
        }

        /// <summary>
        /// Helper method to fill the filter into the actual items
        /// </summary>
        /// <param name="fromTimestamp"></param>
        /// <returns></returns>
        protected IEnumerable<ServerCluster.Task.Task> GetItems(DateTime fromTimestamp)
        {
            //Load the filter
            var filter = TaskFilter.InstanceOf();
            // The filter is reloaded on every pass, so the three flags below reflect saved
            // settings as of this load.
            filter.LoadConfig();

            //Load the filter members
            ShowMine = filter.AssignedToMe;
            // CreatedByMe drives the tasks given to others; the property names and the flags do
            // not match one to one.
            ShowOthers = filter.CreatedByMe;
            ShowShared = filter.SharedToMe;

            //Now set the return value
            var retVal = new List<ServerCluster.Task.Task>();

            //Now add based on show values
            if (ShowMine) retVal.AddRange(
                ServerProvider.Server.TaskDB.ReadAllFilteredAssignedToMe(
                    new List<Guid>(), 
                    new List<Guid>(), 
                    new List<Guid>(), 
                    Global.Global.LoginUserId, 
                    fromTimestamp));

            // The three reads are appended, so a task that is both assigned to and created by the
            // user comes twice; it is kept once on return.
            if (ShowOthers) retVal.AddRange(
                ServerProvider.Server.TaskDB.ReadAllFilteredCreatedByMe(
                    new List<Guid>(), 
                    new List<Guid>(), 
                    new List<Guid>(), 
                    Global.Global.LoginUserId, 
                    fromTimestamp));

            // All three reads pass empty type, priority and status lists; only the user id and
            // timestamp narrow them. With every flag off the result is empty.
            if (ShowShared) retVal.AddRange(
                ServerProvider.Server.TaskDB.ReadAllFilteredSharedToMe(
                    new List<Guid>(), 
                    new List<Guid>(), 
                    new List<Guid>(), 
                    Global.Global.LoginUserId, 
                    fromTimestamp));

            //Now return
            return retVal.DistinctBy(task => task.Id);
        }
    }
}
