/*
 * A test screen for in-app purchases. It lists every hero and vehicle shop product and shows one
 * at a time with its name, lock state, category, product IDs, prices and discount. It buys the
 * shown product through IAPManager. Previous and next wrap around the list, and the purchase
 * callbacks or a timeout write the result to statusText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameManagers;

public class TestShopController : MonoBehaviour
{
	#region inspectorVariables
	[SerializeField] private Text pCount;
	[SerializeField] private Text purchaseID;
	[SerializeField] private Text discountPurchaseID;
	[SerializeField] private Button buyPurchase;
	[SerializeField] private Button buyDiscount;
	[SerializeField] private Text discountAmount;
	[SerializeField] private Text price;
	[SerializeField] private Text discountPrice;
	[SerializeField] private Text productName;
	[SerializeField] private Text productCategory;
	[SerializeField] private Text isLocked;
	[SerializeField] private Text statusText;
	#endregion

	private int currentProductIndex;
	private List<GMProductInfo> testPinfos = new List<GMProductInfo>();

	private void Start()
	{
		// Hero products come first, then vehicles; Start needs at least one product, because it
		// shows index 0.
		for (int i = 0; i < SaveManager.Instance.HeroItemsShop.getPInfoCount(); i++)
		{
			var p = SaveManager.Instance.HeroItemsShop.getPInfo(i);
			testPinfos.Add(p);
		}

		for (int i = 0; i < SaveManager.Instance.VehicleItemsShop.getPInfoCount(); i++)
		{
			var p = SaveManager.Instance.VehicleItemsShop.getPInfo(i);
			testPinfos.Add(p);
		}

		SetPurchaseUI(testPinfos[currentProductIndex]);

		statusText.text = "-";
	}

	private void SetPurchaseUI(GMProductInfo pInfo)
	{
		productName.text = pInfo.name;
		isLocked.text = pInfo.locked ? "LOCKED" : "No locked";

		productCategory.text = pInfo.category.ToString();

		// Colours the category label, and any category not listed here is shown in red.
		switch (pInfo.category)
		{
		case GMProductInfo.Category.Defualt:
			productCategory.color = Color.gray;
			break;
		case GMProductInfo.Category.Plus1k:
			productCategory.color = Color.green;
			break;
		case GMProductInfo.Category.Plus5k:
			productCategory.color = Color.cyan;
			break;
		case GMProductInfo.Category.Plus10k:
			productCategory.color = Color.magenta;
			break;
		default:
			productCategory.color = Color.red;
			break;
		}

		purchaseID.text = pInfo.serverProductID;
		pCount.text = currentProductIndex.ToString();

		// This local price hides the Text field of the same name, which is why the field is
		// reached through this.price.
		float discountPr, price;

		// The sale ID is looked up from the regular product's server ID; the out values are
		// displayed below even when the lookups return null.
		string discountPurchaseId = IAPManager.FindProductSaleByID(pInfo.serverProductID, out discountPr);
		string purchaseId = IAPManager.FindProductByID(pInfo.serverProductID, out price);

		if (discountPurchaseId == null)
		{
			discountAmount.text = "-";
		}
		else if (purchaseId != null)
		{
			if (price > 0f && discountPr > 0f)
				discountAmount.text = ((int)(discountPr / price * 100f + 0.5f)).ToString();
			else
				discountAmount.text = "-";
		}
		else
		{
			discountAmount.text = "-";
		}

		this.price.text = price.ToString();
		discountPrice.text = discountPr.ToString();
		discountPurchaseID.text = string.IsNullOrEmpty(discountPurchaseId) ? "-" : discountPurchaseId;

	}

	public void PreviousPurchase()
	{
		currentProductIndex--;
		// Wraps from the first product to the last, and NextPurchase wraps the other way.
		if (currentProductIndex < 0)
		{
			currentProductIndex = testPinfos.Count - 1;
		}
		SetPurchaseUI(testPinfos[currentProductIndex]);
	}

	public void NextPurchase()
	{
		currentProductIndex++;
		if (currentProductIndex > testPinfos.Count - 1)
		{
			currentProductIndex = 0;
		}
		SetPurchaseUI(testPinfos[currentProductIndex]);
	}

	public void OnBuy()
	{
		string product = testPinfos[currentProductIndex].serverProductID;
		statusText.text = "Purchasing product - " + product;

		// The timeout coroutine starts only when IAPManager accepts the request.
		if (IAPManager.purchaseProduct(product, purchaseSucceed, purchaseFailed))
			StartCoroutine(IAPManager.WaitTimeout(purchaseTimeout));
		else
			statusText.text = "Can't make purchase";
	}

	public void OnDiscountBuy()
	{
		int pinfoN = currentProductIndex;
		float price = testPinfos[pinfoN].price;

		string product = testPinfos[currentProductIndex].serverProductID;

		// A negative price is only logged, and the purchase still goes ahead.
		if (price < 0)
		{
			Debug.Log("The price not defined");
		}

		float discountPr;
		string serverProductID = IAPManager.FindProductSaleByID(product, out discountPr);

		// Without a sale product the regular product is bought instead, and the status says so.
		if (serverProductID != null)
		{
			product = serverProductID;
			statusText.text = "Discount buy - " + serverProductID;
		}
		else
		{
			statusText.text = "Discount product NOT FOUND buying - " + product;
		}

		if (IAPManager.purchaseProduct(product, purchaseSucceed, purchaseFailed))
			StartCoroutine(IAPManager.WaitTimeout(purchaseTimeout));
		else
			statusText.text = "Can't make purchase";
	}

	private void purchaseSucceed(string pID)
	{
		statusText.text = "purchase succeed - " + pID;
	}

	private void purchaseFailed()
	{
		statusText.text = "purchase failed";
	}

	private void purchaseTimeout()
	{
		statusText.text = "purchase timeout";
	}

}
