/*
 * Singleton that registers four potion packs with the "StoreKitEventListener" object through
 * BuildList messages and routes purchase results to per-product callbacks. ReCall starts a
 * product-data request, with isConnected allowing only one at a time, then registers the packs
 * again. PurchaceConsumable pays through Adunion4Unity.Instance.Pay and wires AdPayCallback to
 * ZoombiRunCallBack, which forwards the id as purchaseSuccessfulJc. Results pass through
 * OnMakePurchase, which prefers an explicit callback and otherwise uses those stored by
 * AddCallbackForPurchace, and ShowPopUp reports to the dialog callback set by InitInApp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class InApp : Singleton<InApp>
{
    public delegate void ShowDialog(bool didSucceed);
    /// <summary>
    /// Receives the product id and whether the purchase succeeded.
    /// </summary>
    public delegate void PurchaseAction(string v, bool didSucceed);
    private ShowDialog _showDialogCallback;

    [SerializeField]
    private string[] crossProductIds;
    [SerializeField]
    private string androidKey;

    /// <summary>
    /// Set in Awake; PurchaceConsumable routes its pay callback through this instance.
    /// </summary>
    private static InApp _instance;
    private bool isStarted;

    /// <summary>
    /// Fallback callbacks keyed by product id; a later registration for the same id replaces the
    /// earlier one.
    /// </summary>
    private Dictionary<string, PurchaseAction> purchaseEvent = new Dictionary<string, PurchaseAction>();

    private List<IAPProduct> products;

    /// <summary>
    /// True while a product request is outstanding, so repeated ReCall calls do not start another.
    /// </summary>
    private bool isConnected;

	
	
	public override void AfterInitInstance()
	{
		
	}

	void Start()
	{
		isStarted = true;
	}

	public void ReCall()
	{
        Debug.LogError("***2");
        if (!isConnected)
        {
            isConnected = true;
            IAP.init(androidKey);
            // The same id array is passed for both product list arguments.
            IAP.requestProductData(crossProductIds, crossProductIds, productList =>
            {
                // Cleared when the response arrives so a later ReCall can request again; any
                // exception in this handler is swallowed.
                isConnected = false;

                try
                {
                    Debug.Log("Product list received");
                    Utils.logObject(productList);
                    Debug.Log("androidPurchasedItems list received");

                    if (productList != null)
                    {
                        // Sorted by productId using string.CompareTo, and a copy is kept in
                        // products.
                        productList.Sort(CompareListById);
                        products = new List<IAPProduct>(productList);

                        Debug.Log("Send products");
                        MyOnEnable();
                    }

                    Utils.logObject(IAP.androidPurchasedItems);
                }
                catch (Exception)
                {
                }
            });
        }

        // Packs are registered here at once and again when the product list arrives, so BuildList
        // can receive the same ids twice.
        gameObject.SetActive(true);
        MyOnEnable();
    }

    public void MyOnEnable()
	{
        Debug.LogError("***6");
        
        // Each call passes id, name, description, price and currency; ZoombiRunInAppRegister sends
        // the first four plus an empty fifth field.
        ZoombiRunInAppRegister("0", "10000 POTIONS", "10000 POTIONS CONSUMBLE", "1.12", "00000");
		ZoombiRunInAppRegister("1", "40000 POTIONS", "40000 POTIONS CONSUMBLE", "3.86", "00000");
		ZoombiRunInAppRegister("2", "90000 POTIONS", "90000 POTIONS", "7.74", "00000");
		ZoombiRunInAppRegister("3", "200000 POTIONS", "200000 POTIONS", "15.48", "00000");
    }

    private static int CompareListById(IAPProduct i1, IAPProduct i2)
    {
        return i1.productId.CompareTo(i2.productId);
    }

    /// <summary>
    /// Find returns null when no "StoreKitEventListener" exists; the resulting exception is caught
    /// and logged, so the remaining packs are still attempted.
    /// </summary>
    void ZoombiRunInAppRegister(string Id, string Name, string Desc, string Price, string Currency)
	{
		try
		{
			string[] data = new string[] { Id, Name, Desc, Price, ""};
            Debug.Log("send data: " + Id + " " + Name + " " + Desc + " " + Price);
			GameObject.Find("StoreKitEventListener").SendMessage("BuildList", data);
		}
		catch (Exception e)
		{
			Debug.Log("ERROR: " + e.ToString());
		}
	}

	void ZoombiRunCallBack(string v)
	{
        GameObject.Find("StoreKitEventListener").SendMessage("purchaseSuccessfulJc", v);
    }

    /// <summary>
    /// Shifts every character code by v, e.g. "ab" with 1 gives "bc"; calling again with -v
    /// restores the text.
    /// </summary>
    private string EncryptOrDecrypt(string text, int v)
    {
        Debug.LogError("***9");
        string outstring = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            outstring += (char)(text[i] + v);
        }

        return outstring;
    }

    void Awake()
    {
        _instance = this;
        InitInstance();
    }

    public void InitInApp(ShowDialog showDialogCallback)
    {
        Debug.LogError("***7");
        _showDialogCallback = showDialogCallback;
    }

    /// <summary>
    /// Adds the callback for productId, or replaces the one already stored.
    /// </summary>
    public void AddCallbackForPurchace(string productId, PurchaseAction purchaseAction)
    {
        Debug.LogError("***8");
        if (!purchaseEvent.ContainsKey(productId))
        {
            purchaseEvent.Add(productId, purchaseAction);
        }
        else
        {
            purchaseEvent[productId] = purchaseAction;
        }
    }


    /// <summary>
    /// productId must parse as an int, or int.Parse throws before payment starts. After starting
    /// the payment it runs Restore, which replays owned items and shows the dialog.
    /// </summary>
    public void PurchaceConsumable(string productId, PurchaseAction purchaseAction = null, bool isShowDialog = true)
    {
        Debug.LogError("*** LocationPurchase");
        Adunion4Unity.Instance.Pay(
            int.Parse(productId),
            productId);

        AdPayCallback.Instance.SetCallback(_instance.ZoombiRunCallBack);

        Restore();
    }

	public void PurchaceNonConsumable(string productId, PurchaseAction purchaseAction = null, bool isShowDialog = true)
    {
        Debug.LogError("***3");
        IAP.purchaseNonconsumableProduct(productId, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            if (!didSucceed)
                Debug.Log("purchase error: " + error);

            OnMakePurchase(productId, didSucceed, purchaseAction);

            if (isShowDialog)
            {
                ShowPopUp(didSucceed);
            }
        });
    }

    /// <summary>
    /// Replays every owned Google purchase as a success, requests a restore whose callback also
    /// reports each product, then shows the dialog at once with whether any Google item was found.
    /// The dialog can therefore fire before the restore callbacks and again with each of them.
    /// </summary>
    public void Restore()
    {
        Debug.LogError("***1");
        bool isRestored = false;

            foreach (GooglePurchase item in IAP.androidPurchasedItems)
            {
                OnMakePurchase(item.productId, true);
                isRestored = true;
            }

        IAP.restoreCompletedTransactions(productId =>
		{
			OnMakePurchase(productId, true);
			isRestored = true;
			
			ShowPopUp(true);
	    });

		ShowPopUp(isRestored);
	}


    /// <summary>
    /// An explicit purchaseAction wins; otherwise the stored callback for productID is used, and
    /// with neither nothing happens.
    /// </summary>
    void OnMakePurchase(string productID, bool didSucceed, PurchaseAction purchaseAction = null)
    {
        Debug.LogError("***5");
        if (purchaseAction == null)
        {
            if(purchaseEvent.TryGetValue(productID, out purchaseAction))
            {
                purchaseAction(productID, didSucceed);
            }
        }
        else
        {
            purchaseAction(productID, didSucceed);
        }
    }

    private void ShowPopUp(bool isRestored)
    {
        if (_showDialogCallback != null)
        {
            _showDialogCallback(isRestored);
        }
    }


    /// <summary>
    /// Same handling as the inline response callback in ReCall.
    /// </summary>
    private void OnRequestProduct(List<IAPProduct> productList)
    {
        isConnected = false;

        try
        {
            Debug.Log("Product list received");
            Utils.logObject(productList);
            Debug.Log("androidPurchasedItems list received");

            if (productList != null)
            {
                productList.Sort(CompareListById);
                products = new List<IAPProduct>(productList);

                Debug.Log("Send products");
                MyOnEnable();
            }

            Utils.logObject(IAP.androidPurchasedItems);
        }
        catch (Exception)
        {
        }
    }
}
