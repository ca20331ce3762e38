#region Using
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
#endregion

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The saved task filter, in TaskFilter.xml beside the program
    /// </summary>
    public class TaskFilter
    {
        private static readonly TaskFilter Instance = new TaskFilter();

        public bool AssignedToMe { get; set; }
        public bool CreatedByMe { get; set; }
        public bool SharedToMe { get; set; }
        public bool ShowContactsTasks { get; set; }

        /// <summary>
        /// Ids to match; empty means any
        /// </summary>
        public List<Guid> Types { get; set; } = new List<Guid>();
        public List<Guid> Priorities { get; set; } = new List<Guid>();
        public List<Guid> Statuses { get; set; } = new List<Guid>();
        public List<Guid> Users { get; set; } = new List<Guid>();

        /// <summary>
        /// Date choices, as display texts
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// The one filter
        /// </summary>
        /// <returns></returns>
        public static TaskFilter InstanceOf()
        {
            return Instance;
        }

        /// <summary>
        /// Read the saved filter into this one
        /// </summary>
        public void LoadConfig()
        {
            TaskFilter saved;
            using (var stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "TaskFilter.xml")))
                saved = (TaskFilter)new XmlSerializer(typeof(TaskFilter)).Deserialize(stream);

            //Copy every saved member
            foreach (var property in typeof(TaskFilter).GetProperties())
                property.SetValue(this, property.GetValue(saved));
        }
    }
}
