/*
 * Animates an object every frame from one shared parameter t. Each AnimationCurve maps t to a
 * blend factor or angle. Position moves between start and end, z rotation takes its degrees from
 * its own curve, and scale blends too when escala is set.
 */
using UnityEngine;

public class MovimientoObjetos : MonoBehaviour
{

    public float velocidad;
    public Vector3 start;
    public Vector3 end;
    public Vector2 startEscala;
    public Vector2 endEscala;
    public AnimationCurve curva_panel;
    public AnimationCurve curva_rotacion;
    public AnimationCurve curva_escala;
    public float t;

    public bool escala;

    void Update()
    {
        t = t + Time.deltaTime * velocidad;

        transform.localPosition = Vector2.Lerp(start, end, curva_panel.Evaluate(t));
        transform.localRotation = Quaternion.Euler(0f, 0f, curva_rotacion.Evaluate(t));
        if (escala)
        {
            transform.localScale = Vector2.Lerp(startEscala, endEscala, curva_escala.Evaluate(t));

        }

        

    }
}
