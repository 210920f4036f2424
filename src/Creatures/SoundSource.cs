using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// A sound object that SoundManager keeps track of: the AudioSource on the same object.
	/// </summary>
	public class SoundSource : MonoBehaviour
	{
		public AudioSource _audioSource;

		void Awake()
		{
			if (null == _audioSource)
			{
				_audioSource = GetComponent<AudioSource>();
			}
		}
	}
}
