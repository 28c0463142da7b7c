using UnityEngine;
using UnityEngine.UI;

public class ReDrawObject : MonoBehaviour
{
	private Image image;
	
	// Use this for initialization
	void Start ()
	{
		image = GetComponent<Image> ();
		if (image != null)
			image.SetAllDirty ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Marks the image dirty every frame so it rebuilds layout and mesh continuously.
		if (image != null)
			image.SetAllDirty ();
	}
}
