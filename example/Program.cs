// An example run that does the engine's part for the scripts in src/. It builds each scene as
// Unity would load it, runs frames of 0.1 s, delivers what the player and the device do, and
// prints the results.
using System;
using System.Linq;
using PartaGames.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Each frame is a fixed 0.1 s step, so Frames(10) moves the scripts on by one second of game time
// while timeScale is 1.
void Frames(int count)
{
    for (int i = 0; i < count; i++)
        EngineLoop.RunFrame(0.1f);
}

// Objects made this way start inactive, so activeSelf reads false until a script calls
// SetActive(true) on them.
GameObject Hidden(string name)
{
    var gameObject = new GameObject(name);
    gameObject.SetActive(false);
    return gameObject;
}

// SceneManager.LoadScene sets this index, so it reads 0 until the permission flow loads the level.
int SceneIndex() => SceneManager.GetActiveScene().buildIndex;

// Joins the names of the given dialogs that are themselves active, in the order given, and gives
// an empty string when none are active.
string Shown(params GameObject[] dialogs) => string.Join(", ", dialogs.Where(d => d.activeSelf).Select(d => d.name));

// Scene 0: the permission flow.
var flow = new GameObject("PermissionFlow").AddComponent<PermissionFlowController>();
// Neither permission has been granted or denied yet, so the flow has to ask for both.
flow.requiredPermissions = new[] { "android.permission.CAMERA", "android.permission.RECORD_AUDIO" };
// The array's order matches the four dialog fields set below, so Shown can report all of them in
// one line.
var dialogs = new[] { Hidden("SoftAsk"), Hidden("SecondAsk"), Hidden("UnableToContinue"), Hidden("Loading") };
flow.softAskDialog = dialogs[0];
flow.secondAskDialog = dialogs[1];
flow.unableToContinueDialog = dialogs[2];
flow.loadingMessageDialog = dialogs[3];
// One frame lets the controller make its first check, and the permission tests expect the soft ask
// to show when nothing is granted.
Frames(1);
Console.WriteLine($"scene {SceneIndex()}: shown {Shown(dialogs)}");

// With this set, PermissionGranterUnity grants each requested permission that is neither granted
// already nor denied twice.
PermissionGranterUnity.UserAllowsPrompt = true;
flow.OnAllowButtonPressed();
Frames(1);
// Losing focus and getting it back mirrors the system prompt covering the app and then closing;
// the flow checks the permissions again when focus returns.
flow.gameObject.SendMessage("OnApplicationFocus", false);
flow.gameObject.SendMessage("OnApplicationFocus", true);
// The flow tests expect this saved count of real prompts to be 1 after a single allowed prompt.
Console.WriteLine($"allowed: asked {PlayerPrefs.GetInt("PermissionRealAskCount")}, shown {Shown(dialogs)}");
// The tests expect the loading dialog and then scene 1 after two frames; LoadScene removes every
// object, so the level below is built from scratch.
Frames(2);

// Scene 1: the level.
Console.WriteLine($"scene {SceneIndex()}");
// The tag matters, because PlayerTrigger acts only on colliders tagged Player.
var playerObject = new GameObject("Player") { tag = "Player" };
var player = playerObject.AddComponent<FPSPlayer>();
// The armor tests expect health to rise by healthToAdd up to the cap of 100, so 60 + 25 should
// give 85 here.
player.hitPoints = 60;
player.helmetArmor = Hidden("HelmetArmor");
player.helmetSuit = Hidden("HelmetSuit");
var walker = playerObject.AddComponent<FPSRigidBodyWalker>();
// The armor pickup and the suit upgrade overwrite these speeds, and the prints after the pickup
// and after the boost show the new values.
walker.walkSpeed = 4;
walker.sprintSpeed = 8;
walker.jumpSpeed = 3;
var footsteps = playerObject.AddComponent<Footsteps>();
// SetDinoSteps swaps stepSounds for dinoStepSounds, so the name of the first step clip shows
// whether the pickup switched them.
footsteps.stepSounds = new[] { new AudioClip("Step") };
footsteps.dinoStepSounds = new[] { new AudioClip("DinoStep") };
// The door tests expect the success sound on this AudioSource, and this collider stands for the
// player in the collision and trigger messages.
var playerAudio = playerObject.AddComponent<AudioSource>();
var playerCollider = playerObject.AddComponent<Collider>();

var ui = new GameObject("UI").AddComponent<UIManager>();
ui.ArmorUIBar = Hidden("ArmorBar");
// SetArmor reads an Image from the bar, so the bar needs one.
ui.ArmorUIBar.AddComponent<Image>();
ui.musicPlayer = new GameObject("MusicPlayer").AddComponent<AudioSource>();
// UIInformationManager sets its static Instance in Awake, and the armor print below reads the text
// through it.
new GameObject("UIInformation").AddComponent<UIInformationManager>().m_ArmorText = new GameObject("ArmorText").AddComponent<Text>();
// The store reports no purchases, so the suit boost takes the rewarded-ad path.
new GameObject("Store").AddComponent<LaunchController>();
// The music test expects this theme to become the UI music player's clip, playing, after one
// frame.
new GameObject("LevelMusic").AddComponent<assignLevelMusic>().levelTheme = new AudioClip("Level1Theme");

var backgroundObject = new GameObject("Background");
var background = backgroundObject.AddComponent<RawImage>();
var scroll = backgroundObject.AddComponent<AnimatedBackground>();
scroll.speedX = 0.2f;
scroll.speedY = 0.1f;

var iconObject = new GameObject("Icon");
var iconImage = iconObject.AddComponent<Image>();
var icon = iconObject.AddComponent<IconNavigation>();
icon.destination = new GameObject("IconDestination").transform;
icon.destination.position = new Vector3(0, 100, 0);
icon.speed = 10;
icon.timeToDisappear = 1;

// simpleArmorPiece is left false, so this is the full suit pickup, which the armor tests expect to
// show the suit helmet, change the walker speeds and switch to dino steps.
var pickup = new GameObject("ArmorPickup").AddComponent<Pickup_Armor>();
pickup.healthToAdd = 25;
pickup.armorToAdd = 50;
pickup.armorVarforFPS = 0.5f;
pickup.newJumpSpeed = 6;
pickup.newWalkSpeed = 5;
pickup.newSpeed = 10;
pickup.pickupSound = new AudioClip("ArmorPickup");

var doorObject = new GameObject("Door");
var doorAnimation = doorObject.AddComponent<Animation>();
var door = doorObject.AddComponent<doorOpen>();
door.Area = 1;
door.checkTimer = 0.5f;
door.successSound = new AudioClip("DoorUnlocked");
door.lockIndicator = new GameObject("LockIndicator");
var lockRenderer = door.lockIndicator.AddComponent<Renderer>();
door.DoorTrigger = new GameObject("DoorTrigger").AddComponent<PlayerTrigger>();
door.DoorTrigger.door = door;
var enemies = new[] { new GameObject("Enemy1"), new GameObject("Enemy2") };
foreach (var enemy in enemies)
    enemy.AddComponent<EnemyAreaID>().areaID = 1;

var suitCanvas = Hidden("SuitUpgradeCanvas");
var suit = suitCanvas.AddComponent<SuitUpgrade>();
suit.suitUpgradeCanvas = suitCanvas;
suit.newWalkSpeed = 7;
suit.newSpeed = 14;
suit.button2Ad = new GameObject("SpeedAd");
suit.button2Earned = Hidden("SpeedEarned");

Frames(1);
Console.WriteLine($"music: {ui.musicPlayer.clip.name}, playing {ui.musicPlayer.isPlaying}");
// With both area-1 enemies still alive, the door tests expect a red indicator and a locked door.
Console.WriteLine($"door: indicator {lockRenderer.material.color}, unlocked {door.unlocked}");

// The icon test expects it to fly for timeToDisappear seconds and then hide back at its start;
// five frames is halfway through that second and ten frames is all of it.
icon.MoveIcon();
Frames(5);
Console.WriteLine($"icon flying: position {iconObject.transform.position}, visible {iconImage.enabled}");
Frames(5);
Console.WriteLine($"icon after {icon.timeToDisappear} s: position {iconObject.transform.position}, visible {iconImage.enabled}");

// The collision carries the player's collider, and the frame after it matches the order the armor
// tests use.
pickup.gameObject.SendMessage("OnCollisionEnter", new Collision(playerCollider));
Frames(1);
Console.WriteLine($"armor pickup: health {player.hitPoints}, armor {player.armorPoints}/{player.maximumArmorPoints}, suit helmet {player.helmetSuit.activeSelf}, text \"{UIInformationManager.Instance.m_ArmorText.text}\"");
// Casting the pickup to bool uses Unity's object check, which reads false once the pickup has been
// destroyed.
Console.WriteLine($"walker: walk {walker.walkSpeed}, sprint {walker.sprintSpeed}, jump {walker.jumpSpeed}, steps {footsteps.stepSounds[0].name}, pickup left {(bool)pickup}");

foreach (var enemy in enemies)
    UnityEngine.Object.Destroy(enemy);
// Six frames of 0.1 s outlast the 0.5 s checkTimer, so at least one area check runs after both
// enemies are gone.
Frames(6);
// The trigger opens the door only once it is unlocked, so this entry has to come after that check.
door.DoorTrigger.gameObject.SendMessage("OnTriggerEnter", playerCollider);
Console.WriteLine($"door: indicator {lockRenderer.material.color}, unlocked {door.unlocked}, sound {playerAudio.clip.name}, opening {doorAnimation.IsPlaying("doorOpenSample1")}");

// The suit tests expect activating the canvas to set timeScale to 0 and Close to set it back to 1.
suitCanvas.SetActive(true);
Console.WriteLine($"suit screen open: time scale {Time.timeScale}");
// With no purchase the boost shows an ad, and the ad manager calls the reward at once, so the new
// speeds and counters print straight after.
suit.SpeedBoost();
Console.WriteLine($"speed boost: walk {walker.walkSpeed}, sprint {walker.sprintSpeed}, ads count {ui.AdsCount}, earned {suit.button2Earned.activeSelf}, ads shown {IronSourceAdManager.Instance.rewardedAdsShown}, analytics watches {AnalyticsManager.Instance.ammoWatches}");
suit.Close();
Console.WriteLine($"suit screen closed: time scale {Time.timeScale}, canvas shown {suitCanvas.activeSelf}");
// Eighteen frames of 0.1 s ran while the background existed, so at the menu test's rate of speed
// times time the origin should be near (0.36, 0.18) with the size unchanged.
Console.WriteLine($"background uv: {background.uvRect}");
