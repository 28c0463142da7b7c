/*
 * Places pooled roadside decor in a grid of cells inside genBounds, shifted by this object's
 * position. Rows run along x and columns along z, separated by rowSpace and columnSpace. GenTrees
 * starts one coroutine per row; each picks a prefab, takes an instance from SideDecoresPool, sets
 * it at a random or central point in its cell and records it in treeQueue. FreeAllTrees later
 * returns a road's instances to the pool. The same grid is drawn as gizmos while the object is
 * selected in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SideDecorGenerator : MonoBehaviour {

	public bool isLeft = false;
	public List<SideDecorController> roadSideDecor;
	private Queue<GameObject> treeQueue;
	public Bounds genBounds;
	private Bounds genBoundsReal;

	public bool sequenceGeneration = false;

	public bool randGeneration = true;
	public int genRowCount;
	public float rowSpace;
	public int genColumnsCount;
	public float columnSpace;

	private RoadController roadDelegate;

	private int currentGen = 0;

	void Awake() {
		treeQueue = new Queue<GameObject> ();

		Vector3 posParent = gameObject.transform.parent.transform.position;

	}

	/// <summary>
	/// Uses the same layout arithmetic as GenTrees, so the yellow cells show where decor will land.
	/// </summary>
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.red;
		genBoundsReal = new Bounds (new Vector3 (genBounds.center.x + transform.position.x, genBounds.center.y + transform.position.y, genBounds.center.z + transform.position.z), genBounds.size);//center of parent and child
		Gizmos.DrawWireCube (genBoundsReal.center, genBoundsReal.size);
		// bounds of generation area

		// gizmo to define generation tree positions
		float widthTree = getRowWidth();
		float distanceTree = getColumnWidth ();

		float posX = genBoundsReal.center.x - genBoundsReal.extents.x + rowSpace + widthTree / 2;
		for (int i = 0; i < genRowCount; i++) {
			float posZ = genBoundsReal.center.z - genBoundsReal.extents.z + columnSpace + distanceTree / 2;
			for (int j = 0; j < genColumnsCount; j++) {

				Bounds treeGenBounds = new Bounds (new Vector3 (posX, 0, posZ), new Vector3 (widthTree, 0, distanceTree));
				Gizmos.color = Color.yellow;
				Gizmos.DrawCube (treeGenBounds.center, treeGenBounds.size);

				posZ += distanceTree + columnSpace;
			}
			posX += widthTree + rowSpace;
		}
	}

	public void FreeAllTrees(RoadController road){
		// Empties the whole queue; instances tied to another road are dropped from tracking
		// without returning to the pool.
		while (treeQueue.Count > 0) {
			GameObject tree = treeQueue.Dequeue ();

			if (tree.GetComponent<SideDecorController>().roadDelegate == road) {
				tree.GetComponent<SideDecorController> ().putToPool ();
			}
		}
	}

	/// <summary>
	/// Splits a length into genCount equal cells with a gap before, between and after them. For 20
	/// units, a gap of 1 and 3 cells, the result is (20 - 4) / 3 ≈ 5.33. genCount must be positive.
	/// </summary>
	private float getWidth(float genSize, float spaceSize, int genCount){
		return (genSize - spaceSize * (genCount + 1)) / genCount;
	}

	private float getRowWidth(){
		return getWidth (genBoundsReal.size.x, rowSpace, genRowCount); 
	}

	private float getColumnWidth(){
		return getWidth (genBoundsReal.size.z, columnSpace, genColumnsCount); 
	}

	private Vector2 getRandomPos(Bounds genBounds){
		return new Vector2 ( Random.Range (genBounds.min.x, genBounds.max.x),Random.Range (genBounds.min.z, genBounds.max.z));
	}

	private Vector2 getCenterPos(Bounds genBounds){
		return new Vector2 ( genBounds.min.x+(genBounds.max.x-genBounds.min.x)/2, 
			genBounds.min.z+(genBounds.max.z-genBounds.min.z)/2);		 
	}

	/// <summary>
	/// In sequence mode the index advances before use, so with three prefabs the order is 1, 2, 0,
	/// 1. Random mode uses the integer Range with an exclusive upper bound, so every entry can be
	/// chosen.
	/// </summary>
	public SideDecorController getRandomTree(){
        if(!sequenceGeneration){
            return roadSideDecor[Random.Range(0, roadSideDecor.Count)];
        }else{
            currentGen++;
            if(currentGen >= roadSideDecor.Count)
                currentGen = 0;
                
            return roadSideDecor[currentGen];
        }
	}

	public void GenTrees(RoadController road){

		genBoundsReal = new Bounds (new Vector3 (genBounds.center.x + transform.position.x, genBounds.center.y + transform.position.y, genBounds.center.z + transform.position.z), genBounds.size);//center of parent and child

		// Shared by all row coroutines, which read it as each tree is placed, so they use the
		// latest road passed in.
		roadDelegate = road;

		float widthTree = getRowWidth ();
		float distanceTree = getColumnWidth ();

		// The first cell center sits one gap plus half a cell in from the minimum edge; each step
		// adds a cell and a gap.
		float posX = genBoundsReal.center.x - genBoundsReal.extents.x + rowSpace + widthTree / 2;
		for (int i = 0; i < genRowCount; i++) {
			float posZ = genBoundsReal.center.z - genBoundsReal.extents.z + columnSpace + distanceTree / 2;

			// Rows fill concurrently, each at its own pace.
			StartCoroutine (getTreeRows (posX, posZ, widthTree, distanceTree));

			posX += widthTree + rowSpace;
		}
	}
	// generation of trees on sides
	private IEnumerator getTreeRows(float posX, float posZ, float rowWidth, float columnWidth){
		for (int j = 0; j < genColumnsCount; j++) {

			Bounds treeGenBounds = new Bounds (new Vector3 (posX, 0, posZ), new Vector3 (rowWidth, 0, columnWidth));
			Gizmos.color = Color.yellow;

			Vector2 randPos = getRandomPos(treeGenBounds);
			// With randGeneration off, every tree sits at its cell center.
			if (!randGeneration) {
				randPos = getCenterPos (treeGenBounds);
			}

			posZ += columnWidth + columnSpace;

			SideDecorController randomTreePrefab = getRandomTree ();

			IPool treePool = SideDecoresPool.instance.GetObjectFromPool (randomTreePrefab.gameObject);
			// When the pool has no free instance, the cell stays empty and the loop moves on
			// without waiting.
			if (treePool == null) {
				Debug.Log ("Not enogh tree");
			} else {
				// Keeps the pooled instance's own height and sets only x and z.
				treePool.GO.transform.position = new Vector3 (randPos.x, treePool.GO.transform.position.y, randPos.y);

				SideDecorController treeController = treePool.GO.GetComponent<SideDecorController> ();
				// Only instances accepted by Init are tracked for FreeAllTrees.
				if (treeController.Init (isLeft, roadDelegate)) {
					treeQueue.Enqueue (treePool.GO);	
				}

				// Spaces placements in this row 0.1 seconds apart.
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}
}
