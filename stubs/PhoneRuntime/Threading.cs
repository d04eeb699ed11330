// Stand-in for Silverlight's System.Windows.Threading: one UI thread with one FIFO queue and a
// virtual clock that moves only when the host says so. Timers and storyboard ends happen at their
// virtual times, in order, each followed by the queued work.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private static readonly Dispatcher main = new Dispatcher();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly List<Scheduled> timed = new List<Scheduled>();
        private readonly object gate = new object();
        private int operations;

        internal class Scheduled
        {
            public TimeSpan Due;
            public Action Action;
            public bool Cancelled;
        }

        internal static Dispatcher Main { get { return main; } }

        /// <summary>The virtual time since launch.</summary>
        internal TimeSpan Now { get; private set; }

        public void BeginInvoke(Action a)
        {
            lock (gate)
            {
                queue.Enqueue(a);
                Monitor.PulseAll(gate);
            }
        }

        internal Scheduled Schedule(TimeSpan delay, Action action)
        {
            var item = new Scheduled { Due = Now + delay, Action = action };
            timed.Add(item);
            return item;
        }

        /// <summary>Runs the queue until it is empty and no background operation is outstanding.</summary>
        internal void RunPending()
        {
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (queue.Count == 0 && operations > 0)
                    {
                        if (!Monitor.Wait(gate, TimeSpan.FromSeconds(2))) break;
                    }
                    if (queue.Count == 0) return;
                    next = queue.Dequeue();
                }
                Run(next);
            }
        }

        /// <summary>Moves the clock on, firing what falls due in time order.</summary>
        internal void Advance(TimeSpan span)
        {
            TimeSpan end = Now + span;
            RunPending();
            while (true)
            {
                timed.RemoveAll(s => s.Cancelled);
                Scheduled first = null;
                foreach (Scheduled s in timed)
                {
                    // The list keeps the order of scheduling, so of equal times the earlier scheduled runs first.
                    if (s.Due <= end && (first == null || s.Due < first.Due)) first = s;
                }
                if (first == null) break;
                timed.Remove(first);
                Now = first.Due;
                Run(first.Action);
                RunPending();
            }
            Now = end;
        }

        /// <summary>Runs one piece of UI work; what escapes it goes to Application.UnhandledException.</summary>
        internal void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                Console.WriteLine("[Unhandled] " + ex.GetType().Name + ": " + ex.Message);
                if (Application.Current == null || !Application.Current.RaiseUnhandledException(ex)) throw;
            }
        }

        internal void OperationStarted() { lock (gate) operations++; }

        internal void OperationCompleted()
        {
            lock (gate)
            {
                operations--;
                Monitor.PulseAll(gate);
            }
        }
    }

    /// <summary>The UI thread's context: posts land on the dispatcher's queue.</summary>
    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) { Dispatcher.Main.BeginInvoke(() => d(state)); }
        public override void Send(SendOrPostCallback d, object state) { d(state); }
        public override void OperationStarted() { Dispatcher.Main.OperationStarted(); }
        public override void OperationCompleted() { Dispatcher.Main.OperationCompleted(); }
        public override SynchronizationContext CreateCopy() { return this; }
    }

    public class DispatcherTimer
    {
        private Dispatcher.Scheduled next;

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get { return next != null; } }

        public void Start()
        {
            if (next != null) next.Cancelled = true;
            next = Dispatcher.Main.Schedule(Interval, OnTick);
        }

        public void Stop()
        {
            if (next != null) next.Cancelled = true;
            next = null;
        }

        private void OnTick()
        {
            next = Dispatcher.Main.Schedule(Interval, OnTick);
            if (Tick != null) Tick(this, EventArgs.Empty);
        }
    }
}
