/*
 * Drives a Unity scene that talks over a serial port to three apparatus types, told apart by the
 * codes 20011, 14011 and 31202 in their handshake messages. Start lists the available ports as UI
 * entries. FixedUpdate then reads one message per fixed step, splits it on commas into the shared
 * parts array, and passes it through card sorting, light discrimination and linear movement
 * blocks, each reacting only to the field patterns it knows. Card sorting responses are scored
 * against the card and cell layout stored by earlier messages and kept as CSV rows, while linear
 * movement samples are kept as time,distance pairs; both are written under \SoftSuite Results on
 * request. inicioGeneral must follow a handshake, since it picks the section from the code left in
 * parts or mallaAux, and Update runs a second linear movement handshake until an H reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class ProtocolCOM : MonoBehaviour
{
    public Messenger conexionMessenger = new Messenger();
    public SerialController conexionSerialController = new SerialController();
    public OnTest conexionOnTest = new OnTest();
    public DatabaseManager conexionDatabaseManager = new DatabaseManager();
    /// <summary>
    /// Lets the device-not-found window open at most once; cleared when it opens or when a message
    /// containing Ok arrives.
    /// </summary>
    private bool permisoTiempoLectura = true;
    /// <summary>
    /// parts holds the comma-split fields of the latest message and is overwritten by each parsing
    /// block in FixedUpdate; inicioGeneral and stopLinear read whatever it holds when they are
    /// called.
    /// </summary>
    public string[] reciboPuertos, parts, partsTime;
    public GameObject ventanaDeviceNotFound;
    /// <summary>
    /// Seconds since initCountCOM while permisoTimerCOM is set; any device handshake resets it and
    /// clears the flag, and at 25 s noResponseStatement reports no response.
    /// </summary>
    private float counterCOM;
    private bool permisoTimerCOM;
    public Text estadoLuz, estadoSonido;
    private bool permisoSwitcher;
    /// <summary>
    /// Selects the sequence allSetupCardSortingBox runs: 1 lights off, 2 lights on, 3 sound off, 4
    /// sound on.
    /// </summary>
    private int stateSwticher;
    /// <summary>
    /// Seconds into the current switch sequence, reset to zero by the toggle handlers.
    /// </summary>
    private float switchTimer;
    public Text stateSwitcherNotifyer;
    public Toggle sound, lights;
    /// <summary>
    /// Accumulated time of fixed steps that read no message; it is reset only when the
    /// device-not-found window opens, so messages arriving in between do not restart it.
    /// </summary>
    private float tiempoLecturaFuera;
    /// <summary>
    /// Scoring mode matched by FixedUpdate: Classic, Memory, StroopColors, StroopNumbersColors or
    /// Random; any other value records no result rows.
    /// </summary>
    public static string tipoDeExperimento = "Classic";
    public static int contadorResultados;
    private string listadoCeldas;
    public Text numeroCarta, textoCarta;
    public Text lightsState;
    /// <summary>
    /// Card number from field 1 of the last card message, compared with cell values or the chosen
    /// slot when a response arrives.
    /// </summary>
    public string cartaTomada;
    /// <summary>
    /// Slot from field 0 of the last response message; values 1 to 9 select a cell highlight.
    /// </summary>
    public string ranuraElegida;
    /// <summary>
    /// BLUE, RED or GRAY from the card letter A, B or C; the Stroop modes match it against layout
    /// fields.
    /// </summary>
    public string identificadorColorCarta;
    /// <summary>
    /// Set by every short message in Memory mode so the next nine-field layout is copied into
    /// valoresCasillasMemory, then cleared after that copy.
    /// </summary>
    public static bool permisoGuardarLineaMemory;
    /// <summary>
    /// respuestaCorrecta is the 1-based cell expected for the current card, found from the stored
    /// layout; it keeps its old value when no cell matches. indiceResultados numbers result rows
    /// from 1.
    /// </summary>
    private int respuestaCorrecta, contadorCorrectos, indiceResultados;
    private string evaluadorRespuesta;
    public InputField nombreDelArchivo;
    public GameObject correct, incorrect;
    private System.Collections.Generic.List<string> resultadosPorExperimento = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Cell values of the last stored layout; entries stay null until a six- or nine-field layout
    /// message is stored.
    /// </summary>
    private string[] valoresCasillasMemory = new string[9];
    /// <summary>
    /// Lets the disconnect notice show once; re-armed when __Connected__ arrives after a protocol
    /// was taken.
    /// </summary>
    private bool permisoMensajeDesconexion = true;
    /// <summary>
    /// One CSV row per scored response, written by generarArchivoCsv; it is not cleared by this
    /// class, so each save appends the whole history again.
    /// </summary>
    private System.Collections.Generic.List<string> historialResultados = new System.Collections.Generic.List<string>();
    public static string identification;
    public Button connected, disconnected;
    public Text deviceState;
    /// <summary>
    /// Set once inicioGeneral picks a device; after that, handshakes carrying the code in field 3
    /// are echoed and __Connected__ sets the port again.
    /// </summary>
    private bool protocoloTomado;
    private float tiempoRetomarConexion;
    private bool permisoRetomar;
    public GameObject previousSection, cardSortingBoxSelected, lightDiscriminationSelected, linearMovementSelected;

    /// <summary>
    /// One line per calibration index 0 to 255, filled while calibrating is true.
    /// </summary>
    private string[] valoresCalibrate = new string[256];
    /// <summary>
    /// Public and static; while true, FixedUpdate stores each message as a calibration line, and it
    /// is cleared once index 255 has been saved.
    /// </summary>
    public static bool calibrating;

    private float seguroMuestreoNotify;
    private bool permisoSeguroMuestreoNotify;
    /// <summary>
    /// time,distance samples in arrival order while experimentoLinear is set; saveMyPin may append
    /// a label to one of them.
    /// </summary>
    private System.Collections.Generic.List<string> historiaLinear = new System.Collections.Generic.List<string>();
    private bool permiso4Spaces;
    public Image cell1;
    public Image cell2;
    public Image cell3;
    public Image cell4;
    public Image cell5;
    public Image cell6;
    public Image cell7;
    public Image cell8;
    public Image cell9;

    /// <summary>
    /// Becomes 31202 once a linear movement handshake is seen; inicioGeneral tests it, not parts,
    /// to open that section.
    /// </summary>
    private string mallaAux = "0";
    /// <summary>
    /// Entries made by enlistoPuertosSegundaVez, kept so deleteObjectsPorts can destroy them; null
    /// until that method runs.
    /// </summary>
    private GameObject[] listadoPuertos2;

    public GameObject comPrefab, com2Prefab;
    public Transform comParent, com2Parent;
    public Text infoCOM;

    public Text publicDevice;

    public GameObject loadingPanel, deviceFoundPanel;
    private bool experimentoLinear;
    public Text muestraTiempo, muestraDistancia;
    public Text pinTime, pinDistance;
    public Image holdingUp;
    /// <summary>
    /// Search key in the same time,distance form as historiaLinear entries.
    /// </summary>
    private string buscadorPin;
    /// <summary>
    /// History length at the moment setPin ran.
    /// </summary>
    private int tamañoPin;
    public InputField textoPineable;
    public InputField nombreLinearCsv;    

    /// <summary>
    /// Fields of the previous message seen by Update; read before being overwritten so an H reply
    /// can use the code from the message before it.
    /// </summary>
    private string[] actors = new string[9];
    /// <summary>
    /// Keeps the Update handshake path running until an H reply selects the linear movement
    /// section.
    /// </summary>
    private bool permisoParche = true;

    /// <summary>
    /// Builds the port list, hides both connection icons and all cell highlights, shows lights and
    /// sound as ON, and schedules tiempoLinear every second after five seconds.
    /// </summary>
    void Start()
    {
        getPortsToList();
        connected.gameObject.SetActive(false);
        disconnected.gameObject.SetActive(false);
        estadoLuz.text = "ON";
        estadoSonido.text = "ON";
        hideSelectedBoxes();
        InvokeRepeating("tiempoLinear", 5, 1);

    }

    /// <summary>
    /// Replaces reciboPuertos with the current port names and adds one entry per port; entries from
    /// earlier calls are not removed here.
    /// </summary>
    public void getPortsToList()
    {
        reciboPuertos = conexionSerialController.getAvailablePorts();
        enlistoPuertos();
    }

    public void hideSelectedBoxes()
    {
        cell1.gameObject.SetActive(false);
        cell2.gameObject.SetActive(false);
        cell3.gameObject.SetActive(false);
        cell4.gameObject.SetActive(false);
        cell5.gameObject.SetActive(false);
        cell6.gameObject.SetActive(false);
        cell7.gameObject.SetActive(false);
        cell8.gameObject.SetActive(false);
        cell9.gameObject.SetActive(false);
    }

    public void enlistoPuertos()
    {
        for (int i = 0; i < reciboPuertos.Length; i++)
        {
            GameObject tempoObject = Instantiate(comPrefab);
            tempoObject.GetComponent<UnEspaciosGenerador>().enviarDatosAobjetos(reciboPuertos[i]);
            tempoObject.transform.SetParent(comParent);
            // SetParent keeps the world transform by default, so local position and scale are
            // reset afterwards to put the entry at the parent's origin at normal size.
            tempoObject.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 0, 0);
            tempoObject.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
            print(reciboPuertos[i]);
        }
    }

    /// <summary>
    /// Same as enlistoPuertos but under com2Parent, and each entry is recorded in a fresh
    /// listadoPuertos2 array sized to the port count.
    /// </summary>
    public void enlistoPuertosSegundaVez()
    {
        listadoPuertos2 = new GameObject[reciboPuertos.Length];
        for (int i = 0; i < reciboPuertos.Length; i++)
        {
            GameObject tempoObject = Instantiate(com2Prefab);
            tempoObject.GetComponent<UnEspaciosGenerador>().enviarDatosAobjetos(reciboPuertos[i]);
            tempoObject.transform.SetParent(com2Parent);
            if (listadoPuertos2 != null)
            {
                listadoPuertos2[i] = tempoObject;
            }


            tempoObject.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 0, 0);
            tempoObject.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
            print(reciboPuertos[i]);
        }
    }
    /// <summary>
    /// Destroys the entries from enlistoPuertosSegundaVez; if that method has not run,
    /// listadoPuertos2 is null, reading Length throws, and the catch leaves everything as it is.
    /// </summary>
    public void deleteObjectsPorts()
    {
        {
            try
            {
                if (listadoPuertos2.Length == 0)
                {
                    print("No se destruye nada");
                }
                else
                {
                    for (int i = 0; i < listadoPuertos2.Length; i++)
                    {
                        Destroy(listadoPuertos2[i]);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }
    }

    public void getInformationSelectedPort()
    {
        // Uses the port held in the static UnEspaciosGenerador.puerto.
        conexionSerialController.setPort(UnEspaciosGenerador.puerto);
    }



    /// <summary>
    /// Confirms the device by sending back field 3 of the last parsed message and opens the section
    /// for its code. parts must hold at least four fields, or the index throws out of this method.
    /// Card sorting and light discrimination are recognised from parts[3], while linear movement
    /// relies on mallaAux from an earlier 31202 handshake; when none match, no section switches,
    /// though the connected icon and protocoloTomado are still set.
    /// </summary>
    public void inicioGeneral()
    {
        conexionSerialController.SendSerialMessage(parts[3]);
        print(mallaAux + " LLLL");
        connected.gameObject.SetActive(true);
        protocoloTomado = true;

        if (parts[3].Equals("20011"))
        {
            identification = parts[3];
            print(identification);
            previousSection.SetActive(false);
            cardSortingBoxSelected.SetActive(true);
        }
        else if (parts[3].Equals("14011"))
        {
            identification = parts[3];
            print(identification);
            previousSection.SetActive(false);
            lightDiscriminationSelected.SetActive(true);
        }
        else if (mallaAux.Equals("31202"))
        {
            // identification still comes from parts[3], whatever the last parsed message carried.
            identification = parts[3];
            publicDevice.text = mallaAux;
            print(identification);
            previousSection.SetActive(false);
            linearMovementSelected.SetActive(true);
        }
    }

    /// <summary>
    /// Arms the sound sequence in allSetupCardSortingBox: 4 when the toggle is on, 3 when off.
    /// Resetting switchTimer restarts the sequence from zero even if one was already running.
    /// </summary>
    public void onStateChangerSound()
    {
        permisoSwitcher = true;
        switchTimer = 0;
        if (sound.isOn)
        {
            stateSwticher = 4;
        }
        else
        {
            stateSwticher = 3;
        }
        print("Switch state=========================================: " + stateSwticher);
    }

    /// <summary>
    /// Same as onStateChangerSound for lights: 2 for on, 1 for off.
    /// </summary>
    public void onStateChangerLight()
    {
        permisoSwitcher = true;
        switchTimer = 0;
        if (lights.isOn)
        {
            stateSwticher = 2;
        }
        else
        {
            stateSwticher = 1;
        }
        print("Switch state=========================================: " + stateSwticher);
    }

    public void sendThousand4()
    {
        conexionSerialController.SendSerialMessage("1004");
    }

    /// <summary>
    /// Appends the card sorting results to a CSV under \SoftSuite Results\Card Sorting Box on the
    /// current drive: a line with the database id, timestamp and, when named, the experiment type,
    /// then a column header, then every row of historialResultados.
    /// </summary>
    public void generarArchivoCsv()
    {
        try
        {
            // Only logs the first row; with no rows the index throws and the catch prints a
            // notice, but the file is still written with its headers.
            print(historialResultados[0] + "Data");

        }
        catch (Exception e)
        {
            print("No se encuentran datos para imprimir");
        }


        // A given name appends to any existing file with that name; with no name,
        // DateTime.Now.ToFileTime() gives a count of 100-ns ticks, so each unnamed save goes to a
        // new file.
        if (nombreDelArchivo.text != string.Empty)
        {
            File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + nombreDelArchivo.text + ".csv", DatabaseManager.idTomada + "," + DateTime.Now + "," + tipoDeExperimento + "\r\n\r\n");
            File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + nombreDelArchivo.text + ".csv", "INDEX,RESULTS,TIME (ms),CELLS,1,2,3,4,5,6,7,8,9,,CARD,CELL SELECTED,,CORRECT CELL\r\n\r\n");
            for (int i = 0; i < historialResultados.Count; i++)
            {
                File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + nombreDelArchivo.text + ".csv", historialResultados[i] + "\r\n");
            }
            conexionMessenger.setColorAndMessage("1 File has been saved as /SoftSuite Results/" + nombreDelArchivo.text + ".csv", Messenger.GREEN);
        }
        else
        {
            long fileTimeTemporal = DateTime.Now.ToFileTime();
            File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + fileTimeTemporal + ".csv", DatabaseManager.idTomada + "," + DateTime.Now + "\r\n");
            File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + fileTimeTemporal + ".csv", "INDEX,RESULTS,TIME (ms),CELLS,1,2,3,4,5,6,7,8,9,,CARD,CELL SELECTED,,CORRECT CELL\r\n\r\n");
            for (int i = 0; i < historialResultados.Count; i++)
            {
                File.AppendAllText(@"\SoftSuite Results\Card Sorting Box\" + fileTimeTemporal + ".csv", historialResultados[i] + "\r\n");
            }
            conexionMessenger.setColorAndMessage("1 File has been saved as /SoftSuite Results/Card Sorting Box/" + fileTimeTemporal + ".csv", Messenger.GREEN);
        }
    }

    /// <summary>
    /// Starts the 25-second timeout in noResponseStatement; a handshake from any device stops it.
    /// </summary>
    public void initCountCOM()
    {
        permisoTimerCOM = true;
    }

    /// <summary>
    /// Runs from FixedUpdate, so Time.deltaTime is the fixed step. The armed sequence sends 3000 at
    /// 1 s, the setting at 3 s and 1004 at 5 s, then disarms. Each window is 0.2 s wide, so its
    /// message goes out on every fixed step inside it, about ten times with a 0.02 s step.
    /// stateSwticher is not changed inside, so at most one of the four blocks runs per call.
    /// </summary>
    private void allSetupCardSortingBox()
    {
        //Lights OFF
        if (permisoSwitcher && stateSwticher == 1)
        {
            switchTimer += Time.deltaTime;

            if (switchTimer >= 1 && switchTimer < 1.2)
            {
                conexionSerialController.SendSerialMessage("3000");
            }
            if (switchTimer >= 3 && switchTimer < 3.2)
            {
                // 3001 carries the light setting and 3002 below carries sound; the second field is
                // 0 for off and 1 for on.
                conexionSerialController.SendSerialMessage("3001,0");
                stateSwitcherNotifyer.text = "Lights Set OFF";
                estadoLuz.text = "OFF";
            }
            if (switchTimer >= 5 && switchTimer < 5.2)
            {
                conexionSerialController.SendSerialMessage("1004");
                permisoSwitcher = false;
            }
        }

        //Lights ON
        if (permisoSwitcher && stateSwticher == 2)
        {

            switchTimer += Time.deltaTime;
            if (switchTimer >= 1 && switchTimer < 1.2)
            {
                conexionSerialController.SendSerialMessage("3000");
            }
            if (switchTimer >= 3 && switchTimer < 3.2)
            {
                conexionSerialController.SendSerialMessage("3001,1");
                stateSwitcherNotifyer.text = "Lights Set ON";
                estadoLuz.text = "ON";
            }
            if (switchTimer >= 5 && switchTimer < 5.2)
            {
                conexionSerialController.SendSerialMessage("1004");
                permisoSwitcher = false;
            }
        }

        //Sound OFF
        if (permisoSwitcher && stateSwticher == 3)
        {
            switchTimer += Time.deltaTime;
            if (switchTimer >= 1 && switchTimer < 1.2)
            {
                conexionSerialController.SendSerialMessage("3000");
            }
            if (switchTimer >= 3 && switchTimer < 3.2)
            {
                conexionSerialController.SendSerialMessage("3002,0");
                stateSwitcherNotifyer.text = "Sound Set OFF";
                estadoSonido.text = "OFF";
            }
            if (switchTimer >= 5 && switchTimer < 5.2)
            {
                conexionSerialController.SendSerialMessage("1004");
                permisoSwitcher = false;
            }
        }

        //Sound ON
        if (permisoSwitcher && stateSwticher == 4)
        {
            switchTimer += Time.deltaTime;
            if (switchTimer >= 1 && switchTimer < 1.2)
            {
                conexionSerialController.SendSerialMessage("3000");
            }
            if (switchTimer >= 3 && switchTimer < 3.2)
            {
                conexionSerialController.SendSerialMessage("3002,1");
                stateSwitcherNotifyer.text = "Sound Set ON";
                estadoSonido.text = "ON";
            }
            if (switchTimer >= 5 && switchTimer < 5.2)
            {
                conexionSerialController.SendSerialMessage("1004");
                permisoSwitcher = false;
            }
        }

    }

    /// <summary>
    /// Called on each fixed step; after initCountCOM it shows No response once 25 s pass without a
    /// handshake resetting counterCOM, then stops counting.
    /// </summary>
    private void noResponseStatement()
    {
        if (permisoTimerCOM)
        {
            counterCOM += Time.deltaTime;
            if (counterCOM > 25)
            {
                counterCOM = 0;
                infoCOM.text = "No response...";
                permisoTimerCOM = false;
            }
        }
    }

    /// <summary>
    /// Empties the sample history and starts recording; each later message with at least four
    /// fields adds a time,distance pair in FixedUpdate.
    /// </summary>
    public void initLinear()
    {
        try
        {
            historiaLinear.Clear();
        }
        catch (Exception e)
        {
            print("Vacio");
        }
        experimentoLinear = true;
    }

    /// <summary>
    /// Stops recording and shows fields 3 and 2 of the last parsed message as time and distance;
    /// parts must have at least four fields or this throws.
    /// </summary>
    public void stopLinear()
    {
        experimentoLinear = false;
        muestraTiempo.text = parts[3];
        muestraDistancia.text = parts[2];
        print(historiaLinear.Count + " Tamaño");
    }

    /// <summary>
    /// Stores the shown sample as a key and records the current history length, so saveMyPin
    /// searches only samples taken up to the pin.
    /// </summary>
    public void setPin()
    {
        pinTime.text = muestraTiempo.text;
        pinDistance.text = muestraDistancia.text;
        buscadorPin = muestraTiempo.text + "," + muestraDistancia.text;
        print(muestraTiempo.text + "," + muestraDistancia.text + "    =================================================================");
        tamañoPin = historiaLinear.Count;
    }

    /// <summary>
    /// Appends the pin text as an extra field to the first entry equal to the key, e.g. 1532,87
    /// becomes 1532,87,label; later equal entries are left alone, and with no match nothing
    /// changes. tamañoPin must not exceed the list size, so the history should not be cleared
    /// between setPin and this call.
    /// </summary>
    public void saveMyPin()
    {
        for (int i = 0; i < tamañoPin; i++)
        {
            if (historiaLinear[i].Equals(buscadorPin))
            {
                historiaLinear[i] += "," + textoPineable.text;
                break;
            }
        }
    }
    /// <summary>
    /// Appends to a CSV named from nombreLinearCsv: a line with the database id and timestamp led
    /// by an apostrophe, a dashed separator, then every sample line; an empty name gives a file
    /// called .csv. The name field is cleared afterwards but the history is kept, so saving again
    /// writes the same samples.
    /// </summary>
    public void generateCsvLinear()
    {
        File.AppendAllText(@"\SoftSuite Results\Linear Movement Apparatus\" + nombreLinearCsv.text + ".csv", "'" + DatabaseManager.idTomada + "," + DateTime.Now + "\r\n");
        File.AppendAllText(@"\SoftSuite Results\Linear Movement Apparatus\" + nombreLinearCsv.text + ".csv", "----------------------------------------------------\r\n");
        for (int i = 0; i < historiaLinear.Count; i++)
        {
            File.AppendAllText(@"\SoftSuite Results\Linear Movement Apparatus\" + nombreLinearCsv.text + ".csv", historiaLinear[i] + "\r\n");
        }
        nombreLinearCsv.text = string.Empty;
        conexionDatabaseManager.setNotificationClone("Results saved in SoftSuite Results/Linear Movement Apparatus/ folder", Messenger.GREEN);
    }

    /// <summary>
    /// Sends H, the same reply FixedUpdate and Update give to an Ok message.
    /// </summary>
    public void sendH()
    {
        conexionSerialController.SendSerialMessage("H");
    }

    /// <summary>
    /// Reads one message per fixed step and runs it through three try blocks, card sorting, light
    /// discrimination and linear movement, each splitting the buffer again into parts. A null
    /// buffer makes Trim throw, so on steps without a message each block ends in its catch; any
    /// failing index or number conversion likewise stops only the block it happens in. The switch
    /// sequence and no-response timer run first, on every step.
    /// </summary>
    void FixedUpdate()
    {
        string buffer = conexionSerialController.ReadSerialMessage();
        allSetupCardSortingBox();
        noResponseStatement();
        try
        {
            parts = buffer.Trim().Split(',');
            // Field 1 is read unconditionally, so a single-field message throws here and skips the
            // rest of this block, layout branches included.
            if (parts.Length < 15)
            {
                // Card sorting handshake: echo the code, show the port and stop the no-response
                // timer. Field 3 is echoed too only after inicioGeneral has taken the protocol,
                // and when DefaultCOM.txt exists the found panel opens at once.
                if (parts[1].Trim().Equals("20011"))
                {
                    conexionSerialController.SendSerialMessage(parts[1]);
                    infoCOM.text = "CARD SORTING BOX [" + parts[1] + "] on " + conexionSerialController.getCurrentPort() + " Press next to select this device";
                    counterCOM = 0;
                    permisoTimerCOM = false;
                    if (parts[3].Trim().Equals("20011") && protocoloTomado)
                    {
                        conexionSerialController.SendSerialMessage(parts[3]);
                    }
                    if (File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt"))
                    {
                        publicDevice.text = "CARD SORTING BOX";
                        loadingPanel.SetActive(false);
                        deviceFoundPanel.SetActive(true);
                    }
                }

                // Card message: field 0 is 1, field 1 the card number, field 2 the color letter,
                // and fields 2 and 3 are not 0. E.g. 1,5,B,2 turns the number red and sets
                // cartaTomada to 5 and the color to RED.
                if (parts[0].Trim().Equals("1") && parts[2].Trim() != "0" && parts[3].Trim() != "0")
                {
                    if (parts[2].Trim().Equals("A"))
                    {
                        numeroCarta.color = Color.blue;
                        identificadorColorCarta = "BLUE";
                    }
                    if (parts[2].Trim().Equals("B"))
                    {
                        numeroCarta.color = Color.red;
                        identificadorColorCarta = "RED";
                    }
                    if (parts[2].Trim().Equals("C"))
                    {
                        numeroCarta.color = Color.grey;
                        identificadorColorCarta = "GRAY";
                    }
                    lightsState.text = "ON";
                    numeroCarta.text = parts[1];
                    cartaTomada = parts[1];
                }

                // && binds tighter than ||, so this is three alternatives, each needing exactly
                // four fields and fields 2 and 3 other than 0. The loop takes the first stored
                // cell equal to the card number; a null cell, before any layout is stored, throws
                // and ends the block.
                if (tipoDeExperimento.Equals("Memory") && parts[2].Trim() != "0" && parts[3].Trim() != "0" && parts.Length == 4 || tipoDeExperimento.Equals("StroopColors") && parts[2].Trim() != "0" && parts[3].Trim() != "0" && parts.Length == 4 || tipoDeExperimento.Equals("StroopNumbersColors") && parts[2].Trim() != "0" && parts[3].Trim() != "0" && parts.Length == 4)
                {
                    for (int i = 0; i < valoresCasillasMemory.Length; i++)
                    {
                        if (cartaTomada.Equals(valoresCasillasMemory[i].Trim()))
                        {
                            respuestaCorrecta = i + 1;
                            print(respuestaCorrecta + " Memory");
                            break;
                        }
                    }
                }

                // Every short message in Memory mode re-arms the layout capture for the next
                // nine-field message.
                if (tipoDeExperimento.Equals("Memory"))
                {
                    permisoGuardarLineaMemory = true;
                }

                // Response message: field 0 is the chosen slot and field 1 the time passed to
                // setDurationTime, e.g. slot 3 after 1532. A non-numeric field 1 throws here and
                // ends the block; 20011 is excluded because the card sorting handshake also
                // carries a large number in field 1.
                if (Convert.ToInt32(parts[1].Trim()) > 100 && parts[1].Trim() != "20011")
                {
                    conexionOnTest.setDurationTime(parts[1]);
                    ranuraElegida = parts[0];
                    indiceResultados++;

                    // Only the chosen cell stays highlighted; a slot outside 1 to 9 leaves the
                    // previous highlight.
                    if (ranuraElegida == "1")
                    {
                        hideSelectedBoxes();
                        cell1.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "2")
                    {
                        hideSelectedBoxes();
                        cell2.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "3")
                    {
                        hideSelectedBoxes();
                        cell3.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "4")
                    {
                        hideSelectedBoxes();
                        cell4.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "5")
                    {
                        hideSelectedBoxes();
                        cell5.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "6")
                    {
                        hideSelectedBoxes();
                        cell6.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "7")
                    {
                        hideSelectedBoxes();
                        cell7.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "8")
                    {
                        hideSelectedBoxes();
                        cell8.gameObject.SetActive(true);
                    }

                    if (ranuraElegida == "9")
                    {
                        hideSelectedBoxes();
                        cell9.gameObject.SetActive(true);
                    }


                    // Classic compares the card number with the slot as text, so card 4 placed in
                    // slot 4 is correct; its row leaves the time and cell columns empty.
                    if (tipoDeExperimento.Equals("Classic"))
                    {
                        if (cartaTomada.Equals(ranuraElegida))
                        {
                            correct.SetActive(true);
                            incorrect.SetActive(false);
                            evaluadorRespuesta = "CORRECT ANSWER";
                        }
                        else
                        {
                            incorrect.SetActive(true);
                            correct.SetActive(false);
                            evaluadorRespuesta = "WRONG ANSWER";
                        }
                        
                        historialResultados.Add(indiceResultados.ToString() + "," + evaluadorRespuesta + ",,,,,,,,,,," + cartaTomada + "," + ranuraElegida + "," + respuestaCorrecta);
                    }

                    // Memory compares the slot with respuestaCorrecta from the layout; the row
                    // lists index, verdict, time, a blank column, the nine stored cells, then
                    // card, slot and expected cell.
                    if (tipoDeExperimento.Equals("Memory"))
                    {

                        if (respuestaCorrecta == Convert.ToInt32(ranuraElegida))
                        {
                            correct.SetActive(true);
                            incorrect.SetActive(false);
                            evaluadorRespuesta = "CORRECT ANSWER";
                        }
                        else
                        {
                            incorrect.SetActive(true);
                            correct.SetActive(false);
                            evaluadorRespuesta = "WRONG ANSWER";
                        }

                        listadoCeldas = string.Empty;
                        for (int i = 0; i < valoresCasillasMemory.Length; i++)
                        {
                            listadoCeldas += valoresCasillasMemory[i] + ",";
                        }
                        historialResultados.Add(indiceResultados.ToString() + "," + evaluadorRespuesta + "," + parts[1].Trim() + ",," + listadoCeldas + "," + cartaTomada + "," + ranuraElegida + "," + respuestaCorrecta);
                    }

                    // Same scoring as Memory; the row has three extra empty columns before the
                    // card, and finally adds the row even if the cell listing fails.
                    if (tipoDeExperimento.Equals("StroopColors") || tipoDeExperimento.Equals("StroopNumbersColors"))
                    {
                        if (respuestaCorrecta == Convert.ToInt32(ranuraElegida))
                        {
                            correct.SetActive(true);
                            incorrect.SetActive(false);
                            evaluadorRespuesta = "CORRECT ANSWER";
                        }
                        else
                        {
                            incorrect.SetActive(true);
                            correct.SetActive(false);
                            evaluadorRespuesta = "WRONG ANSWER";
                        }
                        listadoCeldas = string.Empty;
                        try
                        {
                            for (int i = 0; i < valoresCasillasMemory.Length; i++)
                            {
                                listadoCeldas += valoresCasillasMemory[i] + ",";
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        finally
                        {
                            historialResultados.Add(indiceResultados.ToString() + "," + evaluadorRespuesta + "," + parts[1] + ",," + listadoCeldas + ",,,," + cartaTomada + "," + ranuraElegida + "," + respuestaCorrecta);
                        }
                    }

                    // Random searches the layout at response time instead of at card time. With no
                    // break, the last matching cell wins, and the verdict is recomputed on each
                    // pass, so the final pass decides it from the final respuestaCorrecta; with no
                    // match the previous expected cell is kept.
                    if (tipoDeExperimento.Equals("Random"))
                    {
                        for (int i = 0; i < valoresCasillasMemory.Length; i++)
                        {
                            if (valoresCasillasMemory[i].Trim().Equals(cartaTomada))
                            {
                                respuestaCorrecta = i + 1;
                                print(respuestaCorrecta + " Random");
                            }

                            if (respuestaCorrecta == Convert.ToInt32(ranuraElegida))
                            {
                                correct.SetActive(true);
                                incorrect.SetActive(false);
                                evaluadorRespuesta = "CORRECT ANSWER";
                            }
                            else
                            {
                                incorrect.SetActive(true);
                                correct.SetActive(false);
                                evaluadorRespuesta = "WRONG ANSWER";
                            }
                        }
                        listadoCeldas = string.Empty;
                        for (int i = 0; i < valoresCasillasMemory.Length; i++)
                        {
                            listadoCeldas += valoresCasillasMemory[i] + ",";
                        }
                        historialResultados.Add(indiceResultados.ToString() + "," + evaluadorRespuesta + "," + parts[1] + ",," + listadoCeldas + "," + cartaTomada + "," + ranuraElegida + "," + respuestaCorrecta);

                    }
                }

            }


            // Six-field layout: shown through setCellsColorsNumbers and copied into the first six
            // cells untrimmed; cells 7 to 9 keep their older values.
            if (parts.Length == 6)
            {
                conexionOnTest.setCellsColorsNumbers(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);
                conexionOnTest.setCellsColorsNumbers(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);


                for (int i = 0; i < 6; i++)
                {
                    valoresCasillasMemory[i] = parts[i];
                }

                // The expected cell is the first of the six fields equal to the card's color name,
                // e.g. GRAY in field 2 gives cell 3.
                if (tipoDeExperimento.Equals("StroopColors"))
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (identificadorColorCarta.Equals(parts[i].Trim()))
                        {
                            respuestaCorrecta = i + 1;
                            print(respuestaCorrecta);
                            break;
                        }
                    }

                    for (int i = 0; i < valoresCasillasMemory.Length; i++)
                    {
                        valoresCasillasMemory[i] = parts[i].Trim();
                    }
                }

                // Pairs field i with field i+3 for i from 0 to 2 and expects cell i+4 when one
                // field of the pair holds the card's number and the other its color. E.g. for
                // RED,BLUE,GRAY,7,3,5 and a blue 3, i=1 matches fields 1 and 4, giving cell 5.
                if (tipoDeExperimento.Equals("StroopNumbersColors"))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (cartaTomada.Equals(parts[i + 3].Trim()) && identificadorColorCarta.Equals(parts[i].Trim()) || cartaTomada.Equals(parts[i].Trim()) && identificadorColorCarta.Equals(parts[i + 3].Trim()))
                        {
                            respuestaCorrecta = i + 4;
                            print(respuestaCorrecta + " Stroop Numb ");
                            break;
                        }
                    }

                    for (int i = 0; i < valoresCasillasMemory.Length; i++)
                    {
                        valoresCasillasMemory[i] = parts[i];
                    }

                }
            }

            // Nine-field layout is always shown; it is stored only once per Memory re-arm, or on
            // every message in Random mode.
            if (parts.Length == 9)
            {
                conexionOnTest.setCellsText(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], parts[6], parts[7], parts[8]);
                conexionOnTest.setCellsText(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], parts[6], parts[7], parts[8]);
                if (permisoGuardarLineaMemory)
                {
                    print(permisoGuardarLineaMemory);
                    for (int i = 0; i < valoresCasillasMemory.Length; i++)
                    {
                        valoresCasillasMemory[i] = parts[i];
                    }
                    permisoGuardarLineaMemory = false;
                }

                if (tipoDeExperimento.Equals("Random"))
                {
                    for (int i = 0; i < valoresCasillasMemory.Length; i++)
                    {
                        valoresCasillasMemory[i] = parts[i];
                    }
                }
            }



        }
        catch (Exception e)
        {

        }
        // Status handling works on the raw buffer, regardless of how parsing went.
        if (buffer != null)
        {
            // Any message containing Ok gets an H reply and keeps the device-not-found window from
            // opening.
            if (buffer.Trim().Contains("Ok"))
            {
                conexionSerialController.SendSerialMessage("H");
                permiso4Spaces = true;
                permisoTiempoLectura = false;
            }



            // The disconnect notice shows once; the else branch marks the device connected for
            // every other message, including a repeated __Disconnected__ after the notice has
            // shown.
            if (buffer.Equals("__Disconnected__") && permisoMensajeDesconexion)
            {
                connected.gameObject.SetActive(false);
                disconnected.gameObject.SetActive(true);
                deviceState.text = "Device state: Disconnected";
                conexionMessenger.setColorAndMessage("Device unplugged. Please connect the device and restart this program", Messenger.RED);
                permisoMensajeDesconexion = false;
            }

            else
            {
                connected.gameObject.SetActive(true);
                disconnected.gameObject.SetActive(false);
                deviceState.text = "Device state: Connected";
            }

            // After a reconnection, the stored port is set again and the disconnect notice is
            // re-armed.
            if (buffer.Equals("__Connected__") && protocoloTomado)
            {
                conexionSerialController.setPort(UnEspaciosGenerador.puerto);
                permisoMensajeDesconexion = true;
            }
            // Every non-null message is appended to a log file in the linear movement results
            // folder.
            File.AppendAllText(@"\SoftSuite Results\Linear Movement Apparatus\MyLog.txt", "' While No Null " + buffer + "\r\n");
            print(buffer);
        }
        else
        {
            // Null reads add their time to tiempoLecturaFuera; after 30 s in total, with
            // DefaultCOM.txt present and no Ok seen, the device-not-found window opens once. The
            // null log write sits in a try, so a failed write is ignored.
            tiempoLecturaFuera += Time.deltaTime;

            if (permisoTiempoLectura && File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt") && tiempoLecturaFuera > 30)
            {
                ventanaDeviceNotFound.SetActive(true);
                tiempoLecturaFuera = 0;
                permisoTiempoLectura = false;
            }
            try
            {
                File.AppendAllText(@"\SoftSuite Results\Linear Movement Apparatus\MyLog.txt", "' While Null :: " + buffer + "\r\n");
            }
            catch (Exception e)
            {

            }
        }

        //LIGHT DISCRIMINATION APPARATUS CONNECTION
        try
        {
            // Light discrimination handshake, same pattern as card sorting but with code 14011 and
            // untrimmed fields.
            parts = buffer.Trim().Split(',');
            if (parts.Length < 15 && parts[1].Equals("14011"))
            {
                conexionSerialController.SendSerialMessage(parts[1]);
                infoCOM.text = "LIGHT DISCRIMINATION [" + parts[1] + "] on " + conexionSerialController.getCurrentPort() + " Press next to select this device";
                counterCOM = 0;
                permisoTimerCOM = false;
                if (parts[3].Equals("14011") && protocoloTomado)
                {
                    conexionSerialController.SendSerialMessage(parts[3]);
                }
                if (File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt"))
                {
                    publicDevice.text = "LIGHT DISCRIMINATION APPARATUS";
                    loadingPanel.SetActive(false);
                    deviceFoundPanel.SetActive(true);
                }
            }

            // Field 0 is the index 0 to 255, and the first three fields become its line. Reaching
            // index 255 rewrites LightCaliDat.txt in Application.dataPath with all 256 lines,
            // blank for indices never received, and stops calibrating. A non-numeric or
            // out-of-range index throws and ends the block.
            if (calibrating)
            {
                valoresCalibrate[int.Parse(parts[0])] = parts[0] + "," + parts[1] + "," + parts[2];
                if (parts[0] == "255")
                {
                    File.WriteAllText(Application.dataPath + "/LightCaliDat.txt", string.Empty);
                    for (int i = 0; i < valoresCalibrate.Length; i++)
                    {
                        File.AppendAllText(Application.dataPath + "/LightCaliDat.txt", valoresCalibrate[i] + "\r\n");
                    }
                    calibrating = false;
                }
            }
        }
        catch (Exception e)
        {


        }

        //LINEAR MOVEMENT APPARATUS CONNECTION
        try
        {
            // Linear movement handshake with code 31202; mallaAux is set only when DefaultCOM.txt
            // exists.
            parts = buffer.Trim().Split(',');
            if (parts.Length < 15 && parts[1].Equals("31202"))
            {
                conexionSerialController.SendSerialMessage(parts[1]);
                infoCOM.text = "LINEAR MOVEMENT APPARATUS [" + parts[1] + "] on " + conexionSerialController.getCurrentPort() + " Press next to select this device";
                counterCOM = 0;
                permisoTimerCOM = false;
                if (parts[3].Equals("31202") && protocoloTomado)
                {
                    conexionSerialController.SendSerialMessage(parts[3]);
                    mallaAux.Equals("31202");
                }
                if (File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt"))
                {
                    mallaAux = "31202";

                    publicDevice.text = "LINEAR MOVEMENT APPARATUS";
                    print("malla aux = " + mallaAux);
                    loadingPanel.SetActive(false);
                    deviceFoundPanel.SetActive(true);
                }
            }

            // Every message with at least four fields, from any device, updates the time and
            // distance display from fields 3 and 2 and, while recording, adds the pair to
            // historiaLinear; shorter messages throw here and leave holdingUp unchanged.
            muestraTiempo.text = parts[3];
            muestraDistancia.text = parts[2];
            if (experimentoLinear)
            {
                historiaLinear.Add(muestraTiempo.text + "," + muestraDistancia.text);
            }

            // A message starting 1,LM17 shows the holding indicator; any other message of four or
            // more fields hides it.
            if (parts[0].Equals("1") && parts[1].Equals("LM17"))
            {
                holdingUp.gameObject.SetActive(true);
            }
            else
            {
                holdingUp.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
        }
    }

    private void tiempoLinear()
    {

    }

    /// <summary>
    /// Runs every frame until permisoParche is cleared, reading its own message and running a
    /// second linear movement handshake. A null buffer or short message throws inside the try and
    /// is ignored for that frame.
    /// </summary>
    private void Update()
    {
        string buffer = conexionSerialController.ReadSerialMessage();
        try
        {
            if (permisoParche)
            {
                if (buffer.Contains("Ok"))
                {
                    conexionSerialController.SendSerialMessage("H");
                }
                // An H reply with DefaultCOM.txt present opens the linear movement section
                // directly. It is checked before splitting, so identification takes field 3 of the
                // previous message, which is null before any message.
                if (buffer.Trim().Equals("H") && File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt"))
                {
                    identification = actors[3];
                    publicDevice.text = "LINEAR MOVEMENT APPARATUS";
                    print(identification);
                    previousSection.SetActive(false);
                    linearMovementSelected.SetActive(true);
                    permisoParche = false;
                }
                actors = buffer.Trim().Split(',');
                // Field 1 or field 3 equal to 31202 marks the linear movement device in mallaAux
                // and echoes the code, so inicioGeneral can later open that section.
                if (actors[1].Equals("31202"))
                {
                    mallaAux = "31202";
                    conexionSerialController.SendSerialMessage(actors[1]);
                    infoCOM.text = "LINEAR MOVEMENT APPARATUS [" + actors[1] + "] on " + conexionSerialController.getCurrentPort() + " Press next to select this device";
                    counterCOM = 0;
                    permisoTimerCOM = false;

                }
                if (actors[3].Equals("31202"))
                {
                    conexionSerialController.SendSerialMessage(actors[3]);
                    mallaAux = "31202";
                    if (File.Exists(@"\Users\Public\LibrariesSE\DefaultCOM.txt"))
                    {
                        mallaAux = "31202";

                        publicDevice.text = "LINEAR MOVEMENT APPARATUS";
                        print("malla aux = " + mallaAux);
                        loadingPanel.SetActive(false);
                        deviceFoundPanel.SetActive(true);
                    }
                }

            }
        }
        catch (Exception e)
        {
            
        }

    }
}
