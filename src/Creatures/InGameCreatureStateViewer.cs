/*
 * Builds a creature's health gauge and a fixed number of buff icon slots from its child objects on
 * Awake, then updates each slot's icon and duration text by slot index. The buff stack starts
 * hidden until ShowBuffIcon turns it on.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Creatures
{
	public class InGameCreatureStateViewer : MonoBehaviour 
	{
		#region member

		private UIHealthGauge _healthGague;
		private Transform _buffStatck;

		private List<UISprite> _buffList = new List<UISprite>();
		private List<UILabel> _buffDurationLabel = new List<UILabel>();
		
		#endregion

		#region property

		public UIHealthGauge healthGague
		{
			get { return _healthGague; }
			set { _healthGague = value; }
		}

		public int buffCount
		{
			get { return _buffList.Count; }
		}
		#endregion


		void Awake()
		{
			Initialize();
		}

		void Initialize()
		{
			for(int i=0; i< transform.childCount;i++)
			{
				Transform _child = transform.GetChild (i);
				if(_child.name.Contains("ngui_healthGauge"))
				{
					// Adds a new UIHealthGauge component to the matched child rather than reading
					// an existing one.
					_healthGague = _child.gameObject.AddComponent<UIHealthGauge>();
				}	
				else if(_child.name.Contains("BuffStack"))
				{
					_buffStatck = _child;
				}
			}

			var maxBuffCount = TableInitData.GetMaxBuffCount(1);

			// Includes inactive sprites, so slots hidden in the scene are still collected.
			var spriteList = _buffStatck.GetComponentsInChildren<UISprite>(true);

			for(int i=0; i < spriteList.Length; i++)
			{
				// With a max of 4, sprites 0 to 3 become slots and every later one is deactivated;
				// the index i stays aligned with _buffList because skipping only starts after the
				// last kept slot.
				if(i > maxBuffCount-1)
				{
					spriteList[i].gameObject.SetActive(false);
					continue;
				}

				_buffList.Add(spriteList[i]);

				_buffDurationLabel.Add(_buffList[i].GetComponentInChildren<UILabel>(true));
			}

			_buffStatck.gameObject.SetActive(false);
		}

		public void SetBuffIcon(int slotNum, int buffCount, int skillIndex)
		{
			_buffList[slotNum].spriteName = GetBuffIconFileName(skillIndex);

			// A count of 99 shows no number in the duration label.
			if(buffCount == 99)
			{
				_buffDurationLabel[slotNum].text = string.Empty;
			}
			else
			{
				_buffDurationLabel[slotNum].text = buffCount.ToString();
			}
		}

		public void ReleaseBuffIcon(int slotNum)
		{
			// Passing -1 yields an empty sprite name, which clears the icon.
			_buffList[slotNum].spriteName = GetBuffIconFileName(-1);
			_buffDurationLabel[slotNum].text = string.Empty;
		}

		public void ShowBuffIcon(bool isShow)
		{
			_buffStatck.gameObject.SetActive(isShow);
		}



		private string GetBuffIconFileName(int skillIndex)
		{
			if(skillIndex == -1)
				return string.Empty;

			var _iconName = TableCreatureSkill.GetDurationIconName (skillIndex);

			// A table icon name of "none" also gives an empty sprite name.
			if(_iconName.Equals ("none"))
				return string.Empty;

			return _iconName;
		}
	}
}
