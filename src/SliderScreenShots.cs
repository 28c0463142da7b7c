/*
 * Holds a reference to the heroes slider and a camera, and has no behaviour.
 */
using UnityEngine;

public class SliderScreenShots : MonoBehaviour
{
    public HeroesSliderController sliderController;
    Camera cameraHeroes;
}
