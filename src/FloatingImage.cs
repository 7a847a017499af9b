/*
 * Bobs an object around the position it had at start, along two independent sine waves.
 */
using UnityEngine;

public class FloatingImage : MonoBehaviour
{
    [SerializeField]
    private float floatingMagnitudeHorizontal = 0.05f;
    [SerializeField]
    private float floatingSpeedHorizontal = 0.02f;
    [SerializeField]
    private float floatingMagnitudeVertical = 0.05f;
    [SerializeField]
    private float floatingSpeedVertical = 0.02f;

    private Vector3 originPos;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        originPos = transform.position;
        timer = 0.0f;
    }


    private enum FloatingDirection
    {
        Horizontal,
        Vertical,
        Both
    }

    // Update is called once per frame
    void Update()
    {
        // The timer advances by one each frame; with a speed of 0.02, a full sine cycle takes
        // about 314 frames.
        timer += 1;
        // Each axis swings up to its magnitude on either side of originPos, while z stays fixed.
        transform.position = new Vector3(
            originPos.x + Mathf.Sin(timer * floatingSpeedHorizontal) * floatingMagnitudeHorizontal, 
            originPos.y + Mathf.Sin(timer * floatingSpeedVertical) * floatingMagnitudeVertical,
            originPos.z
        );
    }
}
