/*
 * On start, takes the shared music player from UIManager, stops it, and plays this level's theme.
 */
using UnityEngine;

public class assignLevelMusic : MonoBehaviour {

    public AudioClip levelTheme;
    [HideInInspector]
    public AudioSource musicPlayer;

    void Start()
    {
        musicPlayer = Locator.Get<UIManager>().musicPlayer;
        musicPlayer.Stop();
        musicPlayer.clip = levelTheme;
        musicPlayer.Play();
    }

    void Update()
    {
    }
}
