/*
 * Checks the two task load workers against a fresh in-memory server and a TaskFilter.xml written
 * at the start of each test. The class is the host: LoadNodes records each hand-off as the joined
 * subjects and the keep flag, so a test checks both what loaded and whether it joins or replaces
 * the shown nodes. xUnit builds a new instance per test, so the constructor's new server and the
 * empty loads list reset state for each test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Client.Task.Components;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster;
using PELDEBEX.ServerCluster.Common;
using Xunit;
using Task = PELDEBEX.ServerCluster.Task.Task;

// The tests share the server and the filter file, so they run one at a time, in this one class.
public class WorkerTests : ITreeListHost<NewEventArgs<Task>>
{
    private static readonly Guid Me = Guid.NewGuid(), Other = Guid.NewGuid();
    /// <summary>
    /// One entry per successful run; a failed run adds none because LoadWorker skips the host.
    /// </summary>
    private readonly List<(string Subjects, bool Keep)> loads = new List<(string, bool)>();
    private readonly EntityBase contact = new EntityBase(EntityType.Contact, Guid.NewGuid());

    public WorkerTests()
    {
        ServerProvider.Server = new Server();
        PELDEBEX.Client.Global.Global.LoginUserId = Me;
    }

    public void LoadNodes(IList<NewEventArgs<Task>> nodes, bool keepExisting) =>
        loads.Add((string.Join(", ", nodes.Select(n => n.Item.Subject)), keepExisting));

    /// <summary>
    /// Returns the run's error instead of throwing; the ten-second wait fails the test rather than
    /// hanging it.
    /// </summary>
    private static Exception Run(BackgroundWorker worker)
    {
        Exception error = null;
        var done = new ManualResetEventSlim();
        worker.RunWorkerCompleted += (sender, e) => { error = e.Error; done.Set(); };
        worker.RunWorkerAsync();
        Assert.True(done.Wait(10000));
        return error;
    }

    /// <summary>
    /// File.Create overwrites the previous test's file; properties left unset come back as their
    /// defaults when LoadConfig reads it.
    /// </summary>
    private static void Save(TaskFilter filter)
    {
        using var stream = File.Create(Path.Combine(AppContext.BaseDirectory, "TaskFilter.xml"));
        new XmlSerializer(typeof(TaskFilter)).Serialize(stream, filter);
    }

    /// <summary>
    /// The collection initializer adds sharedTo to the task's own list, so a task given none is
    /// shared to Guid.Empty; start and end take the same date.
    /// </summary>
    private static void Add(string subject, EntityBase entity = null, Guid assignedTo = default,
        Guid createdBy = default, Guid sharedTo = default, DateTime date = default) =>
        ServerProvider.Server.TaskDB.Tasks.Add(new Task { Subject = subject, Entity = entity, AssignedTo = assignedTo,
            CreatedBy = createdBy, SharedTo = { sharedTo }, StartDate = date, EndDate = date });

    [Theory]
    [InlineData(true, false, false, "Assigned")]
    [InlineData(false, true, false, "Created")]
    [InlineData(false, false, true, "Shared")]
    [InlineData(false, false, false)]
    public void MyTasksFollowTheSavedFlags(bool assigned, bool created, bool shared, params string[] expected)
    {
        Save(new TaskFilter { AssignedToMe = assigned, CreatedByMe = created, SharedToMe = shared });
        Add("Assigned", assignedTo: Me, createdBy: Other);
        Add("Created", assignedTo: Other, createdBy: Me);
        Add("Shared", assignedTo: Other, createdBy: Other, sharedTo: Me);
        Add("Of another user", assignedTo: Other, createdBy: Other, sharedTo: Other);

        Assert.Null(Run(new MyFilteredLoadWorker(this)));
        // The worker reports a keep flag of true; with no flags set, the single load is still made
        // and its subjects join to an empty string.
        Assert.Equal((string.Join(", ", expected), true), Assert.Single(loads));
    }

    /// <summary>
    /// Old is stamped before the first run begins and New after it, so the second run, searching
    /// from that start, hands over only New and again keeps what is shown.
    /// </summary>
    [Fact]
    public void MyTasksSecondRunHandsOnlyWhatChangedSinceTheFirstBegan()
    {
        Save(new TaskFilter { AssignedToMe = true });
        Add("Old", assignedTo: Me);
        var worker = new MyFilteredLoadWorker(this);
        Assert.Null(Run(worker));
        Add("New", assignedTo: Me);
        Assert.Null(Run(worker));
        Assert.Equal(new[] { ("Old", true), ("New", true) }, loads);
    }

    [Theory]
    [InlineData(true, "Own", "Of the loaded company")]
    [InlineData(false, "Own")]
    public void TasksOfAContactAndItsLoadedCompanies(bool showContactsTasks, params string[] expected)
    {
        Save(new TaskFilter { ShowContactsTasks = showContactsTasks });
        // with copies the record under a new id, so unloaded is another company.
        EntityBase company = new EntityBase(EntityType.Client, Guid.NewGuid()), unloaded = company with { Id = Guid.NewGuid() };
        ServerProvider.Server.EntityRelationDB.Relations.Add(new EntityRelation(contact, company, EntityRelationType.Child));
        ServerProvider.Server.EntityRelationDB.Relations.Add(new EntityRelation(contact, unloaded, EntityRelationType.Child));
        // Only company gets an item, and the test expects tasks of unloaded never to load.
        ServerProvider.Server.CommonDB.Items[company] = new ContactItem();
        Add("Own", contact);
        Add("Of the loaded company", company);
        Add("Of the unloaded company", unloaded);
        Add("Of another contact", contact with { Id = Guid.NewGuid() });

        Assert.Null(Run(new QueryFilteredLoadWorker(this) { Entity = contact }));
        Assert.Equal((string.Join(", ", expected), false), Assert.Single(loads));
    }

    /// <summary>
    /// Each case gives a start or end date choice, a day offset that passes it and one that fails;
    /// for Today, a task dated now passes and one three days ahead does not.
    /// </summary>
    [Theory]
    [InlineData("Before today", "", -1, 1)]
    [InlineData("", "Overdue", -1, 1)]
    [InlineData("Today", "", 0, 3)]
    [InlineData("", "Today", 0, 3)]
    [InlineData("Tomorrow", "", 1, 3)]
    [InlineData("", "Tomorrow", 1, 3)]
    [InlineData("Next week", "", 7, 21)]
    [InlineData("", "Next week", 7, 21)]
    [InlineData("This month", "", 0, 40)]
    [InlineData("", "This month", 0, 40)]
    public void TasksOfAnItemPassTheDateChoices(string startDate, string endDate, int passingDays, int failingDays)
    {
        Save(new TaskFilter { StartDate = startDate, EndDate = endDate });
        Add("Passes", contact, date: DateTime.UtcNow.AddDays(passingDays));
        Add("Fails", contact, date: DateTime.UtcNow.AddDays(failingDays));

        Assert.Null(Run(new QueryFilteredLoadWorker(this) { Entity = contact }));
        Assert.Equal(("Passes", false), Assert.Single(loads));
    }

    [Fact]
    public void AFailedRunKeepsItsErrorAndGivesTheHostNothing()
    {
        Save(new TaskFilter());
        // With no Entity set, the run ends with a NullReferenceException, which reaches the
        // completion event as its Error.
        Assert.IsType<NullReferenceException>(Run(new QueryFilteredLoadWorker(this)));
        Assert.Empty(loads);
    }
}
