/*
 * Scrolls a RawImage texture by moving its UV rect center by Speed times moveKoef each second, so
 * Speed (0.5, 0) shifts half a tile per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilingMove : MonoBehaviour
{
    public Vector2 Speed;
    public float moveKoef = 1;
    RawImage rawImage;
    Rect rawUVRect;
    // Use this for initialization
    void Awake()
    {
        rawImage = GetComponent<RawImage>();
        // Rect is a struct, so the copy is updated and written back each frame.
        rawUVRect = rawImage.uvRect;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 Center = rawUVRect.center;
        rawUVRect.center = new Vector2(Center.x + Speed.x * Time.deltaTime * moveKoef, Center.y + Speed.y * Time.deltaTime * moveKoef);
        rawImage.uvRect = rawUVRect;
    }
}
