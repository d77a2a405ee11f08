using UnityEngine;
using UnityEngine.UI;

public class UnEspaciosGenerador : MonoBehaviour {

	public GameObject itemUno;

	//puerto elegido en la lista, lo leen ProtocolCOM y MainController
	public static string puerto;

    //El objetivo aca es enviar el puerto al prefab 
    public void enviarDatosAobjetos(string obteneritemUno){

        itemUno.GetComponent<Text>().text = obteneritemUno;

    }

    public void asignarPuerto(){
        puerto = itemUno.GetComponent<Text>().text;
    }
}
