/*
 * Shows a single in-panel notice: setColorAndMessage sets the text and background colour and shows
 * the notice, and closeNotify hides it and resets its duration. The static colours are the palette
 * other classes pass in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Messenger : MonoBehaviour {
    public static Color32 RED = new Color32(180, 00, 00, 255);
    public static Color32 BLUES = new Color32(00, 102, 187, 255);
    public static Color32 DEEPPURPLE = new Color32(81, 45, 168, 255);
    public static Color32 GREEN = new Color32(00, 150, 136, 255);
    public static Color32 YELLOW = new Color32(230, 74, 25, 255);

    public Text message;
    public GameObject notifySpace;
    public GameObject notify;
    private float duracionNotify;
    private bool permisoNotificacion;

    public void setColorAndMessage(string message, Color color)
    {
        this.message.text = message;
        notifySpace.gameObject.GetComponent<Image>().color = color;
        notify.SetActive(true);
        permisoNotificacion = true;

    }

    public void closeNotify()
    {
        permisoNotificacion = false;
        duracionNotify = 0;
        notify.SetActive(false);
    }

    /// <summary>
    /// Each call adds two seconds to the stored duration; closeNotify sets it back to zero.
    /// </summary>
    public void aumentarTiempo()
    {
        duracionNotify = duracionNotify + 2.0f;
    }

    void Update () {
	}
}
