using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//this script has to be attached to message creator prefab

public class ClonerNotify : MonoBehaviour {

	//define requirements
	public GameObject close,notifyColor, notifyText;

	//clone animation requirement
	public Animation closingFade;

	//ejecutado al generar mensaje
	public void createCloneMessage(string message, Color color){

		//set text and color to create a new message
		notifyText.GetComponent<Text> ().text = message;
		notifyColor.gameObject.GetComponent<Image> ().color = color;
		close.gameObject.GetComponent<Image> ().color = color;
	}

	//ejecutado desde botón cerrar
	public void destruirNotify(){

		closingFade.PlayQueued ("CloseNotifyFade");
		StartCoroutine ("WaitAndPrint", 0.5f);
	}

	//Rutina para eliminar mensaje
	IEnumerator WaitAndPrint(float waitTime) {
		while (true) {

			yield return new WaitForSeconds(waitTime);

			Destroy (this.gameObject);
		}
	}


}
