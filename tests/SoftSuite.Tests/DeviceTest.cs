using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The device stand-in: a socat pty pair; the program is given ttyA, the test speaks as the device on ttyB.
public abstract class DeviceTest : SceneTest
{
    private Process socat;
    private SerialPort device;
    private string sent = string.Empty;

    protected string PortA { get { return folder + "/ttyA"; } }

    protected void Plug()
    {
        socat = Process.Start("socat", "pty,raw,echo=0,link=ttyA pty,raw,echo=0,link=ttyB");
        for (int i = 0; i < 500 && !(File.Exists("ttyA") && File.Exists("ttyB")); i++) Thread.Sleep(10);
        device = new SerialPort(folder + "/ttyB", 9600) { ReadTimeout = 50 };
        device.Open();
    }

    protected void Unplug()
    {
        device.Close();
        socat.Kill();
        socat.WaitForExit();
        socat = null;
        File.Delete("ttyA");
        File.Delete("ttyB");
    }

    // The device plugged in and saved as the program's port, then the program started on it.
    protected void StartOnDevice()
    {
        Plug();
        Save("DefaultCOM", PortA);
        Start();
        Arrive();
    }

    // The next start: the earlier program lets its port go first.
    protected void Restart()
    {
        Player.Script<SerialController>().setPort(null);
        Start();
        Arrive();
    }

    // A line from the device reaches ProtocolCOM: wait until it stands in the serial queue, then step one frame.
    protected void Arrive()
    {
        ConcurrentQueue<string> queue = (ConcurrentQueue<string>)typeof(SerialController).GetField("received", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Player.Script<SerialController>());
        for (int i = 0; i < 500 && queue.IsEmpty; i++) Thread.Sleep(10);
        Player.Frame();
    }

    protected void Send(params string[] lines)
    {
        foreach (string line in lines)
        {
            device.Write(line + "\n");
            Arrive();
        }
    }

    // What the program has sent to the device, waiting until it holds the given lines.
    protected string Received(string lines)
    {
        for (int i = 0; i < 300 && !sent.Contains(lines); i++)
        {
            Thread.Sleep(10);
            sent += device.ReadExisting();
        }
        Assert.Contains(lines, sent);
        return sent;
    }

    public override void Dispose()
    {
        if (socat != null) Unplug();
        base.Dispose();
    }
}
