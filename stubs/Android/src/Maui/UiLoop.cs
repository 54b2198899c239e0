// Stand-in for Android's main thread looper as MAUI's Android dispatcher uses it: one UI thread running posted work in order.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Dispatching
{
    /// <summary>
    /// The UI thread: the thread that calls <see cref="Prepare"/> (the host's main thread) runs the
    /// work that any thread posts, one item at a time, while the host calls <see cref="RunPending"/>.
    /// MAUI's dispatcher and MainThread post here; so can Android's main looper stand-ins
    /// (Activity.RunOnUiThread, Handler on Looper.MainLooper).
    /// </summary>
    public static class UiLoop
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<(DateTime due, Action action)> delayed = new List<(DateTime, Action)>();
        static Thread thread;

        /// <summary>Written to when a posted item throws; the loop goes on.</summary>
        public static Action<Exception> UnhandledException { get; set; } = e => Console.Error.WriteLine("!! " + e);

        public static bool IsPrepared => thread != null;

        public static bool IsMainThread => thread == null || Thread.CurrentThread == thread;

        /// <summary>Makes the calling thread the UI thread; awaits on it come back to it.</summary>
        public static void Prepare()
        {
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
        }

        /// <summary>Before <see cref="Prepare"/> (no host loop) work runs inline.</summary>
        public static void Post(Action action)
        {
            if (thread == null)
            {
                action();
                return;
            }
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public static void PostDelayed(TimeSpan delay, Action action)
        {
            if (thread == null)
            {
                System.Threading.Tasks.Task.Delay(delay).ContinueWith(_ => action());
                return;
            }
            lock (gate)
            {
                delayed.Add((DateTime.UtcNow + delay, action));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs what is due now; false when nothing was run.</summary>
        public static bool RunPending()
        {
            bool ran = false;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    var now = DateTime.UtcNow;
                    for (int i = 0; i < delayed.Count; i++)
                    {
                        if (delayed[i].due <= now)
                        {
                            queue.Enqueue(delayed[i].action);
                            delayed.RemoveAt(i--);
                        }
                    }
                    if (queue.Count > 0)
                        next = queue.Dequeue();
                }
                if (next == null)
                    return ran;
                ran = true;
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }
            }
        }

        /// <summary>Waits until work is due or the timeout ends (or <see cref="Wake"/> is called).</summary>
        public static void WaitForWork(TimeSpan timeout)
        {
            lock (gate)
            {
                if (queue.Count > 0)
                    return;
                var wait = timeout;
                foreach (var d in delayed)
                {
                    var left = d.due - DateTime.UtcNow;
                    if (left < wait)
                        wait = left;
                }
                if (wait > TimeSpan.Zero)
                    Monitor.Wait(gate, wait);
            }
        }

        public static void Wake()
        {
            lock (gate)
                Monitor.PulseAll(gate);
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                Exception error = null;
                UiLoop.Post(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
                if (error != null)
                    throw error;
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>MAUI's dispatcher on the UI loop (Android: the main looper's handler).</summary>
    sealed class UiLoopDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => !UiLoop.IsMainThread;

        public bool Dispatch(Action action)
        {
            UiLoop.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            UiLoop.PostDelayed(delay, action);
            return true;
        }

        public IDispatcherTimer CreateTimer() => new UiLoopTimer(this);
    }

    sealed class UiLoopDispatcherProvider : IDispatcherProvider
    {
        readonly UiLoopDispatcher dispatcher = new UiLoopDispatcher();

        public IDispatcher GetForCurrentThread() => dispatcher;
    }

    sealed class UiLoopTimer : IDispatcherTimer
    {
        readonly UiLoopDispatcher dispatcher;
        int generation;

        public UiLoopTimer(UiLoopDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public TimeSpan Interval { get; set; }

        public bool IsRepeating { get; set; } = true;

        public bool IsRunning { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            Schedule(++generation);
        }

        public void Stop()
        {
            IsRunning = false;
            generation++;
        }

        void Schedule(int gen)
        {
            dispatcher.DispatchDelayed(Interval, () =>
            {
                if (!IsRunning || gen != generation)
                    return;
                if (!IsRepeating)
                    IsRunning = false;
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsRunning && gen == generation)
                    Schedule(gen);
            });
        }
    }
}
