using UnityEngine;

namespace Survival
{
	public class Sounds
	{
		/// <summary>
		/// Stored as 1 or -1 like SavedData.NewGameFlag; on when never set.
		/// </summary>
		public static bool SoundEnabled
		{
			get { return PlayerPrefs.GetInt("SoundEnabled", 1) > 0; }
			set { PlayerPrefs.SetInt("SoundEnabled", value ? 1 : -1); }
		}

		public static bool MusicEnabled
		{
			get { return PlayerPrefs.GetInt("MusicEnabled", 1) > 0; }
			set { PlayerPrefs.SetInt("MusicEnabled", value ? 1 : -1); }
		}
	}
}
