using UnityEngine;
using UnityEngine.UI;

public class DosEspacios : MonoBehaviour {

	public GameObject itemUno;
	public GameObject itemDos;
	string info;
	string info2;

    //El objetivo aca es enviar los datos de la DB al prefab 
    public void enviarDatosAobjetos(string obteneritemUno, string obteneritemDos){

        itemUno.GetComponent<Text>().text = obteneritemUno;
        itemDos.GetComponent<Text>().text = obteneritemDos;

    }

    public void asignarId(){
        //Envio al databasemanager el dato que necesita para eliminar 
        DatabaseManager.idTomada = itemUno.GetComponent<Text>().text;
    }
}
