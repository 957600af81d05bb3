// Stand-in of Android's main thread (its Looper): one thread runs the work posted to it, in
// order, and a SynchronizationContext posts to it, so awaits in UI code come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace AndroidStandIn
{
    public static class MainLoop
    {
        static readonly object gate = new object();
        static readonly LinkedList<(DateTime due, Action work)> queue = new LinkedList<(DateTime, Action)>();
        static Thread thread;
        static DateTime lastBusy = DateTime.UtcNow;
        static int requestsInFlight;

        /// <summary>Runs after each batch of work, on the main thread: the platform draws its frame.</summary>
        public static event Action Frame;

        public static bool IsMainThread => Thread.CurrentThread == thread;

        public static void Start()
        {
            lock (gate)
            {
                if (thread != null)
                    return;
                thread = new Thread(Run) { IsBackground = true, Name = "main" };
                thread.Start();
            }
            // Counts the HTTP requests in flight, so the host knows when the app has settled.
            DiagnosticListener.AllListeners.Subscribe(new HttpWatcher());
        }

        public static void Post(Action work) => PostDelayed(TimeSpan.Zero, work);

        public static void PostDelayed(TimeSpan delay, Action work)
        {
            var due = DateTime.UtcNow + delay;
            lock (gate)
            {
                var node = queue.Last;
                while (node != null && node.Value.due > due)
                    node = node.Previous;
                if (node == null)
                    queue.AddFirst((due, work));
                else
                    queue.AddAfter(node, (due, work));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs work on the main thread and waits for it.</summary>
        public static T Invoke<T>(Func<T> work)
        {
            if (IsMainThread)
                return work();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw error;
            return result;
        }

        public static void Invoke(Action work) => Invoke<object>(() => { work(); return null; });

        /// <summary>
        /// Waits until nothing is due on the main thread within the next two seconds, no HTTP
        /// request is in flight, and that has held for a short while; gives up after the timeout.
        /// </summary>
        public static void WaitUntilSettled(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < end)
            {
                lock (gate)
                {
                    var now = DateTime.UtcNow;
                    bool busy = requestsInFlight > 0 || (queue.First != null && queue.First.Value.due < now + TimeSpan.FromSeconds(2));
                    if (busy)
                        lastBusy = now;
                    else if (now - lastBusy > TimeSpan.FromMilliseconds(300))
                        return;
                }
                Thread.Sleep(20);
            }
        }

        static void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            while (true)
            {
                Action work;
                lock (gate)
                {
                    while (queue.First == null || queue.First.Value.due > DateTime.UtcNow)
                    {
                        if (queue.First == null)
                            Monitor.Wait(gate);
                        else
                            Monitor.Wait(gate, Max(queue.First.Value.due - DateTime.UtcNow));
                    }
                    work = queue.First.Value.work;
                    queue.RemoveFirst();
                    lastBusy = DateTime.UtcNow;
                }
                Execute(work);
                bool idle;
                lock (gate)
                    idle = queue.First == null || queue.First.Value.due > DateTime.UtcNow;
                if (idle)
                    Execute(() => Frame?.Invoke());
            }
        }

        static TimeSpan Max(TimeSpan t) => t < TimeSpan.FromMilliseconds(1) ? TimeSpan.FromMilliseconds(1) : t;

        static void Execute(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("E/AndroidRuntime: FATAL EXCEPTION: main " + e);
            }
        }

        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => MainLoop.Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        class HttpWatcher : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, (name, a, b) => true);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref requestsInFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    lock (gate)
                    {
                        requestsInFlight--;
                        lastBusy = DateTime.UtcNow;
                    }
            }

            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}
