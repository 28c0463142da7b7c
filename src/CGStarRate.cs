/*
 * One star in a rating row. Hovering reports starInd through pressAction, and SetActive or
 * SetNotActive recolours the star, orange or gray, through SetVertexColor.
 */
using UnityEngine;
using System;

public class CGStarRate : MonoBehaviour {

	[SerializeField]
	private int starInd;
	[SerializeField]
	private SetVertexColor starColor;

	public Action<int> pressAction;

	public void OnMouseEnter(){
		if(pressAction != null){
			pressAction(starInd);
		}
	}

	public void SetActive(){
		starColor.DeffaultColor = new Color(1f, 0.28f, 0.02f);
		starColor.SetColor();
	}

	public void SetNotActive(){
		starColor.DeffaultColor = Color.gray;
		starColor.SetColor();
	}
}
