/*
 * Counts play time in whole seconds and keeps the fastest completion as the record. Start loads
 * the saved count and begins a once-per-second loop, which adds a second only while
 * MovimientoEscenario reports that the scene is moving. GuardarTiempo stores the count in
 * PlayerPrefs under tiempo, and ResetTiempo clears it. On the end screen, TiempoFinal shows the
 * count and TiempoRecord compares it with tiempoRecord, where lower is better.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Tiempos : MonoBehaviour
{
    public MovimientoEscenario movimientoEscenarioScript;
    public Textos textosScript;
    public Controlador controladorScript;
    public Sonidos sonidosScript;

    public TMP_Text textoTiempo;
    public TMP_Text textoTiempoFinal;
    public TMP_Text textoTiempoRecord;
    public int segundos;
    
    
    public GameObject tiempo;
    public GameObject tiempoFinal;

    // Start is called before the first frame update
    void Start()
    {
        CargarTiempo();
        textoTiempo.text = "" + segundos;

        StartCoroutine(Mostrar_Tiempo_Cada_Segundo());

    }

    IEnumerator Mostrar_Tiempo_Cada_Segundo()
    {
        // The count ticks only at these one-second checks. Movement lasting 2.9 seconds can
        // therefore add 2 or 3, depending on where the checks fall.
        yield return new WaitForSeconds(1f);

        if (movimientoEscenarioScript.estadoJuego)
        {
            segundos = segundos + 1;
            textoTiempo.text = "" + segundos;
            Debug.Log("tiempo activado");
        }
        if (!movimientoEscenarioScript.estadoJuego)
        {
            Debug.Log("tiempo detenido");
        }

        // Each pass starts a fresh copy of this coroutine and then ends, which keeps a single
        // one-second loop going.
        StartCoroutine(Mostrar_Tiempo_Cada_Segundo());
    }

    public void GuardarTiempo()
    {
        PlayerPrefs.SetInt("tiempo", segundos);
    }

    public void CargarTiempo()
    {
        segundos = PlayerPrefs.GetInt("tiempo");
    }
    public void ResetTiempo()
    {
        PlayerPrefs.SetInt("tiempo", 0);
        segundos = 0;
        textoTiempo.text = "" + segundos;
    }


    public void TiempoFinal()
    {
        textoTiempoFinal.text = "TIME: " + "\n" + "" + segundos + " SECONDS";
    }

    public void TiempoRecord()
    {
        //// SI NO EXISTE//
        if (!PlayerPrefs.HasKey("tiempoRecord"))
        {
            textoTiempoRecord.text = "RECORD: " + "\n" + "" + segundos + " SECONDS";
            PlayerPrefs.SetInt("tiempoRecord", segundos);
            Debug.Log("primer tiempo guardado");

            textosScript.MenorTiempoJuego.SetActive(false);
        }
        //// SI EXISTE///
        else
        {
            if (PlayerPrefs.HasKey("tiempoRecord"))
            {
                textosScript.textoMenorTiempoEnJuego.text = "RECORD: " + PlayerPrefs.GetInt("tiempoRecord").ToString() + " SECONDS";
            }

            //// SI EL RECORD ES MEJOR///
            if (PlayerPrefs.GetInt("tiempoRecord") <= segundos)
            {
                textoTiempoRecord.text = "RECORD: " + "\n" + "" + PlayerPrefs.GetInt("tiempoRecord") + " SECONDS";
                Debug.Log("record no superado");
                textosScript.textoMenorTiempoEnJuego.text = "RECORD: " + PlayerPrefs.GetInt("tiempoRecord").ToString() + " SECONDS";
                textosScript.MenorTiempoJuego.SetActive(true);
            }
            //// SI EL NUEVO TIEMPO ES MAS RAPIDO////
            else if (PlayerPrefs.GetInt("tiempoRecord") > segundos)
            {
                sonidosScript.audioSource.clip = sonidosScript.clip_newRecord;
                sonidosScript.audioSource.Play();


                textoTiempoRecord.text = "RECORD: " + "\n" + "" + segundos + " SECONDS";
                PlayerPrefs.SetInt("tiempoRecord", segundos);
                textosScript.NuevoRecord.SetActive(true);
                Debug.Log("superado record");

                textosScript.textoMenorTiempoEnJuego.text = "RECORD: " + segundos + " SECONDS";
                textosScript.MenorTiempoJuego.SetActive(true);
            }
        }
        
    }
    public void ResetRecord()
    {
        PlayerPrefs.DeleteKey("tiempoRecord");
    }

}
