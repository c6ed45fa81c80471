using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PartaGames.Android;
using System;
using UnityEngine.UI;

/// <summary>
/// Basic script to handle permission flow in your game: soft-ask, hard-ask, show rationale, etc.
/// Uses <see cref="PermissionGranterUnity"/> to check on permissions and ask for them.
/// Requires Android SDK 23 (Android 6) in order to ask for permissions.
/// </summary>
[RequireComponent(typeof(Image))]
public class PermissionFlowController : MonoBehaviour
{
    [Space]
    public bool logInfo = false;

    [Space]
    [Tooltip("What permissions do I need to continue. These permissions will be requested.")]
    public string[] requiredPermissions;

    [Space]
    public GameObject softAskDialog;
    public GameObject secondAskDialog;
    public GameObject unableToContinueDialog;
    public GameObject loadingMessageDialog;

    const string unityPlayerClass = "com.unity3d.player.UnityPlayer";

    bool showingHardAskDialog;
    int askCount;
    const string askCountPref = "PermissionRealAskCount";

    bool loadingNextScene;

    void Start ()
    {
        if (secondAskDialog == null || unableToContinueDialog == null || loadingMessageDialog == null)
        {
            Debug.LogError("PERM: <color=red>IMPORTANT. The permission flow controller has not been fully set up</color>");
        }
        else if (softAskDialog == null)
        {
            Debug.LogWarning("<color=red>PERM: The permission flow controller will not be able to show a 'soft ask' dialog. Fix this if it is not intentional.</color>");
        }

        HideAllDialogs();

        if (logInfo)
            Debug.Log("PERM: Started permission flow controller.");

        // if we don't need permissions - load next scene
        if (AreAllPermissionsGranted())
        {
            if (logInfo)
                Debug.Log("PERM: We already have permission; starting next scene.");

            LoadNextScene();
            return;
        }

        askCount = PlayerPrefs.GetInt(askCountPref, 0);

        // show soft-ask, or ask at once when there is none
        if (softAskDialog != null)
            ShowDialog(softAskDialog);
        else
            ActuallyAskForPermissions();
    }

    /// <summary>
    /// Checks <see cref="PermissionGranterUnity"/> whether the user has allowed all permissions.
    /// </summary>
    /// <returns><c>true</c>, if all permissions were granted, <c>false</c> otherwise.</returns>
    bool AreAllPermissionsGranted()
    {
        // Starting at true means an empty list counts as fully granted, so Start moves straight on
        // to the next scene.
        bool allPermissionsGranted = true;

        for (int i = 0; i < requiredPermissions.Length; i++)
        {
            var isGranted = PermissionGranterUnity.IsPermissionGranted(requiredPermissions[i]);
            allPermissionsGranted &= isGranted;

            if (logInfo)
                Debug.LogFormat("PERM: We{0}have permission to use {1}", isGranted ? " " : " do not ", requiredPermissions[i]);
        }

        return allPermissionsGranted;
    }

    /// <summary>
    /// Shows whether we should show the dialog saying why we need the permission
    /// </summary>
    /// <returns><c>true</c>, if <see cref="PermissionGranterUnity"/> says the rationale should be shown for every permission, <c>false</c> otherwise.</returns>
    bool ShouldShowAllRequestRationales()
    {
        // Starting at true makes an empty permission list count as "show rationale" and lets one
        // false result turn the whole answer false.
        bool showRationales = true;

        for (int i = 0; i < requiredPermissions.Length; i++)
        {
            var shouldShowRationale = PermissionGranterUnity.ShouldShowRequestPermissionRationale(requiredPermissions[i]);
            showRationales &= shouldShowRationale;

            if (logInfo)
                Debug.LogFormat("PERM: We should{0} show the rationale to use {1}", shouldShowRationale ? string.Empty : " not", requiredPermissions[i]);
        }

        return showRationales;
    }

    /// <summary>
    /// Loads the next game scene if appropriate, otherwise does nothing.
    /// </summary>
    void LoadNextScene()
    {
        // Resuming can fire both OnApplicationFocus and OnApplicationPause, and each one checks
        // the permissions. This guard keeps the scene load from starting twice.
        if (loadingNextScene)
            return;
            
        loadingNextScene = true;
        StartCoroutine("LoadNextSceneCoroutine");
    }

    IEnumerator LoadNextSceneCoroutine()
    {
        HideAllDialogs();
        ShowDialog(loadingMessageDialog);
     
        // Waiting two frames lets the loading dialog render before the scene load blocks.
        yield return null;
        yield return null;

        int thisLevel = SceneManager.GetActiveScene().buildIndex;
        // This requires the next scene to sit directly after this one in the build settings.
        SceneManager.LoadScene(thisLevel + 1);
    }

    /// <summary>
    /// Shows a dialog, if it isn't null.
    /// </summary>
    /// <param name="dialog">Dialog GameObject to show.</param>
    void ShowDialog(GameObject dialog)
    {
        // A null dialog is skipped silently.
        if (dialog != null)
        {
            if (logInfo)
                Debug.LogFormat("PERM: Showing dialog \"{0}\"", dialog.name);

            dialog.SetActive(true);
        }
    }

    /// <summary>
    /// Hides a dialog, if it isn't null.
    /// </summary>
    /// <param name="dialog">Dialog GameObject to hide.</param>
    void HideDialog(GameObject dialog)
    {
        if (dialog != null)
        {
            dialog.SetActive(false);
        }
    }

    void HideAllDialogs()
    {
        HideDialog(softAskDialog);
        HideDialog(secondAskDialog);
        HideDialog(unableToContinueDialog);
        HideDialog(loadingMessageDialog);
    }

    /// <summary>
    /// Determines whether to soft-ask again or show a 'you need to accept these permission request' dialog.
    /// </summary>
    void GiveUserAnotherChance()
    {
        // A zero count means the system prompt has never been shown on this device. Once it has
        // been shown, Android reports the rationale as true only while a denied permission may
        // still be requested. If it is false after a denial, the system will not prompt again, so
        // only app settings can grant it.
        bool neverAskedBefore = askCount == 0;
        bool shouldShowAllRequestRationales = ShouldShowAllRequestRationales();

        bool askAgain = neverAskedBefore || shouldShowAllRequestRationales;

        if (logInfo)
        {
            Debug.LogFormat("PERM: Giving user another chance to grant permissions. Have never asked = {0}; should show rationale = {1}",
                neverAskedBefore, shouldShowAllRequestRationales);
        }

        if (askAgain)
        {
            ShowDialog(secondAskDialog);
        }
        else
        {
            // Show a dialog telling the user to enable permissions (this gives the option to go to mobile settings)
            ShowDialog(unableToContinueDialog);
        }
    }

    /// <summary>
    /// Called by the UI
    /// </summary>
    public void OnAllowButtonPressed()
    {
        if (logInfo)
            Debug.Log("PERM: User 'allows' permissions (in theory)");

        HideDialog(softAskDialog);
        ActuallyAskForPermissions();
    }

    /// <summary>
    /// Called by the UI
    /// </summary>
    public void OnDenyButtonPressed()
    {
        if (logInfo)
            Debug.Log("PERM: User 'denies' permissions (in theory)");

        HideDialog(softAskDialog);
        GiveUserAnotherChance();
    }

    void ActuallyAskForPermissions()
    {
        StartCoroutine("ActuallyAskForPermissionsCoroutine");
    }

    IEnumerator ActuallyAskForPermissionsCoroutine()
    {
        // The count is saved before the prompt appears, so it survives a restart. Start then reads
        // a nonzero count, and GiveUserAnotherChance relies on the rationale instead.
        askCount++;
        PlayerPrefs.SetInt(askCountPref, askCount);

        HideAllDialogs();
        
        // The dialogs get one frame to disappear before the system prompt covers the game.
        yield return null;

        // This is set only once the prompt is about to show. Focus changes before this point then
        // check grants without offering a second chance.
        showingHardAskDialog = true;

        if (logInfo)
            Debug.Log("PERM: Actually asking user for permissions.");

        // No callback is passed. The result is detected when focus returns and
        // CheckToSeeIfUserSuppliedPermissions runs.
        PermissionGranterUnity.GrantPermissions(requiredPermissions, null);
    }

    /// <summary>
    /// Tries to go to the android settings so user can enable permissions
    /// </summary>
    public void OnSettingsButtonPressed()
    {
        if (logInfo)
            Debug.Log("PERM: User pressed the 'settings' button");

        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass(unityPlayerClass))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string packageName = currentActivity.Call<string>("getPackageName");
                using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
                using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null))
                using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uriObject))
                {
                    intentObject.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                    // 0x10000000 is Intent.FLAG_ACTIVITY_NEW_TASK.
                    intentObject.Call<AndroidJavaObject>("setFlags", 0x10000000);
                    currentActivity.Call("startActivity", intentObject);
                }
            }
        }
        catch (Exception e)
        {
            // A failure to open settings is logged, and the dialog currently shown stays up.
            Debug.LogException(e);
        }
    }

    // The permission response is checked when the application regains focus or resumes
    private void OnApplicationFocus(bool hasFocus)
    {
        if (logInfo)
            Debug.LogFormat("PERM: OnApplicationFocus({0})", hasFocus);

        if (hasFocus)
        {
            CheckToSeeIfUserSuppliedPermissions();
        }
    }
    
    void OnApplicationPause(bool paused)
    {
        if (logInfo)
            Debug.LogFormat("PERM: OnApplicationPause({0})", paused);

        if (!paused)
        {
            CheckToSeeIfUserSuppliedPermissions();
        }
    }

    /// <summary>
    /// Checks to see if we have all the permissions we need
    /// </summary>
    void CheckToSeeIfUserSuppliedPermissions()
    {
        if (AreAllPermissionsGranted())
        {
            LoadNextScene();
        }
        else if (showingHardAskDialog)
        {
            // The flag is cleared first, so each system prompt leads to at most one retry dialog.
            // Later focus changes, such as returning from settings, only re-check the grants.
            showingHardAskDialog = false;
            GiveUserAnotherChance();
        }
    }
}
