/*
 * Drives Google Play in-app billing through the Prime31 plugin for up to four consumable and four
 * non-consumable products set in the inspector. Every operation starts by initializing billing and
 * then querying inventory. The inventory callback consumes owned consumables and restores owned
 * non-consumables, then either stops or buys the product chosen by PurchaseProduct. pState blocks
 * overlapping requests, and pRestoreState blocks purchases until the first inventory pass
 * finishes. Results and prices go to the CS_ValueHolder found by tag.
 */
using UnityEngine;
using System.Collections.Generic;

using Prime31;

public class IABManager_ume : MonoBehaviour {

  /// <summary>
  /// Passed to GoogleIAB.init each time billing starts.
  /// </summary>
  public string publicKey;

  public int consumableNum;
  public string consumable_00;
  public string consumable_01;
  public string consumable_02;
  public string consumable_03;
  public int nonConsumableNum;
  public string nonConsumable_00;
  public string nonConsumable_01;
  public string nonConsumable_02;
  public string nonConsumable_03;
  [HideInInspector]
  public string[] array_consumable;
  [HideInInspector]
  public string[] array_nonConsumable;
  [HideInInspector]
  public string[] array_all;

  /// <summary>
  /// The target fields are set by PurchaseProduct and read by the inventory and purchase callbacks.
  /// </summary>
  [HideInInspector]
  public int TargetProduct_num;
  [HideInInspector]
  public bool TargetProduct_isConsumable;
  [HideInInspector]
  public string TargetProduct_ID;
  /// <summary>
  /// Stays false until the first inventory pass after startup completes; PurchaseProduct does
  /// nothing while it is false.
  /// </summary>
  [HideInInspector]
  public bool pRestoreState;

  /// <summary>
  /// 0 is idle, 1 initializing billing, 2 querying inventory or purchasing, and 3 consuming;
  /// PurchaseProduct refuses any value above 0.
  /// </summary>
  [HideInInspector]
  public int pState;

  CS_ValueHolder gValueHolder;

  /// <summary>
  /// These subscriptions are paired with OnDisable, so the static plugin events stop calling a
  /// disabled instance.
  /// </summary>
  void OnEnable()
  {
    GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
    GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
    GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
    GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
    GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
    GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent ;
    GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
  }
  
  void OnDisable()
  {
    GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
    GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
    GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
    GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent ;
    GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
  }



  void Awake()
  {
    // Keeps this manager, and the billing callbacks it waits for, alive across scene loads.
    DontDestroyOnLoad (transform.gameObject);

    GameObject aValueHolderObj = GameObject.FindWithTag("ValueHolder");
    if ( aValueHolderObj == null )
    {
      print ( "IABManager_ume:バリューホルダが見つからないよ！" ) ;
    } else {
      gValueHolder = aValueHolderObj.GetComponent<CS_ValueHolder>();
    }

    // Slots whose field equals the empty string stay null; the array lengths come from
    // consumableNum and nonConsumableNum.
    array_consumable = new string[consumableNum];
    if ( consumable_00 != string.Empty ) {
      array_consumable[0] = consumable_00;
    }
    if ( consumable_01 != string.Empty ) {
      array_consumable[1] = consumable_01;
    }
    if ( consumable_02 != string.Empty ) {
      array_consumable[2] = consumable_02;
    }
    if ( consumable_03 != string.Empty ) {
      array_consumable[3] = consumable_03;
    }

    array_nonConsumable = new string[nonConsumableNum];
    if ( nonConsumable_00 != string.Empty ) {
      array_nonConsumable[0] = nonConsumable_00;
    }
    if ( nonConsumable_01 != string.Empty ) {
      array_nonConsumable[1] = nonConsumable_01;
    }
    if ( nonConsumable_02 != string.Empty ) {
      array_nonConsumable[2] = nonConsumable_02;
    }
    if ( nonConsumable_03 != string.Empty ) {
      array_nonConsumable[3] = nonConsumable_03;
    }

    // Consumables come first, then non-consumables: with 2 and 1 configured, array_all is
    // [consumable_00, consumable_01, nonConsumable_00]; it is the SKU list for every inventory
    // query.
    array_all = new string[consumableNum + nonConsumableNum];
    int aLengthConsumable = array_consumable.Length;
    int aLengthNonConsumable = array_nonConsumable.Length;
    int aCountForAll = 0;
    for ( int i=0; i<aLengthConsumable; i++) {
      array_all[aCountForAll] = array_consumable[i];
      aCountForAll ++;
    }
    for ( int i=0; i<aLengthNonConsumable; i++) {
      array_all[aCountForAll] = array_nonConsumable[i];
      aCountForAll ++;
    }

    string aDebugString = "array_all.length= " + array_all.Length + "    ";
    for (int i=0; i < array_all.Length; i++) {
      aDebugString += array_all[i];
    }


    TargetProduct_num = 0;
    TargetProduct_isConsumable = false;
    TargetProduct_ID = string.Empty;
    pRestoreState = false;

    pState = 0;
  }

	/// <summary>
	/// Starts the startup restore pass: init runs first, then billingSupportedEvent queries
	/// inventory.
	/// </summary>
	void Start () {
    pState = 1;
    GoogleIAB.init(publicKey);
	}
  



  #region purchaseEvents
    
  /// <summary>
  /// Each successful billing init, from Start or from PurchaseProduct, continues here with an
  /// inventory query for all configured SKUs.
  /// </summary>
  void billingSupportedEvent()
  {
    pState = 2;
    GoogleIAB.queryInventory( array_all );
  }

  void billingNotSupportedEvent( string error )
  {
    Debug.Log("billingNotSupportedEvent = " + error);
    pState = 0;
  }


  void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
  {
    Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
    Prime31.Utils.logObject( purchases );
    Prime31.Utils.logObject( skus );

    int aCount = 0 ;
    aCount = purchases.Count;
    string[] aProductIdArray = new string[aCount];
    aCount = 0;
    foreach( GooglePurchase gp in purchases ) {
      aProductIdArray[aCount] = gp.productId;
      aCount++;
    }


    // Counts matches between configured consumables and owned purchases; the later fill loop walks
    // the same pairs in swapped order, so aConsumeList is filled exactly.
    int aCountConsume = 0;
    bool aDuplicate = false;
    for ( int i = 0; i < consumableNum; i++ ) {
      for ( int j = 0; j < aProductIdArray.Length; j++ ) {
        if ( array_consumable[i] == aProductIdArray[j] ) {
          aCountConsume ++;
        }
      }
    }

    for ( int i = 0; i < nonConsumableNum; i++ ) {
      for ( int j = 0; j < aProductIdArray.Length; j++ ) {
        if ( array_nonConsumable[i] == aProductIdArray[j] ) {
          // Each owned non-consumable is reported to the value holder on every inventory pass, so
          // ownership is restored from the store each time.
          gValueHolder.PurchaseSuccesful(false,i);
          if ( TargetProduct_ID == aProductIdArray[j] ) {
            aDuplicate = true;
          }
        }
      }
    }

    // Branch order matters: owned consumables are consumed first, and the target purchase is not
    // issued in that pass; the first pass after startup stops here; buying an owned non-consumable
    // is refused; only otherwise is the purchase made.
    if ( 0 < aCountConsume ) {
      string[] aConsumeList = new string[aCountConsume];
      int aCountForConsume = 0;
      for ( int i = 0; i < aProductIdArray.Length; i++ ) {
        for ( int j = 0; j < consumableNum; j++ ) {
          if ( array_consumable[j] == aProductIdArray[i] ) {
            aConsumeList[aCountForConsume] = aProductIdArray[i];
            aCountForConsume ++;
          }
        }
      }

      pState = 3;
      GoogleIAB.consumeProducts ( aConsumeList );

    }
    else if ( !pRestoreState  ) {
      pRestoreState = true;
      pState = 0;
    }
    else if ( aDuplicate ) {
      pState = 0;
      print ( "持ってるのに買おうとしているぞ" ) ;
    }
    else {
      pState = 2;
      GoogleIAB.purchaseProduct(TargetProduct_ID);
    }


    // Each price is stored at the same index as its product in array_consumable or
    // array_nonConsumable; products without a returned SKU keep a null price.
    string[] anArrayInformationConsumable = new string[consumableNum];
    string[] anArrayInformationNonConsumable = new string[nonConsumableNum];
    for(int skuIndex = 0; skuIndex < skus.Count; skuIndex++)
    {

      for ( int i = 0; i < consumableNum; i++ ) {
        if ( skus[skuIndex].productId == array_consumable[i] ) {
          anArrayInformationConsumable[i] = skus[skuIndex].price;
          break;
        }
      }
      for ( int i = 0; i < nonConsumableNum; i++ ) {
        if ( skus[skuIndex].productId == array_nonConsumable[i] ) {
          anArrayInformationNonConsumable[i] = skus[skuIndex].price;
          break;
        }
      }

    }

    gValueHolder.SetIABInformations( anArrayInformationConsumable, anArrayInformationNonConsumable );
  }
  
  void queryInventoryFailedEvent( string error )
  {
    Debug.Log( "queryInventoryFailedEvent = " + error );
    pState = 0;
  }
  
  // consumable
  void consumePurchaseSucceededEvent( GooglePurchase purchase )
  {
    Debug.Log( "Prime31Ume:consumePurchaseSucceededEvent: " + purchase );
    // Maps the product ID back to its configured index, so the value holder receives the
    // consumable's slot number.
    for ( int i = 0; i < consumableNum; i++ ) {
      if ( purchase.productId == array_consumable[i]  ) { 
        gValueHolder.PurchaseSuccesful(true,i);
      }
    }

    // A successful consume also completes the startup pass, which unlocks PurchaseProduct.
    pRestoreState = true;
    pState = 0;
  }
  
  void consumePurchaseFailedEvent( string error )
  {
    Debug.Log( "Prime31Ume:consumePurchaseFailedEvent: " + error );
    pState = 0;
  }

  void purchaseSucceededEvent( GooglePurchase purchase )
  {
    Debug.Log( "Prime31Ume:purchaseSucceededEvent: " + purchase );
    // Non-consumables are granted at once by index; consumables are granted only after the consume
    // succeeds, in consumePurchaseSucceededEvent.
    if ( !TargetProduct_isConsumable ) {
      gValueHolder.PurchaseSuccesful( false, TargetProduct_num );
      pState = 0;
    }
    else {
      GoogleIAB.consumeProduct( TargetProduct_ID );
      pState = 3;
    }
  }
  
  void purchaseFailedEvent( string error, int response )
  {
    Debug.Log( "Prime31Ume:purchaseFailedEvent: " + error );
    pState = 0;
  }
  #endregion

  /// <summary>
  /// Only records the target and restarts billing; the purchase itself happens later, in
  /// queryInventorySucceededEvent. Example: PurchaseProduct(false, 1) targets nonConsumable_01 and
  /// is skipped if that product is already owned.
  /// </summary>
  public void PurchaseProduct( bool theConsumable, int theProductIDNum) {
    if( pRestoreState == false ){
      return;
    }

    if ( 0 < pState ) {
      return;
    }

    TargetProduct_isConsumable = theConsumable;
    TargetProduct_num = theProductIDNum;
    if ( TargetProduct_isConsumable ) {
      TargetProduct_ID = array_consumable[TargetProduct_num];
    } else {
      TargetProduct_ID = array_nonConsumable[TargetProduct_num];
    }
    pState = 1;
    GoogleIAB.init(publicKey);
  }



}
