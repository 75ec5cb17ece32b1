// Stand-in for the RCC vehicle-controller package: only the members the game's scripts call.
using System.Collections;
using UnityEngine;

namespace RCC
{
    /// <summary>
    /// Steering settings. One instance is shared by every car (see Instance).
    /// </summary>
    public class RCC_Settings
    {
        private static RCC_Settings instance;

        public bool useAccelerometerForSteering;
        public bool useSteeringWheelForSteering;

        /// <summary>
        /// The one shared settings object, created on first use. It lives for the whole process.
        /// </summary>
        public static RCC_Settings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RCC_Settings();
                }
                return instance;
            }
        }
    }
}

/// <summary>
/// Vehicle controller: plain fields that the host or the scripts set.
/// </summary>
public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>Speed in km/h.</summary>
    public float speed;
    public bool canControl = true;
    public float gasInput;
    public float brakeInput;
    /// <summary>1 when driving forward, -1 in reverse.</summary>
    public int direction = 1;
    public bool engineRunning;

    /// <summary>The settings object shared by all cars.</summary>
    public RCC.RCC_Settings RCCSettingsInstance
    {
        get { return RCC.RCC_Settings.Instance; }
    }

    /// <summary>
    /// Waits one second, then starts the engine.
    /// </summary>
    public IEnumerator StartEngineDelayed()
    {
        yield return new WaitForSeconds(1);
        engineRunning = true;
        Debug.Log("Engine started: " + name);
    }
}

/// <summary>
/// Camera manager: cycles through its camera modes and tells listeners about each change.
/// </summary>
public class RCC_Camera : MonoBehaviour
{
    public delegate void ChangeCameraHandler(int cameraMode);

    public static event ChangeCameraHandler changeCameraEventPublisher;

    public enum CameraMode
    {
        TPS,
        FPS,
        WHEEL,
        FIXED,
        CINEMATIC,
        TOP,
        ORBIT
    }

    private const int CameraModeCount = 7;

    public Transform playerCar;
    public Rigidbody playerRigid;
    public float TPSDistance;
    public float TPSHeight;
    public Camera orbitCamera;
    public int cameraSwitchCount;
    public CameraMode cameraMode;

    /// <summary>
    /// Follows the given car: its transform and its rigidbody.
    /// </summary>
    public void SetPlayerCar(GameObject player)
    {
        playerCar = player.transform;
        playerRigid = player.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Moves to the next camera mode (after the last one comes the first) and raises
    /// changeCameraEventPublisher with the new mode.
    /// </summary>
    public void ChangeCamera()
    {
        cameraSwitchCount++;
        if (cameraSwitchCount >= CameraModeCount)
        {
            cameraSwitchCount = 0;
        }
        cameraMode = (CameraMode)cameraSwitchCount;

        if (changeCameraEventPublisher != null)
        {
            changeCameraEventPublisher((int)cameraMode);
        }
    }
}

/// <summary>
/// Per-vehicle camera distance and height.
/// </summary>
public class RCC_CameraConfig : MonoBehaviour
{
    public float distance;
    public float height;
}

/// <summary>
/// On-screen driving buttons: the cars they drive.
/// </summary>
public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_CarControllerV3[] carControllers;
}
