/*
 * Moves an object back and forth along one world axis around its starting position in a sine wave.
 */
using UnityEngine;

public class imageSlider : MonoBehaviour
{

    [Header(" ---- Horizontal Movement ---- ")]
    public bool directionH;
    public bool directionX;
    public bool directionZ;
    [Header(" ---- Vertical Movement ------ ")]
    public bool directionV;
    [Header(" -------- Sliding Speed -------")]
    public float sliderSpeed;
    [Header(" -------- Sliding Limit ------ ")]
    public float sliderLimit;
    private Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        // The world position is captured once, so the oscillation always centres on where the
        // object started.
        startPosition = transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //ui sine movement effect
        if (directionH)
        {
            // directionH chooses z when directionZ is set and x otherwise, else y is used; the
            // offset is sliderLimit times sin(time times sliderSpeed), e.g. limit 2 and speed 1
            // give +2 at about 1.57 s and a period of about 6.28 s.
            Vector3 position = startPosition;
            if (directionZ)
                position.z += sliderLimit * Mathf.Sin(Time.time * sliderSpeed);
            else
                position.x += sliderLimit * Mathf.Sin(Time.time * sliderSpeed);

            transform.position = position;
        }
        else
        {
            Vector3 position = startPosition;
            position.y += sliderLimit * Mathf.Sin(Time.time * sliderSpeed);
            transform.position = position;
        }

    }
}
