/*
 * Runs the scene against a serial device that the test plays itself. DeviceTest joins two
 * pseudo-terminals with socat, gives the program ttyA, and reads and writes as the device on ttyB.
 * After each line the test sends, it waits until the line is in SerialController's queue and then
 * steps one frame. Everything the program writes to the device collects in one buffer for the
 * whole test, even across Restart, and Received waits for given text in that buffer. The tests
 * then check the printed screen lines, the saved port and the written files.
 */
using System.IO;
using System.IO.Ports;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeviceTests : DeviceTest
{
    /// <summary>
    /// Each row is a device id that the greeting line repeats twice. The device must then be named
    /// with its id and port, the found panel must show, and the id must be written back. Received
    /// looks at all output so far, so the last check needs inicioGeneral to write the id again,
    /// directly after the first one.
    /// </summary>
    [Theory]
    [InlineData("20011", "CARD SORTING BOX", "cardSortingBoxSelected")]
    [InlineData("14011", "LIGHT DISCRIMINATION", "lightDiscriminationSelected")]
    [InlineData("31202", "LINEAR MOVEMENT APPARATUS", "linearMovementSelected")]
    public void EachDeviceIsNamedAnsweredAndOpened(string id, string named, string section)
    {
        StartOnDevice();
        Send("0," + id + ",0," + id);
        Assert.Contains("ProtocolCOM.infoCOM: " + named + " [" + id + "] on " + PortA + " Press next to select this device", Screen);
        Assert.Contains("ProtocolCOM.deviceFoundPanel shown", Screen);
        Received(id + "\n");
        Do("ProtocolCOM.inicioGeneral");
        Assert.Contains("ProtocolCOM." + section + " shown", Screen);
        Received(id + "\n" + id + "\n");
    }

    /// <summary>
    /// The saved port is a path that does not exist, so nothing answers. At 20 ms a frame, 1260
    /// frames are 25.2 s: by then the no-response text must be shown but not the not-found window.
    /// The 300 frames after that, reaching 31.2 s, must bring the window.
    /// </summary>
    [Fact]
    public void SilentDeviceGivesNoResponseThenTheNotFoundWindow()
    {
        Save("DefaultCOM", folder + "/none");
        Start();
        Do("ProtocolCOM.initCountCOM");
        Player.Frames(1260);
        Assert.Contains("ProtocolCOM.infoCOM: No response...", Screen);
        Assert.DoesNotContain("ventanaDeviceNotFound", Screen);
        Player.Frames(300);
        Assert.Contains("ProtocolCOM.ventanaDeviceNotFound shown", Screen);
    }

    /// <summary>
    /// Unplugging makes SerialController's read fail, and it queues __Disconnected__ once. After
    /// plugging in again, its retry every second reopens the port and queues __Connected__. Arrive
    /// waits for each marker before stepping a frame.
    /// </summary>
    [Fact]
    public void UnpluggedAndPluggedAgainSwitchTheDeviceState()
    {
        StartOnDevice();
        Assert.Contains("ProtocolCOM.deviceState: Device state: Connected", Screen);
        Unplug();
        Arrive();
        Assert.Contains("ProtocolCOM.deviceState: Device state: Disconnected", Screen);
        Assert.Contains("Messenger.message: Device unplugged.", Screen);
        Plug();
        Arrive();
        Assert.EndsWith("ProtocolCOM.deviceState: Device state: Connected\n__Connected__\n", Screen);
    }

    /// <summary>
    /// The port list is narrowed to PortA and then drawn, deleted and drawn again. Clone numbers
    /// count per name and are not reused within a run, which is why the test expects #1 to be
    /// destroyed and clicks #2. The port is saved once by setNewPort, then cleared and saved again
    /// by setDefaultPort. Restart lets go of the port before the next start.
    /// </summary>
    [Fact]
    public void ChosenPortRowConnectsAndIsSavedForTheNextStart()
    {
        Plug();
        Start();
        foreach (string port in SerialPort.GetPortNames()) Assert.Contains(".itemUno: " + port + "\n", Screen);
        Player.Script<ProtocolCOM>().reciboPuertos = new[] { PortA };
        Do("ProtocolCOM.enlistoPuertosSegundaVez", "ProtocolCOM.deleteObjectsPorts", "ProtocolCOM.enlistoPuertosSegundaVez");
        Assert.Contains("ProtocolCOM.com2Prefab#1 destroyed", Screen);
        Do("ProtocolCOM.com2Prefab#2.asignarPuerto", "ProtocolCOM.getInformationSelectedPort");
        Arrive();
        Assert.Contains("ProtocolCOM.deviceState: Device state: Connected", Screen);
        Do("MainController.setNewPort");
        Assert.Equal(PortA, Saved("DefaultCOM"));
        Save("DefaultCOM", "");
        Do("MainController.setDefaultPort");
        Assert.Equal(PortA, Saved("DefaultCOM"));
        Restart();
        Assert.Contains("MainController.panelLoadingDevice shown", Screen);
        Assert.EndsWith("Device state: Connected\n__Connected__\n", Screen);
    }

    /// <summary>
    /// These fourteen clicks must write exactly these ten lines, in order, with nothing else in the
    /// buffer. After Restart the buffer is kept, so the colours-or-numbers type must add 1005 and
    /// 1025 directly after the earlier H.
    /// </summary>
    [Fact]
    public void TestTypesAndButtonsSendTheirCodes()
    {
        StartOnDevice();
        Do("OnTest.iniciarClassic", "OnTest.sendToSerial", "OnTest.iniciarMemory", "OnTest.sendToSerial", "OnTest.iniciarRandom", "OnTest.sendToSerial",
            "OnTest.iniciarCustom", "OnTest.sendToSerial", "OnTest.iniciarStroopColors", "OnTest.sendToSerial",
            "OnTest.starStop", "ProtocolCOM.sendThousand4", "OnTest.sendSkip", "ProtocolCOM.sendH");
        Assert.Equal("1001\n1003\n1002\n1006\n1005\n1015\n1004\n1004\n1100\nH\n", Received("H\n"));
        Assert.Contains("OnTest.time: Skipped", Screen);
        Restart();
        Do("OnTest.iniciarStroopColorsOrNumbers", "OnTest.sendToSerial");
        Assert.EndsWith("H\n1005\n1025\n", Received("1025\n"));
    }

    /// <summary>
    /// The lines, split at |, are sent one at a time with a frame after each. Within each pair of
    /// rows, only the first number of the last line differs: 3 against 4 for Classic, 2 against 3
    /// for Memory. That number alone must decide which result panel shows, and the other panel must
    /// never show.
    /// </summary>
    [Theory]
    [InlineData("iniciarClassic", "1,3,A,1|3,450,0,0", "correct")]
    [InlineData("iniciarClassic", "1,3,A,1|4,450,0,0", "incorrect")]
    [InlineData("iniciarMemory", "5,3,1,2,4,6,7,8,9|1,3,B,1|2,500,0,0", "correct")]
    [InlineData("iniciarMemory", "5,3,1,2,4,6,7,8,9|1,3,B,1|3,500,0,0", "incorrect")]
    [InlineData("iniciarRandom", "3,1,2,4,5,6,7,8,9|1,3,A,1|1,300,0,0", "correct")]
    [InlineData("iniciarRandom", "3,1,2,4,5,6,7,8,9|1,3,A,1|3,300,0,0", "incorrect")]
    [InlineData("iniciarStroopColors", "1,3,B,1|GRAY,2,RED,3,BLUE,1|3,700,0,0", "correct")]
    [InlineData("iniciarStroopColors", "1,3,B,1|GRAY,2,RED,3,BLUE,1|1,700,0,0", "incorrect")]
    [InlineData("iniciarStroopColorsOrNumbers", "1,3,A,1|RED,3,GRAY,1,BLUE,2|5,700,0,0", "correct")]
    [InlineData("iniciarStroopColorsOrNumbers", "1,3,A,1|RED,3,GRAY,1,BLUE,2|2,700,0,0", "incorrect")]
    public void EachTestScoresTheChosenSlotByItsRule(string test, string lines, string result)
    {
        StartOnDevice();
        Do("OnTest." + test);
        Send(lines.Split('|'));
        Assert.Contains("ProtocolCOM." + result + " shown", Screen);
        Assert.DoesNotContain("ProtocolCOM." + (result == "correct" ? "incorrect" : "correct") + " shown", Screen);
    }

    /// <summary>
    /// The toggle is set by a typed line and then its handler is clicked; 260 frames are 5.2 s. The
    /// pattern requires the whole output to be one or more 3000 lines, then the row's code, then
    /// 1004 lines, with nothing else between them.
    /// </summary>
    [Theory]
    [InlineData("lights = off", "onStateChangerLight", "3001,0", "ProtocolCOM.stateSwitcherNotifyer: Lights Set OFF\nProtocolCOM.estadoLuz: OFF")]
    [InlineData("lights = on", "onStateChangerLight", "3001,1", "ProtocolCOM.stateSwitcherNotifyer: Lights Set ON")]
    [InlineData("sound = off", "onStateChangerSound", "3002,0", "ProtocolCOM.stateSwitcherNotifyer: Sound Set OFF\nProtocolCOM.estadoSonido: OFF")]
    [InlineData("sound = on", "onStateChangerSound", "3002,1", "ProtocolCOM.stateSwitcherNotifyer: Sound Set ON")]
    public void LightsAndSoundAreSwitchedOnTheDevice(string toggle, string handler, string code, string shown)
    {
        StartOnDevice();
        Do("ProtocolCOM." + toggle, "ProtocolCOM." + handler);
        Player.Frames(260);
        Assert.Matches("^(3000\n)+(" + code + "\n)+(1004\n)+$", Received(code + "\n1004\n"));
        Assert.Contains(shown, Screen);
    }

    /// <summary>
    /// idTomada is static, so the test sets it directly. Saving with a name gives run1.csv, whose
    /// header starts with 7 and ends with Classic. Saving with an empty name must give exactly one
    /// other csv, whose header is 7 and a single other field.
    /// </summary>
    [Fact]
    public void CardSortingResultsAreSavedAsCsvNamedOrTimeStamped()
    {
        StartOnDevice();
        DatabaseManager.idTomada = "7";
        Send("5,3,1,2,4,6,7,8,9", "1,3,B,1", "3,450,0,0");
        Assert.Contains("OnTest.cell1: 5\nOnTest.cell2: 3", Screen);
        Assert.Contains("ProtocolCOM.numeroCarta colour: RGBA(1.000, 0.000, 0.000, 1.000)\nProtocolCOM.lightsState: ON\nProtocolCOM.numeroCarta: 3", Screen);
        Assert.Contains("OnTest.time: 450\nProtocolCOM.cell3 shown\nProtocolCOM.correct shown", Screen);
        Do("ProtocolCOM.nombreDelArchivo = run1", "ProtocolCOM.generarArchivoCsv", "ProtocolCOM.nombreDelArchivo =", "ProtocolCOM.generarArchivoCsv");
        string rows = "INDEX,RESULTS,TIME (ms),CELLS,1,2,3,4,5,6,7,8,9,,CARD,CELL SELECTED,,CORRECT CELL\r\n\r\n1,CORRECT ANSWER,,,,,,,,,,,3,3,0\r\n";
        string named = File.ReadAllText(@"\SoftSuite Results\Card Sorting Box\run1.csv");
        Assert.StartsWith("7,", named);
        Assert.EndsWith(",Classic\r\n\r\n" + rows, named);
        string stamped = Directory.GetFiles(".", @"\SoftSuite Results\Card Sorting Box\*.csv").Single(f => !f.EndsWith("run1.csv"));
        Assert.Matches(@"^7,[^,]+\r\n" + System.Text.RegularExpressions.Regex.Escape(rows) + "$", File.ReadAllText(stamped));
        Assert.Contains("Messenger.message: 1 File has been saved as /SoftSuite Results/run1.csv", Screen);
    }

    /// <summary>
    /// The file keeps each reading as time then distance, so 5,120 and 6,130. The pin's label goes
    /// on the pinned last reading, giving 6,130,peak, the same time and distance the pin shows on
    /// screen.
    /// </summary>
    [Fact]
    public void LinearMovementIsRecordedPinnedAndSaved()
    {
        StartOnDevice();
        DatabaseManager.idTomada = "7";
        Do("ProtocolCOM.initLinear");
        Send("0,LM17,120,5", "1,LM17,130,6");
        Assert.Contains("ProtocolCOM.holdingUp shown", Screen);
        Do("ProtocolCOM.stopLinear", "ProtocolCOM.setPin", "ProtocolCOM.textoPineable = peak", "ProtocolCOM.saveMyPin", "ProtocolCOM.nombreLinearCsv = run2", "ProtocolCOM.generateCsvLinear");
        Assert.Contains("ProtocolCOM.pinTime: 6\nProtocolCOM.pinDistance: 130", Screen);
        string saved = File.ReadAllText(@"\SoftSuite Results\Linear Movement Apparatus\run2.csv");
        Assert.StartsWith("'7,", saved);
        Assert.EndsWith("\r\n----------------------------------------------------\r\n5,120\r\n6,130,peak\r\n", saved);
        Assert.Contains("DatabaseManager.userPrefabClonerNotify#1.notifyText: Results saved in SoftSuite Results/Linear Movement Apparatus/ folder", Screen);
    }

    /// <summary>
    /// Once 1007 is written, 256 lines of i, 2i and 3i are sent. The table must hold one line for
    /// each, with 255,510,765 last, and calibrating must be false again afterwards.
    /// </summary>
    [Fact]
    public void CalibrationSavesTheDevicesTable()
    {
        StartOnDevice();
        Do("MainController.calibrateLightDiscrimination");
        Received("1007\n");
        for (int i = 0; i < 256; i++) Send(i + "," + (i * 2) + "," + (i * 3));
        string[] saved = File.ReadAllLines("SoftSuite_Data/LightCaliDat.txt");
        Assert.Equal(256, saved.Length);
        Assert.Equal("255,510,765", saved[255]);
        Assert.False(ProtocolCOM.calibrating);
    }
}
