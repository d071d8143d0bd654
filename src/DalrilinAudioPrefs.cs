/*
 * Keeps three on/off switches, stored as 1 or 0, and three float volumes in PlayerPrefs under keys
 * beginning with DalrilinAudio. Every getter reads PlayerPrefs afresh, with nothing cached, and
 * any stored switch value other than 1 reads as off. Volumes are stored exactly as given, with no
 * clamping.
 */
using UnityEngine;

/// <summary>
/// The saved audio settings: each channel is on and at full volume until changed.
/// </summary>
public static class DalrilinAudioPrefs
{
	public static bool Music
	{
		get { return PlayerPrefs.GetInt("DalrilinAudioMusic", 1) == 1; }
		set { PlayerPrefs.SetInt("DalrilinAudioMusic", value ? 1 : 0); }
	}
	
	public static bool Sound
	{
		get { return PlayerPrefs.GetInt("DalrilinAudioSound", 1) == 1; }
		set { PlayerPrefs.SetInt("DalrilinAudioSound", value ? 1 : 0); }
	}
	
	public static bool Voice
	{
		get { return PlayerPrefs.GetInt("DalrilinAudioVoice", 1) == 1; }
		set { PlayerPrefs.SetInt("DalrilinAudioVoice", value ? 1 : 0); }
	}
	
	public static float MusicVolume
	{
		get { return PlayerPrefs.GetFloat("DalrilinAudioMusicVolume", 1); }
		set { PlayerPrefs.SetFloat("DalrilinAudioMusicVolume", value); }
	}
	
	public static float SoundVolume
	{
		get { return PlayerPrefs.GetFloat("DalrilinAudioSoundVolume", 1); }
		set { PlayerPrefs.SetFloat("DalrilinAudioSoundVolume", value); }
	}
	
	public static float VoiceVolume
	{
		get { return PlayerPrefs.GetFloat("DalrilinAudioVoiceVolume", 1); }
		set { PlayerPrefs.SetFloat("DalrilinAudioVoiceVolume", value); }
	}
}
