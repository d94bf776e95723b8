// Stand-in for the KTInApp native billing plug-in: answers as an unpaid user. Purchase and
// RestorePurchases raise the Failed events with an error string; nothing is ever bought here.
using UnityEngine;

public class KTInApp : MonoBehaviour
{
    public delegate void KTInAppDelegate(string value);
    public event KTInAppDelegate KTPurchaseSuccessful;
    public event KTInAppDelegate KTPurchaseFailed;
    public event KTInAppDelegate KTRestorePurchaseSuccessful;
    public event KTInAppDelegate KTRestorePurchaseFailed;

    static KTInApp sharedInstance;
    string[] productIds = new string[0];

    public static KTInApp SharedController()
    {
        if (!sharedInstance)
        {
            GameObject go = new GameObject("KTInApp");
            DontDestroyOnLoad(go);
            sharedInstance = go.AddComponent<KTInApp>();
        }
        return sharedInstance;
    }

    public void InitializeInApps(string[] ids, string[] names, bool consumable, bool restore) { productIds = ids; }

    public void Purchase(string productId, string user = null)
    {
        KTPurchaseFailed?.Invoke(System.Array.IndexOf(productIds, productId) < 0 ? "unknown product " + productId : "billing unavailable");
    }

    public void RestorePurchases() { KTRestorePurchaseFailed?.Invoke("billing unavailable"); }
}
