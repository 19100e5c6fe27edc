/*
 * Unity IAP: Start registers the diamonds and packages products of Data_Vault.Constants (they come with the player
 * file) and initialises the store. BuyProductID opens the processing panel; a completed purchase's receipt goes to
 * the game server, which verifies and credits it, before the panel reports success and the store is told the
 * purchase is done. A failed, cancelled or refused purchase reports failure.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class Game_Manager
{
	public class IAP_ManagerClass : IStoreListener
	{
		IStoreController m_StoreController;

		public void Start()
		{
			Instance.StartCoroutine(Initialize());
		}

		IEnumerator Initialize()
		{
			yield return new WaitUntil(() => !string.IsNullOrEmpty(Data_Vault.Constants.Diamonds_A_ID));
			ConstantsClass _c = Data_Vault.Constants;
			ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (string _id in new[] { _c.Diamonds_A_ID, _c.Diamonds_B_ID, _c.Diamonds_C_ID, _c.Diamonds_D_ID, _c.Diamonds_E_ID, _c.Packages_A_ID, _c.Packages_B_ID })
			{
				_builder.AddProduct(_id, ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, _builder);
		}

		public bool IsInitialized()
		{
			return m_StoreController != null;
		}

		public string GetLocalizedPrice(string productId)
		{
			Product _product = IsInitialized() ? m_StoreController.products.WithID(productId) : null;
			return _product != null ? _product.metadata.localizedPriceString : "";
		}

		public void BuyProductID(string productId)
		{
			Instance.Controllers.ProcessingPurchasePanel.Activate();
			Product _product = IsInitialized() ? m_StoreController.products.WithID(productId) : null;
			if (_product != null && _product.availableToPurchase)
			{
				m_StoreController.InitiatePurchase(_product);
			}
			else
			{
				Instance.DebugLog("IAP_Manager : \nBuyProductID FAIL. Not initialized or product not available : " + productId);
				Instance.Controllers.ProcessingPurchasePanel.Purchase_Failed();
			}
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			m_StoreController = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Instance.DebugLog("IAP_Manager : \nInitialization failed : " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Instance.StartCoroutine(VerifyPurchase(e.purchasedProduct));
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			Instance.DebugLog("IAP_Manager : \nPurchase failed : " + reason);
			Instance.Controllers.ProcessingPurchasePanel.Purchase_Failed();
		}

		// Nothing is granted here: the server credits a receipt it verified, and the reply brings the new file.
		IEnumerator VerifyPurchase(Product _product)
		{
			PayloadClass _payload = null;
			jsonClass _json = null;
			try
			{
				ReceiptClass _receipt = JsonUtility.FromJson<ReceiptClass>(_product.receipt);
				_payload = JsonUtility.FromJson<PayloadClass>(_receipt.Payload);
				_json = JsonUtility.FromJson<jsonClass>(_payload.json);
			}
			catch (System.Exception _e)
			{
				Instance.DebugLog("IAP_Manager : \nReceipt error : " + _e.Message);
			}

			bool _verified = false;
			if (_json != null && _json.purchaseState == 0)
			{
				Instance.DebugLog("IAP_Manager : \nVerifying order " + _json.orderId + " of " + _json.productId);
				yield return Instance.StartCoroutine(Instance.ServerManager.VerifyPurchaseV2(_payload.json, _payload.signature));
				_verified = Instance.ServerManager.purchaseVerified;
			}

			if (_verified)
			{
				m_StoreController.ConfirmPendingPurchase(_product);
				Instance.Controllers.ProcessingPurchasePanel.Purchase_Succeeded();
				Instance.Controllers.ExtrasMenu.UpdateDisplayes();
				Instance.Controllers.DiamondsPanel.UpdateScreens();
			}
			else
			{
				Instance.Controllers.ProcessingPurchasePanel.Purchase_Failed();
			}
		}
	}
}
