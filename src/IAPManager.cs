using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the game's products through Unity IAP and hands each result to IAPModal. One instance is
/// kept for the whole run.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener {
	public static IAPManager instance;
	public const string unliAnswers = "unli_answers";
	public const string Chapter1 = "chapter_1";
	public const string Chapter2 = "chapter_2";

	// Localized prices in the order unliAnswers, Chapter1, Chapter2, filled when the store is ready.
	public List<string> prices = new List<string>();
	private IStoreController controller;

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (unliAnswers, ProductType.NonConsumable);
		builder.AddProduct (Chapter1, ProductType.NonConsumable);
		builder.AddProduct (Chapter2, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyUnliAnswers () {
		BuyProduct (unliAnswers);
	}

	public void BuyChapter1 () {
		BuyProduct (Chapter1);
	}

	public void BuyChapter2 () {
		BuyProduct (Chapter2);
	}

	void BuyProduct (string productId) {
		if (controller == null) {
			Debug.Log ("Store not ready, can't buy " + productId);
			return;
		}
		controller.InitiatePurchase (productId);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		this.controller = controller;
		prices.Add (controller.products.WithID (unliAnswers).metadata.localizedPriceString);
		prices.Add (controller.products.WithID (Chapter1).metadata.localizedPriceString);
		prices.Add (controller.products.WithID (Chapter2).metadata.localizedPriceString);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e) {
		IAPModal.instance.HandleSuccessPurchases (e.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason) {
		Debug.Log ("Purchase failed: " + product.definition.id + " " + reason);
		IAPModal.instance.FailPurchases (product.definition.id);
	}
}
