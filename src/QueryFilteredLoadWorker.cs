#region Using
using System;
using System.Collections.Generic;
using System.Text;
using Library.BasePanels.Components;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Task;
using NewEventArgs=PELDEBEX.Client.Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Task.Task>;
using Library.BasePanels;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Framework.Business;
#endregion

namespace PELDEBEX.Client.Task.Components
{
    /// <summary>
    /// Asynchronous worker to load the tasks on the panel that I own
    /// </summary>
    public class QueryFilteredLoadWorker :
        QueryWorker<ServerCluster.Task.Task>
    {
        /// <summary>
        /// Query by entity
        /// </summary>
        public EntityBase Entity { get; set; }

        /// <summary>
        /// Query by parent entity
        /// </summary>
        public EntityBase ParentEntity { get; set; }

        /// <summary>
        /// Paramterized constructor
        /// </summary>
        /// <param name="host"></param>
        public QueryFilteredLoadWorker(ITreeListHost<NewEventArgs> host) 
            : base(host, ServerProvider.Server.TaskDB, ItemType.Task)
        {
        }

        /// <summary>
        /// Connect to the database to load the items that we need
        /// </summary>
        /// <param name="fromTimestamp"></param>
        /// <returns></returns>
        protected override IList<NewEventArgs> LoadDB(DateTime fromTimestamp)
        {
            //Get the filter
            var filter = TaskFilter.InstanceOf();
            // The same loaded filter feeds both the server query and the date check below, keeping
            // them in step for one pass.
            filter.LoadConfig();

            //Get the items
            var items = GetItems(filter, fromTimestamp);

            //Now parse this into a new list and return
            var retVal = new List<NewEventArgs>();
            // Date choices are applied here on the client, after the server query, because they
            // are compared as display strings.
            foreach (var item in items)
            {
                //Check if it passes filter
                if (DoesPassFilter(filter.StartDate, filter.EndDate, item))
                    retVal.Add(GetArgs(item));
            }   //End of for loop
            return retVal;
        }

        /// <summary>
        /// Helper method to fill the filter into the actual items
        /// </summary>
        /// <param name="fromTimestamp"></param>
        /// <returns></returns>
        protected IEnumerable<ServerCluster.Task.Task> GetItems(TaskFilter filter, DateTime fromTimestamp)
        {
            //Get the items
            var tasks =
                ServerProvider.Server.TaskDB.ReadAllFilteredQuery(
                    filter.Types,
                    filter.Priorities,
                    filter.Statuses,
                    filter.Users,
                    Entity,
                    ParentEntity);

            //Now create a list
            var retVal = new List<ServerCluster.Task.Task>();
            // Entity is read without a null check just below, so it must be set before the worker
            // runs.
            retVal.AddRange(tasks);

            //Now see if we need to get the contact items too
            if (Entity.EntityType == EntityType.Contact &&
                filter.ShowContactsTasks)
            {
                //Now get the items
                var contactsItems = GetContactsItems(filter);

                //Add to the total return
                if (contactsItems != null) retVal.AddRange(contactsItems);
            }

            //Now return
            return retVal;
        }

        /// <summary>
        /// Helper method to get all the tasks for the
        /// contact
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private IEnumerable<ServerCluster.Task.Task> GetContactsItems(TaskFilter filter)
        {
            // Any failure in the relation lookups yields an empty list, so the main query's
            // results still show.
            try
            {
                //Get all the GUIDS in the relation
                Guid[] guids = Shared.EntityRelationDB.ListAllIds(EntityType.Contact,
                    Entity.Id, EntityType.Client,
                    EntityRelationType.Child);

                //Flag to check if we need action
                if (guids == null)
                    return new List<ServerCluster.Task.Task>();

                //Parse all and get tasks
                var contactsItems = new List<ServerCluster.Task.Task>();
                foreach (Guid guid in guids)
                {
                    // Each related id is looked up as a Client entity; ids whose item no longer
                    // loads are skipped.
                    var company = new EntityBase(EntityType.Client, guid);
                    // The cast throws if the entity item is not a ContactItem; that falls to the
                    // catch and drops every linked task gathered so far.
                    var companyItem = (ContactItem)Shared.CommonDB.GetEntityItem(company);
                    if (companyItem == null) continue;

                    //Now parse and get items
                    IEnumerable<ServerCluster.Task.Task> items =
                        ServerProvider.Server.TaskDB.
                            ReadAllFilteredQuery(
                                filter.Types,
                                filter.Priorities,
                                filter.Statuses,
                                filter.Users,
                                company,
                                null);
                    // A task linked to both the contact and a company is not removed, so it can be
                    // listed twice.
                    contactsItems.AddRange(items);

                }   //End of for each loop
                return contactsItems;
            }
            catch { return new List<ServerCluster.Task.Task>(); }
        }

        /// <summary>
        /// Does this pass the filter?
        /// </summary>
        /// <param name="startDateInput"></param>
        /// <param name="endDateInput"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        protected virtual bool DoesPassFilter(
            string startDateInput, 
            string endDateInput, 
            ServerCluster.Task.Task task)
        {
            //If before today - then start date be before now
            if (startDateInput == LanguageService.GetString("Task.Filter.BeforeToday"))
            {
                //If start date is not before now, then this is no 
                //good
                if (task.StartDate >= DateTime.UtcNow) return false;
            }

            //Check for end
            if (endDateInput == LanguageService.GetString("Task.Filter.Overdue"))
            {
                //If the end-date is not passed, then this is not 
                //overdue
                if (DateTime.UtcNow <= task.EndDate) return false;
            }

            //Check for today start dates
            if (startDateInput == LanguageService.GetString("Task.Filter.Today"))
            {
                //Check only if any values are same
                if (task.StartDate.DayOfYear != DateTime.UtcNow.DayOfYear ||
                    task.StartDate.Year != DateTime.UtcNow.Year)
                    return false;
            }

            //Check for today end dates
            if (endDateInput == LanguageService.GetString("Task.Filter.Today"))
            {
                //Check only if any values are same
                if (task.EndDate.DayOfYear != DateTime.UtcNow.DayOfYear ||
                    task.EndDate.Year != DateTime.UtcNow.Year)
                    return false;
            }

            //Check for tomorrow start
            if (startDateInput == LanguageService.GetString("Task.Filter.Tomorrow"))
            {
                //Check only if any values
                if (!IsDayTomorrow(task.StartDate)) return false;
            }

            //Check for tomorrow end
            if (endDateInput == LanguageService.GetString("Task.Filter.Tomorrow"))
            {
                //Check only if any values
                if (!IsDayTomorrow(task.EndDate)) return false;
            }

            //Check for next-week
            if (startDateInput == LanguageService.GetString("Task.Filter.NextWeek"))
            {
                //Check for the start day
                if (!IsNextWeek(task.StartDate)) return false;
            }

            //Check for the end day
            if (endDateInput == LanguageService.GetString("Task.Filter.NextWeek"))
            {
                //Check for end day
                if (!IsNextWeek(task.EndDate)) return false;
            }

            //Check for this month
            if (startDateInput == LanguageService.GetString("Task.Filter.ThisMonth"))
            {
                //Check for false
                if (task.StartDate.Month != DateTime.UtcNow.Month ||
                    task.StartDate.Year != DateTime.UtcNow.Year)
                    return false;
            }

            //Check for this month
            if (endDateInput == LanguageService.GetString("Task.Filter.ThisMonth"))
            {
                //Check for false
                if (task.EndDate.Month != DateTime.UtcNow.Month ||
                    task.EndDate.Year != DateTime.UtcNow.Year)
                    return false;
            }

            //All test pass
            return true;
        }

        /// <summary>
        /// Helper method to get the start of the week
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private int GetStartOfWeek(DateTime input)
        {
            // Day of year minus weekday gives the day-of-year of that week's Sunday. For a
            // Wednesday on day 10 it is 10 - 3 = 7; early January can go to zero or below.
            return input.DayOfYear - (int)input.DayOfWeek;
        }

        /// <summary>
        /// Helper method to determine if a particular input
        /// falls on tomorrow
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private bool IsDayTomorrow(DateTime input)
        {
            //Load tomorrow
            DateTime tomorrow = DateTime.UtcNow.AddDays(1);

            //Run a normal check
            if (input.DayOfYear == tomorrow.DayOfYear &&
                input.Year == tomorrow.Year) return true;

            //Run a special check for the turn of the year
            if(input.DayOfYear == 1 && tomorrow.DayOfYear == 1 &&
                input.Year == tomorrow.Year)
            {
                // Covers input on 1 Jan while today is 31 Dec.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Helper method to determine if a particular input
        /// falls on next week
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private bool IsNextWeek(DateTime input)
        {
            //Load a week from now
            DateTime weekFromNow = DateTime.UtcNow.AddDays(7);

            //Load both start days
            int inputWeekStart = GetStartOfWeek(input);
            // Both dates reduce to a Sunday index so that any two days in the same
            // Sunday-to-Saturday week compare equal.
            int nextWeekStart = GetStartOfWeek(weekFromNow);

            //Run a normal check
            if (inputWeekStart == nextWeekStart &&
                input.Year == weekFromNow.Year) return true;

            //Run a special check for a week that starts in December and runs into the new year
            if (inputWeekStart == nextWeekStart + (DateTime.IsLeapYear(input.Year) ? 366 : 365) &&
                weekFromNow.DayOfYear <= 7 && input.Year == (weekFromNow.Year - 1))
            {
                // The week of a date in early January a week from now can start in December, so
                // the December days of that week still count.
                return true;
            }

            // Only the week holding the date seven days ahead matches, not a fixed calendar
            // window.
            return false;
        }
    }
}
