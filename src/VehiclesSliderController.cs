/*
 * Builds the vehicle slider: one item for each vehicle type with an unlocked product. Each item is
 * a chain of item node, rotate node and mesh node, the mesh node holding a VehicleShopController,
 * plus an info canvas. Init then lays the items out in a row and renders the slider camera into
 * renderTexture. When the slider reports a change, SliderItemChanged saves the chosen type as the
 * shop vehicle, and UnloadRenderScene tears down what Init built.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehiclesSliderController : SliderController
{
    public RenderTexture renderTexture;
    List<TrackController> vehiclesSkinsList;
    public AnimationClip vehicleIdleClip;
    RenderTexture screenShotTexture;
    public GameObject sliderNode;
    int screenShotWidth = 300;
    int screenShotHeight = 200;
    int prevIndex = -1;

    public void Init()
    {
        var vehicleItemsShop = SaveManager.Instance.VehicleItemsShop;
        itemTypesPInfos = vehicleItemsShop.getEnumDict<vehicleType>();

        vehiclesSkinsList = new List<TrackController>();
        // Casts 0 to count-1 to vehicleType, so it relies on the enum values running from 0
        // without gaps.
        for (int i = 0; i < System.Enum.GetValues(typeof(vehicleType)).Length; i++)
        {
            vehiclesSkinsList.Add(GameController.Instance.vandDammeNode.GetVehiclePrefab((vehicleType)i, true).GetComponent<TrackController>());
        }
        int index = -1;
        itemNodes = new List<SliderItemController>();
        foreach (TrackController vSkin in vehiclesSkinsList)
        {
            index++;
            GMProductInfo pInfo = null;
            // Missing, null or locked products are skipped; index counts every vehicle type.
            if (itemTypesPInfos.ContainsKey(index+1))
            {
                // Product keys are one above the vehicle index: the product for type 0 is stored
                // under key 1.
                pInfo = itemTypesPInfos[index+1];
            }
            else
            {
                continue;
            }
            if (pInfo == null)
            {
                continue;
            }
            if (pInfo.locked)
            {
                continue;
            }
            // In the node chain, the item node carries the scale clips, the rotate node the spin
            // and the mesh node the model; each gets its own Animation component before any Init
            // call.
            GameObject itemNode = new GameObject();
            itemNode.transform.SetParent(transform);
            itemNode.AddComponent(typeof(Animation));
            SliderItemController sliderItemController = itemNode.AddComponent(typeof(SliderItemController)) as SliderItemController;

            GameObject rotateItemNode = new GameObject();
            rotateItemNode.transform.SetParent(itemNode.transform);
            rotateItemNode.transform.localPosition = Vector3.zero;
            rotateItemNode.AddComponent(typeof(Animation));
            rotateItemNode.GetComponent<Animation>().AddClip(rotateClip, rotateClip.name);

            rotateItemNode.transform.localPosition = new Vector3(0, 0, 0);

            rotateItemNode.transform.localEulerAngles = new Vector3(0, 45, 0);

            GameObject itemMeshPart = new GameObject();
            VehicleShopController vehicleShopController = itemMeshPart.AddComponent(typeof(VehicleShopController)) as VehicleShopController;
            itemMeshPart.transform.SetParent(rotateItemNode.transform);
            itemMeshPart.transform.localPosition = new Vector3(0, -1.25f, 0.85f);
            itemMeshPart.transform.localEulerAngles = new Vector3(0, 0, 0);
            itemMeshPart.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            itemMeshPart.AddComponent(typeof(Animation));

            vehicleShopController.Init(idleClips, idleFreezeClip, pInfo);

            // VehicleType and the node name come from index, the vehicle type of this pass.
            vehicleShopController.VehicleType = (vehicleType)index;
            itemMeshPart.name = System.Enum.GetName(typeof(vehicleType), index);

            itemNode.name = itemMeshPart.name + "Node";
            rotateItemNode.name = itemMeshPart.name + "RotateNode";

            // SetVehicleModel below needs VehicleType and vanDammeNodeController, so both are
            // assigned before it.
            vehicleShopController.vanDammeNodeController = GameController.Instance.vandDammeNode;

            vehicleShopController.SetVehicleModel();
            vehicleShopController.Idle();

            //creating canvas
            Canvas objectInfoCanvas = Instantiate(canvasPrefab.gameObject).GetComponent<Canvas>();
            objectInfoCanvas.gameObject.transform.SetParent(itemNode.transform);
            // SliderItemController.Init applies the colored look and records the node position,
            // which the layout loop below replaces.
            sliderItemController.Init(rotateItemNode, vehicleShopController, scaleInClip, scaleOutClip, rotateClip, pInfo, objectInfoCanvas);
            itemNodes.Add(sliderItemController);
            rotateItemNode.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        onSliderChanged += SliderItemChanged;
        sliderCamera.targetTexture = renderTexture;
        sliderCamera.orthographicSize = 2.5f;
        // When checkIfIpad is true the view widens 1.3 times, so 2.5 becomes 3.25.
        if (GameController.Instance.checkIfIpad())
        {
            sliderCamera.orthographicSize *= 1.3f;
        }
        SortItemNodes();
        SetItemsLayer();
        // Items sit in a row from x = 0 leftward, itemsDist apart. With three items and itemsDist
        // 2 they get 0, -2 and -4, and endItemPos becomes -6 + 2 = -4, the last item. With no
        // items it equals itemsDist.
        float curPosX = 0;
        beginItemPos = curPosX;
        foreach (SliderItemController child in itemNodes )
        {
            child.Transform.localPosition = new Vector3(curPosX, 3.0f, 0);
            // Overwrites the position Init captured, since the node has only now been placed.
            child.startRotateGOLocalPos = child.Transform.localPosition;
            curPosX -= itemsDist;
        }
        endItemPos = curPosX + itemsDist;
    }

    public void SliderItemChanged(GMProductInfo pInfo, GMProductInfo dependedItemInfo, bool updateInfo)
    {
        if (!updateInfo)
        {
            return;
        }
        if (pInfo == null)
        {
            return;
        }
        // localIDIndex 1 maps to vehicle type 0, the same one-above offset as the product keys in
        // Init.
        prevIndex = pInfo.localIDIndex - 1;
        SaveManager.playersDataSave.shopVehicle = (vehicleType)(pInfo.localIDIndex - 1);
    }

    public void SetCanvasNew()
    {
        foreach (var item in itemNodes)
        {
            // A canvas is shown only for an enabled item that is not yet used.
            if (!item.itemInfo.enabled)
            {
                item.itemCanvas.gameObject.SetActive(false);               
            }
            else
            {
                item.itemCanvas.gameObject.SetActive(!item.itemInfo.isUsed);
            }
        }
    }

    public void UnloadRenderScene()
    {
        Unload();
        vehiclesSkinsList.Clear();
        // Items are taken from the end of the list, so each RemoveAt drops the last entry without
        // shifting the rest; DestroyImmediate removes them within this frame.
        while (itemNodes.Count > 0)
        {
            SliderItemController item = itemNodes[itemNodes.Count - 1];
            DestroyImmediate(item.gameObject);
            itemNodes.RemoveAt(itemNodes.Count - 1);
        }
        itemNodes.Clear();
    }
}
