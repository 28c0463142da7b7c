/*
 * Builds the shop display for one hero. It places a copy of the hero's character prefab under this
 * object and fills the colour and pig arrays that the base class works on. HeroType must be set
 * before SetHeroModel runs, because the prefab is chosen by it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroShopController : GameObjectShopController
{
    public heroType HeroType;

    private TrackController leftVehicle;
    private TrackController rightVehicle;
    private PureVanDammeController vanDameModel;

    private bool idleFinished;

    #region public methods

    public PureVanDammeController GetPureVanDamm()
    {
        return vanDameModel;
    }

	#endregion

	void Awake()
    {
        idleFinished = false;
    }

    public void SetHeroModel()
    {
        GameObject vanDamm = GameController.Instance.vandDammeNode.GetCharacterPrefab(HeroType);
        // The copy keeps the prefab's local position but sits under this object.
        vanDameModel = Instantiate(vanDamm).GetComponent<PureVanDammeController>();

        vanDameModel.transform.SetParent(transform);
        vanDameModel.transform.localPosition = vanDamm.transform.localPosition;
        vanDameModel.name = vanDamm.name;

        // These are gathered after the model is attached, so the model's SetVertexColor components
        // are included; the starting colours are saved per index for SetColored.
        vertexColorSetters = GetComponentsInChildren<SetVertexColor>();

        startVertexColors = new Color[vertexColorSetters.Length];

        for (int i = 0; i < vertexColorSetters.Length; i++)
            startVertexColors[i] = vertexColorSetters[i].DeffaultColor;

        pigsControllers = GetComponentsInChildren<PigsController>();
        BoxCollider[] headCldrs = vanDameModel.head.GetComponents<BoxCollider>();
        BoxCollider[] bodyCldrs = vanDameModel.body.GetComponents<BoxCollider>();
        // Destroy takes effect at the end of the frame, so the colliders still exist for the rest
        // of this call.
        for (int i = 0; i < headCldrs.Length; i++)
            Destroy(headCldrs[i]);

        for (int i = 0; i < bodyCldrs.Length; i++)
            Destroy(bodyCldrs[i]);

        if (vanDameModel.decorElements != null)
        {
            pigsDecorControllers = new List<PigsController[]>();
            foreach (CharacterDecor cDec in vanDameModel.decorElements)
            {
                // Each decor element gets its own copy, and its PigsController components are kept
                // as one array so the base class can start and stop them.
                CharacterDecor newdec = Instantiate(cDec.gameObject).GetComponent<CharacterDecor>();
                newdec.AttachToHero(gameObject.transform);
                pigsDecorControllers.Add(newdec.GetComponentsInChildren<PigsController>());
            }
        }
    }

}
