using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SelvaTor.Properties;
using TrackBar = DualTrackBar.TrackBar;

namespace SelvaTor
{
    /// <summary>
    /// The main window: the connection, a button per flag and a group per message object. What the
    /// user changes is sent through the one ColaComms, and a timer shows what the parsers hold.
    /// </summary>
    public class MainForm : Form
    {
        internal readonly ColaControls cola = new ColaControls();
        internal readonly ColaComms comms;

        private readonly ComboBox portName = new ComboBox { Name = "portName", Width = 160 };
        private readonly TextBox ipAddress = new TextBox { Name = "ipAddress", Width = 120 };
        private readonly CheckBox useIp = new CheckBox { Name = "useIp", Text = "IP", AutoSize = true };
        private readonly Button connect = new Button { Name = "connect", Text = "Connect" };
        private readonly Label portStatus = new Label { Name = "portStatus", Text = "Not connected", AutoSize = true };
        private readonly FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Timer reportTimer = new Timer { Interval = 100 };

        // each brings one reported value from the parsers into the window
        private readonly List<Action> showReports = new List<Action>();
        private readonly TrackBar iris;

        public MainForm()
        {
            comms = new ColaComms(cola);
            Text = "SelvaTor";
            ClientSize = new Size(1280, 900);

            portName.Items.AddRange(SerialPort.GetPortNames());
            portName.Text = Settings.Default.SerialPort;
            ipAddress.Text = Settings.Default.CascadeAddress;
            connect.Click += connect_Click;
            var connection = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            connection.Controls.AddRange(new Control[] { portName, ipAddress, useIp, connect, portStatus });

            var flags = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (BasicFlags.Flags flag in Enum.GetValues(typeof(BasicFlags.Flags)))
            {
                var button = new checkButton { Name = flag.ToString(), BtnName = flag.ToString() };
                button.Toggle += (s, e) => comms.SendMessage(cola.basicFlags.ToggleAndBuild(flag));
                showReports.Add(() => button.setCheckState(cola.basicFlags.getFlagState(flag)));
                flags.Controls.Add(button);
            }

            AddGroup("irisBlackFiltersFX", v => { cola.irisBlackFiltersFX.Set(v[0], v[1], v[2], v[3], v[4]); return cola.irisBlackFiltersFX.Build(); },
                iris = Slider("IR", () => cola.irisBlackFiltersFX._iris), Slider("BL", () => cola.irisBlackFiltersFX._black),
                Spin("ND", () => cola.irisBlackFiltersFX._nd), Spin("CC", () => cola.irisBlackFiltersFX._cc), Spin("FX", () => cola.irisBlackFiltersFX._fx));
            AddGroup("colourGain", v => { cola.colourGain.Set(v[0], v[1], v[2]); return cola.colourGain.Build(); },
                Slider("RED", () => cola.colourGain._red), Slider("GREEN", () => cola.colourGain._green), Slider("BLUE", () => cola.colourGain._blue));
            AddGroup("colourBlack", v => { cola.colourBlack.Set(v[0], v[1], v[2]); return cola.colourBlack.Build(); },
                Slider("RED", () => cola.colourBlack._red), Slider("GREEN", () => cola.colourBlack._green), Slider("BLUE", () => cola.colourBlack._blue));
            AddGroup("allGamma", v => { cola.allGamma.Set(v[0], v[1], v[2], v[3]); return cola.allGamma.Build(); },
                Slider("MASTER", () => cola.allGamma._master), Slider("RED", () => cola.allGamma._red),
                Slider("GREEN", () => cola.allGamma._green), Slider("BLUE", () => cola.allGamma._blue));
            AddGroup("blackGamma", v => { cola.blackGamma.Set(v[0]); return cola.blackGamma.Build(); },
                Slider("BLACK_GAMMA", () => cola.blackGamma._black_gamma));
            AddGroup("allFlares", v => { cola.allFlares.Set(v[0], v[1], v[2], v[3]); return cola.allFlares.Build(); },
                Slider("MASTER", () => cola.allFlares._master), Slider("RED", () => cola.allFlares._red),
                Slider("GREEN", () => cola.allFlares._green), Slider("BLUE", () => cola.allFlares._blue));
            AddGroup("detailLevel", v => { cola.detailLevel.Set(v[0]); return cola.detailLevel.Build(); },
                Slider("DETAIL", () => cola.detailLevel._detail));
            AddGroup("shutterControl", v => { cola.shutterControl.Set(v[0], v[1]); return cola.shutterControl.Build(); },
                Spin("SPEED", () => cola.shutterControl._speed), Slider("ESC", () => cola.shutterControl._esc));
            AddGroup("masterGain", v => { cola.masterGain.Set(v[0]); return cola.masterGain.Build(); },
                Spin("MASTER_GAIN", () => cola.masterGain._master_gain));
            AddGroup("matrix1", v => { cola.matrix1.Set(v[0], v[1], v[2], v[3]); return cola.matrix1.Build(); },
                Slider("GR", () => cola.matrix1._gr), Slider("BR", () => cola.matrix1._br),
                Slider("RG", () => cola.matrix1._rg), Spin("PRE", () => cola.matrix1._preset_type));
            AddGroup("matrix2", v => { cola.matrix2.Set(v[0], v[1], v[2]); return cola.matrix2.Build(); },
                Slider("BG", () => cola.matrix2._bg), Slider("RB", () => cola.matrix2._rb), Slider("GB", () => cola.matrix2._gb));
            AddGroup("allKneePoint", v => { cola.allKneePoint.Set(v[0], v[1], v[2], v[3]); return cola.allKneePoint.Build(); },
                Slider("MASTER", () => cola.allKneePoint._master), Slider("RED", () => cola.allKneePoint._red),
                Slider("GREEN", () => cola.allKneePoint._green), Slider("BLUE", () => cola.allKneePoint._blue));
            AddGroup("allKneeSlope", v => { cola.allKneeSlope.Set(v[0], v[1], v[2], v[3]); return cola.allKneeSlope.Build(); },
                Slider("MASTER", () => cola.allKneeSlope._master), Slider("RED", () => cola.allKneeSlope._red),
                Slider("GREEN", () => cola.allKneeSlope._green), Slider("BLUE", () => cola.allKneeSlope._blue));
            AddGroup("lowKeySaturation", v => { cola.lowKeySaturation.Set(v[0]); return cola.lowKeySaturation.Build(); },
                Slider("SAT", () => cola.lowKeySaturation._sat));
            AddGroup("allWhiteClip", v => { cola.allWhiteClip.Set(v[0], v[1], v[2], v[3]); return cola.allWhiteClip.Build(); },
                Slider("MASTER", () => cola.allWhiteClip._master), Slider("RED", () => cola.allWhiteClip._red),
                Slider("GREEN", () => cola.allWhiteClip._green), Slider("BLUE", () => cola.allWhiteClip._blue));
            AddGroup("saturation", v => { cola.saturation.Set(v[0]); return cola.saturation.Build(); },
                Slider("SAT", () => cola.saturation._sat));
            AddGroup("skinDetail", v => { cola.skinDetail.Set(v[0], v[1], v[2], v[3]); return cola.skinDetail.Build(); },
                Slider("LEVEL", () => cola.skinDetail._level), Slider("PHASE", () => cola.skinDetail._phase),
                Slider("WIDTH", () => cola.skinDetail._width), Slider("SAT", () => cola.skinDetail._sat));
            AddGroup("detailParameters", v => { cola.detailParameters.Set(v[0], v[1], v[2]); return cola.detailParameters.Build(); },
                Slider("LIMIT", () => cola.detailParameters._limit), Slider("CRISP", () => cola.detailParameters._crisp),
                Slider("DEP", () => cola.detailParameters._dep));
            AddGroup("audioParameters", v => { cola.audioParameters.Set(v[0], v[1]); return cola.audioParameters.Build(); },
                Spin("GAIN1", () => cola.audioParameters._gain1), Spin("GAIN2", () => cola.audioParameters._gain2));
            AddGroup("blackGammaParameters", v => { cola.blackGammaParameters.Set(v[0], v[1], v[2], v[3]); return cola.blackGammaParameters.Build(); },
                Spin("LEVEL", () => cola.blackGammaParameters._level), Slider("RED", () => cola.blackGammaParameters._red),
                Slider("GREEN", () => cola.blackGammaParameters._green), Slider("BLUE", () => cola.blackGammaParameters._blue));
            AddGroup("kneeSaturation", v => { cola.kneeSaturation.Set(v[0]); return cola.kneeSaturation.Build(); },
                Slider("KNEE_SAT", () => cola.kneeSaturation._knee_sat));
            AddGroup("gammaTableParameters", v => { cola.gammaTableParameters.Set(v[0], v[1], v[2]); return cola.gammaTableParameters.Build(); },
                Spin("MOD", () => cola.gammaTableParameters._gt_mod), Spin("STD", () => cola.gammaTableParameters._gt_std),
                Spin("HYP", () => cola.gammaTableParameters._gt_hyper));
            AddGroup("noiseSuppression", v => { cola.noiseSuppression.Set(v[0]); return cola.noiseSuppression.Build(); },
                Slider("VAL", () => cola.noiseSuppression._val));
            AddGroup("gammaStep", v => { cola.gammaStep.Set(v[0], v[1]); return cola.gammaStep.Build(); },
                Spin("SELECT", () => cola.gammaStep._select), Spin("STEP", () => cola.gammaStep._step, 18));

            iris.ValueA = Settings.Default.Iris;

            // the fill goes in first, so that the docked rows take the top of the window
            Controls.Add(groups);
            Controls.Add(flags);
            Controls.Add(connection);

            reportTimer.Tick += (s, e) => showReports.ForEach(show => show());
            reportTimer.Start();
        }

        private void connect_Click(object sender, EventArgs e)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ipAddress.Text, out address))
            {
                portStatus.Text = "Not a valid IP address";
                return;
            }

            comms._useIpComms = useIp.Checked;
            comms._masterIp = address;
            comms.OpenPort(portName.Text);
            portStatus.Text = comms.getPortStatus() ? "Connected" : "Not connected";
            SaveSettings();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            SaveSettings();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Mono saves a setting that was never assigned as empty, so each save assigns all three.
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.SerialPort = portName.Text;
            Settings.Default.CascadeAddress = ipAddress.Text;
            Settings.Default.Iris = iris.ValueA;
            Settings.Default.Save();
        }

        /// <summary>
        /// A slider for an argument that Set scales; it shows the reported value as ValueB.
        /// </summary>
        private TrackBar Slider(string name, Func<int> reported)
        {
            var slider = new TrackBar { Name = name, Minimum = 0, Maximum = 1000, TickFrequency = 100, Width = 160 };
            showReports.Add(() => slider.ValueB = reported());
            return slider;
        }

        /// <summary>
        /// A spinner for an argument that Set passes unscaled, listing the whole numbers 0 to last.
        /// </summary>
        private Spinner Spin(string name, Func<int> reported, int last = 10)
        {
            var spinner = new Spinner { Name = name, SpinName = name };
            List<int> values = Enumerable.Range(0, last + 1).ToList();
            spinner.Populate(values.Select(v => v.ToString()).ToList(), values);
            showReports.Add(() => spinner.SetValueByIndex(reported()));
            return spinner;
        }

        /// <summary>
        /// A group of one message object: a change to any of its controls calls setAndBuild with
        /// the current values of all of them, in order, and sends what it builds.
        /// </summary>
        private void AddGroup(string name, Func<int[], byte[]> setAndBuild, params Control[] controls)
        {
            var box = new GroupBox { Name = name, Text = name, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var row = new FlowLayoutPanel { Location = new Point(6, 19), AutoSize = true };
            EventHandler send = (s, e) => comms.SendMessage(setAndBuild(controls.Select(
                control => control is Spinner ? ((Spinner)control).GetReturnValue() : ((TrackBar)control).ValueA).ToArray()));

            foreach (Control control in controls)
            {
                var slider = control as TrackBar;
                if (slider != null)
                {
                    var column = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
                    column.Controls.Add(new Label { Text = control.Name, AutoSize = true });
                    column.Controls.Add(slider);
                    slider.ValueChangedA += send;
                    row.Controls.Add(column);
                }
                else
                {
                    ((Spinner)control).Change += send;
                    row.Controls.Add(control);
                }
            }

            box.Controls.Add(row);
            groups.Controls.Add(box);
        }
    }
}
