using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Keeps the sound sources of the current scene by category, so the BGM option mutes and
	/// unmutes the music that is playing. The list is cleared when a scene is loaded.
	/// </summary>
	public class SoundManager : GSingleton<SoundManager>
	{
		private Dictionary<SoundSource, SoundCategory> _soundList = new Dictionary<SoundSource, SoundCategory>();

		public void AddSoundSource(SoundSource source, SoundCategory category)
		{
			_soundList[source] = category;
		}

		/// <summary>
		/// Mutes the source when its option is off: the SFX option for effects (isSfx), the BGM
		/// option for music.
		/// </summary>
		public void CheckSoundState(SoundSource source, bool isSfx)
		{
			if (null == source || null == source._audioSource) return;

			StorageGameOption option = GSingleton<StorageGameOption>.instance;
			source._audioSource.mute = isSfx ? !option.isSfxOn : !option.isBgmOn;
		}

		/// <summary>
		/// Mutes or unmutes every music source; effects follow the SFX option when they play.
		/// </summary>
		public void Mute(bool isMute)
		{
			foreach (KeyValuePair<SoundSource, SoundCategory> sound in _soundList)
			{
				if (null == sound.Key || null == sound.Key._audioSource) continue;
				if (sound.Value == SoundCategory.Sfx) continue;

				sound.Key._audioSource.mute = isMute;
			}
		}

		public void ClearSoundList()
		{
			_soundList.Clear();
		}
	}
}
