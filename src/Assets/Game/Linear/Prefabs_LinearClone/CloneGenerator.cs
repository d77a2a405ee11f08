using UnityEngine;
using UnityEngine.UI;

//this script has to be attached to form prefab

public class CloneGenerator : MonoBehaviour {

	public Text tittle;

	//ejecutado al crear el formulario
	public void clonePanel(string myTittle){
		tittle.text = myTittle;
	}
}
