/*
 * Builds the heroes shop slider: one display node per unlocked hero, each with a rotating node and
 * a hero model, rendered by the slider camera into renderTexture. Init loads the shop records and
 * prefabs and builds the nodes. It then sorts them by slot number, puts them on the slider layer
 * and lays them out along x. Choosing an item raises onSliderChanged, which saves the chosen hero,
 * and UnloadRenderScene destroys the nodes again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroesSliderController : SliderController
{
    private List<PureVanDammeController> vanDammSkinsList;

    #region inspectorVariables

    public RenderTexture renderTexture;
    private RenderTexture screenShotTexture;

    public GameObject sliderNode;

    #endregion

    #region privateVariables

    private int screenShotWidth = 150;
    private int screenShotHeight = 200;
    private int prevIndex = -1;

    #endregion

    #region public methods

    public void Init()
    {
        ItemsShop shop = SaveManager.Instance.HeroItemsShop;

        itemTypesPInfos = shop.getEnumDict<heroType>();
				
        vanDammSkinsList = new List<PureVanDammeController>();

        // Each index is cast to heroType, so the list index equals the enum value and the enum
        // must run from 0 without gaps.
        for (int i = 0; i < Enum.GetValues(typeof(heroType)).Length; i++)
        {
            vanDammSkinsList.Add(GameController.Instance.vandDammeNode.GetCharacterPrefab((heroType)i).GetComponent<PureVanDammeController>());
        }

        itemNodes = new List<SliderItemController>();

        LoadRenderScene();

        onSliderChanged += SliderItemChanged;
        sliderCamera.targetTexture = renderTexture;

        sliderCamera.orthographicSize = 2.8f;

        SortItemNodes();
        SetItemsLayer();

        float offset = 0;
        beginItemPos = offset;
        foreach (SliderItemController item in itemNodes)
        {
            // Items go toward negative x: with itemsDist 1 and three items they sit at 0, -1 and
            // -2.
            item.Transform.localPosition = new Vector3(offset, 3f, 0f);
            item.startRotateGOLocalPos = item.transform.localPosition;
            offset = offset - itemsDist;
        }
        // The loop leaves offset one step past the last item, so adding itemsDist back gives the
        // last position, -2 in that example; with no items the result is itemsDist.
        endItemPos = offset + itemsDist;
    }


    public void LoadRenderScene()
    {
        int skinN = 0;
        foreach (PureVanDammeController classSkin in vanDammSkinsList)
        {
            // skinN is one ahead of the list index because the shop records are keyed from 1, so
            // the third prefab uses key 3 and hero type 2.
            skinN++;
            GMProductInfo shopItem = null;
            if (itemTypesPInfos.ContainsKey(skinN))
            {
                shopItem = itemTypesPInfos[skinN];
            }
            else
            {
                Debug.Log("not contains" + Enum.GetName(typeof(heroType), skinN - 1));
                continue;
            }
			
            if (shopItem == null)
            {
                Debug.Log("null pinfo" + Enum.GetName(typeof(heroType), skinN - 1));
                continue;
            }

            // Locked heroes get no node, so itemNodes can hold fewer items than there are hero
            // types.
            if (shopItem.locked)
                continue;


            GameObject newGO = new GameObject();
            newGO.transform.SetParent(transform);
            newGO.AddComponent<Animation>();
            SliderItemController sliderItem = newGO.AddComponent<SliderItemController>();
            GameObject newRotGO = new GameObject();
            newRotGO.transform.SetParent(newGO.transform);
            newRotGO.transform.localPosition = Vector3.zero;
            newRotGO.AddComponent<Animation>();
            newRotGO.GetComponent<Animation>().AddClip(rotateClip, rotateClip.name);
            newRotGO.transform.localPosition = new Vector3(0, 0, 0);
            // The rotating node starts turned 45 degrees about y, and the rotate clip is added to
            // its Animation.
            newRotGO.transform.localEulerAngles = new Vector3(0, 45, 0);

            GameObject newHeroGO = new GameObject();
            HeroShopController vanDammShopP = newHeroGO.AddComponent<HeroShopController>();
            newHeroGO.transform.SetParent(newRotGO.transform);
            newHeroGO.transform.localPosition = new Vector3(-0.025f, -3f, 0.85f);
            newHeroGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            newHeroGO.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            newHeroGO.AddComponent(typeof(Animation));
            // Init runs before HeroType is set, and HeroType is set before SetHeroModel, which
            // needs it to pick the prefab.
            vanDammShopP.Init(idleClips, idleFreezeClip, shopItem);
            vanDammShopP.HeroType = (heroType)(skinN - 1);
			newHeroGO.name=Enum.GetName(typeof(heroType),skinN-1);
			newGO.name=newHeroGO.name+"Node";
			newRotGO.name=newHeroGO.name+"RotateNode";
            vanDammShopP.vanDammeNodeController = GameController.Instance.vandDammeNode;
            vanDammShopP.SetHeroModel();

            // Poses the freshly built hero in the freeze clip's first frame.
            vanDammShopP.Idle();

            Canvas newCanvas = Instantiate(canvasPrefab.gameObject).GetComponent<Canvas>();
            newCanvas.gameObject.transform.SetParent(newGO.transform);
            
            sliderItem.Init(newRotGO, vanDammShopP, scaleInClip, scaleOutClip, rotateClip, shopItem, newCanvas); 
            itemNodes.Add(sliderItem);
        }
    }

    public void UnloadRenderScene()
    {
        // Each hero object is destroyed first through its controller, before the node holding it
        // is destroyed.
        base.Unload();
		
        vanDammSkinsList.Clear();
        // Removing from the end means no RemoveAt has to shift the remaining items.
        while (itemNodes.Count > 0)
        {
            SliderItemController itemCtrl = itemNodes[itemNodes.Count - 1];
            DestroyImmediate(itemCtrl.gameObject);
            itemNodes.RemoveAt(itemNodes.Count - 1);
        }

        itemNodes.Clear();
    }

    public void SliderItemChanged(GMProductInfo pInfo, GMProductInfo dependedItemInfo, bool updateInfo)
    {
        if (!updateInfo)
        {
            return;
        }

		if(pInfo == null)
			return;
			
		// localIDIndex is one-based like the keys in LoadRenderScene, so an index of 1 saves hero
		// type 0.
		SaveManager.playersDataSave.shopHero = (heroType)(pInfo.localIDIndex-1);

        prevIndex = (pInfo.localIDIndex-1);
    }

	public void SetCanvasNew()
	{	
		foreach (SliderItemController contrItem in itemNodes)
        {
			// Disabled items always hide their canvas; enabled items show it only while the item
			// is not in use.
			if(!contrItem.itemInfo.enabled)
			{
				contrItem.itemCanvas.gameObject.SetActive(false);
				continue;
			}
			
            contrItem.itemCanvas.gameObject.SetActive(!contrItem.itemInfo.isUsed);
        }
	}

    #endregion
}
