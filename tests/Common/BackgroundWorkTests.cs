/*
 * Tests four background-work components: per-source transactions started with
 * Task.Factory.CreateTransaction, the AsyncServiceBase request queue, the AbortableThreadPool with
 * continuations and cancelling, and the FileSystemWatcherHandler singleton. Small nested classes
 * turn lambdas into commands, requests and file-event callbacks, so each test can log, block or
 * signal from inside the queued work. Tests coordinate with events and bounded waits of 5000 or
 * 10000 ms. Where no event exists, a polling loop runs at most 100 × 50 ms, which is about 5 s.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Solnolia.Common.Components.AbortableThreadPool;
using Solnolia.Common.Components.AsyncService;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class BackgroundWorkTests
  {
    /// <summary>
    /// Has no members; the first test uses separate instances only to tell the transactions of one
    /// source from those of another.
    /// </summary>
    private sealed class Source : ITransactionSource
    {
    }

    /// <summary>
    /// Runs the given lambda as the command body, so a test decides what happens inside the queued
    /// work.
    /// </summary>
    private sealed class Step : Command, ICommand
    {
      private readonly Action _action;

      public Step(Action action)
      {
        _action = action;
      }

      public override void Execute()
      {
        _action();
      }
    }

    /// <summary>
    /// Puts the text into the base field _args; the Service worker reads it back through
    /// request.Args.
    /// </summary>
    private sealed class Request : AsyncServiceRequest
    {
      public Request(string text)
      {
        _args = text;
      }
    }

    /// <summary>
    /// The worker records each request's text in Done and the managed thread id it ran on. The test
    /// compares that id with the service's ThreadID.
    /// </summary>
    private sealed class Service : AsyncServiceBase
    {
      public readonly List<string> Done = new List<string>();
      public int WorkerThreadID;

      public Service() : base(true, WaitCycle.NoDelay, "Service009", ApartmentState.MTA)
      {
        Worker = request =>
        {
          Done.Add((string)request.Args);
          WorkerThreadID = Thread.CurrentThread.ManagedThreadId;
        };
      }
    }

    /// <summary>
    /// The attribute is given "txt", and every file the watcher tests create ends in .txt.
    /// </summary>
    [FileSystemWatcher("txt")]
    private sealed class WatchedFile : IFilePathItem
    {
      public string FilePath { get; set; }
    }

    /// <summary>
    /// Turns the changed and deleted callbacks into ManualResetEvents a test can wait on; the other
    /// callbacks do nothing.
    /// </summary>
    private sealed class FileEvents : IFileEventHandler
    {
      public readonly ManualResetEvent Changed = new ManualResetEvent(false);
      public readonly ManualResetEvent Deleted = new ManualResetEvent(false);

      public void AfterFileChanged(object sender, FileSystemEventArgs e) { Changed.Set(); }
      public void AfterFileDeleted(object sender, FileSystemEventArgs e) { Deleted.Set(); }
      public void AfterFileRenamed(object sender, RenamedEventArgs e) { }
      public void OnFileEventHandlerDisposed(object sender, EventArgs e) { }
      public void OnFileEventHandlerError(object sender, ErrorEventArgs e) { }
    }

    [Fact]
    public void Transactions_of_one_source_run_one_after_another_while_other_sources_go_on()
    {
      var log = new ConcurrentQueue<string>();
      var firstStarted = new ManualResetEventSlim();
      var release = new ManualResetEventSlim();
      Source a = new Source();

      // The first transaction signals that it has started, then blocks on release. This keeps
      // source a busy while the other two transactions are queued.
      Task first = Task.Factory.CreateTransaction(a, new Step(() => { firstStarted.Set(); release.Wait(); log.Enqueue("a1"); }));
      // Waiting here ensures a1 is already running before a2 and b are created; otherwise the
      // expected order would not be fixed.
      Assert.True(firstStarted.Wait(5000));
      Task second = Task.Factory.CreateTransaction(a, new Step(() => log.Enqueue("a2")));
      Task other = Task.Factory.CreateTransaction(new Source(), new Step(() => log.Enqueue("b")));

      Assert.True(other.Wait(5000));
      // a2 stays unfinished after 300 ms because a1 of the same source still blocks, even though b
      // of another source has already completed.
      Assert.False(second.Wait(300));
      release.Set();
      Assert.True(Task.WaitAll(new[] { first, second }, 5000));
      // Traced order: b runs while a1 is held, then release lets a1 finish, and only then does a2
      // run.
      Assert.Equal(new[] { "b", "a1", "a2" }, log);
    }

    [Fact]
    public void The_request_queue_works_its_requests_in_order_on_its_own_thread_until_terminated()
    {
      var service = new Service();
      service.Add(new AsyncServiceRequest(BasicServiceType.Init));
      // The Init request must be worked before IsInitialized(5000) returns true.
      Assert.True(service.IsInitialized(5000));
      service.Add(new Request("one"));
      service.Add(new Request("two"));

      var terminated = new ManualResetEvent(false);
      // The event is passed as the second argument of the Terminate request, and the test waits on
      // it to know termination has finished.
      service.Add(new AsyncServiceRequest(BasicServiceType.Terminate, new object[] { 0, terminated }));
      Assert.True(terminated.WaitOne(5000));
      Assert.Equal(new[] { "one", "two" }, service.Done);
      // Equal ids show the requests ran on the service's own thread and not on the test thread.
      Assert.Equal(service.ThreadID, service.WorkerThreadID);
      Assert.True(service.IsDisposed());
      Assert.False(service.IsInitialized());
    }

    [Fact]
    public void A_request_added_to_a_paused_or_stopped_queue_is_worked()
    {
      var paused = new Service();
      paused.Pause();
      paused.Add(new Request("one"));

      var stopped = new Service();
      var idle = new ManualResetEvent(false);
      // After working its one request the service reports RunState.Paused, and the test waits for
      // that before calling Stop.
      stopped.RunStateChanged += state => { if (state == RunState.Paused) idle.Set(); };
      stopped.Add(new Request("one"));
      Assert.True(idle.WaitOne(5000));
      stopped.Stop();
      stopped.Add(new Request("two"));

      // Polls until the paused service has one result and the stopped service has two, giving up
      // after 100 × 50 ms.
      for (int i = 0; i < 100 && (paused.Done.Count < 1 || stopped.Done.Count < 2); i++)
      {
        Thread.Sleep(50);
      }
      Assert.Equal(new[] { "one" }, paused.Done);
      Assert.Equal(new[] { "one", "two" }, stopped.Done);
    }

    [Fact]
    public void A_continued_work_item_runs_after_the_item_it_waits_for()
    {
      var log = new ConcurrentQueue<string>();
      var release = new ManualResetEvent(false);
      var pool = new AbortableThreadPool();

      WorkItem first = pool.QueueCommand(new Step(() => { release.WaitOne(); log.Enqueue("first"); }));
      WorkItem next = first.ContinueWith(new Step(() => log.Enqueue("next")));
      // next cannot finish while first is blocked on release, so a 300 ms wait fails.
      Assert.False(next.Wait(300));
      release.Set();
      Assert.True(next.Wait(5000));
      Assert.Equal(new[] { "first", "next" }, log);
    }

    [Fact]
    public void An_executing_work_item_is_aborted_only_when_allowed_and_then_releases_its_waiters()
    {
      var log = new ConcurrentQueue<string>();
      var release = new ManualResetEvent(false);
      var pool = new AbortableThreadPool();
      WorkItem blocking = pool.QueueCommand(new Step(() => release.WaitOne()));
      WorkItem waiting = blocking.ContinueWith(new Step(() => log.Enqueue("waiting")));

      // The continuation counts as Executing while it waits for blocking, so the loop waits until
      // it reaches that state.
      for (int i = 0; i < 100 && pool.GetStatus(waiting) != WorkItemStatus.Executing; i++)
      {
        Thread.Sleep(50);
      }
      // Cancelling without the abort flag leaves it Executing; with the flag it becomes Aborted
      // and its waiters are released. Its step never runs, so the log stays empty.
      Assert.Equal(WorkItemStatus.Executing, pool.Cancel(waiting, false));
      Assert.Equal(WorkItemStatus.Aborted, pool.Cancel(waiting, true));
      Assert.True(waiting.Wait(5000));
      release.Set();
      Assert.True(blocking.Wait(5000));
      Assert.Empty(log);
    }

    [Fact]
    public void The_file_watcher_reports_a_change_of_a_watched_file()
    {
      using (var folder = new TempFolder())
      {
        var item = new WatchedFile { FilePath = folder.File("watched.txt", "a") };
        var events = new FileEvents();
        Assert.True(FileSystemWatcherHandler.AddFileWatcherToSingleton(item, events));
        try
        {
          File.AppendAllText(item.FilePath, "b");
          Assert.True(events.Changed.WaitOne(10000));
        }
        finally
        {
          // Removing the watcher in finally keeps the singleton from watching the file after the
          // test, even when the assertion fails.
          Assert.True(FileSystemWatcherHandler.RemoveFileWatcherFromSingleton(item));
        }
      }
    }

    [Fact]
    public void A_file_not_yet_written_or_deleted_and_written_again_is_watched_once_written()
    {
      using (var folder = new TempFolder())
      {
        var item = new WatchedFile { FilePath = Path.Combine(folder.Path, "again.txt") };
        var events = new FileEvents();
        // Adding a watcher fails while the file does not exist yet, and succeeds once it has been
        // written.
        Assert.False(FileSystemWatcherHandler.AddFileWatcherToSingleton(item, events));
        folder.File("again.txt", "a");
        Assert.True(FileSystemWatcherHandler.AddFileWatcherToSingleton(item, events));
        File.Delete(item.FilePath);
        Assert.True(events.Deleted.WaitOne(10000));

        folder.File("again.txt", "b");
        // After the delete event, writing the file again lets the same item be added once more.
        Assert.True(FileSystemWatcherHandler.AddFileWatcherToSingleton(item, events));
        Assert.True(FileSystemWatcherHandler.RemoveFileWatcherFromSingleton(item));
      }
    }
  }
}
