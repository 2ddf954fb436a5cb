// Stand-in for the billing library behind the game's InAppPurcharse (ALF.InApps). Billing is a
// paid service, so every purchase is answered unpaid; only a test's own call (internal, seen by
// the tests alone) can make the next answer paid.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace ALF.InApps
{
    public static class Billing
    {
        static bool payNext;

        internal static void PayNextPurchase() => payNext = true;

        public static void Connect()
        {
            Debug.Log("Billing: connected");
        }

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            bool paid = payNext;
            payNext = false;
            Debug.Log("Billing: " + productId + (paid ? " paid" : " not paid"));
            onResult(productId, paid);
        }
    }
}
