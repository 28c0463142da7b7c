using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

/// <summary>
/// Hero and vehicle shop screen over the slider scenes: an owned item is played with, a locked one
/// is bought through IAPManager; closing rebuilds the menu.
/// </summary>
public class CanvasItemsShop : MonoBehaviour
{
    public Button playButton;
    public Button buyButton;
    public TextMeshProUGUI itemNameText;
    public TextMeshProUGUI priceText;

    private currentScreen screen;
    private SliderController slider;
    private GMProductInfo shownItem;

    public void ShowHeroes()
    {
        Show(currentScreen.heroesScreen);
    }

    public void ShowVehicles()
    {
        Show(currentScreen.vehiclesScreen);
    }

    /// <summary>
    /// Builds the slider of the asked screen (unloading the other one) and centres it on the item
    /// in use, whose slot number is its place in the slider.
    /// </summary>
    private void Show(currentScreen newScreen)
    {
        if (screen == newScreen)
            return;

        UnloadScreen();
        screen = newScreen;

        GameController gameController = GameController.Instance;
        gameController.canvasGame.HideMenu();
        gameController.canvasGame.infoPanelController.Hide(false);
        gameController.canvasGame.adsCoinsScreen.Hide(false);
        gameController.touchController.touchesEnabled = false;
        gameObject.SetActive(true);

        int slot;
        if (screen == currentScreen.heroesScreen)
        {
            gameController.heroesScene.SetActive(true);
            HeroesSliderController heroes = (HeroesSliderController)gameController.heroSliderController;
            heroes.Init();
            heroes.SetCanvasNew();
            slider = heroes;
            slot = (int)SaveManager.playersDataSave.currentHeroSlot;
        }
        else
        {
            gameController.vehiclesScene.SetActive(true);
            VehiclesSliderController vehicles = (VehiclesSliderController)gameController.vehicleSliderController;
            vehicles.Init();
            vehicles.SetCanvasNew();
            slider = vehicles;
            slot = (int)SaveManager.playersDataSave.currentVehicleSlot;
        }

        slider.onSliderChanged += ItemChanged;
        slider.ShowInit();
        slider.setToElement(slot, true);
    }

    private void UnloadScreen()
    {
        if (screen == currentScreen.nonDefined)
            return;

        slider.onSliderChanged -= ItemChanged;

        if (screen == currentScreen.heroesScreen)
        {
            ((HeroesSliderController)slider).UnloadRenderScene();
            GameController.Instance.heroesScene.SetActive(false);
        }
        else
        {
            ((VehiclesSliderController)slider).UnloadRenderScene();
            GameController.Instance.vehiclesScene.SetActive(false);
        }

        screen = currentScreen.nonDefined;
        shownItem = null;
    }

    private void ItemChanged(GMProductInfo pInfo, GMProductInfo dependPInfo, bool updateInfo)
    {
        shownItem = pInfo;
        UpdateButtons();
    }

    /// <summary>
    /// An owned item shows play; a locked one with a price shows buy with the store's price (the
    /// sale price when there is a sale); one without a price can only be won or unlocked.
    /// </summary>
    private void UpdateButtons()
    {
        if (screen == currentScreen.heroesScreen)
            itemNameText.text = ScriptLocalization.Get("character_" + ((heroType)(shownItem.localIDIndex - 1)).ToString());
        else
            itemNameText.text = ScriptLocalization.Get("vehicle_" + ((vehicleType)(shownItem.localIDIndex - 1)).ToString());

        playButton.gameObject.SetActive(shownItem.enabled);
        buyButton.gameObject.SetActive(!shownItem.enabled && shownItem.price >= 0);

        float price;
        if (IAPManager.FindProductSaleByID(shownItem.serverProductID, out price) == null)
        {
            IAPManager.FindProductByID(shownItem.serverProductID, out price);
        }
        priceText.text = price.ToString();
    }

    /// <summary>
    /// Makes the centred owned item the one the next run uses, and goes back to the menu.
    /// </summary>
    public void PlayButtonPressed()
    {
        if (!shownItem.enabled)
            return;

        shownItem.isUsed = true;

        if (screen == currentScreen.heroesScreen)
        {
            SaveManager.playersDataSave.currentHero = (heroType)(shownItem.localIDIndex - 1);
            SaveManager.playersDataSave.currentHeroSlot = (heroType)shownItem.slotNumber;
            SaveManager.Instance.HeroItemsShop.SaveData();
        }
        else
        {
            SaveManager.playersDataSave.currentVehicle = (vehicleType)(shownItem.localIDIndex - 1);
            SaveManager.playersDataSave.currentVehicleSlot = (vehicleType)shownItem.slotNumber;
            SaveManager.Instance.VehicleItemsShop.SaveData();
        }
        SaveManager.Instance.playersData.SaveData();

        BackButtonPressed();
    }

    /// <summary>
    /// Buys the sale version when there is one; the waiting panel stays until the store answers
    /// or the wait times out.
    /// </summary>
    public void BuyButtonPressed()
    {
        if (IAPManager.inProcess || shownItem.enabled)
            return;

        if (shownItem.price < 0)
        {
            Debug.Log("The price not defined");
            return;
        }

        string productID = shownItem.serverProductID;
        float salePrice;
        string saleProdID = IAPManager.FindProductSaleByID(productID, out salePrice);
        if (saleProdID != null)
        {
            productID = saleProdID;
        }

        if (!IAPManager.purchaseProduct(productID, purchaseSucceed, purchaseFailed))
        {
            GameController.Instance.canvasGame.modalWindow.Show(ScriptLocalization.Get("modal_bad_internet_connection"), null, ScriptLocalization.Get("modal_ok"), null, null, null, new Color(1f, 0.26f, 0.52f, 1f));
            return;
        }
        StartCoroutine(IAPManager.WaitTimeout(purchaseTimeout));
        GameController.Instance.canvasGame.waitingPanel.Show();
    }

    /// <summary>
    /// The bought product is unlocked, and so is every product its data names it as the unlocker
    /// of; both shops are saved even if the screen was closed meanwhile.
    /// </summary>
    private void purchaseSucceed(string productID)
    {
        GameController.Instance.canvasGame.waitingPanel.Hide();

        if (productID.IndexOf(IAPManager.discountSuffix) > 0)
        {
            productID = productID.Substring(0, productID.Length - IAPManager.discountSuffix.Length);
        }

        ItemsShop shop = SaveManager.Instance.HeroItemsShop;
        GMProductInfo purchasedProduct = shop.findProductInfo(productID);
        if (purchasedProduct == null)
        {
            shop = SaveManager.Instance.VehicleItemsShop;
            purchasedProduct = shop.findProductInfo(productID);
        }

        if (purchasedProduct == null)
        {
            Debug.LogError("Can't find the purchased product - " + productID);
            return;
        }

        purchasedProduct.enabled = true;
        purchasedProduct.isUsed = false;
        for (int i = 0; i < shop.getPInfoCount(); i++)
        {
            if (shop.getPInfo(i).unlockPInfo == purchasedProduct)
                shop.getPInfo(i).enabled = true;
        }

        if (shop == SaveManager.Instance.HeroItemsShop)
        {
            Statistics.SendEvent("CHARACTER", "Buy", purchasedProduct.name, 0);
            GameController.Instance.achievmentsManager.CharacterUnlocked(purchasedProduct, false);
        }
        else
        {
            Statistics.SendEvent("VEHICLE", "Buy", purchasedProduct.name, 0);
            GameController.Instance.achievmentsManager.VehicleUnlocked(purchasedProduct, false);
        }

        SaveManager.Instance.HeroItemsShop.SaveData();
        SaveManager.Instance.VehicleItemsShop.SaveData();

        if (screen == currentScreen.nonDefined)
            return;

        // Recolours the slider's items and shows the new badges.
        slider.ShowInit();
        if (screen == currentScreen.heroesScreen)
            ((HeroesSliderController)slider).SetCanvasNew();
        else
            ((VehiclesSliderController)slider).SetCanvasNew();
        UpdateButtons();
    }

    private void purchaseFailed()
    {
        GameController.Instance.canvasGame.waitingPanel.Hide();
    }

    private void purchaseTimeout()
    {
        GameController.Instance.canvasGame.waitingPanel.Hide();
    }

    /// <summary>
    /// Closes the shop and rebuilds the menu with the current hero and vehicle, as the lottery does.
    /// </summary>
    public void BackButtonPressed()
    {
        UnloadScreen();
        gameObject.SetActive(false);
        GameController.Instance.Restart(false);
        GameController.Instance.canvasGame.splashScreen.Show();
    }
}
