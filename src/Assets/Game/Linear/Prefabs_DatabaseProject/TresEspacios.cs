using UnityEngine;
using UnityEngine.UI;

public class TresEspacios : MonoBehaviour {

	public GameObject itemUno;
	public GameObject itemDos;
	public GameObject itemTres;

    //El objetivo aca es enviar los datos de la secuencia de luces al prefab 
    public void enviarDatosAobjetos(string obteneritemUno, string obteneritemDos, string obteneritemTres){

        itemUno.GetComponent<Text>().text = obteneritemUno;
        itemDos.GetComponent<Text>().text = obteneritemDos;
        itemTres.GetComponent<Text>().text = obteneritemTres;

    }
}
