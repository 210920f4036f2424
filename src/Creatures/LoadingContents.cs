using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Parts of the loading screen that SceneLoader drives: the gauge shown on a normal start and
	/// the sprite that fills with the loading progress.
	/// </summary>
	public class LoadingContents : MonoBehaviour
	{
		public GameObject _loadingGaugeObj;
		public UISprite _loadingGaugeSpr;
	}
}
