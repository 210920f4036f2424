using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Game options (sound effects, music, push, left menu, low-end mode) kept in
	/// StorageGameOption and saved when the view closes, with the entries to the account link
	/// (shown when the server allows it) and the credits.
	/// </summary>
	public class OptionSettingView : ContentsViewBase
	{
		public enum Parts
		{
			Sfx = 1,
			Bgm,
			Push,
			LeftMenu,
			LowEnd,
			AccountLink,
			Credit,
		}

		private UIToggle _sfxToggle;
		private UIToggle _bgmToggle;
		private UIToggle _pushToggle;
		private UIToggle _leftMenuToggle;
		private UIToggle _lowEndToggle;
		private UIButton _accountLinkButton;
		private UIButton _creditButton;

		public override void OnInitialize()
		{
			_sfxToggle = GetPart<UIToggle>(Parts.Sfx);
			_bgmToggle = GetPart<UIToggle>(Parts.Bgm);
			_pushToggle = GetPart<UIToggle>(Parts.Push);
			_leftMenuToggle = GetPart<UIToggle>(Parts.LeftMenu);
			_lowEndToggle = GetPart<UIToggle>(Parts.LowEnd);

			EventDelegate.Add(_sfxToggle.onChange, OnSfxToggle);
			EventDelegate.Add(_bgmToggle.onChange, OnBgmToggle);
			EventDelegate.Add(_pushToggle.onChange, OnPushToggle);
			EventDelegate.Add(_leftMenuToggle.onChange, OnLeftMenuToggle);
			EventDelegate.Add(_lowEndToggle.onChange, OnLowEndToggle);

			_accountLinkButton = GetPart<UIButton>(Parts.AccountLink);
			EventDelegate.Add(_accountLinkButton.onClick, OpenAccountLinkPopup);

			_creditButton = GetPart<UIButton>(Parts.Credit);
			EventDelegate.Add(_creditButton.onClick, OpenCreditPopup);
		}

		/// <summary>
		/// The toggles show the stored options each time the view opens.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();

			StorageGameOption option = GSingleton<StorageGameOption>.instance;
			_sfxToggle.value = option.isSfxOn;
			_bgmToggle.value = option.isBgmOn;
			_pushToggle.value = option.isPushOn;
			_leftMenuToggle.value = option.isLeftMenu;
			_lowEndToggle.value = option.isLowEnd;

			_accountLinkButton.gameObject.SetActive(option.isOnOffOptionAccount);
		}

		public override void CloseView()
		{
			GSingleton<StorageGameOption>.instance.Save();
			base.CloseView();
		}

		private static GameOptionState ToState(UIToggle toggle)
		{
			return toggle.value ? GameOptionState.ON : GameOptionState.OFF;
		}

		private void OnSfxToggle()
		{
			GSingleton<StorageGameOption>.instance.stateSfx = ToState(_sfxToggle);
		}

		/// <summary>
		/// Setting the music option also mutes or unmutes the music.
		/// </summary>
		private void OnBgmToggle()
		{
			GSingleton<StorageGameOption>.instance.stateBgm = ToState(_bgmToggle);
		}

		private void OnPushToggle()
		{
			GSingleton<StorageGameOption>.instance.statePush = ToState(_pushToggle);
		}

		private void OnLeftMenuToggle()
		{
			GSingleton<StorageGameOption>.instance.stateLeftMenu = ToState(_leftMenuToggle);
		}

		/// <summary>
		/// Low-end mode sets the frame rate at the next start (StartApplication).
		/// </summary>
		private void OnLowEndToggle()
		{
			GSingleton<StorageGameOption>.instance.stateLowEnd = ToState(_lowEndToggle);
		}

		private void OpenAccountLinkPopup()
		{
			PopupBase.GetPopup(PopupUINo.AccountLinkPopup).OpenPopup(true);
		}

		private void OpenCreditPopup()
		{
			PopupBase.GetPopup(PopupUINo.CreditPopup).OpenPopup(true);
		}
	}
}
