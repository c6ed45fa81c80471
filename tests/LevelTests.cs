/*
 * Tests the level scripts: the armor pickup, the suit upgrade, the level music and the door. Each
 * test builds the level with BuildLevel, adds the script under test with its fields set, runs
 * frames and then checks the player, the walker, the footsteps, the UI or the counters. The ad
 * manager and analytics instances keep their counts from one test to the next, so the suit tests
 * compare against values read just before the action.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArmorPickupTests : SceneTest
{
    Pickup_Armor pickup;

    /// <summary>
    /// One frame runs before the collision message and one after, as in a running game; the
    /// defaults start the player at 50 health with no armor.
    /// </summary>
    void CollideWithPickup(bool simpleArmorPiece, float hitPoints = 50, float armorPoints = 0)
    {
        BuildLevel();
        player.hitPoints = hitPoints;
        player.armorPoints = armorPoints;
        pickup = new GameObject("ArmorPickup").AddComponent<Pickup_Armor>();
        pickup.simpleArmorPiece = simpleArmorPiece;
        pickup.healthToAdd = 30;
        pickup.armorToAdd = 40;
        pickup.armorVarforFPS = 0.5f;
        pickup.newJumpSpeed = 6;
        pickup.newWalkSpeed = 5;
        pickup.newSpeed = 9;
        pickup.pickupSound = new AudioClip("Pickup");
        pickup.fullSound = new AudioClip("Full");
        Frames(1);

        pickup.gameObject.SendMessage("OnCollisionEnter", new Collision(player.GetComponent<Collider>()));
        Frames(1);
    }

    /// <summary>
    /// Single fails unless exactly one "One shot audio" object exists, so this also checks that
    /// just one pickup sound played.
    /// </summary>
    static string OneShotClip() => Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "One shot audio").clip.name;

    [Fact]
    public void SuitHealsArmorsAndChangesTheWalker()
    {
        // Health should be 50 + 30 = 80, and armor 40 of a 40 maximum fills the bar to 40 / 40 =
        // 1; the expected speed array follows the order jump, walk, sprint.
        CollideWithPickup(simpleArmorPiece: false);

        Assert.Equal(80, player.hitPoints);
        Assert.Equal(40, player.armorPoints);
        Assert.Equal(40, player.maximumArmorPoints);
        Assert.Equal(0.5f, player.armorVar);
        Assert.True(player.isArmored);
        Assert.True(player.helmetSuit.activeSelf);
        var walker = player.GetComponent<FPSRigidBodyWalker>();
        Assert.Equal(new[] { 6f, 5f, 9f }, new[] { walker.jumpSpeed, walker.walkSpeed, walker.sprintSpeed });
        Assert.Equal("DinoStep", player.GetComponent<Footsteps>().stepSounds.Single().name);
        Assert.True(ui.ArmorUIBar.activeSelf);
        Assert.Equal(1, ui.ArmorUIBar.GetComponent<Image>().fillAmount);
        Assert.Equal("AP: 40", UIInformationManager.Instance.m_ArmorText.text);
        Assert.Equal("Pickup", OneShotClip());
        // A destroyed Unity object converts to false, so this checks that the pickup was used up.
        Assert.False(pickup);
    }

    [Fact]
    public void SimplePieceShowsTheArmorHelmetOnly()
    {
        // The walker's jump speed staying 0 and the step sounds staying null show that the simple
        // piece leaves both alone.
        CollideWithPickup(simpleArmorPiece: true);

        Assert.Equal(40, player.armorPoints);
        Assert.True(player.helmetArmor.activeSelf);
        Assert.False(player.helmetSuit.activeSelf);
        Assert.Equal(0, player.GetComponent<FPSRigidBodyWalker>().jumpSpeed);
        Assert.Null(player.GetComponent<Footsteps>().stepSounds);
    }

    [Fact]
    public void FullHealthStillTakesTheArmor()
    {
        // At 100 health HealPlayer's cap keeps hit points at 100, yet the armor should still be
        // taken and the pickup used up.
        CollideWithPickup(simpleArmorPiece: false, hitPoints: 100);

        Assert.Equal(100, player.hitPoints);
        Assert.Equal(40, player.armorPoints);
        Assert.Equal("Pickup", OneShotClip());
        Assert.False(pickup);
    }

    [Fact]
    public void FullHealthAndArmorPlayTheFullSoundOnly()
    {
        // Armor already equals armorToAdd here, so the test expects nothing applied, the full
        // sound instead of the pickup sound, and the pickup left in place.
        CollideWithPickup(simpleArmorPiece: false, hitPoints: 100, armorPoints: 40);

        Assert.Equal(0, player.maximumArmorPoints);
        Assert.False(player.helmetSuit.activeSelf);
        Assert.Equal("Full", OneShotClip());
        Assert.True(pickup);
    }
}

public class SuitUpgradeTests : SceneTest
{
    SuitUpgrade suit;

    /// <summary>
    /// The canvas starts hidden and is activated only after every field is set; the tests then
    /// expect time to be paused.
    /// </summary>
    void OpenSuitScreen()
    {
        BuildLevel();
        var canvas = Hidden("SuitUpgradeCanvas");
        suit = canvas.AddComponent<SuitUpgrade>();
        suit.suitUpgradeCanvas = canvas;
        suit.newWalkSpeed = 7;
        suit.newSpeed = 12;
        suit.newHealth = 90;
        suit.healthToAdd = 30;
        suit.button1Ad = new GameObject("HealthAd");
        suit.button1Earned = Hidden("HealthEarned");
        suit.button2Ad = new GameObject("SpeedAd");
        suit.button2Earned = Hidden("SpeedEarned");
        canvas.SetActive(true);
    }

    [Fact]
    public void UnpaidBoostShowsAnAdAndApplies()
    {
        OpenSuitScreen();
        Assert.Equal(0, Time.timeScale);
        // The counts are read first because the instances keep them from earlier tests.
        int ads = IronSourceAdManager.Instance.rewardedAdsShown, watches = AnalyticsManager.Instance.ammoWatches;

        // No purchase is set, so this boost goes through the ad, whose reward runs at once.
        suit.SpeedBoost();

        Assert.Equal(ads + 1, IronSourceAdManager.Instance.rewardedAdsShown);
        Assert.Equal(watches + 1, AnalyticsManager.Instance.ammoWatches);
        var walker = player.GetComponent<FPSRigidBodyWalker>();
        Assert.Equal(7, walker.walkSpeed);
        Assert.Equal(12, walker.sprintSpeed);
        Assert.Equal(1, ui.AdsCount);
        Assert.False(suit.button2Ad.activeSelf);
        Assert.True(suit.button2Earned.activeSelf);

        suit.Close();
        Assert.Equal(1, Time.timeScale);
        Assert.False(suit.suitUpgradeCanvas.activeSelf);
    }

    [Fact]
    public void PaidHealthBoostShowsNoAdAndIsNotCounted()
    {
        OpenSuitScreen();
        // The internal setter is reachable here, and the purchase should skip the ad and the
        // analytics count.
        Object.FindObjectOfType<LaunchController>().IAPAmmo = true;
        int ads = IronSourceAdManager.Instance.rewardedAdsShown, watches = AnalyticsManager.Instance.ammoWatches;

        suit.HealthBoost();

        Assert.Equal(ads, IronSourceAdManager.Instance.rewardedAdsShown);
        Assert.Equal(watches, AnalyticsManager.Instance.ammoWatches);
        Assert.Equal(100, player.hitPoints);
        Assert.Equal(0, ui.AdsCount);
        Assert.True(suit.button1Earned.activeSelf);
    }
}

public class LevelMusicTests : SceneTest
{
    [Fact]
    public void LevelPlaysItsTheme()
    {
        BuildLevel();
        var music = new GameObject("LevelMusic").AddComponent<assignLevelMusic>();
        music.levelTheme = new AudioClip("LevelTheme");

        Frames(1);

        // Assert.Same checks that the music player holds this very clip object.
        Assert.Same(music.levelTheme, ui.musicPlayer.clip);
        Assert.True(ui.musicPlayer.isPlaying);
    }
}

public class DoorTests : SceneTest
{
    doorOpen door;
    PlayerTrigger trigger;

    /// <summary>
    /// The door guards area 2, and one enemy of area 3 is always added, so it must not keep the
    /// door locked; the count sets how many area-2 enemies exist.
    /// </summary>
    void BuildDoor(int enemiesOfItsArea)
    {
        BuildLevel();
        var doorObject = new GameObject("Door");
        doorObject.AddComponent<Animation>();
        door = doorObject.AddComponent<doorOpen>();
        door.Area = 2;
        door.checkTimer = 0.5f;
        door.successSound = new AudioClip("Success");
        door.lockIndicator = new GameObject("LockIndicator");
        door.lockIndicator.AddComponent<Renderer>();
        trigger = new GameObject("DoorTrigger").AddComponent<PlayerTrigger>();
        trigger.door = door;
        door.DoorTrigger = trigger;
        new GameObject("OtherAreaEnemy").AddComponent<EnemyAreaID>().areaID = 3;
        for (int i = 0; i < enemiesOfItsArea; i++)
            new GameObject("Enemy").AddComponent<EnemyAreaID>().areaID = 2;
        Frames(1);
    }

    Color Indicator => door.lockIndicator.GetComponent<Renderer>().material.color;

    /// <summary>
    /// Sends the player's collider into the trigger and reports whether the door's opening
    /// animation is now playing.
    /// </summary>
    bool WalkInOpens()
    {
        trigger.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        return door.GetComponent<Animation>().IsPlaying("doorOpenSample1");
    }

    [Fact]
    public void DoorUnlocksOnceItsAreaIsClear()
    {
        BuildDoor(enemiesOfItsArea: 1);
        // Six frames make 0.6 s, longer than the 0.5 s checkTimer, so an area check runs before
        // the asserts.
        Frames(6);
        Assert.Equal(Color.red, Indicator);
        Assert.False(door.unlocked);
        Assert.False(WalkInOpens());

        // Single fails unless exactly one area-2 enemy exists, and destroying it clears the area.
        Object.Destroy(Object.FindObjectsOfType<EnemyAreaID>().Single(e => e.areaID == 2).gameObject);
        Frames(6);
        Assert.Equal(Color.green, Indicator);
        Assert.True(door.unlocked);
        var playerAudio = player.GetComponent<AudioSource>();
        Assert.Same(door.successSound, playerAudio.clip);
        Assert.True(playerAudio.isPlaying);

        // After Stop, six more frames should not replay the success sound, so it plays only once
        // when the door unlocks.
        playerAudio.Stop();
        Frames(6);
        Assert.False(playerAudio.isPlaying);
        Assert.True(WalkInOpens());
    }

    [Fact]
    public void ClearAreaShowsGreenAfterTheFirstFrame()
    {
        // With no area-2 enemies, BuildDoor's single frame is enough to unlock the door.
        BuildDoor(enemiesOfItsArea: 0);

        Assert.Equal(Color.green, Indicator);
        Assert.True(door.unlocked);
    }
}
