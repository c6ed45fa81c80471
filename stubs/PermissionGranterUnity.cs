// Stand-in for the Android permission plug-in and the device behind it. There is no Android here:
// the user's answer to the system prompt is the host's setting UserAllowsPrompt. As on Android,
// the rationale shows after one denial and not after two, and a permission denied twice is not
// prompted for again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PartaGames.Android
{
    public static class PermissionGranterUnity
    {
        public static bool UserAllowsPrompt;

        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly Dictionary<string, int> denials = new Dictionary<string, int>();

        public static bool IsPermissionGranted(string permission) => granted.Contains(permission);

        public static bool ShouldShowRequestPermissionRationale(string permission) => !granted.Contains(permission) && Denials(permission) == 1;

        public static void GrantPermissions(string[] permissions, Action<bool> callback)
        {
            foreach (var permission in permissions.Where(p => !granted.Contains(p) && Denials(p) < 2))
            {
                if (UserAllowsPrompt)
                    granted.Add(permission);
                else
                    denials[permission] = Denials(permission) + 1;
            }
            callback?.Invoke(permissions.All(granted.Contains));
        }

        // What the user does on the app's page in the system settings.
        public static void GrantInSettings(string permission) => granted.Add(permission);

        static int Denials(string permission) => denials.TryGetValue(permission, out int count) ? count : 0;
    }
}
