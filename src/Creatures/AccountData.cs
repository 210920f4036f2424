/*
 * Persists the account's email, own SNS id, friend Facebook id and SNS type as one binary record
 * for the GAMEDATA_FILE base, which calls SaveData and LoadData. The two methods must keep the
 * same field order. The profiles and the friend id list are held in memory only and are never
 * written.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

namespace Creatures
{
    public class AccountData : GAMEDATA_FILE
    {
        public Soomla.Profile.UserProfile _loginProfile; // my sns profile info
        public Soomla.Profile.UserProfile _friendProfile; // optional friend profile info

        public string _email = string.Empty;
        public string _mySnsID = string.Empty; // sns ID
        public string _friendFacebookId = string.Empty;
        public creatures.Request.SnsType _snsType = creatures.Request.SnsType.GUEST;
        public List<ulong> _friendProfileList = new List<ulong>();

        public AccountData() : base(GameDataType.Account) { }

        /// <summary>
        /// A null or empty string is written as the sentinel "empty", because BinaryWriter cannot
        /// write a null string. The sentinel keeps every field present, so the reader stays
        /// aligned.
        /// </summary>
        protected override void SaveData(BinaryWriter binWriter)
        {
            if (string.IsNullOrEmpty(_email))
            {
                binWriter.Write("empty");
            }
            else
            {
                binWriter.Write(_email);
            }

            if (string.IsNullOrEmpty(_mySnsID))
            {
                binWriter.Write("empty");
            }
            else
            {
                binWriter.Write(_mySnsID);
            }

            if (string.IsNullOrEmpty(_friendFacebookId))
            {
                binWriter.Write("empty");
            }
            else
            {
                binWriter.Write(_friendFacebookId);
            }
            
            binWriter.Write((int)_snsType);
		}

        protected override bool LoadData(BinaryReader binReader)
        {
            // Reverses the sentinel: a stored "empty" becomes string.Empty, so a real value of
            // "empty" would also load as blank.
            _email = binReader.ReadString();
            if (_email.Equals("empty"))
            {
                _email = string.Empty;
            }

            _mySnsID = binReader.ReadString();
            if (_mySnsID.Equals("empty"))
            {
                _mySnsID = string.Empty;
            }
            _friendFacebookId = binReader.ReadString();
            if (_friendFacebookId.Equals("empty"))
            {
                _friendFacebookId = string.Empty;
            }
            // The enum is stored as its int value, and this read must stay last to match SaveData.
            _snsType = (creatures.Request.SnsType)binReader.ReadInt32();
            
            return true;
        }
    }
}
