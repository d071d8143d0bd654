/*
 * Plays music, sound effects and voice clips by adding a new AudioSource for each play, using
 * clips that Awake registers by name from the three inspector lists. Each play copies its
 * category's current mute flag and volume from DalrilinAudioPrefs. The new source is kept in that
 * category's list so the static Music, Sound, Voice and volume setters can push later changes to
 * every live source. Sound and voice sources that don't loop are destroyed after the clip's
 * length, while music always loops and stays on the instance. Lookups by name work only after
 * Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class DalrilinAudio : DalrilinSingleton<DalrilinAudio>
{
	public 		    List<AudioClip>		listMusic			 = new List<AudioClip>();
	public  	    List<AudioClip>		listSound			 = new List<AudioClip>();
	public  	    List<AudioClip>		listVoice			 = new List<AudioClip>();
	public  	    float               autoDestroyInterval  = 10.0f;
	
	/// <summary>
	/// Every source started in each category, including ones destroyed since; the setters skip
	/// those, because a destroyed Unity object compares equal to null.
	/// </summary>
	private         List<AudioSource>   sourcesMusic         = new List<AudioSource>();
	private 	    List<AudioSource>   sourcesSound         = new List<AudioSource>();
	private 	    List<AudioSource>   sourcesVoice         = new List<AudioSource>();
	
	/// <summary>
	/// Filled in Awake, keyed by clip.name; the string overloads resolve names only through these
	/// maps, never through the lists.
	/// </summary>
	private         Dictionary<string,AudioClip>	clipsMusic	=	new Dictionary<string, AudioClip>();
	private 	    Dictionary<string,AudioClip>	clipsSound	=	new Dictionary<string, AudioClip>();
	private 	    Dictionary<string,AudioClip>	clipsVoice	=	new Dictionary<string, AudioClip>();
	
	public static bool Music
	{
		get
		{
			return DalrilinAudioPrefs.Music;
		}
		set
		{
			// Saves the flag, then mutes or unmutes every tracked music source so the change
			// reaches tracks already playing; sources created later read the saved flag.
			DalrilinAudioPrefs.Music = value;
			
			for (int i = 0; i < Instance.sourcesMusic.Count; ++i)
			{
				if (Instance.sourcesMusic[i] == null) continue;
				Instance.sourcesMusic[i].mute = !value;
			}
		}
	}
	
	public static bool Sound
	{
		get
		{
			return DalrilinAudioPrefs.Sound;
		}
		set
		{
			DalrilinAudioPrefs.Sound = value;
			
			for (int i = 0; i < Instance.sourcesSound.Count; ++i)
			{
				if (Instance.sourcesSound[i] == null) continue;
				Instance.sourcesSound[i].mute = !value;
			}
		}
	}
	
	public static bool Voice
	{
		get
		{
			return DalrilinAudioPrefs.Voice;
		}
		set
		{
			DalrilinAudioPrefs.Voice = value;
			
			for (int i = 0; i < Instance.sourcesVoice.Count; ++i)
			{
				if (Instance.sourcesVoice[i] == null) continue;
				Instance.sourcesVoice[i].mute = !value;
			}
		}
	}
	
	public static float MusicVolume
	{
		get
		{
			return DalrilinAudioPrefs.MusicVolume;
		}
		set
		{
			// Saves the volume and applies it to existing music sources; sources created later
			// read it when they are made.
			DalrilinAudioPrefs.MusicVolume = value;
			
			for (int i = 0; i < Instance.sourcesMusic.Count; ++i)
			{
				if (Instance.sourcesMusic[i] == null) continue;
				Instance.sourcesMusic[i].volume = value;
			}
		}
	}
	
	public static float SoundVolume
	{
		get
		{
			return DalrilinAudioPrefs.SoundVolume;
		}
		set
		{
			DalrilinAudioPrefs.SoundVolume = value;
			
			for (int i = 0; i < Instance.sourcesSound.Count; ++i)
			{
				if (Instance.sourcesSound[i] == null) continue;
				Instance.sourcesSound[i].volume = value;
			}
		}
	}
	
	public static float VoiceVolume
	{
		get
		{
			return DalrilinAudioPrefs.VoiceVolume;
		}
		
		set
		{
			DalrilinAudioPrefs.VoiceVolume = value;
			
			for (int i = 0; i < Instance.sourcesVoice.Count; ++i)
			{
				if (Instance.sourcesVoice[i] == null) continue;
				Instance.sourcesVoice[i].volume = value;
			}
		}
	}
	
	public static AudioSource Play(string name, bool loop = false)
	{
		try
		{
			// Any failure here, including a KeyNotFoundException for an unregistered name, is
			// caught, reported as a missing sound, and null is returned.
			return Play(Instance.gameObject, Instance.clipsSound[name], loop);
		}
		catch
		{
			Debug.LogError("Missing sound: " + name);
			return null;
		}
	}
	
	public static AudioSource Play(GameObject gameObject, string name, bool loop = false)
	{
		// Checks the key first instead of catching; the source goes on the given object, so it is
		// destroyed along with that object.
		if (!Instance.clipsSound.ContainsKey(name))
		{
			Debug.LogError("Missing sound: " + name);
			return null;
		}
		
		return Play(gameObject, Instance.clipsSound[name], loop);
	}
	
	public static AudioSource Play(AudioClip clip, bool loop = false)
	{
		return Play(Instance.gameObject, clip, loop);
	}
	
	public static AudioSource Play(GameObject gameObject, AudioClip clip, bool loop = false)
	{
		// A null clip returns null without adding a component.
		if (clip == null)
			return null;
		
		AudioSource src	 = gameObject.AddComponent<AudioSource>();
		
		src.clip   		 = clip;
		// Mute and volume come from the saved sound settings at the moment of playing.
		src.mute   		 = !Sound;
		src.volume 		 = SoundVolume;
		src.loop 		 = loop;
		
		src.Play();
		
		Instance.sourcesSound.Add(src);
		
		// Non-looping sources remove themselves after clip.length seconds, so a 2.5 s clip's
		// component is destroyed 2.5 s later; looping ones stay until the caller destroys them.
		if (!loop)
			Destroy(src, clip.length);
		
		return src;
	}
	
	public static AudioSource PlayMusic(string name)
	{
		if (!Instance.clipsMusic.ContainsKey(name))
		{
			Debug.LogError("Missing music: " + name);
			return null;
		}
		
		return PlayMusic(Instance.clipsMusic[name]);
	}
	
	public static AudioSource PlayMusic(AudioClip clip)
	{
		if (clip == null)
			return null;
		
		// Music is always added to the audio manager's own object and set to loop; sources already
		// playing are not stopped, so two calls give two tracks at once.
		AudioSource src	 = Instance.AddComponent<AudioSource>();
		
		src.clip   		 = clip;
		src.mute   		 = !Music;
		src.volume 		 = MusicVolume;
		src.loop 		 = true;
		
		src.Play();
		
		Instance.sourcesMusic.Add(src);
		
		return src;
	}
	
	/// <summary>
	/// Matches any tracked, not destroyed music source whose clip is the one registered under name;
	/// whether that source is currently playing is not checked.
	/// </summary>
	public static bool IsMusicPlaying(string name)
	{
		foreach (var audioSource in Instance.sourcesMusic)
		{
			if (audioSource != null && audioSource.clip == Instance.clipsMusic[name])
				return true;
		}
		
		return false;
	}
	
	public static AudioSource PlayVoice(string name)
	{
		if (!Instance.clipsVoice.ContainsKey(name))
		{
			Debug.LogError("Missing voice: " + name);
			return null;
		}
		
		return PlayVoice(Instance.clipsVoice[name]);
	}
	
	public static AudioSource PlayVoice(AudioClip clip)
	{
		if (clip == null)
			return null;
		
		// Voices never loop and are destroyed after the clip's length, like one-shot sounds.
		AudioSource src	 = Instance.AddComponent<AudioSource>();
		
		src.clip   		 = clip;
		src.mute   		 = !Voice;
		src.volume 		 = VoiceVolume;
		src.loop 		 = false;
		
		src.Play();
		
		Instance.sourcesVoice.Add(src);
		
		Destroy(src, clip.length);
		
		return src;
	}
	
	void Awake()
	{
		// Dictionary.Add throws on a repeated clip name, so each list needs unique clip names.
		foreach (var clip in listMusic)
			clipsMusic.Add(clip.name, clip);
		
		foreach (var clip in listSound)
			clipsSound.Add(clip.name, clip);
		
		foreach (var clip in listVoice)
			clipsVoice.Add(clip.name, clip);
	}
}
