/*
 * Fills one mail-list row from a MailData: the new or read mark, the time since the mail's date,
 * and the sender and title. Time is shown in the largest nonzero unit: days, else hours, else
 * minutes. Mails whose message table number is above 1 take their sender and title from
 * TableMessageParser; the rest show the mail's own title.
 */
using UnityEngine;
using System;

namespace Creatures
{
	public class MailSimpleInfo : SimpleInfoBase
	{
		public static MailSimpleInfo current { get { return (MailSimpleInfo)_current; } }

		/// <summary>
		/// Slots 1 and 5 are unused: Background 0, UserName 2, InputTime 3, MailTitle 4, NewMark 6,
		/// ReadMark 7.
		/// </summary>
		public enum Parts
		{
			Background,
			UserName = 2,
			InputTime,
			MailTitle,
			NewMark = 6,
			ReadMark
		}

		private UILabel 		_userName;
		private UILabel 		_inputTime;
		private UILabel 		_mailTitle;
		private GameObject 		_newMark;
		private GameObject 		_readMark;
		private DFTime			_receivedTime = new DFTime();

		protected override void OnInitialize()
		{
			_newMark = GetPart<GameObject>(Parts.NewMark);
			_userName = GetPart<UILabel>(Parts.UserName);
			_inputTime = GetPart<UILabel>(Parts.InputTime);
			_mailTitle = GetPart<UILabel>(Parts.MailTitle);
			_newMark = GetPart<GameObject>(Parts.NewMark);
			_readMark = GetPart<GameObject>(Parts.ReadMark);
		}
		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			MailData simpleData = data as MailData;
			TimeSpan addedTime = simpleData.GetAddedTime();
			_newMark.SetActive(simpleData.isNew);
			_readMark.SetActive(!simpleData.isNew);

			// For example, 1 day 5 hours shows 1 with DaysLeft, 0 days 3 hours shows 3 with
			// HoursLeft, and anything under an hour shows the minutes.
			if(0 < addedTime.Days)
			{
				_inputTime.text = Util.GetLocalizeText("DaysLeft", addedTime.Days);
			}
			else if(0 < addedTime.Hours)
			{
				_inputTime.text = Util.GetLocalizeText("HoursLeft", addedTime.Hours);
			}
			else 
			{
				_inputTime.text = Util.GetLocalizeText("MinsLeft", addedTime.Minutes);
			}


			if(1 < simpleData.parsingMsgTableNo)
			{
				_userName.text = TableMessageParser.GetFromNickName(simpleData.parsingMsgTableNo);
				_mailTitle.text = TableMessageParser.GetTitle(simpleData.parsingMsgTableNo);
			}
			else
			{
				// 시스템 메시지인경우
				_mailTitle.text = simpleData.title;
			}
		}
	}
}
