using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TELNEREX.Tests
{
    /// <summary>
    /// What the tests share: the main window run as Program.Main runs it, its handlers and fields
    /// reached on its UI thread, the settings of a test's own instance name (registry key
    /// Software\PelnoVo\TELNEREX-&lt;name&gt; and its .BAK), and loopback TCP/UDP ends.
    /// </summary>
    internal static class FormHost
    {
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static void removeKeys(string instance)
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + instance, false);
            Registry.CurrentUser.DeleteSubKeyTree("Software\\PelnoVo\\TELNEREX-" + instance + ".BAK", false);
        }

        // The instance's saved settings.
        public static dvrOptions options(string instance)
        {
            dvrOptions opts = new dvrOptions(instance);
            opts.loadREG();
            return opts;
        }

        // As Program.Main does, on a UI thread of its own; returns once the window is shown.
        public static TELNEREXForm startForm(string instance, out Thread ui, bool remote = false)
        {
            TELNEREXForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(delegate ()
            {
                form = new TELNEREXForm(remote, instance);
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(TimeSpan.FromSeconds(60)), "main window not shown");
            return form;
        }

        // File > Exit: stops the channels, saves the settings and closes the window; true once
        // the UI thread has ended.
        public static bool exitForm(Form form, Thread ui)
        {
            click(form, "exitToolStripMenuItem_Click");
            return ui.Join(TimeSpan.FromSeconds(30));
        }

        // Runs a private handler of window (by default the main window) on the main window's UI
        // thread; fails instead of hanging on a modal message box.
        public static void click(Form form, string handler, Form window = null)
        {
            window = window ?? form;
            MethodInfo m = window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            IAsyncResult r = form.BeginInvoke(new MethodInvoker(delegate { m.Invoke(window, new object[] { null, EventArgs.Empty }); }));
            Assert.True(r.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(15)), handler + " did not return");
            form.EndInvoke(r);
        }

        // A click on a window's button that may open a modal dialog, so it is not waited for.
        public static void startClick(Form form, Control parent, string button)
        {
            form.BeginInvoke(new MethodInvoker(delegate { find<Button>(parent, button).PerformClick(); }));
        }

        public static T onUi<T>(Form form, Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        // A field of the form, read on its UI thread while it runs.
        public static T field<T>(Form form, string name)
        {
            FieldInfo f = form.GetType().GetField(name, ANY);
            if (!form.IsHandleCreated) return (T)f.GetValue(form);
            return onUi(form, delegate { return (T)f.GetValue(form); });
        }

        // The text of the form's control or menu item.
        public static string text(Form form, string name)
        {
            object c = field<object>(form, name);
            return onUi(form, delegate { ToolStripItem t = c as ToolStripItem; return t != null ? t.Text : ((Control)c).Text; });
        }

        public static T find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static bool waitFor(Func<bool> condition, int seconds = 15)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(50);
            return condition();
        }

        // The shown window of type T (with that title, if given) once it is open.
        public static T waitForDialog<T>(Form form, string title = null) where T : Form
        {
            T dialog = null;
            waitFor(delegate
            {
                dialog = onUi(form, delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is T && f.Visible && (title == null || f.Text == title)) return (T)f;
                    return null;
                });
                return dialog != null;
            });
            if (dialog == null) throw new TimeoutException((title ?? typeof(T).Name) + " not shown");
            return dialog;
        }

        // Runs steps on an STA thread of their own, as a window's UI thread.
        public static void onSta(Action steps)
        {
            Exception failure = null;
            Thread t = new Thread(delegate () { try { steps(); } catch (Exception e) { failure = e; } });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "STA steps hung");
            if (failure != null) throw new Exception("STA steps", failure);
        }

        public static int freeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // A loopback client of port that has sent text; the caller closes it.
        public static TcpClient sendTcp(int port, string text)
        {
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            byte[] b = Encoding.ASCII.GetBytes(text);
            client.GetStream().Write(b, 0, b.Length);
            return client;
        }

        // A UDP socket on a free loopback port, for an output to send to.
        public static UdpClient udpReceiver(out int port, int timeoutMs = 5000)
        {
            UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            receiver.Client.ReceiveTimeout = timeoutMs;
            port = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
            return receiver;
        }

        // Datagrams until one is done or the time is up; returns the last one received.
        public static string receiveUntil(UdpClient receiver, Func<string, bool> done, int seconds)
        {
            string last = "";
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (!done(last) && DateTime.Now < until)
            {
                IPEndPoint from = null;
                try { last = Encoding.UTF8.GetString(receiver.Receive(ref from)); }
                catch (SocketException) { }
            }
            return last;
        }
    }
}
