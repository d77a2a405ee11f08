/*
 * Selects which experiment the serial device runs. Each iniciar method stores a command code in
 * TestSelector, records the mode name in ProtocolCOM, and resets the nine grid cells to numbers or
 * dashes. sendToSerial then sends the stored code, followed by any extra Stroop code whose flag is
 * set. Other methods send start/stop (1004) and skip (1100) and update the time label.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnTest : MonoBehaviour
{
    /// <summary>
    /// Defaults to the Classic code, so sending before any mode is chosen starts Classic.
    /// </summary>
    private string TestSelector = "1001";
    //Displayers ----->
    private bool permisoColors = false;
    private bool permisoNumbersColors = false;

    //Description cells --------->

    public Text cell1;
    public Text cell2;
    public Text cell3;
    public Text cell4;
    public Text cell5;
    public Text cell6;
    public Text cell7;
    public Text cell8;
    public Text cell9;

    public Text time;


    //Conexion Serial Controller
    public SerialController conexionSerialController = new SerialController();




    public void starStop()
    {
        conexionSerialController.SendSerialMessage("1004");
    }

    void Start()
    {
        setCellsText("1", "2", "3", "4", "5", "6", "7", "8", "9");
    }

    public void iniciarClassic()
    {
       
        TestSelector = "1001";
        ProtocolCOM.tipoDeExperimento = "Classic";
        setCellsText("1", "2", "3", "4", "5", "6", "7", "8", "9");


    }

    public void iniciarMemory()
    {
        setCellsText("-", "-", "-", "-", "-", "-", "-", "-", "-");
        TestSelector = "1003";
        ProtocolCOM.tipoDeExperimento = "Memory";
        // Memory mode also lets ProtocolCOM save memory lines.
        ProtocolCOM.permisoGuardarLineaMemory = true;
    }

    public void iniciarRandom()
    {
        TestSelector = "1002";
        ProtocolCOM.tipoDeExperimento = "Random";
        setCellsText("-", "-", "-", "-", "-", "-", "-", "-", "-");
    }

    /// <summary>
    /// Both Stroop modes send 1005 as their selector and differ only by the extra code sendToSerial
    /// adds: 1015 for colours, 1025 for numbers or colours.
    /// </summary>
    public void iniciarStroopColors()
    {
        TestSelector = "1005";
        permisoColors = true;
        ProtocolCOM.tipoDeExperimento = "StroopColors";
        setCellsText("-", "-", "-", "-", "-", "-", "-", "-", "-");
    }

    public void iniciarStroopColorsOrNumbers()
    {
        TestSelector = "1005";
        permisoNumbersColors = true;
        ProtocolCOM.tipoDeExperimento = "StroopNumbersColors";
        setCellsText("-", "-", "-", "-", "-", "-", "-", "-", "-");
    }

    public void iniciarCustom()
    {
        TestSelector = "1006";
        ProtocolCOM.tipoDeExperimento = "Custom";
        setCellsText("-", "-", "-", "-", "-", "-", "-", "-", "-");
    }

    public void sendToSerial()
    {


        // The selector goes first; each raised flag then adds its own extra code in the order
        // shown.
        conexionSerialController.SendSerialMessage(TestSelector);
        if (permisoColors)
        {
            conexionSerialController.SendSerialMessage("1015");
        }
        if (permisoNumbersColors)
        {
            conexionSerialController.SendSerialMessage("1025");
        }
        
        
    }

    public void setDurationTime(string time)
    {
        this.time.text = time;
    }

    public void sendSkip()
    {
        conexionSerialController.SendSerialMessage("1100");
        time.text = "Skipped";
    }


    public void setCellsText(string cell1, string cell2, string cell3,string cell4, string cell5, string cell6,string cell7, string cell8, string cell9)
    {
        this.cell1.text = cell1;
        this.cell2.text = cell2;
        this.cell3.text = cell3;
        this.cell4.text = cell4;
        this.cell5.text = cell5;
        this.cell6.text = cell6;
        this.cell7.text = cell7;
        this.cell8.text = cell8;
        this.cell9.text = cell9;
    }

    /// <summary>
    /// Writes only the first six cells; cells 7 to 9 keep their previous text.
    /// </summary>
    public void setCellsColorsNumbers(string cell1, string cell2, string cell3, string cell4, string cell5, string cell6)
    {
        this.cell1.text = cell1;
        this.cell2.text = cell2;
        this.cell3.text = cell3;
        this.cell4.text = cell4;
        this.cell5.text = cell5;
        this.cell6.text = cell6;
    }

}
