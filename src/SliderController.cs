/*
 * Base for a horizontal item slider. A camera moves along x over a row of SliderItemController
 * nodes, and the node nearest the camera is scaled in and reported through onSliderChanged.
 * updateElements moves the camera, and getClothestCenterObject picks the nearest node while
 * showing only the nodes within frameDistanceX. prevClothestGO remembers the highlighted node, so
 * the event fires only when it changes. Derived classes fill itemNodes, itemTypesPInfos and the
 * begin and end positions, and the methods that index itemNodes expect it to hold at least one
 * node.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderController : MonoBehaviour
{
    #region inspectorVariables

    public Camera sliderCamera;
    /// <summary>
    /// The node currently scaled in; it is null until the first change and after setToElement
    /// clears it.
    /// </summary>
    [HideInInspector]
    public SliderItemController prevClothestGO;

    public AnimationClip idleFreezeClip;

    public List<AnimationClip> idleClips;

    public AnimationClip rotateClip;
    public AnimationClip scaleInClip;
    public AnimationClip scaleOutClip;

    #endregion

    #region privateVariables

    private bool sliderChanged;
    private int updatesCount = 0;
    /// <summary>
    /// Direction hint set by SetIsRightMove; it decides which side of the camera the nearest-item
    /// search looks at.
    /// </summary>
    private bool isRight;
    /// <summary>
    /// While true, updateElements ignores the direction and picks the nearest item on either side.
    /// </summary>
    private bool isMouseDown;

    public Transform sliderCameraTransform;
    protected List<SliderItemController> itemNodes;
    protected float beginItemPos;
    protected float endItemPos;

    /// <summary>
    /// Items farther than this from the searched position have their rotating node hidden.
    /// </summary>
    public float frameDistanceX = 6;
    protected Dictionary<int, GMProductInfo> itemTypesPInfos;

    public Canvas canvasPrefab;

    public string screenShotFileName = "sliderScreenShot";

    public float itemsDist = 1f;

    #endregion

    #region public methods
	public delegate void ElementChanged (GMProductInfo pInfo, GMProductInfo dependPInfo, bool updateInfo);
    public event ElementChanged onSliderChanged;

	void Awake()
	{
		// sliderCamera must be assigned before Awake runs, because its transform is cached here.
		sliderCameraTransform = sliderCamera.transform;
	}

	/// <summary>
	/// Shared ascending order by slot number; List.Sort is not stable, so items with equal slot
	/// numbers may come out in any order.
	/// </summary>
	static System.Comparison<SliderItemController> slotNumberComparison = new System.Comparison<SliderItemController> ((SliderItemController p1, SliderItemController p2) => {
		return p1.itemInfo.slotNumber.CompareTo (p2.itemInfo.slotNumber);
	});
	
	protected void SortItemNodes()
	{
		itemNodes.Sort (slotNumberComparison);
	}

    protected void SetItemsLayer()
    {
        foreach (SliderItemController items in itemNodes)
        {
            SetLayerRecursively(items.gameObject, LayerMask.NameToLayer("UISlider"));
        }
    }

    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                return;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public void SetIsRightMove(bool val)
    {
        isRight = val;
    }

    /// <summary>
    /// Unity calls OnMouseDown and OnMouseUp for clicks on this object's collider.
    /// </summary>
    public void OnMouseDown()
    {
        isMouseDown = true;
    }

    public void OnMouseUp()
    {
        isMouseDown = false;
    }
    /// <summary>
    /// Returns the first item whose unlockPInfo is the same object as pInfo, or null if there is
    /// none.
    /// </summary>
    GMProductInfo findDependendPInfo(GMProductInfo pInfo)
    {
        foreach(SliderItemController item in itemNodes)
        {
            if(item.itemInfo.unlockPInfo == pInfo)
            	return item.itemInfo;
        }
        return null;
    }

    public void setAllElementsVisible(bool visible)
    {
        foreach (SliderItemController item in itemNodes)
        {
            item.RotateGO.SetActive(visible);
			item.UpdateCanvasTexts();
        }
    }

    public void setElementVisible(int elementN, bool visible)
    {
        itemNodes[elementN].RotateGO.SetActive(visible);
		itemNodes[elementN].UpdateCanvasTexts();
    }

    /// <summary>
    /// An index at or past the end falls back to the first item; a negative index reaches the list
    /// indexer unchanged.
    /// </summary>
    public SliderItemController GetItemNode(int i)
    {
        if (i < itemNodes.Count)
            return itemNodes[i];
        else return itemNodes[0];
    }

    public void ResetElementScales()
    {
        for (int i = 0; i < itemNodes.Count; i++)
        {
            SliderItemController item = itemNodes[i];
            item.gameObject.transform.localScale = new Vector3(1, 1, 1);;
        }
    }

    public void setToElement(int elementN, bool pushCallBack)
    {
        // An index outside the range selects the last item: with three items, both 5 and -1 become
        // 2.
        if (elementN >= itemNodes.Count || elementN < 0)
        {
            elementN = itemNodes.Count - 1;
        }
        if (prevClothestGO)
        {
            prevClothestGO.ScaleOut();
            prevClothestGO.transform.localPosition = new Vector3(prevClothestGO.startRotateGOLocalPos.x, prevClothestGO.startRotateGOLocalPos.y, prevClothestGO.startRotateGOLocalPos.z);
            prevClothestGO.RotateGO.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Clearing prevClothestGO makes updateElements treat the found item as new, so it is
        // scaled in and the event fires even if it was already selected.
        prevClothestGO = null;
        float newPosX = itemNodes[elementN].transform.localPosition.x;
        updateElements(newPosX, pushCallBack, false);

        // Starts the idle clip and the pig animations on the chosen hero.
        itemNodes[elementN].sceneObjectController.IdleMoves(0);
    }

    public float GetDXCenterElement(bool isCenter = false)
    {
        SliderClothestType sliderClothesType = SliderClothestType.leftObject;

		if(isRight)
		{
        	sliderClothesType = SliderClothestType.rightObject;
		}

        if (isCenter)
            sliderClothesType = SliderClothestType.middleObject;

        // The result is camera x minus item x. With the camera at -1.3 and the chosen item at -1
        // it returns -0.3, and getNewPosX(-0.3) then yields -1, the item's position.
        return -(getClothestCenterObject(sliderCameraTransform.localPosition.x, sliderClothesType).Transform.localPosition.x - sliderCameraTransform.localPosition.x);
    }

    public SliderItemController getClothestCenterObject(float posX, SliderClothestType sType = SliderClothestType.middleObject)
    {
        SliderItemController closestItem = itemNodes[0];
        float dx = Mathf.Abs(closestItem.Transform.localPosition.x - posX);
        for (int i = 0; i < itemNodes.Count; i++)
        {
            SliderItemController item = itemNodes[i];
            float currDx = item.Transform.localPosition.x - posX;
            // Every item is visited, so besides picking the nearest one this call shows the items
            // within frameDistanceX and hides the rest; a node that was hidden is reset to scale 1
            // when it is shown again.
            if (Mathf.Abs(currDx) < frameDistanceX)
            {
                bool isRot = item.RotateGO.activeSelf;
                item.RotateGO.SetActive(true);
				item.UpdateCanvasTexts();
                if (!isRot)
                    item.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
            else
                item.RotateGO.SetActive(false);

            // For rightObject only items with x at or below posX count, and for leftObject only
            // those at or above it.
            if (sType != SliderClothestType.middleObject)
            {
                if (sType == SliderClothestType.rightObject)
                {
                    if (currDx > 0)
                        continue;
                }
                else
                {
                    if (currDx < 0)
                        continue;
                }
            }

            // dx starts as the distance of item 0, so a nearer item on the allowed side replaces it.
            if (Mathf.Abs(currDx) < dx)
            {
                dx = Mathf.Abs(currDx);
                closestItem = item;
            }


        }

        return closestItem;
    }

    public float getBeginPos()
    {
        return beginItemPos;
    }

    public float getEndPos()
    {
        return endItemPos;
    }

    public float getNewPosX(float dX)
    {
        return sliderCameraTransform.localPosition.x - dX;
    }

    public void updateElements(float newPosX, bool updateInfo, bool isMiddle = false)
    {
        sliderCameraTransform.localPosition = new Vector3(newPosX, sliderCameraTransform.localPosition.y, sliderCameraTransform.localPosition.z);
        SliderClothestType sType = SliderClothestType.middleObject;
		// The side only matters when the pointer is not held down, and isMiddle overrides both
		// choices.
		if(!isMouseDown)
			if (isRight)
			{
				sType = SliderClothestType.rightObject;
			}
			else
			{
				sType = SliderClothestType.leftObject;
			}

        if (isMiddle)
            sType = SliderClothestType.middleObject;
            
        SliderItemController clothestItem = getClothestCenterObject(newPosX, sType);
        if (clothestItem != prevClothestGO)
        {
            clothestItem.ScaleIn();
            // The selected item moves to z 4, while the other items keep their start z.
            clothestItem.Transform.localPosition = new Vector3(clothestItem.Transform.localPosition.x, clothestItem.Transform.localPosition.y, 4f);
            if (prevClothestGO)
            {
                prevClothestGO.ScaleOut();
                prevClothestGO.Transform.localPosition = new Vector3(prevClothestGO.startRotateGOLocalPos.x, prevClothestGO.startRotateGOLocalPos.y, prevClothestGO.startRotateGOLocalPos.z);
                prevClothestGO.RotateGO.transform.localPosition = new Vector3(0, 0, 0);
            }
            if (clothestItem.itemInfo != null)
                onSliderChanged(clothestItem.itemInfo, findDependendPInfo(clothestItem.itemInfo), updateInfo);
            else
                onSliderChanged(null, null, updateInfo);

            prevClothestGO = clothestItem;
        }
    }

    public void setCenterElement()
    {
        if (prevClothestGO)
        {
            // Moves the rotating node one fifth of the way from its item toward the camera along
            // world x: an item at 2 and a camera at 0 put the node at 1.6.
            prevClothestGO.RotateGO.transform.position = new Vector3(prevClothestGO.Transform.position.x + (sliderCameraTransform.position.x - prevClothestGO.Transform.position.x) / 5.0f, prevClothestGO.Transform.position.y, prevClothestGO.Transform.position.z);
        }
    }

    public void ShowInit()
    {
        this.gameObject.SetActive(true);

        foreach (SliderItemController items in itemNodes)
        {
            // Each hero is posed, its pig animations are stopped and the item colour is applied
            // before the camera is turned back on.
            items.sceneObjectController.Idle();
            items.sceneObjectController.showItems();
            items.SetItemColor();
        }

        sliderCamera.gameObject.SetActive(true);
    }

    protected void Unload()
    {
        foreach (SliderItemController items in itemNodes)
        {
            // Each call destroys the hero object at once, though the nodes themselves stay in
            // itemNodes.
            items.sceneObjectController.Unload();
        }
    }
    #endregion


}
