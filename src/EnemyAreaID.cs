/*
 * Marks an enemy with the number of the area it belongs to.
 */
using UnityEngine;

public class EnemyAreaID : MonoBehaviour
{
    public int areaID;
}
