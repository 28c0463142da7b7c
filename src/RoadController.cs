using UnityEngine;

/// <summary>
/// A pooled road section: its theme and music, its length, the obstacles that may be drawn on it
/// and the side decor placed along it.
/// </summary>
public class RoadController : MonoBehaviour, IPool
{
	public roadType RoadType;
	public AudioClip backRoadMusic;
	public bool isTransition;
	public ObstaclesGenerator obstaclesController;
	/// <summary>
	/// The section's extent; its centre is an offset from the section's position.
	/// </summary>
	public Bounds roadBounds;

	private SideDecorGenerator[] sideDecorGenerators;
	private Transform transformCached;
	private bool _isPooled;

	public Transform Transform
	{
		get { return transformCached; }
	}

	void Awake()
	{
		transformCached = gameObject.transform;
		sideDecorGenerators = GetComponentsInChildren<SideDecorGenerator>();
	}

	public Bounds getRoadBounds()
	{
		return new Bounds(transformCached.position + roadBounds.center, roadBounds.size);
	}

	public void SetPosition(Vector3 position)
	{
		transformCached.position = position;
	}

	/// <summary>
	/// Fills both sides with decor. Obstacles are placed by RoadGenerator as the hero goes, so the
	/// last obstacle is handed back unchanged.
	/// </summary>
	public RoadObstacle GenerateRoadElements(RoadObstacle lastObstacle, float startGenPos)
	{
		foreach (SideDecorGenerator generator in sideDecorGenerators)
		{
			generator.GenTrees(this);
		}
		return lastObstacle;
	}

	/// <summary>
	/// A section can be asked before its generator's Start has run (it may have left the pool this
	/// very frame), so the generator's lists are built first.
	/// </summary>
	public RoadObstacle GetGenObstacle(int sequenceIndex)
	{
		obstaclesController.getAllObstacles();
		RoadObstacle obstacle = RoadObstacle.getFromPool(obstaclesController.getGenObstacle(sequenceIndex).GO);
		obstacle.Init();
		return obstacle;
	}

	/// <summary>
	/// Returns the section and its side decor to their pools, whether recycled (false) or cleared
	/// at the end of a run (true), as RoadObstacle.putToPool does.
	/// </summary>
	public void Destroy(bool isCleared)
	{
		foreach (SideDecorGenerator generator in sideDecorGenerators)
		{
			generator.FreeAllTrees(this);
		}
		RoadsPool.instance.PoolObject<RoadController>(gameObject);
	}

	public GameObject GO
	{
		get { return gameObject; }
	}

	public bool isPooled
	{
		get { return _isPooled; }
		set { _isPooled = value; }
	}
}
