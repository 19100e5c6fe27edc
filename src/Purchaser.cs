/*
 * Each method forwards one fixed product identifier from Data_Vault.Constants to
 * IAP_Manager.BuyProductID. They take no arguments, so each can be bound directly to a button
 * click event.
 */
using UnityEngine;

public class Purchaser : MonoBehaviour
{
	void Start ()
	{

	}

	public void Buy_Diamonds_A ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Diamonds_A_ID);
	}

	public void Buy_Diamonds_B ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Diamonds_B_ID);
	}

	public void Buy_Diamonds_C ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Diamonds_C_ID);
	}

	public void Buy_Diamonds_D ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Diamonds_D_ID);
	}

	public void Buy_Diamonds_E ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Diamonds_E_ID);
	}

	/// <summary>
	/// Package products go through the same call as diamond products; only the identifier differs.
	/// </summary>
	public void Buy_Packages_A ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Packages_A_ID);
	}

	public void Buy_Packages_B ()
	{
		Game_Manager.Instance.IAP_Manager.BuyProductID (Data_Vault.Constants.Packages_B_ID);
	}
}
