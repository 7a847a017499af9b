using UnityEngine;

/// <summary>
/// Has no behaviour; it only gives the object a component.
/// </summary>
public class EventManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
