using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flipbook on the RawImage of this object: shows the source's frames one after another in a loop,
/// frameTime seconds each (the 60 ms delay of the shared GIF).
/// </summary>
public class ImageAnimator : MonoBehaviour
{
    public float frameTime = 0.06f;

    private ITextureIterator textureSource;
    private int currentFrame;
    private float frameTimer;
    private bool isAnimating;

    public void SetTextureSource(ITextureIterator source)
    {
        textureSource = source;
    }

    public void SetFrame(int frame)
    {
        currentFrame = frame;
        GetComponent<RawImage>().texture = textureSource.GetTexture(frame);
    }

    public void StartAnimation()
    {
        frameTimer = 0;
        isAnimating = true;
    }

    void Update()
    {
        if (!isAnimating)
        {
            return;
        }

        frameTimer += Time.deltaTime;
        if (frameTimer < frameTime)
        {
            return;
        }
        frameTimer -= frameTime;

        int nextFrame = currentFrame + 1;
        if (nextFrame >= textureSource.TexturesCount())
        {
            nextFrame = 0;
        }
        SetFrame(nextFrame);
    }
}
