/*
 * Shows a notification panel with a given message and color, then either hides it for reuse
 * through closeNotify or removes the whole object through cerrarClon.
 */
using UnityEngine;
using UnityEngine.UI;

//this script has to be attached to message creator prefab

public class GlobalNotify : MonoBehaviour {

    public Text message;
    public GameObject notifySpace, notify, close, minimize;
    float duracionNotify;
    bool permisoNotificacion;
    
    //ejecutado al generar mensaje
    public void setColorAndMessage(string message, Color color, bool closable){

        this.message.text = message;
        // The panel and both buttons get the same color, so they match.
        notifySpace.gameObject.GetComponent<Image>().color = color;
        close.gameObject.GetComponent<Image>().color = color;
        minimize.gameObject.GetComponent<Image>().color = color;
        notify.SetActive(true);

        permisoNotificacion = true;
       
        // Exactly one button is shown: close when closable, otherwise minimize.
        if(closable){
            close.gameObject.SetActive(true);
            minimize.gameObject.SetActive(false);
        }
        else{
            close.gameObject.SetActive(false);
            minimize.gameObject.SetActive(true);
        }
    }

    //ejecutada por botón cerrar
    public void closeNotify(){

        permisoNotificacion = false;
        // Resetting here makes a later notification start its duration from zero.
        duracionNotify = 0f;

        notify.SetActive(false);

    }

    void aumentarTiempo()
    {
        // Each call adds two to the duration.
        duracionNotify += 2;
    }

    //cerrar mensaje
    public void cerrarClon(){
        // Removes the entire GameObject, unlike closeNotify, which only deactivates the panel.
        Destroy(this.gameObject);
    }

}
