// Stand-in for the analytics service, which is not here: it counts the ammo video watches and
// logs the figure that it would send.
using UnityEngine;

public class AnalyticsManager
{
    public static AnalyticsManager Instance { get; } = new AnalyticsManager();

    public int ammoWatches;

    public void IncrementAmmoWatches() => ammoWatches++;

    public void SendOffAmmoVideos() => Debug.Log("Analytics: ammo videos watched " + ammoWatches);
}
