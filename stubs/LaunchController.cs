// Stand-in for the game's store, which is not here: nothing is bought, so both purchases read
// false. Only a test's own call may set them.
using UnityEngine;

public class LaunchController : MonoBehaviour
{
    public bool IAPAmmo { get; internal set; }
    public bool NoAds { get; internal set; }
}
