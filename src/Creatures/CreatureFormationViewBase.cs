/*
 * Abstract base for formation screens that share a drag-to-rotate turntable of four portraits.
 * OnInitialize fetches the camera and turntable parts, spawns one portrait under each of four
 * anchors, and then calls the subclass hook OnInitializeFormationView. SetCreatureByFormationDeck
 * fills the portraits and re-sorts their layers. Update turns drags into rotation and snaps, using
 * the same rules and 0.3 s iTween as the standalone view, and is blocked while a tween runs or in
 * DeckView mode; ActiveMainCamera switches to MainView.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    public abstract class CreatureFormationViewBase : ContentsViewBase
    {
        /* protected - [Override & Unity API] functions ------------------------------------------------*/
        public override void OnInitialize()
        {
			_mainCamera = GetPart<Camera>(Parts.MainCamera);
			_rotateObject = GetPart<GameObject>(Parts.RotateObject);
			Dictionary<int, GameObject> _dicRotationParts = UI.GetUIChildList<GameObject>(_rotateObject);
			for(int i = 0; i < 4; ++i)
			{
				// There is no key check here: anchors 1 to 4 must all exist under the turntable,
				// or the dictionary lookup throws.
				_avatarParentList.Add(_dicRotationParts[i+1].GetComponent<Transform>());
			}

			for (var formation = Formation.Leader; (int)formation < 4; ++formation)
			{
				AnimationPortrait avatar = ResourceLoader.CreatePrefab("UI/", "AnimationPortrait", _avatarParentList[(int)formation]).GetComponent<AnimationPortrait>();
				_avatarList.Add(avatar);
				avatar.portraitFormation = formation;
			}

            // Runs after the portraits are created, so subclasses can already use them.
            OnInitializeFormationView();
        }

        /// <summary>
        /// A null deck is ignored; otherwise each slot gets its creature and has its arrow hidden.
        /// </summary>
        public void SetCreatureByFormationDeck(FormationDeck deck)
        {
            if (deck == null)
            {
                return;
            }

            for (var formation = Formation.Leader; (int)formation < 4; ++formation)
            {
                CreatureData creatureData = deck.GetCreatureData(formation);
                _avatarList[(int)formation].SetPortrait(creatureData);
                _avatarList[(int)formation].ActivateArrow(false);
            }
            OnChangeLayer();
        }
        /* protected - [Abstract & Virtual] functions --------------------------------------------------*/
        public abstract void OnInitializeFormationView();
        /* private - [Event] callbacks -----------------------------------------------------------------*/
        private void Update()
        {
            // _camMode defaults to MainView, the first enum value, so input stays live unless
            // something sets DeckView.
            if( _camMode == CameraMode.DeckView )
                return;
			if(_isRotationAni)
				return;
            if( Input.GetMouseButtonDown( 0 ) )
			{
				_prePosX = Input.mousePosition.x;
				_preDragX = _prePosX;
			}
			else if( Input.GetMouseButton( 0 ) )
			{
				float offset = _preDragX - Input.mousePosition.x;
				// Any nonzero pointer movement rotates the turntable, at 0.08 degrees per pixel.
				if( Mathf.Abs( offset ) > 0.0f )
				{
					_rotateObject.transform.Rotate( Vector3.up, offset * 0.08f );
					_preDragX = Input.mousePosition.x;
				}
			}
			else if( Input.GetMouseButtonUp( 0 ) )
			{				
				float offset = _preDragX - _prePosX;
				// More than 45 px of total drag snaps a quarter turn, with rightward drags giving
				// -90, and the angle wraps into 0 to 360.
				if(Mathf.Abs(offset) > 45.0f)
				{
					float addAngle = 90.0f;
					_isRotationAni = true;
					if(offset > 0.0f)
					{
						addAngle = -90.0f;
					}

					_currentAngle += addAngle;
					if(_currentAngle > 360.0f)
					{
						_currentAngle = _currentAngle - 360.0f;
					}
					if(_currentAngle < 0.0f)
					{
						_currentAngle = _currentAngle + 360.0f;
					}
					iTween.RotateTo( _rotateObject, iTween.Hash( "rotation", Vector3.up * _currentAngle, "time", 0.3f, "oncomplete", "OnCompleteRotation", "oncompletetarget", gameObject ) );
					// Re-sorts the depth order partway through the 0.3 s tween.
					Invoke( "OnChangeLayer", 0.1f );
				}
				else
				{
					iTween.RotateTo( _rotateObject, iTween.Hash( "rotation", Vector3.up * _currentAngle, "time", 0.3f, "oncomplete", "OnCompleteRotation", "oncompletetarget", gameObject ) );
					
				}
				// Locks input until OnCompleteRotation runs, for both the snap tween and the
				// return tween.
				_isRotationAni = true;
			}
        }

		public void OnCompleteRotation()
		{
			_isRotationAni = false;
		}

		/// <summary>
		/// Sorts a copy of the four portraits nearest-first by camera distance, then assigns
		/// _AvatarLine01 to the nearest through _AvatarLine04 to the farthest.
		/// </summary>
		public void OnChangeLayer()
		{
			AnimationPortrait[] copy = _avatarList.ToArray();
			AnimationPortrait tempAvatar = null;
			Vector3 cameraPos = _mainCamera.transform.position;
			// 뎁스 정렬
			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < (4 - 1); ++j)
				{					
					float dist1 = Vector3.Distance(cameraPos, copy[j].transform.position);
					float dist2 = Vector3.Distance(cameraPos, copy[j+1].transform.position);
					if(dist1 > dist2)
					{
						tempAvatar = copy[j + 1];
						copy[j + 1] = copy[j];
						copy[j] = tempAvatar;
					}
				}
			}
			
			for( int i = 0; i < 4; ++i )
			{
				// AvatarLine01,02,03.. 만들어서 레이어 강제로 배치
				string layerName = "_AvatarLine0" + (i + 1).ToString();
				Util.SetSortingLayer( copy[i].gameObject, layerName );
			}
		}

        /// <summary>
        /// Aims each anchor's billboard at the main camera and re-enables drag input by leaving
        /// DeckView.
        /// </summary>
        public void ActiveMainCamera()
        {
            for (int i = 0; i < 4; ++i)
            {                
				_avatarParentList[i].GetComponent<CreatureBillBoard>()._creatureCameraTrs = _mainCamera.transform;
            }
            _camMode = CameraMode.MainView;
        }
        /* private - [ETC]  ----------------------------------------------------------------------------*/
        private enum CameraMode
        {
            MainView, DeckView,
        }

        private enum Parts
        {
            // Camera
            MainCamera = 51,
            RotateObject = 52,            
        }

        /* private variables -----------------------------------------------------------------------*/
        private bool _isRotationAni = false;
        private Camera _mainCamera;
        private Camera _deckCamera;
        private GameObject _rotateObject;
		private List<Transform> _avatarParentList = new List<Transform>();
        private List<AnimationPortrait> _avatarList = new List<AnimationPortrait>();
		private float _preDragX = 0.0f;
		private float _prePosX = 0.0f;
		private float _currentAngle = 0.0f;
        private CameraMode _camMode;
    }
}
