using System.Collections;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Plays the evolution of a creature, as the upgrade, mix and reinforce directions do: the
	/// creature before evolution, a white flash, then the evolved creature and its name. Done (or
	/// the back key) skips to the end, which returns to the view beneath the evolution view.
	/// </summary>
	public class EvolutionDirectionPopup : PopupBase
	{
		public enum ChildParts
		{
			BeforeIllust = 1,
			AfterIllust = 2,
			CreatureName = 3,
			Done = 4,
		}

		private UISprite _beforeIllust;
		private UISprite _afterIllust;
		private UILabel _creatureName;
		private UIButton _done;

		private int _beforeTableIndex;
		private CreatureData _resultCreatureData;

		public override void OnInitialize()
		{
			_beforeIllust = GetPart<UISprite>(ChildParts.BeforeIllust);
			_afterIllust = GetPart<UISprite>(ChildParts.AfterIllust);
			_creatureName = GetPart<UILabel>(ChildParts.CreatureName);

			_done = GetPart<UIButton>(ChildParts.Done);
			// Cleared first so a repeated initialize does not stack the end handler.
			_done.onClick.Clear();
			EventDelegate.Add(_done.onClick, StartEndDirection);
		}

		/// <summary>
		/// The back key skips only while the done button is shown.
		/// </summary>
		void Update()
		{
			if (_done.gameObject.activeSelf == false)
				return;

			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
					StartEndDirection();
			}
		}

		public void OpenDirection(int beforeTableIndex, CreatureData resultCreatureData)
		{
			OpenPopup(false);
			// The global back key is blocked for the whole direction and released in ClosePopup.
			if (null != ContentsViewBase._backController)
				ContentsViewBase._backController.isNotBackKey = true;

			_beforeTableIndex = beforeTableIndex;
			_resultCreatureData = resultCreatureData;

			Util.ChangeAtlasWithSprite(_beforeIllust, TableCreature.GetIllustAtlasName(_beforeTableIndex), TableCreature.GetIllustName(_beforeTableIndex));
			Util.ChangeAtlasWithSprite(_afterIllust, TableCreature.GetIllustAtlasName(_resultCreatureData.tableIndex), TableCreature.GetIllustName(_resultCreatureData.tableIndex));
			_beforeIllust.gameObject.SetActive(true);
			_afterIllust.gameObject.SetActive(false);
			_creatureName.text = TableCreature.GetName(_beforeTableIndex);
			_done.gameObject.SetActive(true);

			// During the evolution tutorial the step is marked complete and the skip button is
			// hidden, so the direction runs to its end.
			if (MonoSingleton<TutorialHandler>.instance.isOpenDirection == true)
			{
				MonoSingleton<TutorialHandler>.instance.SetCompleteTutorial(TutorialNo.CreatureEvolve);
				MonoSingleton<TutorialHandler>.instance.HideDirect();
				_done.gameObject.SetActive(false);
			}

			// Started by name so StartEndDirection can stop it by name.
			StartCoroutine("RunAni");
		}

		private IEnumerator RunAni()
		{
			Color colFrom_01 = new Color(0f, 0f, 0f, 1f);
			Color colTo_01 = new Color(0f, 0f, 0f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_01, colTo_01, 0.5f, 0f);
			yield return new WaitForSeconds(1.5f);

			// A white flash covers the change to the evolved creature.
			Color colFrom_02 = new Color(1f, 1f, 1f, 0f);
			Color colTo_02 = new Color(1f, 1f, 1f, 1f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_02, colTo_02, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo_02, colFrom_02, 0.5f, 0.6f);
			yield return new WaitForSeconds(0.6f);

			ShowResult();
			yield return new WaitForSeconds(3.0f);

			StartEndDirection();
		}

		private void ShowResult()
		{
			_beforeIllust.gameObject.SetActive(false);
			_afterIllust.gameObject.SetActive(true);
			_creatureName.text = TableCreature.GetName(_resultCreatureData.tableIndex);
		}

		/// <summary>
		/// Stopping RunAni first keeps a skipped direction from reaching the end twice.
		/// </summary>
		private void StartEndDirection()
		{
			StopCoroutine("RunAni");
			StartCoroutine("ResultDirection");
		}

		private IEnumerator ResultDirection()
		{
			_done.gameObject.SetActive(false);
			ShowResult();

			Color colFrom = new Color(0f, 0f, 0f, 0f);
			Color colTo = new Color(0f, 0f, 0f, 1f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0.5f);
			yield return new WaitForSeconds(0.5f);

			// The evolution view has no creature left to evolve, so the view beneath it opens.
			if (1 < ContentsViewBase.openViewList.Count)
			{
				ContentsViewBase.openViewList.RemoveAt(ContentsViewBase.openViewList.Count - 1);
				ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1].OpenView();
			}

			yield return new WaitForSeconds(0.5f);

			ClosePopup();
		}

		public override void ClosePopup()
		{
			if (MonoSingleton<TutorialHandler>.instance.isOpenDirection == true)
				MonoSingleton<TutorialHandler>.instance.isOpenDirection = false;

			if (null != ContentsViewBase._backController)
				ContentsViewBase._backController.isNotBackKey = false;

			base.ClosePopup();
		}
	}
}
