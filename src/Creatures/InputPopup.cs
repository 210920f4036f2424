/*
 * Drives a popup with a title, one or more text inputs, an optional description and a done button.
 * OnInitialize caches the parts by their Parts number. SetPopupLabel or SetCostValue then chooses
 * what the done button shows, and SetConfirmationFunc wires its click. ClosePopup empties every
 * input and clears the button's handlers, so handlers must be set again after each close. The
 * static GetValue and SetValue reach the inputs through the popup currently shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Creatures
{
	public class InputPopup : PopupBase
	{
		/// <summary>
		/// Numbering starts at 1, so Title is 1, InputGroup 2, DoneButton 3, DescLabel 4 and
		/// ErrorLabel 5; these ints are the keys of _parts.
		/// </summary>
		public enum Parts
		{
			Title			= 1,
			InputGroup		,
			DoneButton		,
			DescLabel		,
			ErrorLabel		,
		}

		Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();
		
		//-----------------------------------------------
		// 컴포넌트
		UILabel _title;
		UIButton _doneButton;
		UIInput[] _inputGroup;
		UILabel _descLabel;
		UILabel _errorLabel;
		//-----------------------------------------------
		
		public UIButton doneButton
		{
			get { return _doneButton; }
		}

		public UIInput[] inputGroup
		{
			get { return _inputGroup; }
		}

		public override void OnInitialize()
		{
			UI.GetUIChildList(_parts, gameObject);

			_title = GetPart<UILabel>(Parts.Title);
			// Passing true also collects inputs on inactive children.
			_inputGroup = parts[(int)Parts.InputGroup].GetComponentsInChildren<UIInput>(true);
			_doneButton = GetPart<UIButton>(Parts.DoneButton);
			// The description label is optional; when it is absent, _descLabel stays null and
			// SetPopupLabel skips the description.
			if ( _parts.ContainsKey((int)Parts.DescLabel))
				_descLabel = GetPart<UILabel> (Parts.DescLabel);
		}

		public void SetPopupLabel( string title,string inputLabel, string description)
		{
			_title.text = Localization.Get(title);
			// Only the first input is labelled: its UILabel gets the raw key, while the
			// placeholder text gets the localized string.
			_inputGroup[0].GetComponent<UILabel>().text = inputLabel;
			_inputGroup[0].GetComponent<UIInput>().defaultText = Localization.Get(inputLabel);
			_inputGroup[0].GetComponent<UIInput>().LoadValue();

			if (null != _descLabel)
			{
				_descLabel.text = Localization.Get(description);
			}

			// Shows the done button's first child label and hides the cost display, the reverse of
			// SetCostValue.
			UI.GetUIChildList<UILabel> ( _doneButton.gameObject )[0].gameObject.SetActive(true);
			if ( null != _costValue )
				_costValue.gameObject.SetActive(false);
		}

		public void SetCostValue( int value, ItemType itemType = ItemType.Gold )
		{
			if ( null != _costValue )
			{
				UI.GetUIChildList<UILabel> ( _doneButton.gameObject )[0].gameObject.SetActive(false);
				_costValue.gameObject.SetActive(true);
				_costValue.text = value.ToString();
				UI.GetUIChildList<UISprite> ( _costValue.gameObject )[0].spriteName = Util.GetItemTypeSpriteName ( itemType );
			}
		}

		public virtual void SetConfirmationFunc(EventDelegate.Callback func)
		{
			// 닫기
			_doneButton.onClick.Clear();
			
			// 외부 함수 지정
			if (func != new EventDelegate.Callback(ClosePopup) && null != func)
			{
				// The caller's callback goes in before the closing one. A callback equal to this
				// popup's own ClosePopup is skipped, and base.ClosePopup is always added last.
				EventDelegate.Add(_doneButton.onClick, func);
			}
			
			// 닫기
			EventDelegate.Add(_doneButton.onClick, new EventDelegate.Callback(base.ClosePopup));
		}

		public void PublishInput( List<string> inputList )
		{
			// inputList needs at least as many entries as there are inputs; entry i goes to input
			// i.
			for ( int i = 0; i < _inputGroup.Length; ++i )
				_inputGroup[i].GetComponent<UILabel>().text = inputList[i];
		}

		public void PrintError(int index, string str)
		{
			_inputGroup[index].GetComponentInChildren<UILabel>().text = str;
		}

		//-----------------------------------------------
		
		public override void OpenPopup(bool isIndependent)
		{
			base.OpenPopup(isIndependent);
			
			if (_inputGroup.Length == 0)
				return;
		}
		
		public override void ClosePopup()
		{
			if (_inputGroup != null)
			{
				for (var i = 0; i < _inputGroup.Length; ++i)
				{
					_inputGroup[i].GetComponent<UIInput>().value = String.Empty;
				}
			}

			if ( null != _title ) _title.text = String.Empty;
			// Handlers are cleared here, so SetConfirmationFunc must be called again before the
			// next use.
			if ( null != _doneButton ) _doneButton.onClick.Clear();

			base.ClosePopup();
		}
		
		public static string GetValue(int order = 0)
		{
			// The cast throws if the current popup is not an InputPopup; order 0 is the first
			// input.
			return ((InputPopup)current)._inputGroup[order].value;
		}
		
		public static string SetValue( int order , string value )
		{
			return ((InputPopup)current)._inputGroup[order].value = value;
		}
	}
}
