/*
 * Fades three TextMeshPro labels from transparent to opaque white. Start makes them invisible and
 * triggers a fade. MostrarTexto can be called again to replay the fade. The record objects are
 * toggled by other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Monetization;

public class Textos : MonoBehaviour
{
    public TMP_Text textoLevel_1;
    public TMP_Text textoTocaPantalla;
    public TMP_Text textoRecordSuperado;
    public TMP_Text textoMenorTiempoEnJuego;

    public GameObject NuevoRecord;
    public GameObject MenorTiempoJuego;


    public float velocidad;


    // Start is called before the first frame update
    void Start()
    {
        textoLevel_1.color = new Color(1f, 1f, 1f, 0f);
        textoTocaPantalla.color = new Color(1f, 1f, 1f, 0f);
        textoMenorTiempoEnJuego.color = new Color(1f, 1f, 1f, 0f);
        MostrarTexto();
    }

    public void MostrarTexto()
    {
        StartCoroutine(Mostrar_Texto());
    }
    IEnumerator Mostrar_Texto()
    {
        float t = 0f;
        while (t < 1f)
        {
            // Alpha rises by deltaTime times velocidad on each short wait, so velocidad 2 fades
            // the labels in over roughly half a second. The last step can push alpha slightly past
            // 1.
            t = t + Time.deltaTime * velocidad;
            textoLevel_1.color = new Color(1f, 1f, 1f, t);
            textoTocaPantalla.color = new Color(1f, 1f, 1f, t);
            textoMenorTiempoEnJuego.color = new Color(1f, 1f, 1f, t);

            yield return new WaitForSeconds(0.01f);
            Debug.Log("muestra texto");
        }
        

    }

}
