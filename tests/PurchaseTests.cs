// Jobs of the store: browsing its diamonds and packages, and buying them with real money through the billing stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// The billing flag is static and shared between tests, so it is reset to 0 first. Purchases
    /// then fail unless a test sets it after Store.
    /// </summary>
    static Game_Manager Store()
    {
        GooglePlayStore.paidPurchases = 0;
        var gm = Harness.NewGameOnCanvas();
        // The IAP manager is started before the file exists; the prices test shows that the store
        // refuses both bodies without this.
        gm.IAP_Manager.Start();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Local", "Player One"));
        EngineHost.RunFrames(2);
        return gm;
    }

    /// <summary>
    /// Any body other than "Diamonds" takes the packages body. The button is found by name under
    /// it, and the wait after pressing gives the purchase time to finish.
    /// </summary>
    static void Buy(Game_Manager gm, string body, string button)
    {
        var store = gm.Controllers.StorePanel;
        store.Activate(body);
        EngineHost.RunSeconds(1);
        (body == "Diamonds" ? store.Body_Diamonds : store.Body_Packages).transform.Find(button).GetComponent<Button>().Press();
        EngineHost.RunSeconds(2);
    }

    [Fact]
    public void The_store_shows_localized_prices_once_the_store_is_initialised()
    {
        var gm = Harness.NewGameOnCanvas();
        var store = gm.Controllers.StorePanel;
        store.Activate("Diamonds");
        store.Activate("Packages");
        // Before the IAP manager starts, each Activate only shows a toast, and the two bodies give
        // different messages.
        Assert.Equal(new[] { "Diamonds is not ready. \nIAP Manager not initialized.", "Packages is not ready. \nPlease update Google Play Services." }, Harness.Toasts());

        gm.IAP_Manager.Start();
        Harness.Run(gm.ServerManager.CreateNewFileV2("Local", "Player One"));
        EngineHost.RunFrames(2);
        store.Activate("Diamonds");
        Assert.True(store.Body_Diamonds.activeSelf);
        Assert.Equal(new[] { "$0.99", "x 100", "$19.99", "x 3000" }, new[] { store.Diamonds_A_LocalizedPrice, store.Diamonds_A_Count, store.Diamonds_E_LocalizedPrice, store.Diamonds_E_Count }.Select(t => t.text));
        store.Activate("Packages");
        Assert.True(store.Body_Packages.activeSelf);
        Assert.Equal(new[] { "$9.99", "x 1200", "x 12" }, new[] { store.Packages_B_LocalizedPrice, store.Packages_B_Diamonds, store.Packages_B_TimeSlowers }.Select(t => t.text));
        // Once the store is ready, opening the bodies adds no toasts, so the count stays at the
        // earlier two.
        Assert.Equal(2, Harness.Toasts().Length);
        Harness.NoErrors();
    }

    [Fact]
    public void An_unpaid_purchase_fails_and_grants_nothing()
    {
        var gm = Store();
        // paidPurchases is still 0 from Store, so this purchase fails.
        Buy(gm, "Diamonds", "Buy_Diamonds_A");
        Assert.Equal("Purchase Failed !", gm.Controllers.ProcessingPurchasePanel.messageText.text);
        // Diamonds stay at a new player's 50, and no purchase is counted.
        Assert.Equal("50", Data_Vault.Diamonds);
        Assert.Equal("0", Data_Vault.FileLog.numOfPurchases);
        EngineHost.RunSeconds(3);
        Assert.False(gm._google_waitingForPurchase);
        Harness.NoErrors();
    }

    [Fact]
    public void A_paid_package_is_verified_by_the_server_and_credited()
    {
        var gm = Store();
        // One paid purchase is allowed.
        GooglePlayStore.paidPurchases = 1;
        Buy(gm, "Packages", "Buy_Packages_A");
        Assert.Equal("Purchase Succeeded :)", gm.Controllers.ProcessingPurchasePanel.messageText.text);
        Assert.Contains("Purchase Completed :)", Harness.Toasts());
        // Package A adds 500 diamonds and 5 of each extra: 50 becomes 550, and a new player's 3
        // time slowers and 3 path showers each become 8.
        Assert.Equal(new[] { "550", "8", "8" }, new[] { gm.Controllers.DiamondsPanel.diamondsText.text, gm.Controllers.ExtrasMenu.TimeSlowersCount.text, gm.Controllers.ExtrasMenu.PathShowersCount.text });
        // numOfPurchases >= 1: no more interstitials (Loading_Panel_Controller).
        Assert.Equal(new[] { "550", "8", "8", "1" }, new[] { Data_Vault.Diamonds, Data_Vault.Extras.TimeSlowers, Data_Vault.Extras.PathShowers, Data_Vault.FileLog.numOfPurchases });
        Harness.NoErrors();
    }
}
