/*
 * Loads sound effects and songs through the content manager from under the Waves folder and keeps
 * each in a dictionary under the name it was loaded with, so later calls play it by that same
 * name. Effects play at SoundControl.MasterVolume, while songs go to the shared media player and
 * loop until StopMusic.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace Matching_Pairs.GameModes.Objects
{
	public class SoundEffectManager
	{
		private readonly Dictionary<string, SoundEffect> soundEffects = new Dictionary<string, SoundEffect>();
		private readonly Dictionary<string, Song> music = new Dictionary<string, Song>();

		private const string WAVS_ROOT_PATH = "Waves\\";
		public void LoadSoundEffects(ContentManager contentManager, params string[] effectPaths)
		{
			for (int i = 0; i < effectPaths.Length; i++)
			{
				// Dictionary.Add throws on a duplicate key, so each effect name can be loaded only
				// once per manager; the same holds for music names.
				soundEffects.Add(effectPaths[i], contentManager.Load<SoundEffect>(WAVS_ROOT_PATH + effectPaths[i]));
			}
		}

		public void LoadMusic(ContentManager contentManager, params string[] musicPaths)
		{
			for (int i = 0; i < musicPaths.Length; i++)
			{
				Song song = contentManager.Load<Song>(WAVS_ROOT_PATH + musicPaths[i]);
				music.Add(musicPaths[i], song);
			}
		}

		public void Play(string name)
		{
			soundEffects[name].Play(SoundControl.MasterVolume, 0f, 0f);
		}

		public void PlayMusic(string name)
		{
			MediaPlayer.Play(music[name]);
			MediaPlayer.IsRepeating = true;
		}

		public void StopMusic()
		{
			MediaPlayer.Stop();
		}
	}
}
