/*
 * Runs a tutorial screen where the player picks one of three starting creatures and enters a
 * nickname. Awake wires the three select buttons to CreatureSelect with indexes 0 to 2, which
 * store the choice and refresh the name, description and element icon from the tables. The select
 * button opens the nickname popup. Confirming it validates the name and sends an INIT_USER
 * request, and the response stores the nickname and completes the tutorial. Update polls every
 * frame, moving to the contents scene once the flag is set and the dialog is closed, and otherwise
 * toggling the popup's done button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using creatures;

namespace Creatures {
	public class CreateSceneUI : MonoBehaviour {

		/// <summary>
		/// Stops Awake from adding its click listeners twice; the first tutorial dialog opens on
		/// every Awake call, even before this check.
		/// </summary>
		private bool _initialize = false;
		private Dictionary<int, GameObject> _dicParts;
		
		private FormationDeck _formationDeck;
		private bool _isRotationAni = false;
		
		private List<Transform> _avatarParentList = new List<Transform>();
		private float _currentAngle;
		
		private float _preDragX = 0f;
		private float _prePosX = 0f;

		/// <summary>
		/// Holds the button index 0 to 2, not a creature number, and is sent as selected_creature;
		/// the default 0 matches the info shown by SetCreatureInfoByOrder(0) in Awake.
		/// </summary>
		private int _selectedCreature = 0;

		private string _nickName = null;

		/// <summary>
		/// Lets the second tutorial dialog play only on the first press of the select button; later
		/// presses only reopen the input popup.
		/// </summary>
		private bool _isFirstNickNamePopupOpen = false;

		private UIButton _selectBtn01;
		private UIButton _selectBtn02;
		private UIButton _selectBtn03;

		private UILabel _creatureName;
		private UILabel _creatureDescription;

		private UIButton _selectButton;

		private InputPopup _inputPopup;

		private bool _isCreateComplete = false;

		private UISprite _elemental;

		public void Awake() {

			// 대사 노출.
			MonoSingleton<DialogPopup>.instance.LoadDialogData("TutorialCreatureCreate_001");
			MonoSingleton<DialogPopup>.instance.OpenDialogBox();

			if (_initialize) {
				return;
				
			}

			_dicParts = UI.GetUIChildList<GameObject>(this.gameObject);

			_initialize = true;

			_selectBtn01 = _dicParts[(int)Parts.SelectCreature1].GetComponent<UIButton> ();
			// The delegate's first parameter is bound to the button index, so the first button
			// calls CreatureSelect(0) and the third calls CreatureSelect(2).
			EventDelegate ed = new EventDelegate (this, "CreatureSelect");
			ed.parameters[0].value = 0;
			EventDelegate.Add (_selectBtn01.onClick, ed);

			_selectBtn02 = _dicParts[(int)Parts.SelectCreature2].GetComponent<UIButton> ();
			ed = new EventDelegate (this, "CreatureSelect");
			ed.parameters[0].value = 1;
			EventDelegate.Add (_selectBtn02.onClick, ed);

			_selectBtn03 = _dicParts[(int)Parts.SelectCreature3].GetComponent<UIButton> ();
			ed = new EventDelegate (this, "CreatureSelect");
			ed.parameters[0].value = 2;
			EventDelegate.Add (_selectBtn03.onClick, ed);

			_creatureName = _dicParts[(int)Parts.CreatureName].GetComponent<UILabel> ();
			_elemental = _dicParts[(int)Parts.Elemental].GetComponent<UISprite> ();
			_creatureDescription = _dicParts[(int)Parts.CreatureDescription].GetComponent<UILabel> ();

			_selectButton = _dicParts[(int)Parts.SelectButton].GetComponent<UIButton> ();
			EventDelegate.Add (_selectButton.onClick, OpenDialogBySelectedCreature);

			_inputPopup = _dicParts[(int)Parts.InputSmallPopup].GetComponent<InputPopup> ();
			_inputPopup.gameObject.SetActive (false);

			SetCreatureInfoByOrder (0);
		}

		private enum Parts {
			SelectCreature1,
			SelectCreature2,
			SelectCreature3,
			Elemental,
			CreatureName,
			CreatureDescription,
			SelectButton,
			InputSmallPopup
		}

		private void CreatureSelect(int selectNo) {
			_selectedCreature = selectNo;
			SetCreatureInfoByOrder (selectNo);
		}

		private void Start () {
			MonoSingleton<ServiceModuleForDranoNex>.instance.SendTutorialEvent(TutorialNo.FirstContents.ToString());

			IGAWorks.AdBrix_FTUE("CreateNickname");
		}

		// 크리쳐 선정 완료시 실행.
		private void OpenDialogBySelectedCreature() {
			if( !_isFirstNickNamePopupOpen ) {
				_isFirstNickNamePopupOpen = true;
				MonoSingleton<DialogPopup>.instance.LoadDialogData("TutorialCreatureCreate_002");
				MonoSingleton<DialogPopup>.instance.OpenDialogBox();
			}

			OpenInputPopup();
		}
		
		private void OpenInputPopup() {

			_inputPopup.OpenPopup (false);
			_inputPopup.SetConfirmationFunc (OnConfirmNicknameForStart);
			_inputPopup.doneButton.isEnabled = false;
		}
		
		private void OnConfirmNicknameForStart() {
			_nickName = InputPopup.GetValue (0);
			// The popup closes before the checks, so after any rejection the player has to press
			// select again; an empty name is dropped silently, and the other checks show a message
			// for 3 seconds.
			_nickName = _nickName.Trim ();
			_inputPopup.ClosePopup ();

			if (string.IsNullOrEmpty(_nickName)) {
				return;
			}
			if(!Util.IsRegexMatch(_nickName)){
				InstancePopup.OpenAndSetPopup ("Cont_UnableTextInput", 3f);
				return;
			}
			if(!Util.IsStringCheckToByte(ChatType.UserNickNameInput, _nickName)) {
				
				InstancePopup.OpenAndSetPopup ("Cont_OverText", 3f);
				return;
			}
			
			if(Util.IsFreeOfForbiddenWords(_nickName)){

				Request msg = new Request ();
				msg.init_user = new Request.InitUser ();
				msg.init_user.nickname = _nickName;
				msg.init_user.selected_creature = _selectedCreature;
				NetSingleton<GameNetHandler_Clone>.instance.Send (C2S_Command.INIT_USER, msg, ResponseInitUser, true, NorreNor.EncryptionMode.kNone);
			}else 
			{
				InstancePopup.OpenAndSetPopup ("Cont_ForbiddenWord", 3f);
			}

		}
		
		private void ResponseInitUser(Response msg)
		{
			GSingleton<StorageUser>.instance.nickName = _nickName;
			// The stored copy lives on in StorageUser; the field is cleared because Update
			// rewrites it from the input whenever the popup is open.
			_nickName = null;

			MonoSingleton<DialogPopup>.instance.LoadDialogData("TutorialCreatureCreate_003");
			MonoSingleton<DialogPopup>.instance.OpenDialogBox();
			GSingleton<StorageScenario>.instance.CompleteTutorial (TutorialNo.CreatureCreate);
			MonoSingleton<ServiceModuleForDranoNex>.instance.SendTutorialEvent("CreateName");

			// The scene change waits for Update so that the completion dialog stays up until the
			// player closes it.
			_isCreateComplete = true;

		}

		public void ChangeContentsScene () {
			SceneChanger.ChangeScene (SceneList.Contents);
		}

		private void Update() {
			if(_isCreateComplete && !MonoSingleton<DialogPopup>.instance.isOpen) {
				_isCreateComplete = false;
				ChangeContentsScene ();
			} else if( _inputPopup.isOpen ) {
				// Reads the value before trimming, so a name of only spaces enables the done
				// button but is later dropped as empty when confirmed.
				_nickName = InputPopup.GetValue (0);
				if( string.IsNullOrEmpty(_nickName) ) {
					_inputPopup.doneButton.isEnabled = false;
				} else {
					_inputPopup.doneButton.isEnabled = true;
				}
			}
		}

		public void SetCreatureInfoByOrder (int order) {
			// order is the button index 0 to 2, and the table maps it to the creature number used
			// for the name, description and element lookups.
			int creatureNo = TableStartSetting.GetSelectCreatureNoByOrder (1, order);
			_creatureName.text = TableCreature.GetName (creatureNo);
			_creatureDescription.text = TableCreature.GetSimpleDescription (creatureNo);
			_elemental.spriteName = UIFindFileName.GetElementalIconFileName (TableCreature.GetElemental (creatureNo));
		}
	}
}
