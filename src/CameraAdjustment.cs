using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the turret camera from the body camera pose to cameraPoint and back, swapping UI state
/// after each timed move; swipes only aim once the forward move has finished.
/// </summary>
public class CameraAdjustment : MonoBehaviour
{
    //variables for camera adjustment
    public GameObject cameraPoint;
    public GameObject cameraPointBack;

    //variables for switching camera
    private EVP.VehicleCameraController vCC; //script for the body camera

    public float smoothingFactor; //smoothes transition between body camera and turret camera
    LevelManager levelmanager;
    public float stopTime; //time to wait before disable script for body camera and enable script for turret camera

    //code for wolf turret script
    [System.Serializable]
    public class CameraOrbitSettings
    {
        public float distance = 10f;
        [Space(5f)]
        public float horizontalSpeed = 5f;
        public float verticalSpeed = 2.5f;
        public float distanceSpeed = 10f;
        [Space(5f)]
        public float minVerticalAngle = -20f;
        public float maxVerticalAngle = 80f;
        public float minDistance = 5f;
        public float maxDistance = 50f;
        [Space(5f)]
        public float orbitDamping = 4f;
        public float distanceDamping = 4f;
        [Space(5f)]
        public float minRotation = -90f;
        public float maxRotation = 90f;
        public float gunminRotation = -90f;
        public float gunmaxRotation = 90f;
    }

    public CameraOrbitSettings orbitSettings = new CameraOrbitSettings();
    private bool canOrbit; //can control the wolf turret camera?

    public Transform m_transform;   //wolf turret transform
    public Transform gun_transform; //wolf turret canon transform

    Vector3 cameraBackPos;      //default position of body camera
    Quaternion cameraBackAngle; //default angle of body camera

    //wolf turret
    private float m_orbitX;
    private float m_orbitY;

    //wolf turret gun
    private float gun_orbitX;
    private float gun_orbitY;
    private float m_orbitDistance;
    private Vector3 gunrest; //default position of wolf turret canon

    // Use this for initialization
    void Start()
    {
        levelmanager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
        vCC = GetComponent<EVP.VehicleCameraController>();
    }

    public void shiftCamera() //move the body camera to wolf turret camera
    {
        // Saved before the body camera script is disabled, so the return move has a pose to aim
        // for.
        cameraBackPos = gameObject.transform.position;
        cameraBackAngle = Quaternion.Euler(gameObject.transform.eulerAngles);
        vCC.enabled = false;                                        //disable body camera script
        // Started by name because StopCoroutine with a string only stops coroutines started with
        // that string.
        StartCoroutine("CameraSmoothing");
        // The move never arrives exactly; whatever pose it has reached after stopTime seconds is
        // where orbiting starts.
        Invoke("StopCameraSmoothing", stopTime);
    }

    public void StopCameraSmoothing()
    {
        levelmanager.uimanager.ChangeUiState(UiManager.UiStates.wolfTurret); //update UI
        StopCoroutine("CameraSmoothing");                           //stop moving camera point
        InitializeMouseOrbit();                                     //initialize wolf turret camera script       
    }

    IEnumerator CameraSmoothing() //move camera point until camera reach destination
    {

        while (true)
        {
            // t is deltaTime times smoothingFactor, e.g. 1/60 * 2 ≈ 0.033, closing about 3% of the
            // remaining gap per frame; t of 1 or more snaps in one frame.
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, cameraPoint.transform.rotation, (Time.deltaTime * smoothingFactor)); //rotation
            m_transform.position = Vector3.Lerp(m_transform.position, cameraPoint.transform.position, (Time.deltaTime * smoothingFactor)); //position
            yield return null;
        }

    }

    IEnumerator CameraSmoothingBack() //move camera point until camera reach destination
    {

        while (true)
        {
            // Twice the forward rate, so it gets closer within the fixed 2 second window.
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, cameraBackAngle, Time.deltaTime * smoothingFactor * 2); //rotation
            m_transform.position = Vector3.Lerp(m_transform.position, cameraBackPos, Time.deltaTime * smoothingFactor * 2); //position
            yield return null;
        }

    }

    public void shiftToVCC() //change the camera from turret to vcc script
    {
        // Cleared first so Update stops writing the rotation while the return move runs.
        canOrbit = false;               //disable wolf turret camera 
        StopCoroutine("CameraSmoothing"); //stop CameraSmoothing coroutine
        StartCoroutine("CameraSmoothingBack"); //start camerasmootingback coroutine

        // Restores the pose captured by InitializeGunOrbit.
        gun_transform.localEulerAngles = gunrest; //reset at the last position of camera point before switching to turret camera

        Invoke("stopCameraBackSmoothing", 2f); //2 sec to reach original position
    }

    public void stopCameraBackSmoothing()
    {

        levelmanager.uimanager.ChangeUiState(UiManager.UiStates.wolfControls);

        StopCoroutine("CameraSmoothingBack"); //stop CameraSmootingback coroutine
        vCC.enabled = true; //activate vehicle camera controller
    }

    // Update is called once per frame
    void Update()
    {
        if (canOrbit)
        {
            Orbit();
            GunRotation(); //control gun and wolf turret camera
        }
    }

    private void InitializeMouseOrbit() //call different functions to initialize
    {
        var camAngles = m_transform.eulerAngles;
        m_orbitX = camAngles.y;
        // eulerAngles.x reads 0..360, so an upward tilt such as 355 is taken as -5 for the pitch
        // limits.
        m_orbitY = camAngles.x > 180 ? camAngles.x - 360 : camAngles.x;
        // Yaw limits are 25 degrees either side of the reached angle; eulerAngles.y lies in
        // 0..360, so 350 gives 325..375, which Quaternion.Euler accepts.
        orbitSettings.maxRotation = camAngles.y + 25;
        orbitSettings.minRotation = camAngles.y - 25;

        InitializeGunOrbit();
    }

    private void InitializeGunOrbit()
    {
        // Read back as localEulerAngles, so y comes back near 359.841 and the gun limits become
        // about 334.8..384.8.
        gun_transform.localEulerAngles = new Vector3(20.5f, -0.159f, 0f); //set canon at right position
        var gunangles = gun_transform.localEulerAngles; //initialize the gun 
        gunrest = gun_transform.localEulerAngles;
        gun_orbitX = gunangles.y;
        gun_orbitY = gunangles.x;
        orbitSettings.gunmaxRotation = gunangles.y + 25;
        orbitSettings.gunminRotation = gunangles.y - 25;

        // Set last, so Update only orbits once both camera and gun limits exist.
        canOrbit = true;
    }

    public void Orbit() //this functions control wolf turret camera
    {
        // The same swipe axes also drive GunRotation, so camera and gun turn together.
        m_orbitX += CnControls.CnInputManager.GetAxis("Touch Horizontal") * orbitSettings.horizontalSpeed;          //get swipe input horizontal
        m_orbitY -= CnControls.CnInputManager.GetAxis("Touch Vertical") * orbitSettings.verticalSpeed;              //get swipe input vertical
        // Pitch limits are shared with the gun.
        m_orbitY = Mathf.Clamp(m_orbitY, orbitSettings.minVerticalAngle, orbitSettings.maxVerticalAngle);           //keep the angle between boundaries
        m_orbitX = Mathf.Clamp(m_orbitX, orbitSettings.minRotation, orbitSettings.maxRotation);

        // The rotation lags the clamped target and eases toward it at orbitDamping.
        m_transform.rotation = Quaternion.Slerp(m_transform.rotation, Quaternion.Euler(m_orbitY, m_orbitX, 0), (Time.deltaTime * orbitSettings.orbitDamping)); //rotateToAngle the camera

    }

    public void GunRotation() //this function control the gun on turret
    {
        gun_orbitX += CnControls.CnInputManager.GetAxis("Touch Horizontal") * orbitSettings.horizontalSpeed;          //get swipe input horizontal
        gun_orbitY -= CnControls.CnInputManager.GetAxis("Touch Vertical") * orbitSettings.verticalSpeed;              //get swipe input vertical
        gun_orbitY = Mathf.Clamp(gun_orbitY, orbitSettings.minVerticalAngle, orbitSettings.maxVerticalAngle);           //keep the angle between boundaries
        gun_orbitX = Mathf.Clamp(gun_orbitX, orbitSettings.gunminRotation, orbitSettings.gunmaxRotation);

        gun_transform.localRotation = Quaternion.Slerp(gun_transform.localRotation, Quaternion.Euler(gun_orbitY, gun_orbitX, 0), (Time.deltaTime * orbitSettings.orbitDamping)); //rotateToAngle the canon
    }
}
