using UnityEngine;

public class Translator : MonoBehaviour
{
    //Etiquetas de cada idioma, enlazadas en la escena
    public GameObject english;
    public GameObject spanish;

    public void setSpanish()
    {
        english.SetActive(false);
        spanish.SetActive(true);
    }
}
