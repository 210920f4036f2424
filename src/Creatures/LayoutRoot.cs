/*
 * Builds the main contents screen when its object wakes. It indexes its child objects by part
 * number, takes the view components from them and spawns a hidden world map. It then hands itself
 * to ContentsViewBase, so other views can reach these parts through the read-only properties. If
 * an arena match is already complete, it opens the PvP deck selection view. It also reparents the
 * popup direction handler under itself and enables the tutorial back collider when coming from an
 * unfinished tutorial. On destroy it tears down every registered contents view.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class LayoutRoot : MonoBehaviour
	{
		/// <summary>
		/// Values are the keys of _layoutRootDic, so each must match the number its child object is
		/// indexed by; a missing key makes the dictionary lookup in Awake throw.
		/// </summary>
		enum Parts
		{			
			TopUserInfo = 1,
			TabView,
			ContentView,
			ChatView,
			CreatureFormationView,
			WorldMap,
			ContentsFrame,
			
			BackButton = 99,
		}

		private Dictionary<int, GameObject> _layoutRootDic;

		private BackButtonController _backController;

		private TopUserInfoView _topUserView;
		private CreatureFormationView _creatureFormationView;

		private GameObject _contentsViewParent;
		private ContentsTabView _tabView;
		private ChatView _chatView;

		private WorldMap _worldMap;

		private ContentsFrame _contentsFrame;


		public BackButtonController backController
		{
			get { return _backController; }
		}
		public TopUserInfoView topUserView
		{
			get { return _topUserView; }
		}

		public CreatureFormationView creatureFormationView
		{
			get {return _creatureFormationView; }
		}
		public GameObject contentsViewParent
		{
			get { return _contentsViewParent; }
		}

		public ContentsTabView tabView
		{
			get
			{
				return _tabView;
			}
		}

		public ChatView chatView
		{
			get
			{
				return _chatView;
			}
		}

		public WorldMap worldMap
		{
			get
			{
				return _worldMap;
			}
		}

		public ContentsFrame contentsFrame
		{
			get
			{
				return _contentsFrame;
			}
		}
		
		public void Awake()
		{
			_layoutRootDic = UI.GetUIChildList<GameObject>(gameObject);

			_contentsViewParent = _layoutRootDic[(int)Parts.ContentView];

			_creatureFormationView = _layoutRootDic[(int)Parts.CreatureFormationView].GetComponent<CreatureFormationView>();

			_worldMap = ResourceLoader.CreatePrefab("WorldMap/","06_WorldMap", transform).GetComponent<WorldMap>();
			_worldMap.gameObject.SetActive(false);

			_backController = _layoutRootDic[(int)Parts.BackButton].GetComponent<BackButtonController>();
			_backController.Initialize();

			_chatView = _layoutRootDic[(int)Parts.ChatView].GetComponent<ChatView>();
			_topUserView = _layoutRootDic[(int)Parts.TopUserInfo].GetComponent<TopUserInfoView>();
			_tabView = _layoutRootDic[(int)Parts.TabView].GetComponent<ContentsTabView>();
			_contentsFrame = _layoutRootDic[(int)Parts.ContentsFrame].GetComponent<ContentsFrame>();
			_contentsFrame.Initialize();

			// Called after every field behind the getters is assigned, so the root is complete
			// when passed on; the tab view is initialized only afterwards.
			ContentsViewBase.InitializeViewBase(this);
			
			_tabView.Initialize();

			if(NetSingleton<ArenaNetHandler_Clone>.instance.isMatchingComplete)
			{
				LadderUserData data = null;
				// The enemy is built from the stored duel snapshot; a null result still opens the
				// deck view, just without the enemy summary.
				data = GSingleton<StorageArena>.instance.SetEnemyData(GSingleton<StorageArena>.instance.duelSnapshot);
				PvpSelectDeckView view = (PvpSelectDeckView)ContentsViewBase.GetView(ViewNo.PvpSelectDeckView);
				view.OpenView();
				
				if(data != null)
				{
					view.pvpEnemySimpleInfo.SetSimpleInfo(data);
				}
			}

			UIPopupDirectionHandler.instance.transform.parent = transform;
			UIPopupDirectionHandler.instance.transform.localPosition = Vector3.zero;

			if(SceneChanger.preScene == SceneList.Tutorial &&
			 SceneChanger.nextScene == SceneList.Contents &&
			 !TutorialHandler.instance.isCompleteLastTutorial)
			{			
				TutorialHandler.instance.SetActiveBackCollider(true);	
			}
			
		}

		public void OnDestroy()
		{

			ContentsViewBase.DestroyAllView();
		}
	}
}
