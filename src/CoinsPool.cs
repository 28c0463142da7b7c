/*
 * Specializes the prefab pool for coins: starting it sets the static instance, and every coin
 * taken out has pickedUp cleared first.
 */
using System.Collections.Generic;
using UnityEngine;


public class CoinsPool : GeneratorPool
{
    public static CoinsPool instance;

    public List<GameObject> usingCoins;

	
	public void StartPool(string poolName)
    {
        usingCoins = new List<GameObject>();
        instance = this;
		StartPool<CoinController>(poolName);
	}

    public CoinController GetObjectFromPool(GameObject prototypeGameObject)
    {
        CoinController coin = GetObjectForType<CoinController>(prototypeGameObject);
        // The component is reused, so a recycled coin would otherwise keep its old flag.
        coin.pickedUp = false;
        return coin;
    }

    public void PoolObject(GameObject poolGO)
    {
        base.PoolObject<CoinController>(poolGO);
    }

    public void FreeAllCoins()
    {
    }
}
