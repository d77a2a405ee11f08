// Small working replacement for the serial-port component (SerialController) that the scripts call.
// It reads and writes lines on a real serial port through System.IO.Ports at 9600 baud, on a
// background thread; "__Connected__" and "__Disconnected__" tell the port's state, as the original does.
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Threading;
using UnityEngine;

public class SerialController : MonoBehaviour
{
    private string portName;
    private SerialPort port;
    private int generation;
    private ConcurrentQueue<string> received = new ConcurrentQueue<string>();

    public void setPort(string portName)
    {
        if (portName == this.portName && port != null && port.IsOpen) return; // already open on it
        int mine = Interlocked.Increment(ref generation);
        SerialPort earlier = port;
        if (earlier != null) earlier.Close();
        this.portName = portName;
        new Thread(() => listen(portName, mine)) { IsBackground = true }.Start();
    }

    public string getCurrentPort()
    {
        return portName;
    }

    public string[] getAvailablePorts()
    {
        return SerialPort.GetPortNames();
    }

    public void SendSerialMessage(string message)
    {
        try
        {
            port.WriteLine(message);
        }
        catch (Exception)
        {
            // Not connected: the message is lost, as with the unplugged device.
        }
    }

    public string ReadSerialMessage()
    {
        string line;
        return received.TryDequeue(out line) ? line : null;
    }

    private void listen(string portName, int mine)
    {
        bool told = false;
        while (mine == generation)
        {
            try
            {
                using (SerialPort opened = new SerialPort(portName, 9600))
                {
                    opened.Open();
                    port = opened;
                    told = false;
                    received.Enqueue("__Connected__");
                    while (mine == generation)
                    {
                        received.Enqueue(opened.ReadLine().TrimEnd('\r'));
                    }
                }
            }
            catch (Exception)
            {
                if (mine == generation && !told) received.Enqueue("__Disconnected__");
                told = true;
            }
            Thread.Sleep(1000);
        }
    }
}
