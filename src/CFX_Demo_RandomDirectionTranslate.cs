/*
 * Moves the object every frame along a direction fixed at start, at speed per second and in local
 * space. When gravity is set, it also moves by Physics.gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public float speed = 30;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public bool gravity;
    Vector3 dir;
        
    void Start ()
    {
        // Random components are normalized, masked by axis and offset by baseDir, and the result
        // is not normalized again.
        dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }
        
    void Update ()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if(gravity) {
            transform.Translate(Physics.gravity * Time.deltaTime);
        }
    }
}
