// Stands in for the platform billing service (the store) behind IAPManager: it knows products and prices and answers every purchase unpaid unless a test called SetPaid for that product.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        static readonly Dictionary<string, float> products = new Dictionary<string, float>();
        static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Queue<Action> answers = new Queue<Action>();
        static StoreListener listener;

        // The products the store sells, as its console would list them.
        public static void AddProduct(string productId, float price)
        {
            products[productId] = price;
        }

        // Only tests call this: the next purchases of this product are paid.
        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }

        public static void Reset()
        {
            products.Clear();
            paid.Clear();
            answers.Clear();
        }

        // The product's details, as a product query answers them: false when the store does not sell it.
        public static bool GetProduct(string productId, out float price)
        {
            return products.TryGetValue(productId, out price);
        }

        // Opens the purchase; the answer comes on a later frame, as the platform sends it back.
        public static void Purchase(string productId, Action<string> onPaid, Action onNotPaid)
        {
            Debug.Log("Store: purchase requested - " + productId);
            bool isPaid = paid.Contains(productId);
            if (listener == null)
            {
                listener = new GameObject("StoreListener").AddComponent<StoreListener>();
                UnityEngine.Object.DontDestroyOnLoad(listener.gameObject);
            }
            answers.Enqueue(delegate
            {
                Debug.Log("Store: purchase " + (isPaid ? "paid - " : "not paid - ") + productId);
                if (isPaid)
                    onPaid(productId);
                else
                    onNotPaid();
            });
        }

        internal static void Answer()
        {
            while (answers.Count > 0)
                answers.Dequeue()();
        }
    }

    // The object the platform sends its answers to.
    public class StoreListener : MonoBehaviour
    {
        void Update()
        {
            Store.Answer();
        }
    }
}
