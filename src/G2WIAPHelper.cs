/*
 * Keeps one persistent object that starts Google Play billing. Once billing is reported supported,
 * it fetches the six coin and move pack products and rewrites DynamicPrices with their store
 * prices. OnEnable and OnDisable attach and detach the billing events, and Start calls
 * GoogleIAB.init. billingSupportedEvent leads to QueryProducts, whose callback replaces the static
 * array that other code reads.
 */
using UnityEngine;
using Prime31;
using System;
using System.Collections.Generic;

public class G2WIAPHelper : MonoBehaviour
{
	static G2WIAPHelper instance;
	/// <summary>
	/// Index order is coin packs 1-3 then move packs 1-3, matching the switch in QueryProducts.
	/// These values stay until a fetch succeeds.
	/// </summary>
	public static string[] DynamicPrices = {"$0.99", "$1.99", "$2.99", "$0.99", "$1.99", "$2.99" }; 

	void Awake ()
	{
		if (instance != null)
		{
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}


	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}
	
	// Use this for initialization
	void Start ()
	{
		GoogleIAB.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
		GoogleIAB.enableLogging( true );
	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		QueryProducts ();
	}

	void QueryProducts()
	{
		string[] skus = new[] { GameConstants.IAP_COINPACK_1, GameConstants.IAP_COINPACK_2,
			GameConstants.IAP_COINPACK_3 , 
			GameConstants.IAP_MOVEPACK_1 ,
			GameConstants.IAP_MOVEPACK_2, 
			GameConstants.IAP_MOVEPACK_3 };
		

		IAP.requestProductData( skus, skus, productList => {
			Utils.logObject( productList );
			if (productList != null)
			{
				Debug.Log ("Products List Count: "+productList.Count);
				// This array replaces DynamicPrices whole, so a SKU absent from the reply leaves
				// its slot null rather than keeping the old price.
				string [] fetchedPrices = new string[6];
				string currency = string.Empty;
				for (int i = 0 ; i < productList.Count ; i ++)
				{
					// On every pass the currency code is taken from the first product and prefixed
					// with no separator, so "USD" and "0.99" give "USD0.99". For INR the code is
					// dropped and only the price text remains.
					currency = productList[0].currencyCode;
				if (currency == "INR")
					{
					currency = string.Empty;
					}
									              
				switch (productList[i].productId)
				{
				case GameConstants.IAP_COINPACK_1:
						fetchedPrices[0] =currency+productList[i].price;
					break;
				case GameConstants.IAP_COINPACK_2:
						fetchedPrices[1] = currency+productList[i].price;
					break;
				case GameConstants.IAP_COINPACK_3:
						fetchedPrices[2] = currency+productList[i].price;
					break;
				case GameConstants.IAP_MOVEPACK_1:
						fetchedPrices[3] = currency+productList[i].price;
					break;
				case GameConstants.IAP_MOVEPACK_2:
						fetchedPrices[4] = currency+productList[i].price;
					break;
				case GameConstants.IAP_MOVEPACK_3:
						fetchedPrices[5] = currency+productList[i].price;
					break;
					}
				}
			DynamicPrices = fetchedPrices;
			}else
			{
			Debug.Log ("Product List Null!");
			}

		});
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
