/*
 * Seeds the in-memory server with a contact, two companies related to it and nine tasks, then runs
 * two load workers in turn and prints what each hands over. Program is the host: a worker that
 * completes without error calls LoadNodes with its nodes and its KeepAllRecord flag. Run waits for
 * each worker, so the two outputs never interleave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Client.Task.Components;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using Task = PELDEBEX.ServerCluster.Task.Task;

/// <summary>
/// Plays the panel: fills the server stand-in, runs both workers and prints the nodes they load
/// </summary>
class Program : ITreeListHost<NewEventArgs<Task>>
{
    public void LoadNodes(IList<NewEventArgs<Task>> nodes, bool keepExisting)
    {
        // The flag is the worker's KeepAllRecord, which LoadWorker passes straight through.
        Console.WriteLine(keepExisting ? "  (added to the nodes shown)" : "  (in place of the nodes shown)");
        foreach (var node in nodes)
            Console.WriteLine($"  {node.Item.Subject,-28} start {node.Item.StartDate:yyyy-MM-dd}  end {node.Item.EndDate:yyyy-MM-dd}");
    }

    /// <summary>
    /// Subscribes before starting so the completion cannot be missed; LoadWorker prints the nodes
    /// before it raises the event, so output is done when Wait returns.
    /// </summary>
    static void Run(BackgroundWorker worker)
    {
        var done = new ManualResetEventSlim();
        worker.RunWorkerCompleted += (sender, e) => { if (e.Error != null) Console.WriteLine(e.Error); done.Set(); };
        worker.RunWorkerAsync();
        done.Wait();
    }

    static void Main()
    {
        Guid me = Guid.NewGuid(), other = Guid.NewGuid();
        PELDEBEX.Client.Global.Global.LoginUserId = me;
        var contact = new EntityBase(EntityType.Contact, Guid.NewGuid());
        var company = new EntityBase(EntityType.Client, Guid.NewGuid());
        var unloadedCompany = new EntityBase(EntityType.Client, Guid.NewGuid());
        var server = ServerProvider.Server;
        // Both companies are the contact's children, but only company gets an item in CommonDB, so
        // GetEntityItem returns null for unloadedCompany.
        server.EntityRelationDB.Relations.Add(new EntityRelation(contact, company, EntityRelationType.Child));
        server.EntityRelationDB.Relations.Add(new EntityRelation(contact, unloadedCompany, EntityRelationType.Child));
        server.CommonDB.Items[company] = new ContactItem();
        var today = DateTime.UtcNow;
        // Dates count days from now, so -3 and 2 span from three days ago to two days ahead.
        void Add(string subject, Guid assignedTo, Guid createdBy, EntityBase entity, int startDays, int endDays, params Guid[] sharedTo) =>
            server.TaskDB.Tasks.Add(new Task { Subject = subject, AssignedTo = assignedTo, CreatedBy = createdBy,
                Entity = entity, StartDate = today.AddDays(startDays), EndDate = today.AddDays(endDays), SharedTo = new List<Guid>(sharedTo) });
        // Each of the first three tasks matches me by one of assigned, created or shared; the
        // fourth matches none.
        Add("Assigned to me", me, other, null, -3, 2);
        Add("Given to another", other, me, null, 0, 5);
        Add("Shared to me", other, other, null, 1, 1, me);
        Add("Of nobody's concern", other, other, null, 0, 1);
        Add("Call the contact", other, other, contact, -5, -1);
        Add("Visit the contact", other, other, contact, 1, 7);
        Add("Invoice the company", other, other, company, -2, -1);
        Add("Of the unloaded company", other, other, unloadedCompany, 0, 3);
        Add("Of another contact", other, other, new EntityBase(EntityType.Contact, Guid.NewGuid()), 0, 3);

        Console.WriteLine("My tasks:");
        Run(new MyFilteredLoadWorker(new Program()));
        Console.WriteLine("Tasks of the contact:");
        Run(new QueryFilteredLoadWorker(new Program()) { Entity = contact });
    }
}
