/*
 * Models one board cell. Initialize gives it its id, resets its attribute and links, and gathers
 * the sprite renderers of its move and target mark children, so the two Enable methods can switch
 * each group of marks on or off together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Creatures;

namespace Creatures
{
	public class Tile : MonoBehaviour 
	{
		public int _tileId = -1;
		public TileAttr _attribute;
		public List<SpriteRenderer> _moveableMarks = new List<SpriteRenderer>();
		public List<SpriteRenderer> _targetMarks = new List<SpriteRenderer>();
		public CreatureActivation _linkedCreature;
		public TileObject _tileObjectInfo;

		void OnDestroy()
		{
			// Drops references when the tile is destroyed so the lists and links no longer hold
			// board objects.
			_linkedCreature = null;
			_tileObjectInfo = null;
			_moveableMarks.Clear();
			_targetMarks.Clear();
		}

		public void Initialize(int tileId)
		{
			_tileId = tileId;
			_attribute = TileAttr.Empty;
			_linkedCreature = null;
			_tileObjectInfo = null;
			
			for(int i = 0; i < transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				// Matching is by substring of the child name, and the renderers come from that
				// child's own children, one level down.
				if(child.name.Contains("ui_mark_movable"))
				{
					for(int j = 0; j < child.transform.childCount; j++)
					{
						Transform sprite = child.transform.GetChild(j);
						SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
						// The lists are appended to, not cleared, so a second Initialize lists
						// each renderer twice.
						_moveableMarks.Add(renderer);
					}
				}
				else if(child.name.Contains("ui_mark_target"))
				{
					for(int j = 0; j < child.transform.childCount; j++)
					{
						Transform sprite = child.transform.GetChild(j);
						SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
						_targetMarks.Add(renderer);
					}
				}
			}
		}

		public void EnableMoveableMark(bool isShow)
		{
			for(int i = 0; i < _moveableMarks.Count; i++)
				_moveableMarks[i].enabled = isShow;
		}

		public void EnableTargetMark(bool isShow)
		{
			for(int i = 0; i < _targetMarks.Count; i++)
				_targetMarks[i].enabled = isShow;
		}
	}
}
