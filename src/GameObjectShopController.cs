/*
 * Drives a shop display model. It recolours the model's vertex colour components to grey, black or
 * their saved colours, and runs its idle animation together with the attached PigsController
 * animations. Init must run first, because it caches the Animation component, stores the idle
 * clips and registers the freeze clip. A subclass fills vertexColorSetters, startVertexColors and
 * the pig controller arrays, and until then the colour methods return without doing anything. Idle
 * poses the first frame of the freeze clip and then stops everything, IdleMoves starts a random
 * idle clip and the pig animations, and Unload stops all of it and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectShopController : MonoBehaviour
{
    /// <summary>
    /// Parallel to startVertexColors: index i of each array belongs to the same component.
    /// </summary>
    protected SetVertexColor[] vertexColorSetters;
    protected Color[] startVertexColors;

    public VanDammeNodeController vanDammeNodeController;

    protected List<AnimationClip> vanDammIdleClips;
    protected AnimationClip vanDammIdleFreezeClip;

    protected PigsController[] pigsControllers;

    /// <summary>
    /// One array per decor element, each holding the PigsController components found under that
    /// element.
    /// </summary>
    protected List<PigsController[]> pigsDecorControllers;

    /// <summary>
    /// Set by Unload so that idleAnimFinished stops starting new clips.
    /// </summary>
    private bool isUnload = false;
    private Animation animationCached;

    #region public methods

    public void Init(List<AnimationClip> idleClips, AnimationClip idleFreezeClip, GMProductInfo heroInfo)
    {
        animationCached = GetComponent<Animation>();
        isUnload = false;
        vanDammIdleClips = new List<AnimationClip>();
        // The clips are copied into a new list, so later changes to the caller's list do not
        // change the clips picked here.
        foreach (var clip in idleClips)
        {
            vanDammIdleClips.Add(clip);
        }
        // Only the freeze clip is added to the Animation component; the idle clips stay in the
        // list and are played by name.
        animationCached.AddClip(idleFreezeClip, idleFreezeClip.name);
        vanDammIdleFreezeClip = idleFreezeClip;
        // Links the product record back to this object.
        heroInfo.controlGameObject = gameObject;
        animationCached.clip = vanDammIdleFreezeClip;
    }

    public void SetGray()
    {
        // Restores the saved colours first, so the grey is computed from the original colour
        // rather than from an earlier grey or black.
        SetColored();

        if (vertexColorSetters == null)
            return;

        for (int i = 0; i < vertexColorSetters.Length; i++)
        {
            Color defClr = vertexColorSetters[i].DeffaultColor;
            // Plain mean of the three channels: (0.9, 0.3, 0.0) gives 0.4, so the setter gets
            // (0.4, 0.4, 0.4); the three-argument Color constructor sets alpha to 1.
            float color = (defClr.r + defClr.g + defClr.b) / 3f;
            defClr = new Color(color, color, color);
            vertexColorSetters[i].DeffaultColor = defClr;
            vertexColorSetters[i].SetColor();
        }
    }

    public void SetBlack()
    {
        if (vertexColorSetters != null)
            for (int i = 0; i < vertexColorSetters.Length; i++)
            {
				vertexColorSetters[i].DeffaultColor = Color.black;
	            vertexColorSetters[i].SetColor();
            }
    }

    public void SetColored()
    {
        if (vertexColorSetters == null)
            return;

        for (int i = 0; i < vertexColorSetters.Length; i++)
        {
            // Relies on startVertexColors having at least as many entries as vertexColorSetters.
            vertexColorSetters[i].DeffaultColor = startVertexColors[i];
            vertexColorSetters[i].SetColor();
        }
    }

    #endregion

    #region private methods

    private void stopElementsAnimations()
    {
    	if(pigsControllers != null)
        	for (int i = 0; i < pigsControllers.Length; i++)
            	pigsControllers[i].StopAnimation();

        if (pigsDecorControllers != null)
            foreach (PigsController[] pigsC in pigsDecorControllers)
            {
                for (int i = 0; i < pigsC.Length; i++)
                    pigsC[i].StopAnimation();
            }
    }

    private string getRandomAnimName()
    {
		// The integer Random.Range excludes its upper bound, so with three clips idleN is 0, 1 or
		// 2; the list needs at least one clip.
		int idleN = Random.Range(0, vanDammIdleClips.Count);

        return vanDammIdleClips[idleN].name;
    } 

    public void idleAnimFinished()
    {
		if(isUnload)
			return;

        animationCached.Rewind();
        animationCached.Play(getRandomAnimName());
    }

    public void IdleMoves(float delay = 0)
    {
        // Invoke finds the method by its string name, so renaming IdleDelayed breaks the call
        // without a compile error; a delay of 0 still runs it later, not within this call.
        Invoke("IdleDelayed", delay);
    }

    private void IdleDelayed()
    {
        string animationName = getRandomAnimName();

        // The indexer gives null when the Animation holds no state with that name, and then no
        // clip is played, though the pig animations still start.
        if (animationCached[animationName])
            animationCached.Play(animationName);

        if (pigsControllers != null)
            for (int i = 0; i < pigsControllers.Length; i++)
            {
                pigsControllers[i].BeginAnimation();
            }
        if (pigsDecorControllers != null)
            foreach (PigsController[] pigsC in pigsDecorControllers)
            {
                for (int i = 0; i < pigsC.Length; i++)
                    pigsC[i].BeginAnimation();
            }
    }

    public void Unload()
    {
        // The flag is set before stopping so that an idleAnimFinished call during teardown returns
        // early.
        isUnload = true;
        animationCached.Stop();
        stopElementsAnimations();
        // DestroyImmediate removes the object at once instead of at the end of the frame.
        DestroyImmediate(gameObject);
    }

    public void Idle()
    {
        // Speed 0 at time 0 holds the clip on its first frame, so Play poses the model without
        // moving it.
        animationCached[vanDammIdleFreezeClip.name].enabled = true;
        animationCached[vanDammIdleFreezeClip.name].weight = 1f;
        animationCached[vanDammIdleFreezeClip.name].time = 0;
        animationCached[vanDammIdleFreezeClip.name].speed = 0;
        animationCached.Play(vanDammIdleFreezeClip.name);
        // After 0.05 seconds StopIdle stops the Animation and the pig animations, leaving the
        // model in that pose; the string must match the StopIdle name.
        Invoke("StopIdle", 0.05f);
    }

    private void StopIdle()
    {
        animationCached.Stop();
        stopElementsAnimations();
    }

    public void showItems()
    {
        stopElementsAnimations();
    }

    private void PlayAction(string animationName, float speed)
    {
        // The speed is stored on the clip's state and stays for later plays of that clip;
        // CrossFade blends into it over 0.1 seconds.
        animationCached[animationName].speed = speed;
        animationCached.CrossFade(animationName, 0.1f);
    }

    #endregion

}
