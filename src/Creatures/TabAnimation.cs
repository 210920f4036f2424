/*
 * Swaps between two child objects on click: Start caches the first two children and hides the
 * second unless _isRoot is set, and OnClick alternates which one is active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TabAnimation  : MonoBehaviour
	{
		List<GameObject> _buttonObject = new List<GameObject>();
		bool _isOnButton = false;
		public bool _isRoot=false;

        void Start()
        {


			// Needs at least two children.
			for(int i = 0; 2>i;i++)
			{
				_buttonObject.Add(transform.GetChild(i).gameObject);
			}

			if(!_isRoot)
			{
				_buttonObject[1].SetActive(false);
			}

		}

		void OnClick()
		{
			if(_isOnButton)
			{
				_buttonObject[0].SetActive(true);
				_buttonObject[1].SetActive(false);
				_isOnButton = false;
			}
			else
			{
				_buttonObject[0].SetActive(false);
				_buttonObject[1].SetActive(true);
				_isOnButton = true;
			}
		}

    }
}
