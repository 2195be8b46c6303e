// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: not a store. It answers
// unpaid: a purchase fails and a restore finds nothing. Only a test's own call to AnswerPaid makes it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class Product
    {
        public readonly string id;
        public Product(string id) { this.id = id; }
    }

    public static class Store
    {
        static bool paid;
        static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>For tests only: from now on purchases are paid.</summary>
        public static void AnswerPaid() => paid = true;

        public static void Purchase(string productId, Action<Product> purchased, Action<Product, PurchaseFailureReason> failed)
        {
            if (!paid)
            {
                failed(new Product(productId), PurchaseFailureReason.PaymentDeclined);
                return;
            }
            owned.Add(productId);
            purchased(new Product(productId));
        }

        /// <summary>Hands back each product bought earlier.</summary>
        public static void Restore(Action<Product> restored)
        {
            foreach (string productId in owned) restored(new Product(productId));
        }
    }
}
