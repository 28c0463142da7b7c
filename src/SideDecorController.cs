/*
 * Roadside decoration that a road places and that returns itself to SideDecoresPool. Awake records
 * the starting local transforms of animated parts, physics bodies and rotatable pieces; Init
 * restores them, rolls percentageAppear to decide whether to appear and re-rolls rotations. A
 * trigger hit from a road obstacle tag plays the animation and sound or releases the physics
 * bodies. A count of visible renderers, fed through IRendererDelegate, pools the object one second
 * after the last renderer goes invisible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SideDecorController : MonoBehaviour, IRendererDelegate, IPool
{
    private bool _isPooled = false;

    public bool playCollideAnimation = false;
    public bool playCollidePhysics = false;
    public AudioClip crashSound;
    public List<Rigidbody> physicsObjects;

    /// <summary>
    /// Indexed in step with physicsObjects.
    /// </summary>
    private List<Vector3> startPhysicsObjectsPosition;
    private List<Vector3> startPhysicsObjectsRotation;

    public List<RoadObstacleRenderer> obstacleRenderers;

    public float percentageAppear;
    public List<GameObject> obstacleGOList;
    private List<Vector3> startGORotationList;

    private int renderersCount;
    private Camera theCamera;
    public RoadController roadDelegate;
    public List<Transform> animationGOList;

    /// <summary>
    /// Indexed in step with animationGOList, so that list must not change after Awake.
    /// </summary>
    private List<Vector3> localAnimRotations;
    private List<Vector3> localAnimPositions;
    private List<Vector3> localAnimScales;


    Transform transformCached;
    Animation animationCached;
    AudioSource audioSourceCached;

    public bool rotateRandom;

    void Awake()
    {
        audioSourceCached = GetComponent<AudioSource>();
        animationCached = GetComponent<Animation>();
        transformCached = gameObject.transform;

        startGORotationList = new List<Vector3>();

        startPhysicsObjectsPosition = new List<Vector3>();
        startPhysicsObjectsRotation = new List<Vector3>();

        if (obstacleGOList.Count > 0)
        {
            for (int i = 0; i < obstacleGOList.Count; i++)
            {
                startGORotationList.Add(obstacleGOList[i].transform.localEulerAngles);
            }
        }

        localAnimRotations = new List<Vector3>();
        localAnimPositions = new List<Vector3>();
        localAnimScales = new List<Vector3>();

        foreach (var a in animationGOList)
        {
            localAnimRotations.Add(a.localRotation.eulerAngles);
            localAnimScales.Add(a.localScale);
            localAnimPositions.Add(a.localPosition);
        }

        foreach (var o in physicsObjects)
        {
            startPhysicsObjectsPosition.Add(o.gameObject.transform.localPosition);
            startPhysicsObjectsRotation.Add(o.gameObject.transform.localEulerAngles);
        }
    }


    void PutAnimationKeysToStart()
    {
        for (int i = 0; i < animationGOList.Count; i++)
        {
            var gO = animationGOList[i];
            gO.localPosition = localAnimPositions[i];
            gO.localScale = localAnimScales[i];
            gO.localEulerAngles = localAnimRotations[i];
        }
    }

    void PutPhysicsToStart()
    {
        for (int i = 0; i < physicsObjects.Count; i++)
        {
            var phO = physicsObjects[i];

            // Bodies go back to kinematic before their transform is restored, so a body released
            // by a crash stops simulating.
            phO.isKinematic = true;
            phO.transform.localPosition = startPhysicsObjectsPosition[i];
            phO.transform.localEulerAngles = startPhysicsObjectsRotation[i];
        }
    }


    void PlayAnimation()
    {
        if (animationCached != null)
        {
            animationCached.enabled = true;
            animationCached.Play();
        }
    }


    void OnTriggerEnter(Collider other)
    {
        obstacleType ot = RoadObstacleCollider.getObstacleType(other.tag);


        // Only these obstacle tags trigger the reaction; every other collider is ignored.
        if (ot != obstacleType.roadDecorObstacle 
            && ot != obstacleType.leftRoadObstacle
            && ot != obstacleType.rightRoadObstacle
            && ot != obstacleType.leftRightRoadObstacle
            && ot != obstacleType.headObstacle)
            return;

        if (playCollideAnimation)
        {
            PlayAnimation();
            if (crashSound != null)
            {
                // The crash sound needs an AudioSource on this object; without one only an error
                // is logged.
                if (audioSourceCached != null)
                {
                    GameController.Instance.audioController.playAudio(this.gameObject, 
                       crashSound, true);
                }
                else
                {
                    Debug.LogError("No audio source on object");
                }

            }
        }

        if (playCollidePhysics)
        {
            Debug.Log("Physics - " + gameObject.name);
            foreach (Rigidbody r in physicsObjects)
            {
                r.isKinematic = false;
                // Each body gets the same one-off world-space push when it is released.
                r.AddForce(new Vector3(300, 100, 0));
            }
        }
    }


    public void putToPool()
    {
        pool();
    }
    void pool()
    {
        SideDecoresPool.instance.PoolObject<SideDecorController>(gameObject);
        // The Animation is disabled after the object goes back to the pool, so it stays stopped
        // until PlayAnimation enables it again.
        if (animationCached != null)
        {
            animationCached.enabled = false;
        }
    }

    public bool Init(bool isLeft, RoadController road)
    {

        // A failed roll pools the object at once and returns false, so the caller gets no
        // decoration.
        if (!checkToGenerate())
        {
            putToPool();
            return false;
        }

        PutAnimationKeysToStart();
        PutPhysicsToStart();
        roadDelegate = road;

        if (obstacleGOList.Count > 0)
        {
            // Every piece turns by the same multiple of 90 degrees around local Z; with
            // rotateRandom each piece gets its own 0–179 degrees instead.
            int rot = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < obstacleGOList.Count; i++)
            {
                GameObject o = obstacleGOList[i];
                if (!rotateRandom)
                    o.transform.localEulerAngles = new Vector3(startGORotationList[i].x,
                                                               startGORotationList[i].y,
                                                               startGORotationList[i].z + rot * 90);
                else
                {
                    o.transform.localEulerAngles = new Vector3(startGORotationList[i].x,
                                                               startGORotationList[i].y,
                                                               startGORotationList[i].z + UnityEngine.Random.Range(0,180));
                }
            }
        }
        // Reset before the renderers are initialised, since they report visibility changes into
        // this count.
        renderersCount = 0;

        foreach (var or in obstacleRenderers)
        {
            or.Init(this);
        }

        return true;
    }

    private bool checkToGenerate()
    {
        // A percentageAppear of 0.3 gives about a 30% chance to appear, and 0 or less never
        // appears.
        if (UnityEngine.Random.Range(0.0f, 1.0f) < percentageAppear)
        {
            return true;
        }

        return false;
    }


    public void rendererBecomeVisible()
    {
        renderersCount++;
    }
    public void rendererBecomInvisible()
    {
        renderersCount--;

        // When the count drops to zero, any pending timer is restarted, and putToPoolDelayed
        // checks again, so becoming visible within the second keeps the object; both calls use the
        // method name as a string.
        if (renderersCount == 0)
        {
            CancelInvoke("putToPoolDelayed");
            Invoke("putToPoolDelayed", 1.0f);
        }
    }
    void putToPoolDelayed()
    {
        if (renderersCount <= 0)
            putToPool();
    }

    #region IPool implementation

    public GameObject GO
    {
        get { return gameObject; }
    }

    public bool isPooled
    {
        get { return _isPooled; }
        set { _isPooled = value; }
    }

    #endregion
}
