/*
 * Tests the menu scripts: the scrolling background, the flying icon and the permission flow. For
 * the flow, PermissionGranterUnity answers as the device and the Android classes record the calls
 * made on them. Granted permissions, denials and PlayerPrefs are static and outlive each test, so
 * each flow test uses its own permission names and resets the ask count. A flow test presses the
 * controller's buttons, sends focus or pause messages as the app returns from the prompt, and
 * checks which dialog is active or which scene loaded.
 */
using PartaGames.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void BackgroundScrollsItsOriginByItsSpeed()
    {
        var background = new GameObject("Background");
        var image = background.AddComponent<RawImage>();
        // A width and height other than 1 show that scrolling leaves the size alone.
        image.uvRect = new Rect(0, 0, 2, 3);
        var scroll = background.AddComponent<AnimatedBackground>();
        scroll.speedX = 0.5f;
        scroll.speedY = -1;

        Frames(2);

        // Two frames make 0.2 s, so x moves 0.5 × 0.2 = 0.1 and y moves -1 × 0.2 = -0.2, compared
        // to 4 decimal places.
        Assert.Equal(0.1f, image.uvRect.x, 4);
        Assert.Equal(-0.2f, image.uvRect.y, 4);
        Assert.Equal(2, image.uvRect.width);
        Assert.Equal(3, image.uvRect.height);
    }

    [Fact]
    public void IconFliesThenHidesBackAtItsStart()
    {
        var iconObject = new GameObject("Icon");
        var image = iconObject.AddComponent<Image>();
        var icon = iconObject.AddComponent<IconNavigation>();
        icon.destination = new GameObject("Destination").transform;
        icon.destination.position = new Vector3(0, 100, 0);
        icon.speed = 10;
        icon.amplitudeX = 0;
        icon.timeToDisappear = 1;
        Frames(1);
        // Before MoveIcon runs, the icon is hidden.
        Assert.False(image.enabled);

        icon.MoveIcon();
        Frames(3);
        Assert.True(image.enabled);
        // After three frames the icon is expected visible at height 40 on its way to the
        // destination at 100.
        Assert.Equal(40, iconObject.transform.position.y, 3);

        // Seven more frames make ten in total, the full 1 s timeToDisappear.
        Frames(7);
        Assert.False(image.enabled);
        // The == here is the vector comparison that allows a tolerance of 1e-5.
        Assert.True(iconObject.transform.position == new Vector3(0, 0, 0));
    }
}

public class PermissionFlowTests : SceneTest
{
    PermissionFlowController flow;

    // Each test asks for permissions of its own, as the device keeps its answers.
    void StartFlow(params string[] permissions)
    {
        // The ask count lives in static PlayerPrefs, so it is reset to keep one test's prompts out
        // of the next test's count.
        PlayerPrefs.SetInt("PermissionRealAskCount", 0);
        flow = new GameObject("PermissionFlow").AddComponent<PermissionFlowController>();
        flow.requiredPermissions = permissions;
        flow.softAskDialog = Hidden("SoftAsk");
        flow.secondAskDialog = Hidden("SecondAsk");
        flow.unableToContinueDialog = Hidden("UnableToContinue");
        flow.loadingMessageDialog = Hidden("Loading");
        Frames(1);
    }

    // Allow pressed, the system prompt answered, then the app has focus again.
    void AllowAndAnswer(bool userAllows, string focusMessage = "OnApplicationFocus")
    {
        PermissionGranterUnity.UserAllowsPrompt = userAllows;
        flow.OnAllowButtonPressed();
        Frames(1);
        // The value sent is true for OnApplicationFocus (focus regained) and false for
        // OnApplicationPause (no longer paused), so both messages mean the app is back.
        flow.gameObject.SendMessage(focusMessage, focusMessage == "OnApplicationFocus");
    }

    void AssertNextSceneLoads()
    {
        // The loading dialog should show first, and the scene should change two frames later.
        Assert.True(flow.loadingMessageDialog.activeSelf);
        Frames(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AllowedPromptLoadsTheNextScene()
    {
        StartFlow("test.ALLOWED_A", "test.ALLOWED_B");
        Assert.True(flow.softAskDialog.activeSelf);

        AllowAndAnswer(true);

        Assert.Equal(1, PlayerPrefs.GetInt("PermissionRealAskCount"));
        AssertNextSceneLoads();
    }

    [Fact]
    public void GrantedPermissionsSkipTheAsk()
    {
        // Granting through the settings before the flow starts should skip the soft ask.
        PermissionGranterUnity.GrantInSettings("test.GRANTED");
        StartFlow("test.GRANTED");

        Assert.False(flow.softAskDialog.activeSelf);
        AssertNextSceneLoads();
    }

    [Fact]
    public void DenialsAskAgainThenCannotContinueUntilSettingsGrant()
    {
        StartFlow("test.DENIED");
        // Denying the soft ask should lead to the second ask.
        flow.OnDenyButtonPressed();
        Assert.True(flow.secondAskDialog.activeSelf);

        // After one denial the rationale still applies, so the second ask stays up.
        AllowAndAnswer(false);
        Assert.True(flow.secondAskDialog.activeSelf);

        // The second denial ends the rationale and stops further prompts, so the flow should give
        // up and show the unable-to-continue dialog.
        AllowAndAnswer(false, "OnApplicationPause");
        Assert.False(flow.secondAskDialog.activeSelf);
        Assert.True(flow.unableToContinueDialog.activeSelf);

        // A grant from the settings followed by focus returning should let the flow move on.
        PermissionGranterUnity.GrantInSettings("test.DENIED");
        flow.gameObject.SendMessage("OnApplicationFocus", true);
        AssertNextSceneLoads();
    }

    [Fact]
    public void MissingDialogsAreLoggedAndTheFlowAsksAtOnce()
    {
        PermissionGranterUnity.UserAllowsPrompt = true;
        flow = new GameObject("PermissionFlow").AddComponent<PermissionFlowController>();
        flow.requiredPermissions = new[] { "test.UNSET_DIALOGS" };

        // Logged returns the console text written during the action; the "Error: " prefix is how
        // LogError writes here.
        Assert.Contains("Error: PERM", Logged(() => Frames(2)));

        // UserAllowsPrompt is true, so the prompt asked at once grants the permission, and focus
        // returning moves the flow to scene 1.
        flow.gameObject.SendMessage("OnApplicationFocus", true);
        Frames(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SettingsButtonAsksAndroidForTheAppPage()
    {
        StartFlow("test.SETTINGS");

        string log = Logged(flow.OnSettingsButtonPressed);

        // The expected text follows how the Android classes here record calls: the class name with
        // its arguments, the Uri as scheme:ssp, then ".method(args)" for each call made.
        Assert.StartsWith("startActivity: android.content.Intent(android.settings.APPLICATION_DETAILS_SETTINGS, android.net.Uri(package:" + Application.identifier + "))", log);
        Assert.Contains(".addCategory(android.intent.category.DEFAULT).setFlags(268435456)", log);
    }
}
