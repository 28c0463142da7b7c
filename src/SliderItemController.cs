/*
 * Holds one slider entry: its scale and rotate animations, its product info, its info canvas and
 * the shop controller that colours and animates the displayed model. Init must run first, since
 * every other method reads the references it stores; ScaleIn and ScaleOut then play the registered
 * clips by name, and SetItemColor picks the model's look from the product state.
 */
using UnityEngine;
using TMPro;

public class SliderItemController : MonoBehaviour
{
    public GameObjectShopController sceneObjectController;
    AnimationClip ScaleInAnimationClip;
    AnimationClip ScaleOutAnimationClip;
    AnimationClip RotateAnimationClip;
    Animation theAnimation;
    public GameObject RotateGO;
    public Vector3 startRotateGOLocalPos;
    Animation rotateAnimation;
    public GMProductInfo itemInfo;
    public Canvas itemCanvas;
    TextMeshProUGUI[] canvasTexts;

    Transform transformCached;
    /// <summary>
    /// Looks the transform up once and reuses the cached reference afterwards.
    /// </summary>
    public Transform Transform
    {
        get
        {
            if (transformCached == null)
            {
                transformCached = gameObject.transform;
            }
            return transformCached;
        }
    }

    public void Init(GameObject _rotateGO, GameObjectShopController _heroShopController, AnimationClip _ScaleInAnimationClip, AnimationClip _ScaleOutAnimationClip, AnimationClip _rotateAnimationClip, GMProductInfo _itemInfo, Canvas _infoCanvas)
    {
        // Both this object and _rotateGO must already have an Animation component, and clips are
        // registered under their own names so Play can find them later.
        theAnimation = GetComponent<Animation>();
        sceneObjectController = _heroShopController;
        ScaleInAnimationClip = _ScaleInAnimationClip;
        ScaleOutAnimationClip = _ScaleOutAnimationClip;
        RotateAnimationClip = _rotateAnimationClip;
        RotateGO = _rotateGO;
        rotateAnimation = RotateGO.GetComponent<Animation>();
        theAnimation.AddClip(ScaleInAnimationClip, ScaleInAnimationClip.name);
        theAnimation.AddClip(ScaleOutAnimationClip, ScaleOutAnimationClip.name);
        theAnimation.AddClip(RotateAnimationClip, RotateAnimationClip.name);
        // Records this node's own position, not the rotate node's; a caller that moves the node
        // afterwards has to overwrite it.
        startRotateGOLocalPos = transform.localPosition;
        itemInfo = _itemInfo;
        itemCanvas = _infoCanvas;
        canvasTexts = itemCanvas.GetComponentsInChildren<TextMeshProUGUI>();
        sceneObjectController.SetColored();
    }

    public void UpdateCanvasTexts()
    {
        if (canvasTexts != null)
        {
            foreach (var textField in canvasTexts)
            {
                // Setting the text empty and then back makes each assignment a real change, so
                // every active label is rebuilt with its unchanged string.
                if (textField.gameObject.activeSelf)
                {
                    string text = textField.text;
                    textField.text = string.Empty;
                    textField.text = text;
                }
            }
        }
    }

    public void SetItemColor()
    {
        if (checkEnabled())
        {
            sceneObjectController.SetColored();
        }
        else
        {
            // A disabled item turns gray when nothing unlocks it and black when an unlock product
            // is set.
            if (itemInfo.unlockPInfo == null)
            {
                sceneObjectController.SetGray();
            }
            else
            {
                sceneObjectController.SetBlack();
            }
        }
    }

    public bool checkEnabled()
    {
        // A missing product info counts as disabled.
        if (itemInfo != null && itemInfo.enabled)
        {
            return true;
        }
        return false;
    }

    public void ScaleIn()
    {
        theAnimation.Play(ScaleInAnimationClip.name);
        if (checkEnabled())
        {
            sceneObjectController.IdleMoves();
        }
    }

    public void ScaleOut()
    {
        theAnimation.Play(ScaleOutAnimationClip.name);
        sceneObjectController.Idle();
        rotateAnimation.Stop();
    }
}
