/*
 * Handles the player's 2D contacts. Hitting an object tagged Meta rewinds the scene, saves the
 * level, advances to the next one and stores the elapsed time. Hitting anything else starts the ad
 * coroutine, plays the crash sound, rewinds and shakes the scene, fades the texts back in and
 * stores the time. A trigger tagged SonidoMeta only plays the goal sound.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public MovimientoEscenario movimientoEscenarioScript;
    public VibrarEscenario vibrarEscenarioScript;
    public Controlador controladorScript;
    public Textos textosScript;
    public Tiempos tiemposScript;
    public Sonidos sonidosScript;
    public Anuncios anunciosScript;

    public float velocidad;
    public float t;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("choca con" + collision.gameObject.name);

        if (collision.gameObject.tag == "Meta")
        {
            movimientoEscenarioScript.PosicionInicio();
            movimientoEscenarioScript.estadoJuego = false;


            transform.localPosition = Vector3.zero;
            // guardar el nivel por si quieres salir//
            controladorScript.GuardarNivel();

            // GuardarNivel must run first, because Cambiar_Nivel reloads l from the saved value
            // and then increments it. Saving afterwards would make the next level change skip one
            // level.
            controladorScript.Cambiar_Nivel();
            //Guardar el tiempo por si quieres continuar//
            tiemposScript.GuardarTiempo();
        }
        else
        {
            // Reproducir Anuncio al perder
            StartCoroutine(anunciosScript.ShowAd());
            //Reproducir sonido//
            sonidosScript.audioSource.clip = sonidosScript.clip_choca;
            sonidosScript.audioSource.Play();

            movimientoEscenarioScript.PosicionInicio();
            movimientoEscenarioScript.estadoJuego = false;
            vibrarEscenarioScript.Vibrar_Escenario();
            transform.localPosition = Vector3.zero;
            textosScript.MostrarTexto();
            tiemposScript.GuardarTiempo();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "SonidoMeta")
        {
            //Reproducir sonido//
            sonidosScript.audioSource.clip = sonidosScript.clip_meta;
            sonidosScript.audioSource.Play();
        }
    }
}
