/*
 * Shakes the camera: LoopShake starts a jitter of up to shakeAmount on x and y around the position
 * saved in Start, redrawn every frame until StopShake puts the camera back there.
 */
using UnityEngine;

// On the main camera.
public class CameraManager : Singleton<CameraManager>
{
    public float shakeAmount = 0.1f;
    bool shaking;
    Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (shaking)
        {
            transform.position = startPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        }
    }

    public void LoopShake()
    {
        shaking = true;
    }

    public void StopShake()
    {
        shaking = false;
        transform.position = startPosition;
    }
}
