using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// The world map behind the region and dungeon lists. Its region icons are keyed by region
	/// number; the icons of one region type are shown at a time, and the region whose dungeons are
	/// listed carries the selection mark.
	/// </summary>
	public class WorldMap : MonoBehaviour
	{
		private enum Parts
		{
			RegionIcons = 1,
			Selected = 2,
		}

		private Dictionary<int, GameObject> _regionIcons = null;
		private GameObject _selected = null;
		private int _selectedRegionNo = -1;

		void Initialize()
		{
			if (null != _regionIcons) return;

			Dictionary<int, GameObject> parts = UI.GetUIChildList<GameObject>(gameObject);
			_regionIcons = UI.GetUIChildList<GameObject>(parts[(int)Parts.RegionIcons]);
			_selected = parts[(int)Parts.Selected];
			_selected.SetActive(false);
		}

		/// <summary>
		/// The region list shows the map without the selection mark; the dungeon list shows the
		/// mark once a region has been selected.
		/// </summary>
		public void OpenWorldMap(bool isRegionView)
		{
			Initialize();
			gameObject.SetActive(true);
			_selected.SetActive(!isRegionView && 0 < _selectedRegionNo);
		}

		public void CloseWorldMap()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Puts the selection mark on the region's icon.
		/// </summary>
		public void SelectDungeon(int regionNo)
		{
			Initialize();
			GameObject icon = null;
			if (_regionIcons.TryGetValue(regionNo, out icon) == false) return;

			_selectedRegionNo = regionNo;
			_selected.transform.parent = icon.transform;
			_selected.transform.localPosition = Vector3.zero;
			_selected.SetActive(true);
		}

		public void WorldMapIconDisable()
		{
			Initialize();
			foreach (GameObject icon in _regionIcons.Values)
			{
				icon.SetActive(false);
			}
		}

		public void WorldMapIconByRegionType(RegionType type)
		{
			Initialize();
			foreach (KeyValuePair<int, GameObject> icon in _regionIcons)
			{
				icon.Value.SetActive(TableRegion.GetType(icon.Key) == type);
			}
		}
	}
}
