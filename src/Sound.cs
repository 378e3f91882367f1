using UnityEngine;

public class Sound : MonoBehaviour {
	
	/// <summary>
	/// The player's sound setting, toggled from the options screens.
	/// </summary>
	public static bool isON = true;
	
	private static AudioSource music;
	
	void Awake () {
		// Persists across scene loads, so the music and its setting carry over to the stages.
		DontDestroyOnLoad(this.gameObject);
		music = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// The music plays only while the sound is on; with no music source the call does nothing.
	/// </summary>
	public static void StartPlaying ()
	{
		if(music != null && isON)
		{
			music.Play();
		}
	}
	
	public static void StopPlaying ()
	{
		if(music != null)
		{
			music.Stop();
		}
	}
}
