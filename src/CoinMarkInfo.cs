using UnityEngine;

/// <summary>
/// A place for a coin inside an obstacle; easy marks are used in the first games, full ones later.
/// </summary>
public class CoinMarkInfo : MonoBehaviour
{
	public coinGenType CoinGenType;

	private bool wasUsed;

	/// <summary>
	/// Taking the position places a coin there, so the mark counts as used until Reset.
	/// </summary>
	public Vector3 GetPos()
	{
		wasUsed = true;
		return transform.position;
	}

	public void Reset()
	{
		wasUsed = false;
	}

	public bool WasUsed()
	{
		return wasUsed;
	}
}
