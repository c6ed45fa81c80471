/*
 * Marks the door unlocked once no enemies of its Area remain in the scene. CheckEnemies collects
 * every EnemyAreaID whose areaID matches Area, and Update clears that list and reruns the check
 * every checkTimer seconds. When none are found, the lock indicator turns green and the success
 * sound plays once through the player's AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class doorOpen : MonoBehaviour 
{
	FPSPlayer player;
	EnemyAreaID[] enemiesInArea;

	public AudioClip successSound;
	bool played;

	public int Area;
	public float timer;
	public float checkTimer;

	Animation anim;

	public bool unlocked;

	[SerializeField]
	public List<GameObject> areaEnemies = new List<GameObject>();

	public GameObject lockIndicator;

	public PlayerTrigger DoorTrigger;

	void Start ()
	{
		anim = GetComponent<Animation>();
		player = Locator.Get<FPSPlayer> ();
		lockIndicator.GetComponent<Renderer>().material.color = Color.red;
		CheckEnemies ();
	}

	public void CheckEnemies()
	{
		enemiesInArea = FindObjectsOfType<EnemyAreaID>();
		for (int i = 0; i < enemiesInArea.Length; i++) 
		{
			if (enemiesInArea [i].areaID == Area) 
			{
				areaEnemies.Add (enemiesInArea [i].gameObject);
			}
		}

		if (areaEnemies.Count == 0) 
		{
			lockIndicator.GetComponent<Renderer>().material.color = Color.green;
			unlocked = true;

			if (played == false)
			{
				AudioSource playerAudio = player.GetComponent<AudioSource> ();
				playerAudio.clip = successSound;
				playerAudio.Play ();
				played = true;
			}
		}
	}
	
	void Update () 
	{
		timer += Time.deltaTime;
		if (timer >= checkTimer) 
		{
			// Clearing first keeps enemies from being added again on every check.
			areaEnemies.Clear ();
			CheckEnemies ();
			timer = 0;
		}

	}

	public void OpenDoor()
	{
		anim.Play ("doorOpenSample1");
	}
}
