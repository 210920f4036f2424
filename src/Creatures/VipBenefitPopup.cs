/*
 * Shows the player's VIP level, their point progress toward the next level, and benefit texts that
 * can be browsed grade by grade. OnInitialize binds the parts and wires the previous and next
 * buttons. SetVIPView fills the progress section from the stored level and points.
 * RefreshBenefitList fills the benefit labels for a grade. The arrow buttons step
 * _currentBenefitNo between 0 and _maxVipCount and show or hide themselves at the ends, and
 * OpenPopup resets browsing to the player's own level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
/// <summary>
/// VIP.
/// </summary>
public class VipBenefitPopup : PopupBase
{
	/// <summary>
	/// The parts.
	/// </summary>
	public enum Parts
	{
		/// <summary>
		/// The values start at 1 and jump to 11 for PrevButton, so 9 and 10 are not bound here.
		/// </summary>
		PopupTitle = 1,
		ListParent,
		CurrentVIP,
		NextVIP,
		VIPProgress,
		NeedPointPerTargetPoint,
		NeedPointDescription,
		SelectedVIPGrade,
		PrevButton = 11,
		NextButton,
	}

	private int _maxBenefitCount;
	private Dictionary<int, UILabel> _benefitList;

	private UILabel _currentVipLabel;
	private UILabel _nextVipLabel;

	private UISprite _vipProgress;
	private UILabel _needPointPerTargetPoint;
	private UILabel _needPointDescription;
	private UILabel _selectedVIP;

	private UIButton _prevButton;
	private UIButton _nextButton;
	
	private int _maxVipCount = -1;
	private int _currentBenefitNo = 1;

	/// <summary>
	/// Raises the initialize event.
	/// </summary>
	public override void OnInitialize()
    {
        _maxBenefitCount = TableVipBenefit.GetVipGradeBonusScriptList(1).Count;
		// The highest browsable grade is the table row count minus one; with 9 rows it is 8.
		_maxVipCount = TableVipBenefit.GetTableCount() - 1;
		
		GameObject listParent = GetPart<GameObject>(Parts.ListParent);
		// RefreshBenefitList writes benefit i to key i + 1, so the label keys are expected to
		// start at 1.
		_benefitList = UI.GetUIChildList<UILabel>(listParent);
		
		_prevButton = GetPart<UIButton>(Parts.PrevButton);
		EventDelegate.Add(_prevButton.onClick, RefreshPrevBenefit);		
		
		_nextButton = GetPart<UIButton>(Parts.NextButton);
		EventDelegate.Add(_nextButton.onClick, RefreshNextBenefit);
		
		_currentVipLabel = GetPart<UILabel>(Parts.CurrentVIP);
		_nextVipLabel = GetPart<UILabel>(Parts.NextVIP);
				
		_needPointPerTargetPoint = GetPart<UILabel>(Parts.NeedPointPerTargetPoint);
		_needPointDescription = GetPart<UILabel>(Parts.NeedPointDescription);
		_vipProgress = GetPart<UISprite>(Parts.VIPProgress);
		_selectedVIP = GetPart<UILabel>(Parts.SelectedVIPGrade);

		SetVIPView(StorageUser.instance.vipLevel);
		// At initialization the list shows grade 1, the field's starting value, while the progress
		// shows the player's level; OpenPopup brings both into line.
		RefreshBenefitList(_currentBenefitNo);
    }	

	/// <summary>
	/// Sets the VI.
	/// </summary>
	/// <param name="vipLevel">Vip level.</param>
	private void SetVIPView(int vipLevel)
	{
        _currentVipLabel.text = string.Format("{0}", vipLevel);

		// At or above the last table index, the next-level label reads "Max".
		if (TableVipBenefit.GetTableCount()-1 <= vipLevel)
		{
			_nextVipLabel.text = Localization.Get("Max");
		}
		else
		{
			_nextVipLabel.text = string.Format("VIP {0}", (vipLevel+1));
		}
		
		float need = 0;
		// The target is the next level's requirement, or the last level's own requirement once the
		// player is at the top.
		if (vipLevel < TableVipBenefit.GetTableCount()-1)
		{
			need = TableVipBenefit.GetVipRequirePoint(vipLevel + 1);
		}
		else
		{
			need = TableVipBenefit.GetVipRequirePoint(TableVipBenefit.GetTableCount() - 1);
		}
		
		int myPoint = StorageUser.instance.vipPoint;
		// Displayed points are capped at the target, so 1200 points against 1000 shows
		// "1000/1000".
		if (myPoint > need)
		{
			myPoint = (int)need;
		}
		_needPointPerTargetPoint.text = string.Format("{0}/{1}", myPoint, (int)need);
		// The remaining-points text is blanked only when points strictly exceed the target. Equal
		// points show 0 remaining, and 800 of 1000 shows 200.
		if (StorageUser.instance.vipPoint > need)
		{
			_needPointDescription.text = string.Empty;
		}
		else
		{
            _needPointDescription.text = Util.StringFormat("[60ff60]", (need - StorageUser.instance.vipPoint).ToString(), " [ffffff]", Localization.Get("Cont_VipBenefit"));
		}
		_vipProgress.fillAmount = StorageUser.instance.vipPoint / need;
		
		_selectedVIP.text = string.Format("VIP {0}", vipLevel);

        //!< b1197 불필요한 다음버튼 업을 방지
		_prevButton.gameObject.SetActive( true);
		_nextButton.gameObject.SetActive( true);
		
		// Grade 0 hides only the previous button, and the top grade hides only the next button;
		// any other grade keeps both visible.
		if (vipLevel <= 0)
		{
			_prevButton.gameObject.SetActive( false);
		}
		else if (vipLevel >=_maxVipCount)
		{			
			_nextButton.gameObject.SetActive( false);
		}
	}

	public override void OpenPopup(bool isIndependant)
	{
		base.OpenPopup( isIndependant);

		// Browsing starts at the player's own VIP level every time the popup opens.
		_currentBenefitNo = StorageUser.instance.vipLevel;

		SetVIPView(_currentBenefitNo);
        RefreshBenefitList(_currentBenefitNo);
	}

	/// <summary>
	/// Refreshs the prev benefit.
	/// </summary>
	private void RefreshPrevBenefit()
	{	
		// The grade is clamped at 0, where the previous button hides. Next is always re-shown,
		// since a higher grade exists after stepping down.
		_currentBenefitNo--;
		if (_currentBenefitNo <= 0 )
		{
			_currentBenefitNo = 0;
			_prevButton.gameObject.SetActive( false);
		}
		else
		{
			_prevButton.gameObject.SetActive( true);
		}
		_nextButton.gameObject.SetActive( true);
		RefreshBenefitList(_currentBenefitNo);
	}

	/// <summary>
	/// Refreshs the next benefit.
	/// </summary>
	private void RefreshNextBenefit()
	{
		// The grade is clamped at _maxVipCount, where the next button hides; previous is always
		// re-shown.
		++_currentBenefitNo;
		if (_currentBenefitNo >= _maxVipCount )
		{
            //!< b1200 컨텐츠 버튼 on상태 버그 수정
			_currentBenefitNo = _maxVipCount;
			_nextButton.gameObject.SetActive( false);
		}
		else
		{
			_nextButton.gameObject.SetActive( true);
		}
		_prevButton.gameObject.SetActive( true);
		RefreshBenefitList(_currentBenefitNo);
	}

	/// <summary>
	/// Refreshs the benefit list.
	/// </summary>
	/// <param name="benefitNum">Benefit number.</param>
	public void RefreshBenefitList(int benefitNum)
	{
        // The requested grade is clamped to the fixed range 0 to 8, independent of the table size,
        // so 10 becomes 8.
        if(benefitNum < 0)
        {
            benefitNum = 0;
        }

        if(benefitNum > 8)
        {
            benefitNum = 8;
        }

        // This overwrites the selected-grade label that SetVIPView set, so it tracks the grade
        // being browsed.
        _selectedVIP.text = string.Format("VIP {0}", benefitNum.ToString());

        List<string> benefitList = TableVipBenefit.GetVipGradeBonusScriptList(benefitNum);
        // Every label is blanked first, so a grade with fewer benefits leaves no text from the
        // previous grade.
        foreach (UILabel label in _benefitList.Values)
        {
            label.text = string.Empty;
        }
        for (int i = 0; i < benefitList.Count; ++i)
        {
            // Benefits with no matching label key are skipped rather than causing an error.
            if (_benefitList.ContainsKey(i + 1))
            {
                _benefitList[i + 1].text = benefitList[i];
            }
        }
	}
}
}
