/*
 * Replaces the Renderer's material with treeMaterial on Awake.
 */
using UnityEngine;

public class TreeController : MonoBehaviour {

	public Material treeMaterial;

	void Awake(){
		
		GetComponent<Renderer> ().material = treeMaterial;
	}

}
