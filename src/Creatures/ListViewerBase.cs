/*
 * Base for scrolling lists that draw each data entry with a recycled row prefab. Subclasses store
 * data through SetDataList or SetDataListWithRefresh, and Refresh creates only enough rows to fill
 * the visible panel plus three spare lines. While the view is open, UpdateListViewer watches the
 * scroll offset and LoadRecycleItem moves rows from one end to the other, loading the data for
 * their new position. A callback set with SetSimpleInfoFunc runs when any row is tapped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using creatures;
namespace Creatures
{
	public class ListViewerBase : ContentsViewBase
	{
		protected List<DataStructBase> _dataList = new List<DataStructBase>();
		protected List<SimpleInfoBase> _simpleInfoList = new List<SimpleInfoBase>();
		protected float _itemHeightGap = 100;
		protected float _loadingOffset = 0;
		
		protected GameObject _simpleViewParent;
		protected ResponsePacketType _listViewType;

		private bool _isListAnimation = true;

		/// <summary>
		/// Each member's name is used as both the prefab name under UI/SimpleInfo/ and the
		/// component type name in Refresh, so renaming one needs a matching prefab and class.
		/// </summary>
		public enum ResponsePacketType
		{
			GuildMemberSimpleInfo,
			GuildSimpleInfo = 2,
			LadderSimpleInfo,
			RaidHistorySimpleInfo,
			FriendSimpleInfo,
			MailSimpleInfo,
			BattleRecordSimpleInfo,
			AchievementsSimpleInfo,
			ShopItemSimpleInfo,
			DungeonSimpleInfo,
			RegionSimpleInfo,
			SupporterSimpleInfo,
			QuestSimpleInfo,
			EventQuestSimpleInfo,
		}

		enum Parts
		{
			Background =0,

			NoMemberLabel = 80,
			NoData = 99,

			SimpleInfoParent = 999,
		}
		
		private EventDelegate.Callback _simpleInfoFunc;
		private UIPanel _scrollPanel;
		private UIScrollView _scrollView;
		protected GameObject _noData;
		protected bool _isAdmin;

		protected Transform _simpleInfoParentTransform;
		protected bool _isLoadComplete = false;
		
		protected int _itemMakingCount = 0;
		/// <summary>
		/// Number of row lines kept alive, set by Refresh to visible lines plus three.
		/// </summary>
		private int _itemCachedLine = 0;

		private int _colCount = 1;
		/// <summary>
		/// Scroll position, in whole lines, last handled by UpdateListViewer; rows are recycled one
		/// line at a time as it changes.
		/// </summary>
		private int _preOffsetLineCount = 0;

		public float infoViewHeightGap{ get { return _itemHeightGap;} }

		public bool isListAnimation { get { return _isListAnimation; } set { _isListAnimation = value; } }

		protected UIScrollView scrollView { get { return _scrollView; } }	
		
		public bool isLoadComplete
		{
			get{ return _isLoadComplete; }
		}
		
		public override void OnInitialize ()
		{
			_simpleViewParent = GetPart<GameObject>(Parts.SimpleInfoParent);
			_simpleInfoParentTransform = _simpleViewParent.transform;
			_scrollPanel = GetPart<UIPanel>(Parts.SimpleInfoParent);
			_scrollView = GetPart<UIScrollView>(Parts.SimpleInfoParent);
		}
		
		public override void OpenView ()
		{
			base.OpenView();
			_scrollView.DisableSpring();

			UI.RemoveAllChildObject(_simpleViewParent);
			Refresh();

			StartCoroutine (UpdateListViewer (_scrollPanel, _scrollView));
		}
		
		public override void CloseView()
		{			
			_scrollView.DisableSpring();
			StopCoroutine("UpdateListViewer");
			base.CloseView();
		}
			
		public void SetDataListWithRefresh<T>(ResponsePacketType type, List<T> dataList) where T : DataStructBase
		{
			SetDataList(type, dataList);
			Refresh();
		}

		/// <summary>
		/// A null list is ignored and leaves the current data and type; otherwise the entries are
		/// copied into the base-typed list.
		/// </summary>
		public void SetDataList<T>(ResponsePacketType type, List<T> dataList) where T : DataStructBase
		{
			if(null == dataList)
			{
				return;
			}

			_dataList.Clear();

			foreach(DataStructBase data in dataList)
			{
				_dataList.Add(data);
			}
			_listViewType = type;
		}

		public virtual void SetSimpleInfoGap(int heightGap, int colCount = 1)
		{
			_itemHeightGap = heightGap;
			_colCount = colCount;
		}


		public virtual void ClearAllDataList()
		{
			UI.RemoveAllChildObject(_simpleViewParent);
            _simpleInfoList.Clear();
			_dataList.Clear();
		}

		public virtual void Refresh()
		{
			// Example: a view height of 500 with a gap of 93 gives 5 whole lines, so 8 lines are
			// cached; with one column and 20 entries, 8 rows are made.
			int lineCount = (int)(_scrollPanel.GetViewSize().y / _itemHeightGap);
			_itemCachedLine = lineCount + 3;

			_itemMakingCount = 0;

			if(null == _dataList)
			{
				return;
			}
			
			UI.RemoveAllChildObject(_simpleViewParent);
            _simpleInfoList.Clear();
			
			if( null != GetPart<UILabel>(Parts.NoMemberLabel) )
			{
				if(0 >= _dataList.Count)
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = "Requested does not exist.";
				}
				else
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = string.Empty;
				}
			}
			
			SimpleInfoBase infoBase = null;

			int order = 0;
			// Row count is the smaller of cached slots and entries, so an empty list makes no
			// rows.
			_itemMakingCount = _itemCachedCount;
			if(_dataList.Count < _itemCachedCount)
			{
				_itemMakingCount = _dataList.Count;
			}
				
			for(int i= 0; i < _itemMakingCount; ++i)
			{
				DataStructBase info = _dataList[i];
				
				infoBase = null;

				string typeName = _listViewType.ToString();
                GameObject obj = ResourceLoader.CreatePrefab("UI/SimpleInfo/", typeName, _simpleViewParent.transform);
                infoBase = (SimpleInfoBase) obj.GetComponent(typeName);

				infoBase.SetSimpleInfo(info);
				infoBase.SetSimpleInfoFuncUnit(RunSimpleInfoFunc);

				SetInfoPosition(infoBase, order);
                _simpleInfoList.Add(infoBase);
				order ++;
			}
						
			StartCoroutine(CheckSimpleInfoCreateComplete());

			GetPart<UIScrollView>(Parts.SimpleInfoParent).ResetPosition();
			UIDirectionHandler.ListViewerDirection(_simpleInfoList);
			
			if(null != GetPart<GameObject>(Parts.NoData) )
			{
				_noData = GetPart<GameObject>(Parts.NoData);
				
				if(0 >= _dataList.Count)
				{
					_noData.SetActive(true);
				}
				else
				{
					_noData.SetActive(false);
				}
			}
			
		}

		/// <summary>
		/// Marks loading done once the parent holds as many children as rows were made, or at once
		/// when nothing was made.
		/// </summary>
		IEnumerator CheckSimpleInfoCreateComplete()
		{
			if(null == _simpleInfoParentTransform || _itemMakingCount == 0 )
			{
				_isLoadComplete = true;
				yield break;
			}
			
			while(true)
			{
				if(_itemMakingCount == _simpleInfoParentTransform.childCount)
				{
					break;
				}
				
				yield return 0.1f;
			}
				
			_isLoadComplete = true;
		}

		private int _itemCachedCount
		{
			get { return _itemCachedLine * _colCount; }
		}
		 
		private float _itemWidth
		{
            get { return Resolution._androidWidth / _colCount; }
		
		}
		private void SetInfoPosition(SimpleInfoBase info, int order)
		{
			if(_colCount > 1)
			{
				// Columns are spread symmetrically around the centre, each 14 units narrower than
				// its share of the width. Example: with a width of 720 and two columns, order 3
				// lands in column 1 at x = -173 + 346 = 173, one gap down.
				float leftGap = -(_itemWidth - 14) / 2  + (_itemWidth -14 ) * (order % _colCount);
				info.transform.localPosition = Vector3.right * leftGap + Vector3.down * (_itemHeightGap * (order / _colCount));
			}
			else
			{
				info.transform.localPosition = Vector3.down * (_itemHeightGap * order);
			}
		}

		public IEnumerator UpdateListViewer(UIPanel panel, UIScrollView scrollView)
		{
			while (true)
			{
				Vector3 constraint = panel.CalculateConstrainOffset (scrollView.bounds.min, scrollView.bounds.max);

				if(constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveVertically)
				{
					// The 0.7 gap bias delays counting a line as passed. With a gap of 93, a clip
					// offset y of -200 gives -134.9, truncated to -134, then divided to -1, so
					// offsetLineCount is 1.
					float panelOffsetHeight = panel.clipOffset.y + (_itemHeightGap * 0.7f) ;        
                    int offsetLineCount = -((int)(panelOffsetHeight) / (int)_itemHeightGap);

					/// 리스트 늘어나는 것
                    if(offsetLineCount > _preOffsetLineCount)
					{
						// Each newly passed line recycles one row of slots in order, so a fast
						// scroll over several lines is caught up within one frame.
						for(int i= _preOffsetLineCount + 1; i <= offsetLineCount; ++i)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, true);							
						}
						_preOffsetLineCount = offsetLineCount;
					}
					/// 리스트 줄어들 때
					else if(offsetLineCount < _preOffsetLineCount)
					{
						for(int i= _preOffsetLineCount - 1; i >= offsetLineCount; --i)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, false);
						}												
                        _preOffsetLineCount = offsetLineCount;
					}
				}

				yield return null;
			}
		}
		
		private void LoadRecycleItem(int offsetOrderCount, bool isLowerData)
		{
			// Downward example with one column and 8 cached slots: offset 1 gives loadPosition 1,
			// lowerOrder 0 and upperOrder 8, so slot 0 moves from entry 0 to entry 8; offset 9
			// then gives slot 0 entry 16.
			int loadPosition = (offsetOrderCount - _colCount)/ _itemCachedCount + 1;
			int lowerOrder = (offsetOrderCount - _colCount) % _itemCachedCount;
			int upperOrder = lowerOrder + _itemCachedCount * loadPosition;

			if(!isLowerData)
			{
				// Scrolling back, the slot for the line that reappears is reloaded with its own
				// entry; for example, offset 8 puts entry 8 back into slot 0.
				lowerOrder = offsetOrderCount % _itemCachedCount;
				upperOrder = offsetOrderCount;
			}

			if(lowerOrder < 0)
			{
				return;
			}
			// Past the end of the data nothing is changed, so the bottom rows stay as they are.
			if(upperOrder >= _dataList.Count)
			{
				return;
			}
			
			for(int i = 0; i < _colCount; ++i)
			{
				SimpleInfoBase info = _simpleInfoList[lowerOrder + i];

				// In a multi-column last line, slots without an entry are hidden instead of
				// loaded.
				if(upperOrder + i >= _dataList.Count)
				{
					info.gameObject.SetActive(false);
				}
				else
				{
					info.gameObject.SetActive(true);

					DataStructBase data = _dataList[upperOrder + i];
					info.SetSimpleInfo(data);
				}

				SetInfoPosition(info, upperOrder + i);
			}
		}
		protected void RequestUserInfo()
		{
			if(null == SimpleInfoBase.current) return;
			
			creatures.Request req = new Request();
			req.user_id = SimpleInfoBase.current.userId;
			
			SendGameServer(C2S_Command.GET_USER_INFO, req, ResponseGetUserInfo, false);
		}
			
		public void RunSimpleInfoFunc()
		{
			if(_simpleInfoFunc != null)
				_simpleInfoFunc();
		}

		public void SetSimpleInfoFunc(EventDelegate.Callback func)
		{
			_simpleInfoFunc = func;
		}

		public virtual void ResponseGetUserInfo(creatures.Response msg)
		{
			UserData userData = new UserData(msg.user_info);
			userData._userId = SimpleInfoBase.current.userId;
			FormationDeck deck = new FormationDeck(msg.user_info.creature_list);
			
			VisitUIView view = (VisitUIView) GetView(ViewNo.VisitUIView);
			view.OpenView();

			// Guild member lists pass guild flags. The viewer counts as admin if the subclass set
			// _isAdmin, or if the player's own guild level is set and at or below Officer. The
			// tapped member is flagged by the same level test.
			if(_listViewType == (int)ResponsePacketType.GuildMemberSimpleInfo)
			{
				bool isAdmin = _isAdmin;

				if( !isAdmin &&
				    GSingleton<StorageUser>.instance.guildData.memberType != GuildMemberLevel.None &&
				    GSingleton<StorageUser>.instance.guildData.memberType <= GuildMemberLevel.Officer)
				{
					isAdmin = true;
				}
							
				bool isMemberAdmin = false;
				
				GuildMemberSimpleInfo guildMemberSimpleInfo = (GuildMemberSimpleInfo) SimpleInfoBase.current;
				UserData memeberData = (UserData) guildMemberSimpleInfo.infoData;
				
				if(memeberData._memberLevel != GuildMemberLevel.None && memeberData._memberLevel <= GuildMemberLevel.Officer)
				{
					isMemberAdmin = true;
				}
				
				view.SetVisitView(userData, deck, msg.user_info.guild_mark, true, isAdmin, isMemberAdmin);				
			}
			else
			{
				view.SetVisitView(userData, deck, msg.user_info.guild_mark, false, false, false);
			}
		}
	}
}
