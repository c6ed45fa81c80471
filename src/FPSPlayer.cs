/*
 * Holds the player's health, armor values and helmet objects; HealPlayer adds to hitPoints and
 * caps them at maximumHitPoints, so 60 + 50 gives 100.
 */
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100.0f;
    public float maximumHitPoints = 100.0f;

    public float armorPoints;
    public float maximumArmorPoints;
    public float armorVar;
    public bool isArmored;

    public GameObject helmetArmor;
    public GameObject helmetSuit;

    public void HealPlayer(float healAmt)
    {
        hitPoints += healAmt;
        if (hitPoints > maximumHitPoints)
        {
            hitPoints = maximumHitPoints;
        }
    }
}
