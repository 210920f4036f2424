/*
 * Main-screen formation view. On setup it finds the VIP benefit button among the side part's
 * children and makes it open the benefit popup. On every open it fills the formation with the
 * current deck.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    public class MainCreatureFormationView : CreatureFormationViewBase
	{
        private Dictionary<int, GameObject> _uiObjectDic;

        enum ParentParts
        {
            UISide = 1,
        }

        enum Parts
        {
            OpenVIPBenefit = 1
        }
        
        private UIButton _vipBenefitButton;

		public override void OnInitializeFormationView ()
		{
            GameObject side = GetPart<GameObject>(ParentParts.UISide);
            // Children of the side part are keyed by their own numbers, so Parts values are looked
            // up in this dictionary rather than through GetPart.
            _uiObjectDic = UI.GetUIChildList<GameObject>(side);

            _vipBenefitButton = _uiObjectDic[(int)Parts.OpenVIPBenefit].GetComponent<UIButton>();

            EventDelegate.Add(_vipBenefitButton.onClick, OpenBenefitPopup);
		}

        void OpenBenefitPopup()
        {
			VipBenefitPopup popup = (VipBenefitPopup) PopupBase.GetPopup(PopupUINo.BenefitPopup);
            popup.OpenPopup(false);
        }
		
		public override void OpenView ()
		{
			base.OpenView ();
			
			SetCreatureByFormationDeck(FormationDeck.current);
		}
		
		public override void CloseView()
		{
			base.CloseView();
		}
	}
}
