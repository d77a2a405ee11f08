using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using System.Data; 
using Mono.Data.Sqlite; 

public class DatabaseManager : MonoBehaviour {

	public InputField idSubject;
	public InputField nameSubject;
	public InputField ageSubject;
	public Toggle male,female;
	string sex;

	//Linear movement data
	public InputField idSubjectLinear;
	public InputField nameSubjectLinear;
	public InputField ageSubjectLinear;
	public Toggle maleLinear,femaleLinear;
	string sexLinear;

	public GameObject userPrefab; //este prefab es el que nos crearemos cada que lo necesitemos
	public GameObject subjectPrefab; //este prefab es el que nos crearemos cada que lo necesitemos

	public Transform userParent;
	public Transform subjectParent;

    public GameObject userPrefabLight;
	public Transform userParentLight;

    public GameObject userPrefabLinear;
    public Transform userParentLinear;

	public Transform userParentLinearSaving;

	//Notification data
	public GameObject userPrefabClonerNotify;
	public Transform userParentClonerNotify;

    string connectionString;

    //var que maneja id seleccionada de BD
    public static string idTomada;

    //objeto lista que seran los GOs creados. 
    List<GameObject> listaUsuarios = new List<GameObject>();

    //El messenger del cardsorting
    public Messenger conexionMessenger = new Messenger();
    
    //2 espacios connection
    public DosEspacios conexionDosEspacios = new DosEspacios();

	//Cloner notify
	public ClonerNotify conexionClonerNotify = new ClonerNotify();

    // Use this for initialization
    public void Start()
    {
        //donde esta ubicada la base de datos
		connectionString = "URI=file:\\Users\\Public\\LibrariesSE\\CardSortingData.sqlite";
    }


	public void createDB(){
		//  PARA CREAR LA BASE SUBJECT 

		//-------------------------------
		//Creamos la conexion a la Base de datos
		try{
		using(IDbConnection dbConnection = new SqliteConnection(connectionString))
		{
			//Abrimos la conexion
			dbConnection.Open(); 

			//Creamos nuestro comando SQL para la conexion
			using(IDbCommand  sqlQuery = dbConnection.CreateCommand()) 
			{
				//Definimos la consulta a realizar
				string query = string.Format("CREATE TABLE subject (id TEXT PRIMARY KEY  NOT NULL , name TEXT, age TEXT, sex TEXT)"); //CREO LA BASE O SECCION DE CREACION DE LA BASE

				print("Se deberia haber creado una Base de datos y una tabla en ella");

				sqlQuery.CommandText = query;

				//Traemos los datos de la consulta
				//ejecutar un query e iterar a travez de el
				using (IDataReader reader = sqlQuery.ExecuteReader()) 
				{

					//recorremos todos los resultados de la query
					while(reader.Read())  
					{
						print(reader.GetString(1));
					}

				}

				//Cerramos la conexion
				dbConnection.Close(); 
			}
		}
		}catch (System.Exception ex)	{
			print(ex);
		}
	}



	public void agregarUnUsuarioCardSorting(){

		try{

			if(male.isOn)
			{
				sex = "MALE";
			}
			else if(female.isOn)
			{
				sex = "FEMALE";
			}

			if(idSubject.text == string.Empty || nameSubject.text == string.Empty || ageSubject.text == string.Empty)
			{
				conexionMessenger.setColorAndMessage("Please fill all the input text",Messenger.RED);
			}
			else
			{
				using(IDbConnection dbConnection = new SqliteConnection(connectionString))
				{
					dbConnection.Open(); 

					using(IDbCommand  sqlQuery = dbConnection.CreateCommand()) 
					{

						string query = "INSERT INTO subject VALUES(@id, @name, @age, @sex);";


						print("Se ha escrito " + idSubject.text+"','"+nameSubject.text+"','"+ ageSubject + "','" + sex);

						sqlQuery.CommandText = query;
						agregarParametro(sqlQuery, "@id", idSubject.text);
						agregarParametro(sqlQuery, "@name", nameSubject.text);
						agregarParametro(sqlQuery, "@age", ageSubject.text);
						agregarParametro(sqlQuery, "@sex", sex);

						using (IDataReader reader = sqlQuery.ExecuteReader()) 
						{
							while(reader.Read()){ 
								print(reader.GetString(1));
							}

						}
					}
				}
				conexionMessenger.setColorAndMessage("One subject has been saved",Messenger.GREEN);
			}


		}catch(SqliteException){

			conexionMessenger.setColorAndMessage("Existing subject",Messenger.RED);

		}
	}
		



    public void consultarUsuarios()
    {
        eliminarResultados();

        using(IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            //Abrimos la conexion
            dbConnection.Open(); 

            using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
            {
                //Definimos la query a realizar
                string query = "SELECT * FROM subject";

                sqlQuery.CommandText = query;

                //Traemos los datos de la query
                //ejecutar un query e iterar a travez de el
                using (IDataReader reader = sqlQuery.ExecuteReader()) {

                    //recorremos todos los resultados de la query
                    while(reader.Read()) { 

                        string id = reader.GetString(0).ToString();
                        string name = reader.GetString(1).ToString();

                        GameObject go = Instantiate(userPrefab) as GameObject;
                        go.GetComponent<DosEspacios>().enviarDatosAobjetos(id, name);
                        go.transform.SetParent(userParent);
                        listaUsuarios.Add (go);
                        //centrar el prefab
                        go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
                        go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

                    }

                    //Cerramos la conexion
                    reader.Close(); 
                    dbConnection.Close(); 

                }
            }
        }
    }



    public void consultarUsuariosOnRunMenu()
    {
        eliminarResultados();

        using(IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            //Abrimos la conexion
            dbConnection.Open(); 

            using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
            {
                //Definimos la query a realizar
                string query = "SELECT * FROM subject";

                sqlQuery.CommandText = query;

                //Traemos los datos de la query
                //ejecutar un query e iterar a travez de el
                using (IDataReader reader = sqlQuery.ExecuteReader()) {

                    //recorremos todos los resultados de la query
                    while(reader.Read()) {
                            
                        string id = reader.GetString(0).ToString();
                        string name = reader.GetString(1).ToString();

                        GameObject go = Instantiate(subjectPrefab) as GameObject;
                        go.GetComponent<DosEspacios>().enviarDatosAobjetos(id, name);
                        go.transform.SetParent(subjectParent);
                        listaUsuarios.Add (go);
                        //centrar el prefab
                        go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
                        go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

                    }

                    //Cerramos la conexion
                    reader.Close(); 
                    dbConnection.Close(); 

                }
            }
        }
    }



    public void deleteUser(){

        using(IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            //Abrimos la conexion
            dbConnection.Open(); 

            using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
            {
                //Definimos la query a realizar
                string query = "DELETE FROM subject WHERE id = @id";

                sqlQuery.CommandText = query;
                agregarParametro(sqlQuery, "@id", idTomada);

                //Traemos los datos de la query
                //ejecutar un query e iterar a travez de el
                using (IDataReader reader = sqlQuery.ExecuteReader()) {

                    //recorremos todos los resultados de la query
                    while(reader.Read()) {

                        print(reader.GetString(1));
                    }

                    //Cerramos la conexion
                    dbConnection.Close(); 
                    reader.Close(); 

                }
            }
        }

        eliminarResultados();

        //se ejecutan para resetear
        consultarUsuarios ();
        consultarUsuariosLinear ();
    }

    private void eliminarResultados()
    {
        for (int i = 0; i < listaUsuarios.Count; i++) {
            Destroy (listaUsuarios[i]);
        }
        //limpiar la lista de resultados
        listaUsuarios.Clear();
    }





    public void consultarUsuariosOnRunMenuLight()
    {
        eliminarResultados();

        using(IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            //Abrimos la conexion
            dbConnection.Open(); 

            using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
            {
                //Definimos la query a realizar
                string query = "SELECT * FROM subject";

                sqlQuery.CommandText = query;

                //Traemos los datos de la query
                //ejecutar un query e iterar a travez de el
                using (IDataReader reader = sqlQuery.ExecuteReader()) {

                    //recorremos todos los resultados de la query
                    while(reader.Read()) {

                        string id = reader.GetString(0).ToString();
                        string name = reader.GetString(1).ToString();

                        GameObject go = Instantiate(userPrefabLight) as GameObject;
                        go.GetComponent<DosEspacios>().enviarDatosAobjetos(id, name);
                        go.transform.SetParent(userParentLight);
                        listaUsuarios.Add (go);
                        //centrar el prefab
                        go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
                        go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

                    }

                    //Cerramos la conexion
                    reader.Close(); 
                    dbConnection.Close(); 

                }
            }
        }
    }




    public void consultarUsuariosLinear()
    {
        eliminarResultados();


        using(IDbConnection dbConnection = new SqliteConnection(connectionString))
        {
            //Abrimos la conexion
            dbConnection.Open(); 

            using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
            {
                //Definimos la query a realizar
                string query = "SELECT * FROM subject";

                sqlQuery.CommandText = query;

                //Traemos los datos de la query
                //ejecutar un query e iterar a travez de el
                using (IDataReader reader = sqlQuery.ExecuteReader()) {

                    //recorremos todos los resultados de la query
                    while(reader.Read()) {

                        string id = reader.GetString(0).ToString();
                        string name = reader.GetString(1).ToString();

                        GameObject go = Instantiate(userPrefabLinear) as GameObject;
                        go.GetComponent<DosEspacios>().enviarDatosAobjetos(id, name);
						go.transform.SetParent(userParentLinear);
                        listaUsuarios.Add (go);
                        //centrar el prefab
                        go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
                        go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

                    }

                    //Cerramos la conexion
                    reader.Close(); 
                    dbConnection.Close(); 

                }
            }
        }
    }






	public void consultarUsuariosLinearSaving()
	{
		eliminarResultados();


		using(IDbConnection dbConnection = new SqliteConnection(connectionString))
		{
			//Abrimos la conexion
			dbConnection.Open(); 

			using(IDbCommand sqlQuery = dbConnection.CreateCommand()) 
			{
				//Definimos la query a realizar
				string query = "SELECT * FROM subject";

				sqlQuery.CommandText = query;

				//Traemos los datos de la query
				//ejecutar un query e iterar a travez de el
				using (IDataReader reader = sqlQuery.ExecuteReader()) {

					//recorremos todos los resultados de la query
					while(reader.Read()) {

						string id = reader.GetString(0).ToString();
						string name = reader.GetString(1).ToString();

						GameObject go = Instantiate(userPrefabLinear) as GameObject;
						go.GetComponent<DosEspacios>().enviarDatosAobjetos(id, name);
						go.transform.SetParent(userParentLinearSaving);
						listaUsuarios.Add (go);
						//centrar el prefab
						go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
						go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab

					}

					//Cerramos la conexion
					reader.Close(); 
					dbConnection.Close(); 

				}
			}
		}
	}







    public void agregarUnUsuarioLinearMovement(){

        try{

            if(maleLinear.isOn)
            {
                sexLinear = "MALE";
            }
            else if(femaleLinear.isOn)
            {
                sexLinear = "FEMALE";
            }

            if(idSubjectLinear.text == string.Empty || nameSubjectLinear.text == string.Empty || ageSubjectLinear.text == string.Empty)
            {
                conexionMessenger.setColorAndMessage("Please fill all the input text",Messenger.RED);
            }
            else
            {
                using(IDbConnection dbConnection = new SqliteConnection(connectionString))
                {
                    dbConnection.Open(); 
                    using(IDbCommand  sqlQuery = dbConnection.CreateCommand()) 
                    {
                        string querrie = "INSERT INTO subject VALUES(@id, @name, @age, @sex);";

                        print("Se ha escrito " + idSubjectLinear.text+"','"+nameSubjectLinear.text+"','"+ ageSubjectLinear + "','" + sexLinear);

                        sqlQuery.CommandText = querrie;
                        agregarParametro(sqlQuery, "@id", idSubjectLinear.text);
                        agregarParametro(sqlQuery, "@name", nameSubjectLinear.text);
                        agregarParametro(sqlQuery, "@age", ageSubjectLinear.text);
                        agregarParametro(sqlQuery, "@sex", sexLinear);

                        using (IDataReader reader = sqlQuery.ExecuteReader()) 
                        {
                            while(reader.Read()){ 
                                print(reader.GetString(1));
                            }

                        }
                    }
                }

				setNotificationClone ("A subject has been created!", Messenger.GREEN);

            }
        }catch(SqliteException sqe){
            Debug.Log (sqe);
			setNotificationClone ("Existing subject", Messenger.RED);
        }
    }


	public void setNotificationClone(string myMessage, Color myColor){

		GameObject go = Instantiate(userPrefabClonerNotify) as GameObject;
		go.GetComponent<ClonerNotify>().createCloneMessage(myMessage, myColor);
		go.transform.SetParent(userParentClonerNotify);
		listaUsuarios.Add (go);
		//centrar el prefab
		go.GetComponent<RectTransform> ().transform.localPosition = new Vector3 (0f, 0f, 0f);
		go.GetComponent<RectTransform> ().transform.localScale = new Vector3 (1f, 1f, 1f); //vuelvo la escala 1 a 1 al prefab
		
	}


	//agrega un parametro con nombre al comando
	private static void agregarParametro(IDbCommand command, string name, object value){

		IDbDataParameter parameter = command.CreateParameter();
		parameter.ParameterName = name;
		parameter.Value = value ?? System.DBNull.Value;
		command.Parameters.Add(parameter);
	}

}
