/*
 * Moves the scene from start to end while the mouse button is not held, and freezes it while the
 * button is held. The first press after a reset sets estadoJuego, and from then on t grows with
 * time and velocidad. While Controlador reports the start screen, holding the button rewinds the
 * scene and calls Cambiar_Nivel, which clears that flag. Nothing runs once the game is completed.
 */
using UnityEngine;


public class MovimientoEscenario : MonoBehaviour
{
    public Controlador controladorScript;
    public Tiempos tiemposScript;

    public float velocidad;
    public Vector3 start;
    public Vector3 end;
    public float t;
    public Vector3 posicionInicio = Vector3.zero;
    public bool estadoJuego;

    public GameObject boton_Reset;

    private void Start()
    {
        estadoJuego = false;
    }

    void Update()
    {
        if(controladorScript.juego_completado == false)
        {
            // Cuando suelotas el click de gira el mapa
            if (Input.GetMouseButtonDown(0) && !estadoJuego)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
                estadoJuego = true;
                Debug.Log("parado");
            }
            // Cuando el juego ha empezado y tienes el click pulsado, para el mapa.
            if (!Input.GetMouseButton(0) && estadoJuego)
            {
                // Vector2.Lerp drops z and clamps t to 0..1. With velocidad 0.1, the scene reaches
                // end after 10 seconds of unheld play and then stays there.
                t = t + Time.deltaTime * velocidad;
                transform.localPosition = Vector2.Lerp(start, end, t);
                Debug.Log("moviendo");
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else
        {
            return;
        }

        // comprobar si estamos en la pantalla de inicio//
        if(controladorScript.pantalla_de_inicio == true)
        {
            //Empezar a mover el mapa//
            if (Input.GetMouseButton(0))
            {
                PosicionInicio();
                estadoJuego = false;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
                //Cambiar_Nivel 1 al principio//
                controladorScript.Cambiar_Nivel();
            }

        }

    }


    public void PosicionInicio()
    {
        transform.localPosition = posicionInicio;
        t = 0f;
    }
}
