/*
 * Holds UI references and an ad count; SetArmor fills the armor bar to armor / maxArmor, so 20 of
 * 40 gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject ArmorUIBar;
    public int AdsCount;
    public AudioSource musicPlayer;

    public void SetArmor(float armor, float maxArmor)
    {
        ArmorUIBar.GetComponent<Image>().fillAmount = armor / maxArmor;
    }
}
