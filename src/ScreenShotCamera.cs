/*
 * Takes a one-off picture of an object. MakeScreenShot moves the object's hierarchy onto a named
 * layer, skipping one optional subtree, copies another object's position and rotation, and
 * activates this camera object. A coroutine waits for the end of the frame and reads the camera's
 * render texture into a texture made once in Awake. It then deactivates itself, restores the layer
 * and passes the texture to the callback.
 */
using System.Collections;
using System.IO;
using System;
using UnityEngine;

public class ScreenShotCamera : MonoBehaviour {

	public Camera theCamera;

	private Texture2D PhotoScreen;

	private string screenShotFileName;

	void Awake(){
		// The camera's targetTexture must already be assigned here, because its size fixes the
		// texture. Every callback therefore receives this same instance, and the next capture
		// overwrites it.
		PhotoScreen = new Texture2D(theCamera.targetTexture.width, theCamera.targetTexture.height);
	}

	public void MakeScreenShot(string screenShotFileName, string layerName, GameObject screenObject, GameObject cameraGO, Action<Texture2D> doneCallBack, GameObject notMakeObject = null){
		this.screenShotFileName = screenShotFileName;

		int prevLayer = screenObject.layer;
		SetLayerRecursively(screenObject.gameObject, LayerMask.NameToLayer(layerName), notMakeObject);

		gameObject.SetActive(true);

		gameObject.transform.position = cameraGO.transform.position;
		gameObject.transform.rotation = cameraGO.transform.rotation;

		//start Coroutine
		StartCoroutine(StartMakeScreenShot(prevLayer, screenObject, doneCallBack, notMakeObject));
	}

	IEnumerator StartMakeScreenShot(int prevLayer, GameObject screenObject, Action<Texture2D> doneCallBack, GameObject notMakeObject = null){
		yield return new WaitForEndOfFrame ();

		RenderTexture prevActive = RenderTexture.active;
		RenderTexture.active = theCamera.targetTexture;
		PhotoScreen.ReadPixels(new Rect(0,0,theCamera.targetTexture.width, theCamera.targetTexture.height), 0, 0 );

		gameObject.SetActive(false);

		RenderTexture.active = prevActive;


		// Every object in the tree is set back to the root's previous layer.
		SetLayerRecursively(screenObject.gameObject, prevLayer, notMakeObject);

		if(doneCallBack != null){
			doneCallBack(PhotoScreen);
		}
	}

	string GetScreenShotPath(){
		// Appends ".png" to the name given in the latest MakeScreenShot call.
		return Path.Combine(Application.persistentDataPath, screenShotFileName) + ".png";
	}

	void SaveScreenShotToFile(){
		SaveToFileTexture(PhotoScreen);
	}

	private void SaveToFileTexture(Texture2D screenTexture){
		var bytes = screenTexture.EncodeToPNG();

		File.WriteAllBytes(GetScreenShotPath(), bytes);

		if(File.Exists(GetScreenShotPath())){
			Debug.Log("ScreenShot Succesefully Save ScreenShot To File");
		} else {
			Debug.LogError("Error Save ScreenShot To File");
		}
	}

	private void SetLayerRecursively(GameObject obj, int newLayer, GameObject notSetObj){
		if (obj == null){
			return;
		}

		// Returning at notSetObj leaves that object and its whole subtree on their current layers.
		if(obj == notSetObj){
			return;
		}
		
		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform){
			if (child == null){
				return;
			}
			
			SetLayerRecursively(child.gameObject, newLayer, notSetObj);
		}
	}
}
