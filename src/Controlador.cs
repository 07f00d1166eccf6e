using TMPro;
using UnityEngine;
using UnityEngine.Monetization;

/// <summary>
/// Central game flow: start screen, level progression from 1 to 6, reset, and saved progress in
/// PlayerPrefs.
/// </summary>
public class Controlador : MonoBehaviour
{
    public MovimientoEscenario movimientoEscenarioScript;
    public Textos textosScript;
    public Player playerScript;
    public Tiempos tiemposScript;
    public Sonidos sonidosScript;
    public Anuncios anunciosScript;

    public string estados = "gratis"; // los estados que existen pago o gratis

    /// <summary>
    /// When true, every launch wipes all PlayerPrefs, including saved level, play time and best
    /// time.
    /// </summary>
    public bool Borrar_user_pago = true; //Para borrar la memoria de perfil gratis o pago

    public GameObject[] Level;
    private GameObject level;

    /// <summary>
    /// Current level index into Level, colores_fondo and colores_objetos; all three need at least
    /// seven entries, 0 to 6.
    /// </summary>
    public int l;

    public Material fondo;
    public Color[] colores_fondo;

    public Material objetos;
    public Color[] colores_objetos;

    public bool juego_completado;
    public bool pantalla_de_inicio;

    public GameObject volver_atras;


    void Start()
    {

        // ACTIVAR O DESACTIVAR VON BORRAR LA MEMORIA

        // Poner 60 frames a la aplicacion*//
        Application.targetFrameRate = 60;
        // para que la app siga funcionando en segundo plano*//
        Application.runInBackground = true;


        if (Borrar_user_pago)
        {
            // BORRAR TODAS LAS PLAYERS PREFS//
            PlayerPrefs.DeleteAll();
        }

        // COMPROBAR SI EXISTE LA DATA DE APP_COMPRADA

        ///////// SI NO EXISTE
        if (!PlayerPrefs.HasKey("APP_COMPRADA"))
        {
            //CREAR UNA NUEVA CLAVE PARA GUARDAR LOS DATOS//
            PlayerPrefs.SetInt("APP_COMPRADA", 0);
            // PONER EL ESTADO DE GRATIS OBLIGATORIO PARA QUE NO PUEDA JUGAR SIN ANUNCIOS//
            estados = "gratis";
        }
        //////// SI EXISTE
        else
        {
            // Any stored value other than 1 counts as the free state.
            if(PlayerPrefs.GetInt("APP_COMPRADA") == 1)
            {
                // PONER EL ESTADO DE PAGO Y NO TENDRA ANUNCIOS*//
                estados = "pago";
            }
            else
            {
                // PONER EL ESTADO DE GRATIS OBLIGATORIO PARA QUE NO PUEDA JUGAR SIN ANUNCIOS//
                estados = "gratis";
            }
        }

        pantalla_de_inicio = true;


        Inicio();
        Debug.Log("inicio");

        // Start has already run Inicio, so the record text is set after the start screen is built.
        if (PlayerPrefs.HasKey("tiempoRecord"))
        {
            textosScript.textoMenorTiempoEnJuego.text = "RECORD: " + PlayerPrefs.GetInt("tiempoRecord").ToString() + " SECONDS";
        }
        else
        {
            textosScript.MenorTiempoJuego.SetActive(false);
            Debug.Log("no hay tiempo guardado");
        }

    }

    /// <summary>
    /// Shows the start screen with level 0's layout but the saved level's colors; saved "level" 2
    /// gives l = 3 for the colors.
    /// </summary>
    public void Inicio()
    {
        // Comprobar si hay algkun nivel guardado//
        if (PlayerPrefs.HasKey("level"))
        {
            l = PlayerPrefs.GetInt("level");
            // The saved value is the level just finished, so the next one is shown.
            l++;
            Debug.Log("mostrando nivel guardado");
        }


        pantalla_de_inicio = true;
        level = Instantiate(Level[0], movimientoEscenarioScript.transform);
        fondo.color = colores_fondo[l];
        objetos.color = colores_objetos[l];
        textosScript.gameObject.SetActive(false);
        playerScript.gameObject.SetActive(false);
        tiemposScript.tiempo.SetActive(false);
        tiemposScript.tiempoFinal.SetActive(false);
        movimientoEscenarioScript.boton_Reset.SetActive(false);
        volver_atras.SetActive(false);
    }



    /// <summary>
    /// Advances to the next level; l is reloaded from PlayerPrefs first, so a missing key restarts
    /// from level 1.
    /// </summary>
    public void Cambiar_Nivel()
    {

        Destroy(level);
        // Must come before l++ so the increment applies to the saved value, not the in-memory one.
        CargarNivel();
        l++;
        pantalla_de_inicio = false;


        


        // Mientras no sea el ultimo nivel//
        if (l != 6)
        {
            
            level = Instantiate(Level[l], Vector3.zero, Quaternion.identity, movimientoEscenarioScript.transform);
            // Places the level 500 units below the scene origin, under the player at the start of
            // the run.
            level.transform.localPosition = new Vector3(0f, -500f, 0f);
            fondo.color = colores_fondo[l];
            objetos.color = colores_objetos[l];
            textosScript.gameObject.SetActive(true);
            playerScript.gameObject.SetActive(true);
            tiemposScript.tiempo.SetActive(true);
            textosScript.MenorTiempoJuego.SetActive(true);

            

            movimientoEscenarioScript.boton_Reset.SetActive(true);
            volver_atras.SetActive(false);
            textosScript.textoLevel_1.text = "LEVEL " + l;
            textosScript.MostrarTexto();
            tiemposScript.tiempoFinal.SetActive(false);



            Debug.Log("pasar level " + l);
            Debug.Log("valor l " + l);
            // Comprobra si hay record marcado//
            if (PlayerPrefs.HasKey("tiempoRecord"))
            {
                textosScript.textoMenorTiempoEnJuego.text = "RECORD: " + PlayerPrefs.GetInt("tiempoRecord").ToString() + " SECONDS";
                textosScript.MenorTiempoJuego.SetActive(true); 
            }
            else
            {
                textosScript.MenorTiempoJuego.SetActive(false);
            }


        }
        //Si es el ultimo nivel, mostrar la pantalla final//
        else
        {
            
            level = Instantiate(Level[l], movimientoEscenarioScript.transform);
            fondo.color = colores_fondo[l];
            objetos.color = colores_objetos[l];
            textosScript.gameObject.SetActive(false);
            playerScript.gameObject.SetActive(false);
            tiemposScript.tiempo.SetActive(false);
            tiemposScript.tiempoFinal.SetActive(true);
            movimientoEscenarioScript.boton_Reset.SetActive(false);
            volver_atras.SetActive(true);
            textosScript.MenorTiempoJuego.SetActive(false);
            tiemposScript.TiempoFinal();
            tiemposScript.TiempoRecord();
            juego_completado = true;
            Debug.Log("pantalla final");
            Debug.Log("valor l " + l);
        }
    }

    /// <summary>
    /// Full restart: clears saved level and time, then returns to the start screen at level 0.
    /// </summary>
    public void Boton_Reset()
    {
        // Reproducir Anuncio
        StartCoroutine(anunciosScript.ShowAd());
        //Reproducir sonido resetear//
        sonidosScript.audioSource.clip = sonidosScript.clip_return;
        sonidosScript.audioSource.Play();

        Destroy(level);
        // ResetNivel sets l to 0 before Inicio, but Inicio still finds the "level" key (now 0) and
        // increments it, so colors come from index 1.
        ResetNivel();
        tiemposScript.ResetTiempo();
        movimientoEscenarioScript.PosicionInicio();
        movimientoEscenarioScript.estadoJuego = false;
        juego_completado = false;
        textosScript.NuevoRecord.SetActive(false);
        Inicio();
        Debug.Log("Reset e inicio");
    }

    public void GuardarNivel()
    {
        PlayerPrefs.SetInt("level", l);
        Debug.Log("guardando nivel");
    }
    public void CargarNivel()
    {
        l = PlayerPrefs.GetInt("level");
    }
    public void ResetNivel()
    {
        PlayerPrefs.SetInt("level", 0);
        l = 0;
    }

    private int NUMERO;

    /// <summary>
    /// Space saves numbered screenshots; NUMERO restarts at 1 each run, so older files get
    /// overwritten.
    /// </summary>
    private void Update()
    {
        // hacer los walpappers//
        if (Input.GetKeyDown(KeyCode.Space))
        {
            NUMERO = NUMERO + 1;
            ScreenCapture.CaptureScreenshot("Screenshot" + NUMERO + ".png");
        }
    }

}
