using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SelvaTor;
using Xunit;

/// <summary>
/// The one main window of the test process, run as Program runs it, on a thread of its own: every
/// ColaComms binds UDP port 1080 for good, so all the tests that need the window share it.
/// </summary>
public sealed class MainFormFixture
{
    public MainForm Form { get; private set; }

    public MainFormFixture()
    {
        var shown = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            Form = new MainForm();
            Form.Shown += (s, e) => shown.Set();
            Application.Run(Form);
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        shown.Wait(TimeSpan.FromSeconds(30));
    }

    public T Ui<T>(Func<T> action)
    {
        return (T)Form.Invoke(action);
    }

    public void Ui(Action action)
    {
        Form.Invoke(action);
    }

    /// <summary>
    /// The one control of that name inside the given one, or inside the window.
    /// </summary>
    public T Find<T>(string name, Control within = null) where T : Control
    {
        return Ui(() => (T)(within ?? Form).Controls.Find(name, true).Single());
    }

    /// <summary>
    /// Chooses serial or IP, with the address of this machine unless told another, and presses Connect.
    /// </summary>
    public void Connect(bool overIp, string port = "", string address = "127.0.0.1")
    {
        Ui(() =>
        {
            Find<CheckBox>("useIp").Checked = overIp;
            Find<TextBox>("ipAddress").Text = address;
            Find<ComboBox>("portName").Text = port;
            Find<Button>("connect").PerformClick();
        });
    }

    public static void WaitFor(Func<bool> condition)
    {
        Stopwatch waited = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(waited.ElapsedMilliseconds < 5000, "timed out");
            Thread.Sleep(20);
        }
    }
}

[CollectionDefinition("MainForm")]
public class MainFormCollection : ICollectionFixture<MainFormFixture>
{
}
