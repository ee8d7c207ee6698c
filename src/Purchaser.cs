using UnityEngine;

/// <summary>
/// Buys the locked guns from the app store. Only a paid answer unlocks a gun: it saves
/// "Gun" + id = "yes", the key that weapon4Script and weapon5Script read.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public void BuyGun(int id)
    {
        if (AppStore.Purchase("gun" + id))
        {
            PlayerPrefs.SetString("Gun" + id, "yes");
            PlayerPrefs.Save();
        }
    }
}
