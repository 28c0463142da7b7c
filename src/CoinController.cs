using UnityEngine;

/// <summary>
/// A pooled coin on the road; picking it up adds it to the player's coins and returns it to the
/// pool.
/// </summary>
public class CoinController : MonoBehaviour, IPool
{
	public bool pickedUp;
	public int coins = 1;

	private bool _isPooled;

	public void Init()
	{
		pickedUp = false;
	}

	/// <summary>
	/// A coin touched by several colliders in one step is counted once.
	/// </summary>
	public void pickUpCoin()
	{
		if (pickedUp)
			return;
		pickedUp = true;
		GameController.Instance.canvasGame.AddCoins(coins);
		GameController.Instance.achievmentsManager.CoinsCollected(coins);
		GameController.Instance.coinsPool.PoolObject(gameObject);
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
