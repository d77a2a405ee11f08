/*
 * Drives the main screen: license and trial checks, first-run setup, mail requests for activation
 * and feedback, the saved serial port and language, and a list of custom light settings. Start
 * reads state files from the LibrariesSE folder: the license key, the hardware ID (IDPCE), the
 * trial limit, the language and the default COM port. It then picks which canvas is shown. The
 * hardware ID is a network adapter's MAC address read as hex and written to IDPCE.txt, and later
 * key checks add it to the entered code. UI buttons call the public methods, while Update runs the
 * timed first-run transition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Security;
using UnityEngine;
using UnityEngine.UI;


public class MainController : MonoBehaviour
{
    /// <summary>
    /// Captured once, when the component is created; every trial limit written or compared in this
    /// class is measured from this moment, not from the time of the call.
    /// </summary>
    private DateTime hoy = DateTime.Now;

    public GameObject GlobNotyPrefab;
    public Transform GlobNotyParent;

    public GameObject canvasFirstTime;
    public GameObject canvasCardSortingBox;
    public GameObject canvasLocker;
    public GameObject alertTrial;

    private DateTime limite;
    /// <summary>
    /// Set to true when UniqueKey.txt exists; while true, Start skips the trial-limit check.
    /// </summary>
    private bool noHayKey = false;

    public Text estadoLicenciaMain;

    //Configurador la priemera vez---->
    public Translator conexionTranslator = new Translator();

    public Toggle spanish;
    public Toggle english;

    public GameObject paquete1;
    public GameObject paquete2;
    public GameObject paquete3;

    public Text configured;
    public GameObject imageDone;
    public GameObject loadingImage;

    /// <summary>
    /// Set by iniciarTransicion and cleared by Update once the 14 second sequence finishes;
    /// timeTrans counts the seconds since it was set.
    /// </summary>
    private bool permisoTransicion = false;
    private float timeTrans = 0.0f;



    public GameObject configuradorPrimeraVez;
    public GameObject panelLoadingDevice;



    //Conexion Serial Controller
    public SerialController conexionSerialController = new SerialController();


    public Messenger conexionMessenger = new Messenger();
    public GlobalNotify conexionGlobalNotifyer = new GlobalNotify();

    /// <summary>
    /// Static, so every MainController shares it; it stays 0 until a MAC address has been parsed in
    /// this session.
    /// </summary>
    public static long IDPC;
    /// <summary>
    /// Text of IDPCE.txt as read from disk, refreshed by each method that reopens the file.
    /// </summary>
    private string IDPCOFFLINE;

    string keyReader;
    string trialReader;

    public Image internetAccessGranted;
    public Image internetAccessNotGranted;

    public Toggle iWantTrial;
    public Toggle lockZone;

    public Toggle spanishMain;
    public Toggle englishMain;

    //Services BUTTONS 
    public Button initRegister;

    public Button enterCodeButton;

    public Button sendRequestLock;

    public Button enterCodeButtonMain;
    public Button lookLicenseState;

    public Text trialViewer;




    public GameObject panelActivacionLicencia;
    public GameObject selectYourDevice;

    public InputField nameOrOrganization;
    public InputField Email;

    public InputField nameOrOrganizationLock;
    public InputField EmailLock;

    public InputField enterCodeLock;

    public InputField enterCodeMain;
    public InputField enterEmailMain;
    public InputField enterNameOrOrganizationMain;

    public InputField onActivationLinearMenu;

    //Support
    public InputField correoSoporte;
    public InputField cuerpoMensajeSoporte;


    //LIGHT Lista
    public GameObject userPrefabLight;
    public Transform userParentLight;

    //Credenciales
    public InputField nameOrOrganizationLinear;
    public InputField emailLinear;
    public InputField LinearLicenseCode;

    public Text textoActivationLinear;
    public Text textoBotonSolicitud;

    public Button botonActivacionLinear;
    public Button botonSolicitudLicencia;


    //Credenciales
    public InputField nameOrg;
    public InputField emailSimple;


    //Custom Data Testing

    public InputField led1;
    public InputField led2;
    public InputField courtTime;


    /// <summary>
    /// Each entry is "courtTime,led1,led2"; listaCustomObject holds the matching row object at the
    /// same index, so both lists must be added to and cleared together.
    /// </summary>
    List<String> listaCustom = new List<string>();
    List<GameObject> listaCustomObject = new List<GameObject>();


    /// <summary>
    /// Handles the registration form: with the trial toggle off, both fields must be filled before
    /// the panels switch and the request mail is sent; with it on, the panels switch without mail.
    /// In both cases it then writes a trial limit one month after hoy and stores the hardware ID.
    /// </summary>
    public void ordenEnviarCorreo()
    {
        if (iWantTrial.isOn == false)
        {
            if (nameOrOrganization.text != string.Empty && Email.text != string.Empty)
            {
                panelActivacionLicencia.gameObject.SetActive(false);
                selectYourDevice.gameObject.SetActive(true);
                try
                {
                    MailMessage email = new MailMessage();
                    MailAddress destinatario = new MailAddress("licensing@vendor.example");
                    email.From = destinatario;
                    email.To.Add("licensing@vendor.example");

                    email.Subject = "SoftSuite Activation request for [" + nameOrOrganization.text + "]";
                    email.Body = "The following ID: " + IDPC + " has registered SoftSuite 2.x Successfully and formally requested the Activation code. " +
                        "\r\nPlease Send the activation code to -> " + Email.text + "\r\n\r\n" +
                        "This E-Mail has sent by Vendor Security System 4ECB.";

                    // The SMTP host can be overridden through the SOFTSUITE_SMTP_HOST environment
                    // variable; port 587 with SSL is used either way.
                    SmtpClient clienteCorreo = new SmtpClient(Environment.GetEnvironmentVariable("SOFTSUITE_SMTP_HOST") ?? "secure152.inmotionhosting.com");
                    clienteCorreo.Port = 587;
                    clienteCorreo.Credentials = new NetworkCredential("licensing@vendor.example", "<SMTP_PASSWORD>");
                    clienteCorreo.EnableSsl = true;

                    clienteCorreo.Send(email);

                    


                    File.WriteAllText(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt", hoy.AddMonths(1).ToBinary().ToString());

                }
                catch (Exception)
                {
                    print("IMPOSIBLE CONECTAR");
                }
            }
        }
        else
        {
            panelActivacionLicencia.gameObject.SetActive(false);
            selectYourDevice.gameObject.SetActive(true);
        }

        print(hoy.AddMonths(1).ToBinary().ToString());
        // Runs on every path, including a failed send or empty fields, so the trial limit is reset
        // to one month after hoy each time this method is called.
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt", hoy.AddMonths(1).ToBinary().ToString());

        internetAccessGranted.gameObject.SetActive(true);
        String myMac = string.Empty;
        // Only the first adapter that is Up is used, because of the break. Example: a MAC of
        // 001A2B3C4D5E read as hex gives IDPC 112394521950. If no adapter is Up, IDPC keeps its
        // previous value.
        foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
        {

            if (n.OperationalStatus == OperationalStatus.Up)
            {
                myMac += n.GetPhysicalAddress().ToString();
                IDPC = Convert.ToInt64(myMac, 16);

                print(IDPC + " ID ::::::::::::::::::::::::::: ONLINE NOW :::::::::::::::::::::::::::");
                break;
            }
        }
        // IDPCE.txt is what Start and the code checks read later as the stored hardware ID.
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt", IDPC.ToString());
       
    }



    public void clickLogo()
    {
        Application.OpenURL("http://www.vendor.example/");
    }



    /// <summary>
    /// Order matters: the language is applied first, the folders are created, the license key or
    /// trial limit picks the visible canvas, and finally the saved COM port chooses between the
    /// loading panel and the first-run configurator.
    /// </summary>
    void Start()
    {
        trialViewer.text = hoy.AddMonths(1).ToShortDateString();
        configuradorPrimeraVez.SetActive(false);
        panelLoadingDevice.SetActive(false);

        if (File.Exists(@"\Users\Public\LibrariesSE\" + "Language" + ".txt"))
        {
            StreamReader language = new StreamReader(@"\Users\Public\LibrariesSE\" + "Language" + ".txt");
            String languageLan = language.ReadToEnd();
            language.Close();

            // Only the exact text "$Spanish" switches the translator; any other content leaves the
            // default language.
            if (languageLan.Equals("$Spanish"))
            {
                conexionTranslator.setSpanish();
                spanishMain.isOn = true;
                englishMain.isOn = false;
            }
        }




        // The paths start with a backslash, so they resolve against the root of the current drive.
        DirectoryInfo di = Directory.CreateDirectory(@"\Users\Public\LibrariesSE\");

        DirectoryInfo di2 = Directory.CreateDirectory(@"\SoftSuite Results\Card Sorting Box" + @"\");

        DirectoryInfo di3 = Directory.CreateDirectory(@"\SoftSuite Results\Linear Movement Apparatus" + @"\");

        DirectoryInfo di4 = Directory.CreateDirectory(Application.dataPath + @"\Results");





        // A stored key counts only if key plus stored hardware ID equals the fixed constant. This
        // expects IDPCE.txt to exist whenever UniqueKey.txt does, because the reader opens it
        // without checking.
        if (File.Exists(@"\Users\Public\LibrariesSE\" + "UniqueKey" + ".txt")) //Valida que exista un código único de licencia
        {
            noHayKey = true;
            StreamReader playerFile = new StreamReader(@"\Users\Public\LibrariesSE\" + "UniqueKey" + ".txt");
            keyReader = playerFile.ReadToEnd();

            StreamReader bufferedReader2 = new StreamReader(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"); //Se guarda en un archivo el ID eterno documentado la primera vez por medio de internet.
            IDPCOFFLINE = bufferedReader2.ReadToEnd();

            if (long.Parse(keyReader.ToString()) + long.Parse(IDPCOFFLINE) == 597235647821)
            {
                canvasFirstTime.gameObject.SetActive(true);
                canvasCardSortingBox.gameObject.SetActive(false);
                canvasLocker.gameObject.SetActive(false);
                estadoLicenciaMain.text = "Standard License";
                lookLicenseState.interactable = false;
                botonSolicitudLicencia.interactable = false;
                textoBotonSolicitud.text = "Standard License";
            }
            else
            {
                canvasFirstTime.gameObject.SetActive(false);
                canvasCardSortingBox.gameObject.SetActive(false);
                canvasLocker.gameObject.SetActive(true);
            }

        }

        // Checked only when no key file exists. When a key file does exist this condition is
        // false, so identificadorPC in the else branch also runs for licensed installs.
        if (File.Exists(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt") && noHayKey == false)
        {
            estadoLicenciaMain.text = "Trial License ::Click here::";
            StreamReader trialReadr = new StreamReader(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt");
            trialReader = trialReadr.ReadToEnd();

            long limit = long.Parse(trialReader);

            // Warns in the last five days. Example: with the limit on the 31st and today the 28th,
            // hoy plus 5 is past the limit while hoy is still before it, so the alert shows. Once
            // hoy reaches the limit, the locker canvas is shown instead.
            if (hoy.AddDays(5).ToBinary() >= limit && hoy.ToBinary() < limit)
            {
                alertTrial.SetActive(true);
                print("Aun ejecutando");
            }
            else if (limit <= hoy.ToBinary())
            {
                print(limit + "," + hoy.ToBinary());
                print("Trial caducado");
                canvasFirstTime.SetActive(false);
                canvasCardSortingBox.SetActive(false);
                canvasLocker.SetActive(true);
            }

        }
        else
        {
            identificadorPC();
        }

        // A saved port skips first-run setup; the port text is passed to the serial controller as
        // read, with no trimming.
        if (File.Exists(@"\Users\Public\LibrariesSE\" + "DefaultCOM" + ".txt"))
        {
            panelLoadingDevice.SetActive(true);

            StreamReader portR = new StreamReader(@"\Users\Public\LibrariesSE\" + "DefaultCOM" + ".txt");
            String puertoCOM = portR.ReadToEnd();
            conexionSerialController.setPort(puertoCOM);
        }
        else
        {
            configuradorPrimeraVez.SetActive(true);
        }
    }

    //Nueva funcion ---------------> Cuando el usuario entra a solicitar su licencia y no tiene internet es importante que primero ingrese la clave, lo que hacemos es desbloquear el botón de entrar si coincide el PC con el ID POR HARDWARE
    public void verificarCodigoLock()
    {
        try
        {
            StreamReader bufferedReader2 = new StreamReader(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"); //Se guarda en un archivo el ID eterno documentado la primera vez por medio de internet.
            IDPCOFFLINE = bufferedReader2.ReadToEnd();
            print(IDPCOFFLINE);
            // Any parse failure from a non-numeric code or an unreadable IDPCE.txt is swallowed
            // below, leaving the button as it was.
            if (long.Parse(enterCodeLock.text) + long.Parse(IDPCOFFLINE) == 597235647821) //Claves de 12 dígitos que confirman el PC registrado para desbloquear el botón de "Activate"
            {
                enterCodeButton.interactable = true;
            }
            else
            {
                enterCodeButton.interactable = false;
            }
        }
        catch (Exception)
        {
        }
    }
    public void passArgumentToEnterMr()
    {
        enterCodeMain.text = onActivationLinearMenu.text;
    }


    /// <summary>
    /// IDPCE.txt is read outside the try, so a missing or non-numeric file throws to the caller.
    /// Only the parse of the typed code is guarded. A match enables both activation buttons.
    /// </summary>
    public void verificarCodigoMain()
    {
        StreamReader bufferedReader2 = new StreamReader(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"); //Se guarda en un archivo el ID eterno documentado la primera vez por medio de internet.
        long buffTest = long.Parse(bufferedReader2.ReadToEnd());
        try
        {
            // Built only for the log line below; it does not affect the check.
            String maths = (long.Parse(enterCodeMain.text) + buffTest + " = 597235647821").ToString();
            print(IDPCOFFLINE + " huy");
            print(maths);
            if ((long.Parse(enterCodeMain.text) + buffTest) == 597235647821) //Clave de desbloqueo desde Settings->Credenciales
            {
                print("Match");
                enterCodeButtonMain.interactable = true;
                botonActivacionLinear.interactable = true;
                textoActivationLinear.text = "Activate Now";
            }
            else
            {
                enterCodeButtonMain.interactable = false;
                botonActivacionLinear.interactable = false;
                textoActivationLinear.text = "Standart License";
            }
        }
        catch (Exception e)
        {
            print("Saltando " + e);
        }

    }

    public void enviarUnCorreo()
    {
        // Rejected only when both fields are empty; one filled field is enough to send.
        if (correoSoporte.text != string.Empty || cuerpoMensajeSoporte.text != string.Empty)
        {
            try
            {
                StreamReader bufferedReader2 = new StreamReader(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"); //Se guarda en un archivo el ID eterno documentado la primera vez por medio de internet.
                IDPCOFFLINE = bufferedReader2.ReadToEnd();

                MailMessage email = new MailMessage();
                MailAddress destinatario = new MailAddress("licensing@vendor.example");
                email.From = destinatario;

                email.To.Add("licensing@vendor.example");

                email.Subject = "SoftSuite Feedback by [" + cuerpoMensajeSoporte.text + "]";
                email.Body = "This Email has been sent by id[[" + IDPCOFFLINE + "]]" + "\r\n\r\n" + correoSoporte.text;

                SmtpClient clienteCorreo = new SmtpClient(Environment.GetEnvironmentVariable("SOFTSUITE_SMTP_HOST") ?? "secure152.inmotionhosting.com");
                clienteCorreo.Port = 587;
                clienteCorreo.Credentials = new NetworkCredential("licensing@vendor.example", "<SMTP_PASSWORD>");
                clienteCorreo.EnableSsl = true;

                clienteCorreo.Send(email);

                
                // Reached only after a successful send, and it resets the trial limit to one month
                // after hoy.
                File.WriteAllText(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt", hoy.AddMonths(1).ToBinary().ToString());
                conexionMessenger.setColorAndMessage("Your request has been sent.", Messenger.BLUES);
            }
            catch (Exception)
            {
                print("IMPOSIBLE CONECTAR");
                conexionMessenger.setColorAndMessage("Cannot establish communication. Check your internet connection.", Messenger.RED);
            }
        }
        else
        {
            conexionMessenger.setColorAndMessage("Blank spaces are not allowed", Messenger.RED);
        }
    }

    /// <summary>
    /// Spanish is saved and applied at once. English is only saved, and the choice is applied on
    /// the next Start.
    /// </summary>
    public void setLanguage()
    {
        if (spanish.isOn)
        {
            File.WriteAllText(@"\Users\Public\LibrariesSE\" + "Language" + ".txt", "$Spanish");
            conexionTranslator.setSpanish();
        }
        else
        {
            File.WriteAllText(@"\Users\Public\LibrariesSE\" + "Language" + ".txt", "$English");
        }
    }

    public void setDefaultPort()
    {
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + "DefaultCOM" + ".txt", conexionSerialController.getCurrentPort());
    }

    public void setNewPort()
    {
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + "DefaultCOM" + ".txt", UnEspaciosGenerador.puerto);
    }

    public void iniciarTransicion()
    {
        permisoTransicion = true;
    }


    public void salirDeApp()
    {
        Application.Quit();
    }

    /// <summary>
    /// Once iniciarTransicion is called, the first package swaps to the second at 7 seconds, and at
    /// 14 seconds the third is shown and the state resets. The 7-second branch keeps reapplying the
    /// same states each frame until then.
    /// </summary>
    private void Update()
    {
        if (permisoTransicion)
        {
            timeTrans += Time.deltaTime;
            if (timeTrans >= 7)
            {
                paquete1.SetActive(false);
                paquete2.SetActive(true);
            }
            if (timeTrans >= 14)
            {
                paquete2.SetActive(false);
                paquete3.SetActive(true);
                permisoTransicion = false;
                configured.text = "Ready";
                imageDone.SetActive(true);
                loadingImage.SetActive(false);
                timeTrans = 0.0f;
            }
        }


    }

    /// <summary>
    /// Any exception from the DNS lookup, not just a lack of network, is reported as no internet
    /// access. The call blocks until the lookup ends.
    /// </summary>
    private bool AccesoInternet()
    {
        try
        {
            IPHostEntry i = Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public void registrarCodigo()
    {
        // Writes whatever IDPC holds now, which is 0 if no MAC has been read in this session.
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + "key" + ".txt", IDPC.ToString());
    }

    public void toggleTrialManager()
    {
        if (iWantTrial.isOn)
        {
            nameOrOrganization.interactable = false;
            Email.interactable = false;
        }
        else
        {
            nameOrOrganization.interactable = true;
            Email.interactable = true;
        }
    }

    /// <summary>
    /// With lockZone on, the form switches to code entry: the request fields and button lock, and
    /// the code field opens. Turning it off reverses every state.
    /// </summary>
    public void toggleManagerLock()
    {
        if (lockZone.isOn)
        {
            nameOrOrganizationLock.interactable = false;
            EmailLock.interactable = false;
            sendRequestLock.interactable = false;
            enterCodeLock.interactable = true;
        }
        else
        {
            nameOrOrganizationLock.interactable = true;
            EmailLock.interactable = true;
            sendRequestLock.interactable = true;
            enterCodeLock.interactable = false;
        }
    }

    /// <summary>
    /// Prefers the stored ID. Only without IDPCE.txt does it test the internet and read a MAC, and
    /// that ID is only kept in IDPC here, not written to disk. Without a connection it disables
    /// registration.
    /// </summary>
    private void identificadorPC()
    {
        if (File.Exists(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"))
        {
            StreamReader bufferedReader2 = new StreamReader(@"\Users\Public\LibrariesSE\" + "IDPCE" + ".txt"); //Se guarda en un archivo el ID eterno documentado la primera vez por medio de internet.
            IDPCOFFLINE = bufferedReader2.ReadToEnd();
        }
        else if (AccesoInternet())
        {
            internetAccessGranted.gameObject.SetActive(true);

            String myMac = string.Empty;

            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {

                if (n.OperationalStatus == OperationalStatus.Up)
                {
                    myMac += n.GetPhysicalAddress().ToString();
                    IDPC = Convert.ToInt64(myMac, 16);

                    print(IDPC + " ID ::::::::::::::::::::::::::: ONLINE NOW :::::::::::::::::::::::::::");
                    break;
                }

            }
        }
        else
        {
            internetAccessNotGranted.gameObject.SetActive(true);
            initRegister.interactable = false;
        }
    }

    /// <summary>
    /// Writes the typed code without checking it. If both fields are filled, the main field wins
    /// because it is written second. The key is validated on the next Start.
    /// </summary>
    public void activarLicencia()
    {
        if (enterCodeLock.text != string.Empty)
        {
            File.WriteAllText(@"\Users\Public\LibrariesSE\" + "UniqueKey" + ".txt", enterCodeLock.text);
        }
        if (enterCodeMain.text != string.Empty)
        {
            File.WriteAllText(@"\Users\Public\LibrariesSE\" + "UniqueKey" + ".txt", enterCodeMain.text);
            conexionMessenger.setColorAndMessage("Succesfully license activation.", Messenger.DEEPPURPLE);
        }
    }

    public void setCodeToEnterLock()
    {
        enterCodeLock.text = LinearLicenseCode.text;
    }

    /// <summary>
    /// Recomputes IDPC from the first Up adapter before mailing. Any exception, including a MAC
    /// parse failure, shows the connection error message.
    /// </summary>
    public void enviarRequisitoDesdeMain()
    {
        if (enterNameOrOrganizationMain.text != string.Empty || enterEmailMain.text != string.Empty)
        {
            try
            {
                internetAccessGranted.gameObject.SetActive(true);

                String myMac = string.Empty;

                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {

                    if (n.OperationalStatus == OperationalStatus.Up)
                    {
                        myMac += n.GetPhysicalAddress().ToString();
                        IDPC = Convert.ToInt64(myMac, 16);
                        print(IDPC + " ID ::::::::::::::::::::::::::: ONLINE NOW :::::::::::::::::::::::::::");
                        break;
                    }
                }
                MailMessage email = new MailMessage();
                MailAddress destinatario = new MailAddress("licensing@vendor.example");

                email.From = destinatario;
                email.To.Add("licensing@vendor.example");

                email.Subject = "SoftSuite Activation request for [" + enterNameOrOrganizationMain.text + "]";
                email.Body = "The following ID: " + IDPC + " has registered SoftSuite 2.x Successfully and formally requested the Activation code. " +
                    "\r\nPlease Send the activation code to -> " + enterEmailMain.text + "\r\n\r\n" +
                    "This E-Mail has sent by Vendor Security System 4ECB.";

                SmtpClient clienteCorreo = new SmtpClient(Environment.GetEnvironmentVariable("SOFTSUITE_SMTP_HOST") ?? "secure152.inmotionhosting.com");
                clienteCorreo.Port = 587;
                clienteCorreo.Credentials = new NetworkCredential("licensing@vendor.example", "<SMTP_PASSWORD>");
                clienteCorreo.EnableSsl = true;

                //Send Message
                clienteCorreo.Send(email);

                // Reached only after a successful send; it restarts the trial window from hoy.
                File.WriteAllText(@"\Users\Public\LibrariesSE\" + "idWinLogon0091" + ".txt", hoy.AddMonths(1).ToBinary().ToString());
                conexionMessenger.setColorAndMessage("Your request has been sent.", Messenger.BLUES);
            }
            catch (Exception)
            {
                print("IMPOSIBLE CONECTAR");
                conexionMessenger.setColorAndMessage("Cannot establish communication. Check your internet connection.", Messenger.RED);
            }
        }
        else
        {
            conexionMessenger.setColorAndMessage("Blank spaces are not allowed", Messenger.RED);
        }
    }

    public void setTextForRequest()
    {
        enterNameOrOrganizationMain.text = nameOrOrganizationLinear.text;
        enterEmailMain.text = emailLinear.text;

    }
    public void setTextForRequest2()
    {
        enterNameOrOrganizationMain.text = nameOrg.text;
        enterEmailMain.text = emailSimple.text;

    }

    //alterador de Luces
    public void agregarSettingLight()
    {
        // Accepted when either LED field has text. Example: led1 "3", led2 "5" and an empty court
        // time store "0,3,5" and add one row under userParentLight.
        if (led1.text != string.Empty || led2.text != string.Empty)
        {
            String LED1 = led1.text;
            String LED2 = led2.text;
            String COURT_TIME = courtTime.text;
            if (courtTime.text == string.Empty)
            {
                COURT_TIME = "0";//Since is a optional field if the User skip this part then is intended to insert a zero value ("0";)
                courtTime.interactable = true;
            }

            listaCustom.Add(COURT_TIME + "," + LED1 + "," + LED2);
            GameObject buffer = Instantiate(userPrefabLight);
            buffer.GetComponent<TresEspacios>().enviarDatosAobjetos(LED1, LED2, COURT_TIME);
            buffer.transform.SetParent(userParentLight);
            listaCustomObject.Add(buffer);
            // Set after SetParent so the row sits at the parent's origin with unit scale.
            buffer.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 0, 0);
            buffer.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
            led1.text = string.Empty;
            led2.text = string.Empty;
            courtTime.text = string.Empty;
            led1.IsActive();

        }
    }

    /// <summary>
    /// Only logs the stored entries; nothing is sent over serial here.
    /// </summary>
    public void enviarTramaDatos()
    {
        for (int i = 0; i < listaCustom.Count; i++)
        {
            print(listaCustom[i]);
        }

    }

    public void eliminarResultadosCustom()
    {
        for (int i = 0; i < listaCustomObject.Count; i++)
        {
            Destroy(listaCustomObject[i]);
        }
        listaCustom.Clear();
        listaCustomObject.Clear();
    }
    //NOTIFICADORES
    public void crearClonDeNotificacion(String messageClone, Color32 colorClone)
    {
        // Placed at z -10 under GlobNotyParent, with the colour and text handed to ClonerNotify.
        GameObject buffer = Instantiate(GlobNotyPrefab);
        buffer.GetComponent<ClonerNotify>().createCloneMessage(messageClone, colorClone);
        buffer.transform.SetParent(GlobNotyParent);
        buffer.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 0, -10);
        buffer.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
    }

    public void calibrateLightDiscrimination()
    {
        // The calibration flag is raised before command 1007 is sent.
        ProtocolCOM.calibrating = true;
        crearClonDeNotificacion("Calibrating Device. Experiments Disabled during the settings. Please wait.", Messenger.GREEN);
        conexionSerialController.SendSerialMessage("1007");
    }

}
