using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Portrait that shows a creature's animated prefab with strike-zone arrows, and reloads the
	/// prefab only when the creature's table number changes.
	/// </summary>
	public sealed class AnimationPortrait : PortraitBase
	{
		public enum ChildParts
		{
			Parent = 2,
		}
		/// <summary>
		/// 크리쳐 에니매이션 오브젝트
		/// </summary>
		private GameObject _creatureAniObject;
		//화살표 버튼
		private GameObject _arrowObject;
		//스트라이크존 스크립트
		private ChildSortingLayer _sortingModule;
		//에니매이션 크리쳐 부모오브젝트
		private Transform _parentObject;
		//에니매이션 크리쳐의 테이블넘버
		private int _prevCreatureTableNo = -1;
		//스트라이크존 화살표 
		private bool _isDrawingArrow = true;

		public AnimationPortrait(CreatureData data)
		{
			SetPortrait(data);
		}

		public static IconPortrait current
		{
			get { return (IconPortrait)SlotBase._current; }
		}

		/// <summary>
		/// Inits the slot.
		/// </summary>
		public override void InitSlot()
		{
			if (this._isInitialize)
				return;

			base.InitSlot();
			// Part index 2 is the same value as ChildParts.Parent.
			_parentObject = this._parts[2].transform;
			ResetSlot ();
		}
		
		protected override void OnResetSlot()
		{			
			this._slotSprite.gameObject.SetActive (false);
			this._selectedEffect.gameObject.SetActive(false);
		}
		/// <summary>
		/// Sets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="data">Data.</param>
		protected override PortraitBase OnSetPortrait (CreatureData data)
		{
			// Null data only hides the existing creature and arrows; nothing is destroyed, so a
			// later call with the same creature shows them again.
			if (null == data) {
				if( null != _creatureAniObject)
				{
					_creatureAniObject.gameObject.SetActive(false);
				}
				if( null != _arrowObject)
				{
					_arrowObject.gameObject.SetActive(false);
				}
				
				return this;
			}

			//에니매이션 크리쳐 캐릭터 팝업 켜기 
			if(null != _creatureAniObject)
			{
				_creatureAniObject.gameObject.SetActive(true);
			}
			if ( null != _arrowObject)
			{
				_arrowObject.gameObject.SetActive(true);
			}

			// The same table number means the loaded prefab can be reused; only a different
			// creature triggers a reload.
			if ( this._prevCreatureTableNo == data.tableIndex && null != this._creatureAniObject ) 
				return this;
			this._prevCreatureTableNo = data.tableIndex;

			if (null != this._creatureAniObject) 
			{
				this.RemoveCreature();
			}
			//크리쳐 프리팹 리소스 검색 및 로드
			string resourceName = TableCreature.GetResource(data.tableIndex);
		
			//크리쳐 로드
			this._creatureAniObject = ResourceLoader.CreatePrefab (Path.GetCreatureFolder(resourceName), resourceName, this._parentObject);
			Transform cstobj = this._creatureAniObject.transform.FindChild("creature_jump_position");

			//크리쳐 스트라이크 스크립트 검색
			this._sortingModule = cstobj.GetChild(0).GetComponent<ChildSortingLayer>();
			
			//크리쳐 스트라이크 존 레이어 업데이트
			this._sortingModule.UpdateSortingLayer("Creature");
			
			//스트라이크존 화살표 로드
			if (null == this._arrowObject)
				this._arrowObject = ResourceLoader.CreatePrefab ("EffectUI/", "object_arrow");
			
			//스트라이크존 화살표 부모 세팅
			this._arrowObject.transform.parent = cstobj;
			this._arrowObject.transform.localPosition = Vector3.zero;
			this._arrowObject.transform.localScale = Vector3.one;
			
			//스트라이크존 화살표
			int attackDirection = TableCreature.GetAttackDirection(this.creatureTableIndex);
			this.UpdateAttackDirection(attackDirection, false, _creatureAniObject);
			// Layers are applied recursively from this portrait so the newly parented creature and
			// arrows render on the parent's camera layer.
			this.UpdateCreatureCameraLayer(base.transform.parent.gameObject.layer);
			return this;
		}
		/// <summary>
		/// Activates the arrow.
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public void ActivateArrow( bool isActive)
		{
			if (null != this._arrowObject) 
			{
				this._arrowObject.SetActive( isActive );
			}	
		}
		/// <summary>
		/// Ons the state of the change.
		/// </summary>
		/// <param name="newState">New state.</param>
		protected override void OnChangeState (PortraitState newState)
		{
		}
		/// <summary>
		/// Updates the creature camera layer.
		/// </summary>
		/// <param name="layerNo">Layer no.</param>
		public void UpdateCreatureCameraLayer( int layerNo )
		{
			Util.ChangeLayersRecursively (base.transform, layerNo);
		}

		/// <summary>
		///  크리쳐 프리팹 삭제
		/// </summary>
		public void RemoveCreature()
		{
			UnityEngine.Object.Destroy (this._creatureAniObject);
			this._creatureAniObject = null;
		}

		/// <summary>
		///  크리쳐 테스트 에니매이션 삭제
		/// </summary>
		public void DestroyRenderCreature()
		{
			// The arrow object is destroyed only when a creature exists, but both references are
			// always cleared.
			if( (bool)this._creatureAniObject )
			{
				UnityEngine.Object.Destroy (this._creatureAniObject);
				UnityEngine.Object.Destroy (this._arrowObject.gameObject);
			}
			
			this._creatureAniObject = null;
			this._arrowObject = null;
		}
		
		private void ActiveRenderCraeture()
		{
			this._creatureAniObject.SetActive ( true );
		}
		/// <summary>
		/// /스트라이크존 방향
		/// </summary>
		/// <param name="attackDirTableIndex">Attack dir table index.</param>
		/// <param name="isFlip">If set to <c>true</c> is flip.</param>
		/// <param name="myObject">My object.</param>
		private void UpdateAttackDirection(int attackDirTableIndex, bool isFlip ,GameObject myObject)
		{
			//각 화살표 회전에 따른 갯수 체크
			for (AttackDir targetDir = AttackDir.TopLeft ; (int)targetDir < 8; ++targetDir) 
			{
				if ( isFlip ) { targetDir = TableDirection.GetFlipDirection( targetDir ); }
				
				int attackableCount = TableDirection.GetAttackDirectionCount( targetDir, attackDirTableIndex );
				SetAttackDirectionCount( targetDir, attackableCount ,myObject );
			}
		}
		/// <summary>
		/// Sets the attack direction count.
		/// </summary>
		/// <param name="attackDir">Attack dir.</param>
		/// <param name="count">Count.</param>
		/// <param name="myObj">My object.</param>
		private void SetAttackDirectionCount(AttackDir attackDir, int count, GameObject myObj)
		{
			Transform attackDirObj = _arrowObject.transform;
			Transform attackTran = attackDirObj.FindChild(attackDir.ToString()).GetComponent<Transform>();

			
			// The first count children are shown and the rest hidden, so count greater than
			// childCount just shows them all.
			for (int i = 0; i < attackTran.childCount; i++)
			{
				if (i < count)
				{
					attackTran.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					attackTran.GetChild(i).gameObject.SetActive(false);
				}
				Color32 color = new Color32(255, 211, 15, 255); //오렌지색
				attackTran.GetChild(i).GetComponent<SpriteRenderer>().color = color;
			}
		}
	}
}
