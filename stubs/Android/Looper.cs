// Stand-in for Android.OS.Looper and Handler: the app's main thread, which runs the work posted to it one item at a time.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper());
        [ThreadStatic] static Looper current;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        Looper()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public static Looper MainLooper => main.Value;

        public static Looper MyLooper() => current;

        public Thread Thread { get; }

        internal void Post(Action action) => queue.Add(action);

        void Loop()
        {
            current = this;
            // Awaits begun on the main thread continue on it, as on a phone.
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // On a phone an exception escaping the main thread ends the app.
                    lock (StandIn.AndroidDevice.Crashes)
                        StandIn.AndroidDevice.Crashes.Add(e);
                }
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (MyLooper() == looper)
                    d(state);
                else
                    new Handler(looper).RunAndWait(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }

        /// <summary>Runs the action on the looper's thread and returns once it has run.</summary>
        internal void RunAndWait(Action action)
        {
            if (Looper.MyLooper() == looper)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                looper.Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw error;
        }
    }
}
