/*
 * Turns pointer drags into horizontal slider movement with inertia and snapping. While the button
 * is held, Update converts each frame's pointer delta into an offset and keeps the last few; on
 * release their average becomes a decaying speed, after which the slider eases toward the centre
 * element. Every move goes through UpdateSliderpos, bounded by positions read at press time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SliderMenuItemsMove : MonoBehaviour
{
    public SliderController sliderController;
    public float moveCoef = 0.05f;
    bool mouseDown;
    Vector3 prevMosePos;
    float startSliderPosX;
    float endSliderPosX;
    Queue<float> touchInertionQueue;
    float currentInertion;
    float inertionSign;
    int inertionMaxCount = 6;
    float inertionDecrease = 0.1f;

    void resetIntertion()
    {
        touchInertionQueue = new Queue<float>();
    }

    void addInertionValue(float val)
    {
        touchInertionQueue.Enqueue(val);
        // The check runs after enqueueing and fires at 5 items, so the queue holds at most 4
        // samples.
        if (touchInertionQueue.Count >= inertionMaxCount - 1)
        {
            touchInertionQueue.Dequeue();
        }
    }

    float getInertionValue()
    {
        float val = 0;
        foreach (float item in touchInertionQueue)
        {
            val += item;
        }
        return val / touchInertionQueue.Count;
    }

    public void OnMouseDown()
    {
        if (mouseDown)
        {
            return;
        }
        resetIntertion();
        startSliderPosX = sliderController.getBeginPos();
        endSliderPosX = sliderController.getEndPos();
        prevMosePos = Input.mousePosition;
        mouseDown = true;
        sliderController.OnMouseDown();
    }

    public void OnMouseUp()
    {
        
        float val = getInertionValue();
        // Speed and direction are split; Mathf.Sign returns 1 for zero, so a still release counts
        // as a right move.
        currentInertion = Mathf.Abs(val);
        inertionSign = Mathf.Sign(val);
        sliderController.SetIsRightMove(inertionSign > 0);
        sliderController.OnMouseUp();
        if (currentInertion > 5f)
        {
            currentInertion = 5f;
        }
        mouseDown = false;
    }

    void Update()
    {
        if (mouseDown)
        {
            Vector3 mousePos = Input.mousePosition;
            // A leftward drag gives a positive offset: 20 pixels left times 0.05 is 1.
            float dPos = (prevMosePos.x - mousePos.x) * moveCoef;
            prevMosePos = mousePos;
            UpdateSliderpos(dPos);
            addInertionValue(dPos);
        }
        else if (currentInertion > 0.05f)
        {
            // Below 0.5 the inertia is no longer reduced; each frame moves a tenth of the
            // remaining distance to the centre element. From the cap of 5, the 0.1 decay takes
            // about 45 frames to reach this point.
            if (currentInertion < 0.5f)
            {
                float dxToCenter = sliderController.GetDXCenterElement();
                UpdateSliderpos(dxToCenter / 10f);
            }
            else
            {
                float val = currentInertion * inertionSign;
                currentInertion -= inertionDecrease;
                UpdateSliderpos(val);
            }
            var c = sliderController.prevClothestGO.RotateGO.transform.position.x;
        }
        else
        {
            float dxToCenter = sliderController.GetDXCenterElement(true);
            UpdateSliderpos(dxToCenter/10f, true);
        }
    }

    void UpdateSliderpos(float dX, bool isMiddle=false)
    {
        float ObjectPos = sliderController.getNewPosX(dX);
        // The begin position is the upper bound and the end position the lower; an out-of-range
        // move is dropped whole, not clamped.
        if (ObjectPos > startSliderPosX || ObjectPos < endSliderPosX)
        {
            return;
        }
        sliderController.updateElements(ObjectPos, true, isMiddle);
    }
}
