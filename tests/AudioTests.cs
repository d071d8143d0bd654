using UnityEngine;
using Xunit;

public class AudioTests
{
	static readonly string VoiceName = Voice.voices[1];

	static void Audio()
	{
		Engine.Clear();
		var go = Scene.Inactive("Audio");
		var audio = go.AddComponent<DalrilinAudio>();
		audio.listMusic.Add(AudioClip.Create("Theme", 44100, 1, 44100, false));
		audio.listSound.Add(AudioClip.Create("Pop", 4410, 1, 44100, false));
		audio.listVoice.Add(AudioClip.Create(VoiceName, 44100, 1, 44100, false));
		go.SetActive(true);
	}

	[Fact]
	public void PlaysByNameAndSoundGoesWhenClipEnds()
	{
		Audio();
		var sound = DalrilinAudio.Play("Pop");
		var music = DalrilinAudio.PlayMusic("Theme");
		var voice = DalrilinAudio.PlayVoice(VoiceName);
		Assert.True(sound.clip.name == "Pop" && music.clip.name == "Theme" && voice.clip.name == VoiceName);
		Assert.True(sound.isPlaying && music.isPlaying && voice.isPlaying && music.loop);
		var log = Scene.Errors(() =>
		{
			Assert.Null(DalrilinAudio.Play("Nope1"));
			Assert.Null(DalrilinAudio.PlayMusic("Nope2"));
			Assert.Null(DalrilinAudio.PlayVoice("Nope3"));
		});
		for (int i = 1; i <= 3; i++)
			Assert.Contains("Nope" + i, log);
		// Pop lasts 4410 / 44100 = 0.1 s, which is five frames of 0.02 s. After four frames its
		// source still exists; after seven it is gone, while the looping music plays on.
		ExampleScene.Frames(4);
		Assert.True(sound != null);
		ExampleScene.Frames(3);
		Assert.True(sound == null && music.isPlaying);
		Assert.True(DalrilinAudio.IsMusicPlaying("Theme"));
		Object.Destroy(music);
		Engine.Frame();
		Assert.False(DalrilinAudio.IsMusicPlaying("Theme"));
	}

	[Fact]
	public void SettingsReachSourcesAndAreSaved()
	{
		PlayerPrefs.DeleteAll();
		Audio();
		DalrilinAudio.Play("Pop");
		var sound = DalrilinAudio.Play("Pop", true);
		var music = DalrilinAudio.PlayMusic("Theme");
		var voice = DalrilinAudio.PlayVoice(VoiceName);
		ExampleScene.Frames(10);
		DalrilinAudio.Sound = DalrilinAudio.Music = DalrilinAudio.Voice = false;
		DalrilinAudio.SoundVolume = 0.3f;
		DalrilinAudio.MusicVolume = 0.4f;
		DalrilinAudio.VoiceVolume = 0.5f;
		// The second pass rebuilds the scene with Engine.Clear, which leaves PlayerPrefs
		// untouched, so the new sources must take the mute and volume values that the setters
		// stored.
		for (int run = 0; run < 2; run++)
		{
			Assert.True(sound.mute && music.mute && voice.mute);
			Assert.Equal(new[] { 0.3f, 0.4f, 0.5f }, new[] { sound.volume, music.volume, voice.volume });
			Audio();
			sound = DalrilinAudio.Play("Pop");
			music = DalrilinAudio.PlayMusic("Theme");
			voice = DalrilinAudio.PlayVoice(VoiceName);
		}
	}
}
