using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Billing;
using GameManagers;

/// <summary>
/// In-app purchases over the platform store: the products of both item shops, their sale
/// versions (the product id plus discountSuffix), and one purchase at a time.
/// </summary>
public static class IAPManager
{
    public const string discountSuffix = "_sale";
    public static float purchaseTimeout = 30f;

    public static bool inProcess;

    private static Dictionary<string, IAPProduct> products;
    private static int purchaseNumber;

    /// <summary>
    /// Asks the store for every shop product and its sale version; only those it sells can be
    /// found or bought.
    /// </summary>
    public static void InitPurchases()
    {
        products = new Dictionary<string, IAPProduct>();
        inProcess = false;
        AddShopProducts(SaveManager.Instance.HeroItemsShop);
        AddShopProducts(SaveManager.Instance.VehicleItemsShop);
    }

    private static void AddShopProducts(ItemsShop shop)
    {
        for (int i = 0; i < shop.getPInfoCount(); i++)
        {
            string productID = shop.getPInfo(i).serverProductID;
            AddProduct(productID);
            AddProduct(productID + discountSuffix);
        }
    }

    private static void AddProduct(string productID)
    {
        float price;
        if (Store.GetProduct(productID, out price))
        {
            products[productID] = new IAPProduct { productID = productID, price = price };
        }
    }

    // The test shop scene has no launch to call InitPurchases, so the first look-up does it.
    private static Dictionary<string, IAPProduct> Products
    {
        get
        {
            if (products == null)
            {
                InitPurchases();
            }
            return products;
        }
    }

    /// <summary>
    /// Returns the store's id of the product, or null (and price 0) when the store does not sell it.
    /// </summary>
    public static string FindProductByID(string productID, out float price)
    {
        IAPProduct product;
        if (Products.TryGetValue(productID, out product))
        {
            price = product.price;
            return product.productID;
        }
        price = 0f;
        return null;
    }

    /// <summary>
    /// Returns the id of the product's sale version and its price, or null when there is no sale.
    /// </summary>
    public static string FindProductSaleByID(string productID, out float price)
    {
        return FindProductByID(productID + discountSuffix, out price);
    }

    /// <summary>
    /// False when a purchase is already running or the store does not sell the product; otherwise
    /// the store answers later through onSucceed (with the product id) or onFailed.
    /// </summary>
    public static bool purchaseProduct(string productID, Action<string> onSucceed, Action onFailed)
    {
        if (inProcess || !Products.ContainsKey(productID))
        {
            return false;
        }
        inProcess = true;
        purchaseNumber++;
        Store.Purchase(productID, delegate(string paidID)
        {
            inProcess = false;
            onSucceed(paidID);
        }, delegate
        {
            inProcess = false;
            onFailed();
        });
        return true;
    }

    /// <summary>
    /// Gives up waiting for the purchase started last; a later answer from the store still
    /// arrives.
    /// </summary>
    public static IEnumerator WaitTimeout(Action onTimeout)
    {
        int waitedPurchase = purchaseNumber;
        yield return new WaitForSeconds(purchaseTimeout);
        if (inProcess && waitedPurchase == purchaseNumber)
        {
            inProcess = false;
            onTimeout();
        }
    }
}

namespace GameManagers
{
    /// <summary>
    /// A product the store sells, with its price.
    /// </summary>
    public class IAPProduct
    {
        public string productID;
        public float price;
    }
}
