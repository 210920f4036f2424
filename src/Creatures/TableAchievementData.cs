/*
 * Holds one row of the achievement table, parsed from tab-split columns in a fixed order, with a
 * read-only property for each field. Only the name and description can change afterwards, through
 * ChangeLocalizeData.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
    public class TableAchievementData
    {
        #region GET SET

        protected int _no;
        public int no { get { return _no; } }

        protected string _name;
        public string name { get { return _name; } }

        protected int _tier;
        public int tier { get { return _tier; } }

        protected int _maxTier;
        public int maxTier { get { return _maxTier; } }

        protected AchieveFunction _achieveFunc;
        public AchieveFunction achieveFunc { get { return _achieveFunc; } }

        protected int _value;
        public int value { get { return _value; } }

        protected int _linkedAchieveNo;
        public int linkedAchieveNo { get { return _linkedAchieveNo; } }

        protected int _acheiveRewardGem;
        public int acheiveRewardGem { get { return _acheiveRewardGem; } }

        protected string _acheivementDescription;
        public string acheivementDescription { get { return _acheivementDescription; } }

        #endregion GET SET

        /// <summary>
        /// Needs at least nine fields. Non-numeric text in a number column throws FormatException
        /// from Convert.ToInt32.
        /// </summary>
        public TableAchievementData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);//고유번호
            _name = splitData[1];//이름
            _tier = Convert.ToInt32(splitData[2]);//단계
            _maxTier = Convert.ToInt32(splitData[3]);//도전과제 최종 단계
            // Enum.ToObject accepts any integer, so a value with no matching AchieveFunction
            // member is stored as it is.
            _achieveFunc = (AchieveFunction)Enum.ToObject(typeof(AchieveFunction),  Convert.ToInt32(splitData[4]));//도전과제 기능부분
            _value = Convert.ToInt32(splitData[5]);//특성 기능부분 값
            _linkedAchieveNo = Convert.ToInt32(splitData[6]);//다음단계 연결 도전과제
            _acheiveRewardGem = Convert.ToInt32(splitData[7]);//보상 젬
            _acheivementDescription = splitData[8];//도전과제 어떤건지 설명
        }

        /// <summary>
        /// Expects at least two strings: index 0 replaces the name and index 1 the description. A
        /// shorter list throws ArgumentOutOfRangeException after the name has already been
        /// replaced.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
            _acheivementDescription = localizeString[1];
        }
    }
}
