using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using every_back;
using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace every_back.Tests
{
    /// <summary>
    /// Shared helpers: temporary folders, private members, and the program's static state.
    /// </summary>
    internal static class TestEnv
    {
        /// <summary>The program's name and version (Application.ProductName in a test names the test assembly).</summary>
        internal static readonly string ProductName = typeof(FormMain).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
        internal static readonly string ProductVersion = typeof(FormMain).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        internal static string NewFolder()
        {
            // "N" formats the Guid as 32 hex digits without hyphens, giving a new folder on every
            // call.
            string path = Path.Combine(Path.GetTempPath(), "eb_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        internal static object Get(object target, string name)
        {
            // A Type target means a static member, read with a null instance.
            Type type = target as Type ?? target.GetType();
            // GetField returns null for an unknown name, and the next line then throws
            // NullReferenceException.
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return f.GetValue(target is Type ? null : target);
        }

        internal static void Set(object target, string name, object value)
        {
            Type type = target as Type ?? target.GetType();
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            f.SetValue(target is Type ? null : target, value);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            // GetMethod throws AmbiguousMatchException if overloads share the name.
            MethodInfo m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                return m.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the method's own exception, so Assert.Throws sees its type and message.
                // The stack trace starts anew here.
                throw ex.InnerException;
            }
        }

        /// <summary>Pumps the UI thread until the condition holds or the time runs out.</summary>
        internal static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // The condition is checked before any pumping. WaitFor(() => false, n) therefore
            // serves as an n-millisecond pumped sleep.
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                // Runs pending UI messages, such as timer ticks and invoked callbacks, while the
                // test thread waits.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Answers the next message box with the given button (from a timer of the UI thread, which the box's own loop runs).</summary>
        internal static void Answer(DialogResult result)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // The box is found by the type name of its form. Until one appears, the timer
                // keeps ticking.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    // Disposed before answering, so only one box is answered.
                    timer.Dispose();
                    box.DialogResult = result;
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Clears the task list and makes FormMain's static event a no-op, so that TaskManager can
        /// report to it without a main window (as the program always has one).
        /// </summary>
        internal static void Reset()
        {
            // Stopped before the list is cleared, so no running task works on it.
            TaskManager.Stop();
            TaskManager.Configs.Clear();
            UserSettingsManager.IsClosedTask = false;
            // The empty list is saved, so the next Read or OpenMain starts with no tasks.
            TaskManager.Write();
            Set(typeof(FormMain), "_externalEvent", (FormMain.ExternalEventHandler)(sender => { }));
        }

        internal static TaskConfig Task(string name, string group, string monitor, string backup, PollingTypes polling)
        {
            TaskConfig c = new TaskConfig();
            // Ids follow the list count, so they are unique only while tasks are added in order
            // after Reset.
            c.Id = TaskManager.Configs.Count + 1;
            c.Name = name;
            c.TagGroup = group;
            c.MonitorPath = monitor;
            c.BackupPath = backup;
            c.Polling = polling;
            return c;
        }

        /// <summary>Starts the main window as the program does, shown.</summary>
        internal static FormMain OpenMain()
        {
            FormMain main = new FormMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Closes the main window for good (not to the tray) and stops its timers.</summary>
        internal static void CloseMain(FormMain main)
        {
            Call(main, "StopReport");
            WaitFor(() => false, 1200);
            // Cleared just before Close, so the window closes for good rather than to the tray.
            UserSettingsManager.IsClosedTask = false;
            main.Close();
            // The next test then starts from an empty list and the no-op event.
            Reset();
        }
    }
}
