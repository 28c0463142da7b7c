using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The catalogue of one product family (heroes or vehicles). The products are scene data; the
/// player's state of them (owned, in use) is saved to fileName.
/// </summary>
public class ItemsShop : MonoBehaviour
{
	[Serializable]
	public class ProductState
	{
		public int localIDIndex;
		public bool enabled;
		public bool isUsed;
	}

	public string fileName = "ItemsShop.dat";
	public List<GMProductInfo> products = new List<GMProductInfo>();

	public int getPInfoCount()
	{
		return products.Count;
	}

	public GMProductInfo getPInfo(int index)
	{
		return products[index];
	}

	/// <summary>
	/// Null when no product has this id.
	/// </summary>
	public GMProductInfo findProductInfo(string productID)
	{
		return products.Find(p => p.serverProductID == productID);
	}

	/// <summary>
	/// Keyed by localIDIndex (enum value + 1); enum values without a product are left out.
	/// </summary>
	public Dictionary<int, GMProductInfo> getEnumDict<TEnum>()
	{
		Dictionary<int, GMProductInfo> dict = new Dictionary<int, GMProductInfo>();
		foreach (object value in Enum.GetValues(typeof(TEnum)))
		{
			int key = Convert.ToInt32(value) + 1;
			GMProductInfo pInfo = products.Find(p => p.localIDIndex == key);
			if (pInfo != null)
			{
				dict[key] = pInfo;
			}
		}
		return dict;
	}

	public void SaveData()
	{
		List<ProductState> states = new List<ProductState>();
		foreach (GMProductInfo pInfo in products)
		{
			ProductState state = new ProductState();
			state.localIDIndex = pInfo.localIDIndex;
			state.enabled = pInfo.enabled;
			state.isUsed = pInfo.isUsed;
			states.Add(state);
		}
		CoreSaver.SaveBinaryData(fileName, states);
	}

	/// <summary>
	/// Without a readable file the catalogue keeps its scene values.
	/// </summary>
	public void LoadData()
	{
		List<ProductState> states = CoreSaver.LoadBinaryData<List<ProductState>>(fileName);
		if (states == null)
		{
			return;
		}
		foreach (ProductState state in states)
		{
			GMProductInfo pInfo = products.Find(p => p.localIDIndex == state.localIDIndex);
			if (pInfo != null)
			{
				pInfo.enabled = state.enabled;
				pInfo.isUsed = state.isUsed;
			}
		}
	}
}
