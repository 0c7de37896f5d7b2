using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using SelvaTor;
using Xunit;

[Collection("MainForm")]
public class SerialTests
{
    private readonly MainFormFixture window;

    public SerialTests(MainFormFixture window)
    {
        this.window = window;
    }

    [Fact]
    public void AMessageSentOverThePtyArrivesFramedAndEscaped()
    {
        // without the stand-in the port fails to open and OpenPort's message box would hang the test
        Assert.Contains("libptyioctl.so", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        string program = Path.Combine(folder, "A"), unit = Path.Combine(folder, "B");
        Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + program + " pty,raw,echo=0,link=" + unit);
        try
        {
            MainFormFixture.WaitFor(() => File.Exists(program) && File.Exists(unit));
            using (var unitEnd = new SerialPort(unit, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 5000 })
            {
                unitEnd.Open();
                window.Connect(overIp: false, port: program);
                Assert.True(window.Form.comms.getPortStatus());

                window.Form.comms.SendMessage(new byte[] { 0x83, 0x02, 0x03, 0x1B, 0x00, 0x10, 0x00 });
                var received = new List<byte>();
                do
                    received.Add((byte)unitEnd.ReadByte());
                while (received[received.Count - 1] != 0x03);

                // the checksum makes the sum of the address, the message and itself 0x00
                Assert.Equal(new byte[] { 0x02, 0x01, 0x83, 0x1B, 0x22, 0x1B, 0x23, 0x1B, 0x3B, 0x00, 0x10, 0x00, 0x4C, 0x03 }, received);
            }
        }
        finally
        {
            socat.Kill();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void AReceivedPacketReachesTheParsersOnlyWithAGoodChecksum()
    {
        ColaControls cola = window.Form.cola;
        var expectedBlackGamma = new BlackGamma();
        expectedBlackGamma.Parse(MessageTests.Report(0x48, 0x12, 0x34));
        var expectedDetail = new DetailLevel();
        expectedDetail.Parse(MessageTests.Report(0x46, 0x02, 0x1B));
        cola.blackGamma._black_gamma = -1;
        cola.detailLevel._detail = -1;

        // two messages, 0x48 and 0x46, the second with 0x02 and 0x1B escaped; the checksum is 0x0E
        byte[] packet = { 0x02, 0x01, 0x48, 0x12, 0x34, 0x46, 0x1B, 0x22, 0x1B, 0x3B, 0x0F, 0x03 };
        foreach (byte b in packet)
            window.Form.comms.ProcessReceivedByte(b);
        Assert.Equal(new[] { -1, -1 }, new[] { cola.blackGamma._black_gamma, cola.detailLevel._detail });

        packet[packet.Length - 2] = 0x0E;
        foreach (byte b in packet)
            window.Form.comms.ProcessReceivedByte(b);
        Assert.Equal(new[] { expectedBlackGamma._black_gamma, expectedDetail._detail }, new[] { cola.blackGamma._black_gamma, cola.detailLevel._detail });
    }
}
