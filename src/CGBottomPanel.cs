using UnityEngine;

/// <summary>
/// Bottom bar of the pre-start menu with the buttons that open the hero and vehicle shops.
/// </summary>
public class CGBottomPanel : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShopHeroesButtonPressed()
    {
        GameController.Instance.itemsShop.ShowHeroes();
    }

    public void ShopVehiclesButtonPressed()
    {
        GameController.Instance.itemsShop.ShowVehicles();
    }
}
