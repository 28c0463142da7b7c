using UnityEngine;

/// <summary>
/// The dinosaur's head-action collider. obstacleCrash() is the obstacle's own crash (its crash
/// clip is the bite); obstacleCrash(jaw) then hangs the eaten hero from the jaw, or from eatMark
/// when none is given.
/// </summary>
public class dinoCollider : RoadObstacleCollider
{
	public GameObject eatMark;

	public void obstacleCrash(GameObject jaw)
	{
		GameController.Instance.vanDammeOnlyCharacter.SetNewParent(jaw != null ? jaw : eatMark);
	}
}
