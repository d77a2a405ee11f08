using UnityEngine;

/*
 * Este es un script de creacion generica , y funciona para los scripts de los prefabs. 
 * Este es el que se encargara de manejar todo lo que sea la creacion clonada
 * 
 */

public class Labs_Linear : MonoBehaviour {

	//Formulario Data

	//Este objeto es el form prefab
	public GameObject formPrefab; 
	public Transform formParent; //es el lugar donde estaran mis creaciones

	public GameObject formatoPrefab; 
	public Transform formatoParent; 


	public void crearFormulario(string myTittle){

		GameObject go = Instantiate(formPrefab) as GameObject;
		go.GetComponent<CloneGenerator> ().clonePanel (myTittle);
		go.transform.SetParent(formParent);
		//centrar el prefab
		go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, -10f);
		go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

	}


	public void implementarCrearUsuario(){

		GameObject go = Instantiate(formatoPrefab) as GameObject;
		go.transform.SetParent(formatoParent);

		go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, -10f);
		go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f);

	}


}
