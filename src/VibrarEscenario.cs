/*
 * Shakes the object sideways on request. As t goes from 0 to 1 at velocidad per second, x follows
 * curva_position while y and z stay at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VibrarEscenario : MonoBehaviour
{
    public float velocidad;
    public AnimationCurve curva_position;

    public void Vibrar_Escenario()
    {
        StartCoroutine(Vibrar());
    }

    IEnumerator Vibrar()
    {
        float t = 0.0f;
        while(t < 1f)
        {
            t = t + Time.deltaTime * velocidad;
            transform.localPosition = new Vector3(curva_position.Evaluate(t), 0f, 0f);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
