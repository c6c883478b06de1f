/*
 * Plays background music from one object that survives scene loads; a second copy is destroyed in
 * Awake. The menu track starts once each time the main menu is active with the loaded flag set,
 * and other scripts set that flag before loading a scene. Game scenes call playMusic. Both tracks
 * share a single AudioSource, so starting one replaces the other.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	private static AudioManager instance;
	[SerializeField]
	private AudioClip musicTrack1;
	[SerializeField]
	private AudioClip musicTrack2;
	private List<AudioSource> sources = new List<AudioSource>();
	public bool loaded;

	public static AudioManager Instance {
		get {
			return instance;
		}
	}

	private void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
		// Set on every Awake so the menu track can start on the first frame the main menu is
		// active.
		loaded = true;
	}

	private void Update() {
		if (SceneManager.GetActiveScene ().name == "MainMenu" && loaded) {
			// Cleared first so the menu track starts once, not on every frame the menu scene stays
			// active.
			loaded = false;
			playMenuMusic();
		}
	}

	public void playMusic() {
		PlaySound (musicTrack1);
	}

	public void playMenuMusic() {
		PlaySound (musicTrack2);
	}

	private void PlaySound(AudioClip clip) {
		AudioSource source = GetAudioSource ();
		source.clip = clip;
		GetAudioSource ().Play ();
	}

	/// <summary>
	/// Reuses the AudioSource already on this object and adds one only if none exists.
	/// </summary>
	private AudioSource GetAudioSource() {
		AudioSource source = gameObject.GetComponent<AudioSource> ();

		if (source == null) {
			source = gameObject.AddComponent<AudioSource> ();
			sources.Add (source);

		}

		return source;
	}
}
