/*
 * Shakes a Cinemachine virtual camera by setting its Perlin noise amplitude, then lowers that
 * amplitude to zero in a straight line over the given time. ShakeCam starts or restarts a shake,
 * and Update fades it out each frame.
 */
using UnityEngine;
using Cinemachine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance {get; private set;}

    private CinemachineVirtualCamera cineVirCam;

    private float shakeTimer;
    private float shakeTimerTotal;
    private float startingIntensity;


    private void Awake()
    {
        Instance = this;
        cineVirCam = GetComponent<CinemachineVirtualCamera>();
    }
    
    public void ShakeCam(float intensity, float time)
    {
        cineVirCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = intensity;
        startingIntensity = intensity;
        shakeTimerTotal = time;
        shakeTimer = time;
    }

    private void Update() 
    {
        if (shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;
            // The fade follows the time left. With intensity 5 over 2 seconds, 1.5 seconds left
            // gives 1.5/2 = 0.75 and a gain of 3.75. Once the timer goes below zero, Lerp clamps
            // the ratio to 0, so the gain ends at exactly 0.
            cineVirCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = Mathf.Lerp(0f, startingIntensity, (shakeTimer/shakeTimerTotal)); 
        }
    }
}
