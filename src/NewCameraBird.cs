/*
 * Orbit camera: this transform eases toward the target each frame and acts as the pivot, while
 * cameraObj is placed on an orbit around it and aimed at it. Horizontal input turns a yaw angle,
 * vertical input tilts a clamped pitch about the resulting right axis, and zoom input is smoothed
 * into a clamped distance. Events switch between cutscene mode, which stops updates and hides the
 * camera, and play mode; they also reload the invert settings from PlayerPrefs and snap the pivot
 * onto the target.
 */
using UnityEngine;

public class NewCameraBird : MonoBehaviour {

	[SerializeField]
	public Transform target;
	Vector3 lookAtPos;

	[SerializeField]
	private float moveSpeed = 1;

	[SerializeField]
	private float mouseSen = 120;
	[SerializeField]
	private float forSpeed = 12;

	[SerializeField]
	private Transform cameraObj;
	[Header("Pitch")]
	[SerializeField]
	private float forAngle;
	[SerializeField]
	private float pitchClamp = 12;
	[SerializeField]
	private float pitchSpeed = 12;
	Vector3 rightDir;

	[Header("Zoom")]
	[SerializeField]
	private float currentDis = 7;
	[Header("Pitch")]
	[SerializeField]
	private float currentAngle;
	[SerializeField]
	private float zoomMult = 7;

	[SerializeField]
	private float minDis = 6;
	[SerializeField]
	private float maxDis = 12;
	float zoomSmooth;

	[SerializeField]
	private float feedback = 0;


	[SerializeField]
	private bool invertY;
	[SerializeField]
	private bool invertX;

	[SerializeField]
	private bool cutsceneMode = false;
		
	// Use this for initialization
	void Start () {
        //Set Lookpos to player
        lookAtPos = Vector3.Lerp(lookAtPos, target.position, moveSpeed * Time.deltaTime);
        // In Start, lookAtPos begins at the origin, so the pivot lands only part of the way to the
        // target; Update keeps closing the gap.
        transform.position = lookAtPos;
        //Y Axis (Horizontal) turn
        YTurn();

		Pitch ();

        cameraObj.LookAt (lookAtPos);
    }

	// Update is called once per frame
	void Update () {
        if (!cutsceneMode)
        {

            //Set Lookpos to player
            lookAtPos = Vector3.Lerp(lookAtPos, target.position, moveSpeed * Time.deltaTime);
            transform.position = lookAtPos;
            //Y Axis (Horizontal) turn
            YTurn();

            Pitch();

            cameraObj.LookAt(lookAtPos);
        }
    }
	void YTurn(){
        //Y Axis (Horizontal) turn
        
        if (Mathf.Abs(Input.GetAxis("CameraX")) > 0.1f)//Get Horizontal Input
        {
            // The yaw rate is input times forSpeed times mouseSen per second; with the defaults of
            // 12 and 120, full input turns 1440 degrees per second.
            float camYAxis = Input.GetAxis("CameraX") * forSpeed;//Set input as a multiplyed value 
            if (invertX)
            {
                camYAxis = -camYAxis;
            }
            forAngle += camYAxis * mouseSen * Time.deltaTime;//Apply Input to foraward angle, for forward angle to be used to find right direction of the camera.
        }
        // rightDir is recomputed every frame even with no input, and Pitch tilts around it, so
        // YTurn must run before Pitch.
        rightDir = Quaternion.AngleAxis(forAngle, transform.up) * transform.right;


    }
	void Pitch(){


		if (Mathf.Abs(Input.GetAxis ("CameraY")) > 0.1f)//Get Vertical Input
		{
			float camVertAxis = Input.GetAxis ("CameraY") * mouseSen * pitchSpeed;//Set input as a multiplyed value 
			if (invertY)
			{
				camVertAxis = -camVertAxis;
			}

			currentAngle += camVertAxis * Time.deltaTime;//Apply Input to current Anlge
		}
		Vector3 pitchDir = transform.position - cameraObj.position;
		pitchDir.y = 0;
		pitchDir = Quaternion.Euler (Vector3.right) * pitchDir.normalized;



		// Pitch stays between 1 and pitchClamp degrees from the pivot's up axis, so the camera
		// sits above the pivot and is never exactly overhead.
		currentAngle = Mathf.Clamp(currentAngle, 1, pitchClamp);
		Vector3 rotateOff = Quaternion.AngleAxis (currentAngle, rightDir) * transform.up;
		if (Mathf.Abs(Input.GetAxis("CameraZoom")) > 0.001f)//Get Zoom Input
		{
                
			float zoomInput = Input.GetAxis ("CameraZoom")*mouseSen*zoomMult;//Set input as a multiplyed value 
            // Zoom input is eased toward its target at a rate of 4 per second; once input stops,
            // it decays toward zero and snaps to zero below 0.1.
            zoomSmooth = Mathf.Lerp (zoomSmooth, zoomInput, Time.deltaTime * 4);
		}
        else if (Mathf.Abs(zoomSmooth) > 0.1f)
		{
            zoomSmooth = Mathf.Lerp (zoomSmooth, 0, Time.deltaTime * 4);
		}
		else
		{
			zoomSmooth = 0;
		}
        // Positive zoom input shrinks the distance; for example, zoomSmooth 14 over a 0.1-second
        // frame cuts it by 1.4, and the result is then clamped to minDis..maxDis (6 to 12 by
        // default).
        currentDis -= zoomSmooth * Time.deltaTime;
        currentDis = Mathf.Clamp(currentDis, minDis, maxDis);
		// The camera sits currentDis units along the tilted up direction; at the default 7 units
		// and 1 degree, it is almost straight above the pivot.
		cameraObj.position = transform.position + rotateOff * currentDis;

	}
    /// <summary>
    /// Puts the pivot straight onto the target with no easing; the orbit position is corrected on
    /// the next Pitch call.
    /// </summary>
    public void TeleportCam()
    {
        Debug.Log("SnapCam");
        //Set Lookpos to player
        lookAtPos = target.position;
        transform.position = lookAtPos;
        
        cameraObj.LookAt(lookAtPos);
    }
	void UpdateInverts(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset preference means no
		// inversion.
		int invertXPref = PlayerPrefs.GetInt ("InvertX");
		if (invertXPref == 1) {
			invertX = true;
		} else {
			invertX = false;
		}
		int invertYPref = PlayerPrefs.GetInt ("InvertY");
		if (invertYPref == 1) {
			invertY = true;
		} else {
			invertY = false;
		}
	}
    public void CutsceneMode()
    {
        // Cutscene mode stops Update from moving the pivot and hides the camera object; PlayMode
        // undoes both, and both Player_PlayMode and FreeCamera lead to it.
        cutsceneMode = true;
        cameraObj.gameObject.SetActive(false);
    }
    public void PlayMode()
    {
        cutsceneMode = false;
        cameraObj.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Each listener is removed in OnDisable, so a disabled camera stops reacting to these
        // events.
        EventManager.StartListening("Player_CutsceneMode", CutsceneMode);
        EventManager.StartListening("Player_PlayMode", PlayMode);
        EventManager.StartListening("FreeCamera", PlayMode);
		EventManager.StartListening ("CameraSettingsUpdated", UpdateInverts);
        EventManager.StartListening("SnapCamera", TeleportCam);
    }

    void OnDisable()
    {
        EventManager.StopListening("Player_CutsceneMode", CutsceneMode);
        EventManager.StopListening("Player_PlayMode", PlayMode);
        EventManager.StopListening("FreeCamera", PlayMode);
		EventManager.StopListening ("CameraSettingsUpdated", UpdateInverts);
        EventManager.StopListening("SnapCamera", TeleportCam);

    }

}
