/*
 * Drives an orthographic game camera. Awake applies one stored CameraSettings entry to the camera
 * node's position and rotation. Each frame the orthographic size eases toward the character node's
 * zoom factor, scaled by how the screen aspect compares with 768×1024. PrestartGame snaps to the
 * idle pose with quick easing, and StartGame hands over to the per-frame adjustment. Other members
 * toggle the camera, play a shake, and run a grayscale death effect.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

/// <summary>
/// One preset of camera node height and depth, base orthographic size, and rotation angles.
/// </summary>
[System.Serializable]
public class CameraSettings {
	public float cameraPosY;
	public float cameraPosZ;
	public float cameraZoom;
	public float cameraRotationX;
	public float cameraRotationY;
}

public class VanDammCameraController : MonoBehaviour {
	
	public List<CameraSettings> cameraSettingsList;

	private UnityEngine.Vector3 HlopushkaStartScale;
	private UnityEngine.Vector3 HlopushkaStartPos;
	
	public Transform cameraNode;
	
	private float currentFloatTime = 0;
	private float targetFloatTime = 0;
	private UnityEngine.Vector3 currentFloatPos;
	private UnityEngine.Vector3 dFloatPos;
	private UnityEngine.Vector3 currentFloatAngle;
	private UnityEngine.Vector3 dFloatAngle;
	
	private Camera theCamera;
	private Transform transformCached;
	public Transform Transform{
		get{
			return transformCached;
		}
	}
	
	private float cameraPosZ = 0f;
	private float cameraPosY = 0f;
	private float cameraZoom = 0f;
	private float cameraRotationX = 0f;
	private float cameraRotationY = 0f;
	
	
	
	private float adjustWidthKoef = 0;
	
	private int currentSettingsValue = 0;
	
	private VanDammeNodeController vanDammeNode;
	
	private float prevZoomKoef = 0f;
	private float currentZoomKoef = 0f;
	
	private Animation correctionAnim;

	private bool shouldAdjustCamera = false;
	private bool shouldQuickAdjust = false;

	private ColorCorrectionCurves colorCorrection;
	private Animation cameraNodeAnimation;

	void Awake(){
	
		correctionAnim = GetComponent<Animation>();
		cameraNodeAnimation = cameraNode.GetComponent<Animation>();
		transformCached = gameObject.transform;
		vanDammeNode = GameController.Instance.vandDammeNode;
		theCamera = GetComponent<Camera>();
		theCamera.orthographicSize = cameraZoom;
		SetSavedCameraValues();
		
		colorCorrection = GetComponent<ColorCorrectionCurves>();
		
	}
	
	void AdjustCameraWidth() {
		float width = 0f;
		float height = 0f;
		
		width = 768;
		height = 1024;
		
		float mainScreenRatio = width/height;
		float currentRatio = (float)Screen.width/(float)Screen.height;
		// This is the reference aspect divided by the screen's aspect. On 1080×1920 (0.5625) it
		// gives 0.75/0.5625 ≈ 1.33, which enlarges the orthographic size so a narrower screen
		// still shows the reference width.
		adjustWidthKoef = mainScreenRatio/currentRatio;
	}
	

	string getSettingsName() {
		if (currentSettingsValue == -1) {
			return "last values";
		} else if (currentSettingsValue == 0) {
			return "default values";
		} else {
			return "Save - "+currentSettingsValue;
		}
	}
	
	void SetSavedCameraValues() {
		currentSettingsValue ++;
		// Whatever the increment gives, the value ends as 3, so entry index 2 is used and the list
		// needs at least three items.
		currentSettingsValue = 3;
		
		cameraPosY = cameraSettingsList [currentSettingsValue-1].cameraPosY;
		cameraPosZ = cameraSettingsList [currentSettingsValue-1].cameraPosZ;
		cameraZoom = cameraSettingsList [currentSettingsValue-1].cameraZoom;
		cameraRotationX = cameraSettingsList [currentSettingsValue-1].cameraRotationX;
		cameraRotationY = cameraSettingsList [currentSettingsValue-1].cameraRotationY; 

		cameraNode.localPosition = new Vector3( cameraNode.localPosition.x , cameraPosY , cameraPosZ );
		
		transformCached.localEulerAngles = new Vector3( cameraRotationX , cameraRotationY , transformCached.localEulerAngles.z );
		
		if (cameraZoom < 2f) {
			cameraZoom = 2f;
		}
		
	}
	
	void Start () {
		AdjustCameraWidth();
	}
	
	public void Show () {
		theCamera.enabled = true;
	}
	
	public void Hide () {
		theCamera.enabled = false;
	}
	
	public void StartGame() {
		cameraNode.GetComponent<Animation>().Stop();
		shouldAdjustCamera = true;
	}
	
	void StartCameraIdle() {
		cameraNodeAnimation.CrossFade("CameraPrestartIdle", 0.9f);
	}

	public void PrestartGame() {
		shouldAdjustCamera = false;
		StartCameraIdle();
		AdjustCameraWidth();
		// The node's zoom factor is scaled by 1.2 and applied at once, so prestart starts slightly
		// zoomed out. Update resumes easing only once the scaled target drifts more than 0.1 from
		// this value.
		prevZoomKoef = vanDammeNode.getCameraZoomKoef() * 1.2f;
		currentZoomKoef = prevZoomKoef;
		
		theCamera.orthographicSize = cameraZoom * adjustWidthKoef * currentZoomKoef;
		shouldQuickAdjust = true;
	}
	
	public void DeathGrayStart() {
		colorCorrection.enabled = true;
		correctionAnim.Play("DeathGrayScale");
	}
	
	public void DeathGrayStop() {
		colorCorrection.saturation = 1f;
		colorCorrection.enabled = false;
	}
	
	void Update() {

		if (!shouldAdjustCamera) {
			float targetKoef = vanDammeNode.getCameraZoomKoef() * 1.2f;
			if (System.Math.Abs(targetKoef - prevZoomKoef) > 0.1f ) {
				shouldAdjustCamera = true;
			} else {
				return;
			}
		}

		theCamera.orthographicSize = cameraZoom * adjustWidthKoef * currentZoomKoef;

		float targetZoomKoef = vanDammeNode.getCameraZoomKoef();
		// The factor moves linearly toward the target at 1/32 per second, or at 1 per second right
		// after PrestartGame. For example, at 60 fps it changes about 0.0005 per frame. The node
		// also closes 1/16 of its gap to x 0 and to the preset y and z each frame. The factor
		// snaps to the target once it is within 0.1.
		if (prevZoomKoef != targetZoomKoef) {
			float lerp = 32f;
			if (shouldQuickAdjust) lerp = 1f;
			if (prevZoomKoef < targetZoomKoef) {
				currentZoomKoef = currentZoomKoef + Time.deltaTime/lerp;
			} else {
				currentZoomKoef = currentZoomKoef - Time.deltaTime/lerp;
			}
			prevZoomKoef = currentZoomKoef;

			cameraNode.localPosition = new Vector3( cameraNode.localPosition.x + ( 0f - cameraNode.localPosition.x ) / 16f, cameraNode.localPosition.y + ( cameraPosY - cameraNode.localPosition.y ) / 16f, cameraNode.localPosition.z + ( cameraPosZ - cameraNode.localPosition.z ) / 16f );

			if ( System.Math.Abs( targetZoomKoef - currentZoomKoef ) < 0.1f ) {
				currentZoomKoef = prevZoomKoef = targetZoomKoef;
				shouldAdjustCamera = false;
			}
		} else {
			// Quick easing ends on the first frame the factor already equals the target.
			shouldQuickAdjust = false;
		}
	}
	
	public void Shake() {
		cameraNodeAnimation.Play("CameraShake");
	}
}
