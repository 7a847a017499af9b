/*
 * Gives a damage number a two-second life by removing its parent object, and shakes the main
 * camera for one second when it spawns.
 */
using DG.Tweening;
using UnityEngine;

public class DamageTextEffect : MonoBehaviour
{
    [SerializeField] float shakeMagnitude;
    void Start()
    {
        Destroy(transform.parent.gameObject, 2f);    
        ShakeCamera();
    }
    public void ShakeCamera()
    {
        Camera.main.transform.DOShakePosition(1f, shakeMagnitude, 10, 90f, false, true);
    }
}
