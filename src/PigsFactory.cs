/*
 * Copies each child mesh's material color into a newly added SetVertexColor component and applies
 * it. It then replaces that renderer's shared material with ModelMaterial.
 */
using UnityEngine;


public class PigsFactory : MonoBehaviour {
	public GameObject ModelPrefab;
	public Material ModelMaterial;


	public void MakePrefab() {
		SetColorMeshes ();
	}

	private void SetColorMeshes()
	{
		MeshRenderer[] meshRendererL = ModelPrefab.GetComponentsInChildren<MeshRenderer> ();

		foreach (MeshRenderer meshRenderer in meshRendererL) 
		{
			SetVertexColor setVectrColor = meshRenderer.GetComponent<SetVertexColor>();
			// Renderers that already have SetVertexColor are skipped, so calling MakePrefab again
			// leaves them alone.
			if (setVectrColor == null)
			{
				setVectrColor = meshRenderer.gameObject.AddComponent<SetVertexColor>();
				// The color is read before the material swap below, which would otherwise
				// overwrite it.
				setVectrColor.DeffaultColor = meshRenderer.sharedMaterial.color;

				setVectrColor.SetColor();

				meshRenderer.sharedMaterial = ModelMaterial;
			}
		}



	}
}
