/*
 * Runs a coin shop for arrows and bows, with the balance kept in PlayerPrefs under "TotalCoins".
 * Shop, SelectArrow and ShopBack swap between the main menu and the shop panel, and ShopBack also
 * shows an interstitial ad. Each buy method compares the balance with its price. If there are
 * enough coins, it deducts the price and activates a selection object. If not, it invokes a popup
 * routine that shows an insufficient-balance object and hides it two seconds later through a
 * coroutine. Arrow purchases use one popup and bow purchases use another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Arrow_Purchase : MonoBehaviour
{
	public GameObject Select,Select1,Select2,Select3;
	public GameObject insuficient_Balance;
	public GameObject mainmanu;   
	public GameObject Shop_Penal;

	public GameObject BowSelect,BowSelect1,BowSelect2,BowSelect3;
	public GameObject BowInsufficent_Balance;

	public bool True;

	// Use this for initialization
	void Start ()
	{	
		
	}

	// Update is called once per frame
	void Update ()
	{	
	}

	public void SelectArrow()
	{	
		mainmanu.SetActive(true);
		Shop_Penal.SetActive(false);				
	}

	public void ShopBack()
	{	
		mainmanu.SetActive(true);
		Shop_Penal.SetActive(false);

		// Initializes the ad service with the True field before requesting the interstitial at
		// index 0.
		ConsoliAds.Instance.initialize(True);
		ConsoliAds.Instance.ShowInterstitial(0);
	}

	public void Shop()
	{	
		mainmanu.SetActive(false);
		Shop_Penal.SetActive(true);
	}

	public void ArrowBuy5000()
	{	
		// An equal balance is enough, so with exactly 5000 coins the purchase goes through and
		// leaves 0. The method stores no purchase flag, so every call with enough coins deducts
		// the price again.
		if (PlayerPrefs.GetInt("TotalCoins") >= 5000)
		{
			Select.SetActive(true);
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 5000);
		} else {			
			Invoke("Insufficent",0.0f);		
		}
	}

	public void ArrowBuy8000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 8000)
		{			
		PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 8000);
		Select1.SetActive(true);		
		} else {			
		Invoke("Insufficent",0.0f);			
		}
	}

	public void ArrowBuy10000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 10000)
		{
			Select2.SetActive(true);	
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 10000);
		} else {			
		   Invoke("Insufficent",0.0f);			
		}
	}

	public void ArrowBuy12000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 12000)
		{
			Select3.SetActive(true);			
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 12000);
		} else {			
			Invoke("Insufficent",0.0f);			
		}
	}

	public void BowBuy14000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 14000)
		{
			BowSelect.SetActive(true);
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 14000);
		} else {			
			Invoke("InsufficentBow",0.0f);		
		}
	}

	//------BOW---BOW-----BOW-----BOW------BOW----BOW-----BOW----BOW------BOW----

	public void BowBuy5000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 5000)
		{
			BowSelect.SetActive(true);
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 5000);
		} else {			
			Invoke("InsufficentBow",0.0f);		
		}
	}

	public void BowBuy8000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 8000)
		{
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 8000);
			BowSelect1.SetActive(true);		
		} else {			
			Invoke("InsufficentBow",0.0f);		
		}
	}

	public void BowBuy10000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 10000)
		{
			BowSelect2.SetActive(true);
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 10000);
		} else {			
			Invoke("InsufficentBow",0.0f);			
		}
	}

	public void BowBuy12000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 12000)
		{
			BowSelect3.SetActive(true);			
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 12000);
		} else {			
			Invoke("InsufficentBow",0.0f);			
		}
	}

	public void ArrowBuy14000()
	{
		if (PlayerPrefs.GetInt("TotalCoins") >= 14000)
		{
			Select.SetActive(true);
			PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- 14000);
		} else {			
			Invoke("Insufficent",0.0f);		
		}
	}

	/// <summary>
	/// Each call starts a separate hide coroutine. If this is called again within two seconds, the
	/// earlier coroutine hides the popup before the newer two seconds are up.
	/// </summary>
	public void Insufficent()
	{
		insuficient_Balance.SetActive(true);
		StartCoroutine(wait());
	}

	public void InsufficentBow()
	{
		BowInsufficent_Balance.SetActive(true);
		StartCoroutine(waitBow());  
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so while Time.timeScale is 0 the popup stays visible.
	/// </summary>
	IEnumerator wait()
	{
		yield return new WaitForSeconds(2);
		insuficient_Balance.SetActive(false);        
	}

	IEnumerator waitBow()
	{
		yield return new WaitForSeconds(2);
		BowInsufficent_Balance.SetActive(false);        
	}
}
