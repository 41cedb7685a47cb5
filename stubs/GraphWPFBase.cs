/*
 * Stand-in for the GraphWPFBase part of the runtime library that Little Adventure was written
 * against; only the members that the game and src/WPFObjects call. It owns the WPF Application, the
 * main Window and its Canvas on an STA thread of their own, started at first use, and runs work on
 * that thread for the other threads (Main, timers). Closing the window ends the program.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace GraphWPFBase
{
    public static class GraphWPFBase
    {
        static readonly object startLock = new object();
        static Dispatcher dispatcher;
        internal static Window MainWindow;
        internal static Canvas MainCanvas;

        static Dispatcher UI
        {
            get
            {
                lock (startLock)
                {
                    if (dispatcher == null) Start();
                }
                return dispatcher;
            }
        }

        static void Start()
        {
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                var app = new Application();
                MainCanvas = new Canvas { Background = Brushes.Black, ClipToBounds = true };
                MainWindow = new Window { Content = MainCanvas, SizeToContent = SizeToContent.WidthAndHeight };
                MainWindow.Closed += (s, e) => Environment.Exit(0);
                // Mouse, keys and frames are handed to the events of WPFObjects.WPFObjects.
                MainWindow.PreviewMouseDown += (s, e) => global::WPFObjects.WPFObjects.RaiseMouseDown(e.GetPosition(MainCanvas), e);
                MainWindow.PreviewMouseUp += (s, e) => global::WPFObjects.WPFObjects.RaiseMouseUp(e.GetPosition(MainCanvas), e);
                MainWindow.PreviewKeyDown += (s, e) => global::WPFObjects.WPFObjects.RaiseKeyDown(e.Key);
                var clock = Stopwatch.StartNew();
                CompositionTarget.Rendering += (s, e) =>
                {
                    double dt = clock.Elapsed.TotalSeconds;
                    clock.Restart();
                    global::WPFObjects.WPFObjects.RaiseDrawFrame(dt);
                };
                dispatcher = Dispatcher.CurrentDispatcher;
                MainWindow.Show();
                ready.Set();
                app.Run(MainWindow);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        public static object Invoke(Delegate d, object[] args)
        {
            Dispatcher ui = UI;
            return ui.CheckAccess() ? d.DynamicInvoke(args) : ui.Invoke(d, args);
        }

        public static void Invoke(Action a)
        {
            Dispatcher ui = UI;
            if (ui.CheckAccess()) a();
            else ui.Invoke(a);
        }

        public static T Invoke<T>(Func<T> f)
        {
            Dispatcher ui = UI;
            return ui.CheckAccess() ? f() : ui.Invoke(f);
        }

        public static double InvokeReal(Func<double> f) => Invoke<double>(f);
    }
}
