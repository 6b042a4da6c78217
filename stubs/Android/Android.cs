// Stand-in for the Android API (Mono.Android): no Android here, so only the members that 004, 001 and the device call.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Util
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed at 2 here; on a device, Android fills this from the screen's density.
        /// </summary>
        public float Density { get; set; } = 2f;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Content
{
    public class Context
    {
        public Resources Resources { get; } = new Resources();
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    // The main thread's message queue; async void methods count their work through it as a SynchronizationContext.
    public sealed class Looper : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        int operations;

        public static Looper MainLooper { get; } = new Looper();

        public Thread Thread { get; private set; }

        public int PendingOperations => Volatile.Read(ref operations);

        /// <summary>
        /// Unlike Android's static Looper.prepare, this instance method binds the looper to the
        /// calling thread and installs it as that thread's SynchronizationContext. Queued messages
        /// then run only when RunOne is called, because there is no loop of its own.
        /// </summary>
        public void Prepare()
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        public void Post(Action action) => Post(_ => action(), null);

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(queue);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { d(s); done.Set(); }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            lock (queue)
                Monitor.PulseAll(queue);
        }

        // Runs one queued message, waiting up to the timeout for one; false when none came.
        public bool RunOne(TimeSpan timeout)
        {
            (SendOrPostCallback d, object state) message;
            lock (queue)
            {
                if (queue.Count == 0 && timeout > TimeSpan.Zero)
                    Monitor.Wait(queue, timeout);
                if (queue.Count == 0)
                    return false;
                message = queue.Dequeue();
            }
            message.d(message.state);
            return true;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // On a phone this rewrites library resource ids to the app's; nothing is packaged here, so the ids stay as given.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        public static implicit operator int(Color color) => color.ToArgb();
    }

    public class ColorFilter
    {
    }

    public class PorterDuff
    {
        public enum Mode
        {
            SrcIn
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>
        /// Writes the text to the console instead of showing a popup; the context and duration
        /// passed to MakeText are ignored.
        /// </summary>
        public void Show() => Console.WriteLine("toast: " + text);
    }

    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Android.Graphics.ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(Android.Graphics.ColorFilter colorFilter) => ColorFilter = colorFilter;
    }
}
