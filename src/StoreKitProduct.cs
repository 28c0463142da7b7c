/*
 * Plain data holder for a store product's identifier and its price, kept as text and as a number.
 */
using UnityEngine;

public class StoreKitProduct {
    public string productIdentifier;
    public string currencySymbol;
    public string price;
    public float priceFloat;
    public string formattedPrice;
}
