using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using SelvaTor;
using Xunit;
using TrackBar = DualTrackBar.TrackBar;

[Collection("MainForm")]
public class MainFormTests
{
    private readonly MainFormFixture window;

    public MainFormTests(MainFormFixture window)
    {
        this.window = window;
    }

    [Fact]
    public void TheWindowOpensWithTheConnectionEveryFlagAndEveryGroup()
    {
        Assert.True(window.Ui(() => window.Form.Visible));
        window.Find<ComboBox>("portName");
        window.Find<TextBox>("ipAddress");
        window.Find<CheckBox>("useIp");
        window.Find<Button>("connect");
        foreach (BasicFlags.Flags flag in Enum.GetValues(typeof(BasicFlags.Flags)))
            window.Find<checkButton>(flag.ToString());
        foreach (var field in typeof(ColaControls).GetFields().Where(f => f.Name != "basicFlags"))
            Assert.Equal(field.Name, window.Find<GroupBox>(field.Name).Text);
    }

    [Fact]
    public void ConnectingOverIpOpensThePortAndAnAddressThatDoesNotParseOpensNothing()
    {
        IPAddress before = window.Form.comms._masterIp;
        window.Connect(overIp: true, address: "not an address");
        Assert.Equal("Not a valid IP address", window.Find<Label>("portStatus").Text);
        Assert.Same(before, window.Form.comms._masterIp);

        window.Connect(overIp: true);
        Assert.True(window.Form.comms.getPortStatus());
        Assert.Equal(IPAddress.Loopback, window.Form.comms._masterIp);
        Assert.Equal("Connected", window.Find<Label>("portStatus").Text);
    }

    [Fact]
    public void AFlagButtonSendsAToggleAndItsIndicatorShowsTheReportedFlag()
    {
        window.Connect(overIp: true);
        var flag = window.Find<checkButton>("KneeOn");
        var indicator = window.Find<RadioButton>("check", flag);
        bool before = window.Ui(() => indicator.Checked);

        window.Ui(() => window.Find<Button>("btn", flag).PerformClick());
        MainFormFixture.WaitFor(() => window.Ui(() => indicator.Checked) != before);
        Assert.Equal(!before, window.Form.cola.basicFlags.getFlagState(BasicFlags.Flags.KneeOn));
    }

    [Fact]
    public void MovingOneSliderSendsItsGroupAndShowsTheReportWithTheOtherValuesUnchanged()
    {
        window.Connect(overIp: true);
        var group = window.Find<GroupBox>("colourGain");
        TrackBar[] sliders = new[] { "RED", "GREEN", "BLUE" }.Select(name => window.Find<TrackBar>(name, group)).ToArray();
        int[] before = window.Ui(() => sliders.Select(s => s.ValueB).ToArray());
        int moved = before[1] == 700 ? 300 : 700;

        window.Ui(() => sliders[1].ValueA = moved);
        MainFormFixture.WaitFor(() => window.Ui(() => sliders[1].ValueB) == moved);
        Thread.Sleep(300);
        Assert.Equal(new[] { before[0], moved, before[2] }, window.Ui(() => sliders.Select(s => s.ValueB).ToArray()));
    }

    [Fact]
    public void SteppingASpinnerSendsItsMessageAndTheSpinnerShowsTheReport()
    {
        window.Connect(overIp: true);
        var spinner = window.Find<Spinner>("MASTER_GAIN", window.Find<GroupBox>("masterGain"));
        int before = window.Ui(() => spinner.GetReturnValue());
        string button = before == 10 ? "spinnerDown" : "spinnerUp";
        int after = before == 10 ? 9 : before + 1;

        window.Ui(() => window.Find<Button>(button, spinner).PerformClick());
        MainFormFixture.WaitFor(() => window.Form.cola.masterGain._master_gain == after);
        Assert.Equal(after.ToString(), window.Ui(() => spinner.GetDisplayValue()));
    }
}
