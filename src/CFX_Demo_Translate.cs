/*
 * At start, sets a random local rotation in which each 0 to 360 angle is scaled by the matching
 * rotation component. It then moves every frame along axis in local space at speed per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour 
{
    public float speed = 30;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    public bool gravity;
    Vector3 dir;
        
    void Start ()
    {
        dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }
        
    void Update () 
    {
        transform.Translate(axis * speed*Time.deltaTime, Space.Self);
    }
}
