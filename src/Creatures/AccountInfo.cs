/*
 * Holds the single in-memory account record and persists it to account.inf under
 * Application.persistentDataPath through AccountData's LoadFile and SaveFile. Callers can load a
 * saved account with LoadUserAccount. They can create a guest identity from the device id with
 * GenerateDeviceID or from a given id with GenerateTestID. They can also store an SNS login with
 * SetUserAccount or WriteUserAccount. The device id is reformatted into hyphen-separated groups
 * once and then cached for the instance's lifetime.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Creatures
{
	public class AccountInfo : GSingleton<AccountInfo>
	{
        /// <summary>
        /// A flag for other code to read and set; nothing here consults it.
        /// </summary>
        private bool _isNeedSaveAccountInfo = false;
        // 유저정보
        private AccountData _accountData = new AccountData();
        private string _deviceUniqueId = string.Empty;
		//----------------------------------------------------------------------

		public string email
		{
			get { return _accountData._email; }
		}

        public string mySnsID
		{
            get { return _accountData._mySnsID; }
		}

        public string friendFacebookId
        {
            get { return _accountData._friendFacebookId;  }
            set {
                _accountData._friendFacebookId = value;
            }
            
        }

        public creatures.Request.SnsType snsType
        {
            get { return _accountData._snsType; }
        }

        public List<ulong> friendProfileList
        {
            get { return _accountData._friendProfileList; }
        }

        public Soomla.Profile.UserProfile loginProfile
        {
            get { return _accountData._loginProfile; }
            set { _accountData._loginProfile = value;}
        }

        public Soomla.Profile.UserProfile friendProfile
        {
            get { return _accountData._friendProfile;}
            set { _accountData._friendProfile = value;}
        }

        public bool isNeedSaveAccountInfo
        {
            get { return _isNeedSaveAccountInfo; }
            set { _isNeedSaveAccountInfo = value; }
        }
		
		// 기기 고유번호를 입력받고 로그인 상태를 비로그인으로 처리
		//로그인 실패시, 간단히 처리하기 위해 DeviceID로 초기화하는 함수 추가
		public string GenerateDeviceID()
		{
            // If the device id is unavailable this is string.Empty. Email and SNS id then become
            // empty, so LoadUserAccount would treat a saved copy as invalid.
            string genUUID = GetDeviceUniqueId();

            _accountData._email = genUUID;
            _accountData._mySnsID = genUUID;
            _accountData._snsType = creatures.Request.SnsType.GUEST;


			return _accountData._mySnsID;
        }

        /// <summary>
        /// Reformats Unity's device identifier by taking its first 32 UTF-8 bytes as groups of 8,
        /// 4, 4, 4 and 12 joined with hyphens. For example, a 40-character id yields its first 32
        /// characters as 8-4-4-4-12 and drops the last 8. If the id is too short for any group, the
        /// raw id is returned and nothing is cached, so the work repeats on the next call.
        /// </summary>
        public string GetDeviceUniqueId()
        {
            // return if we already have it,
            // no need to querry it again
            if (!string.IsNullOrEmpty(_deviceUniqueId))
            {
                return _deviceUniqueId;
            }

            string deviceId = SystemInfo.deviceUniqueIdentifier;

            if (string.IsNullOrEmpty(deviceId))
            {
                return string.Empty;
            }

            // totalIdx is the end offset of the group being copied and prevIdx is its start. Each
            // group first checks that the byte array reaches totalIdx.
            int idx = 0;
            int prevIdx = 0;
            int totalIdx = 0;
            byte[] targetByteArray = Encoding.UTF8.GetBytes(deviceId);

            StringBuilder tStr = new StringBuilder();

            byte[] time = new byte[8];
            byte[] temp4 = new byte[4];
            byte[] temp12 = new byte[12];

            totalIdx += 8;
            if (targetByteArray.Length < totalIdx)
            {
                return deviceId;
            }
            //loop
            for (idx = 0; idx < 8; idx++)
            {
                time[idx] = targetByteArray[idx];
            }
            tStr.Append(Encoding.Default.GetString(time));
            tStr.Append("-");

            prevIdx = totalIdx;

            totalIdx += 4;
            if (targetByteArray.Length < totalIdx)
            {
                return deviceId;
            }
            for (idx = 0; idx < 4; idx++)
            {
                temp4[idx] = targetByteArray[idx + prevIdx];
            }
            tStr.Append(Encoding.Default.GetString(temp4));
            tStr.Append("-");

            prevIdx = totalIdx;

            totalIdx += 4;
            if (targetByteArray.Length < totalIdx)
            {
                return deviceId;
            }
            for (idx = 0; idx < 4; idx++)
            {
                temp4[idx] = targetByteArray[idx + prevIdx];
            }
            tStr.Append(Encoding.Default.GetString(temp4));
            tStr.Append("-");

            prevIdx = totalIdx;

            totalIdx += 4;
            if (targetByteArray.Length < totalIdx)
            {
                return deviceId;
            }
            for (idx = 0; idx < 4; idx++)
            {
                temp4[idx] = targetByteArray[idx + prevIdx];
            }
            tStr.Append(Encoding.Default.GetString(temp4));
            tStr.Append("-");

            prevIdx = totalIdx;

            totalIdx += 12;
            if (targetByteArray.Length < totalIdx)
            {
                return deviceId;
            }
            for (idx = 0; idx < 12; idx++)
            {
                temp12[idx] = targetByteArray[idx + prevIdx];
            }
            tStr.Append(Encoding.Default.GetString(temp12));
            // Only a fully grouped id is cached; an empty or short id returns earlier and is never
            // stored.
            _deviceUniqueId = tStr.ToString();

            return _deviceUniqueId;

        }

		/// <summary>
		/// Sets a guest account from the caller's id as given, without the device-id formatting.
		/// </summary>
		public string GenerateTestID(string uniqueID)
		{
			_accountData._email = uniqueID;
            _accountData._mySnsID = uniqueID;
            _accountData._snsType = creatures.Request.SnsType.GUEST;
            
            return _accountData._mySnsID;
		}


        public bool isLogonFacebook
        {
            get
            {
                // True only for the FACEBOOK type with a non-empty SNS id; a guest record or a
                // cleared id gives false.
                if (_accountData._snsType == creatures.Request.SnsType.FACEBOOK && false == string.IsNullOrEmpty(_accountData._mySnsID))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }  
        }

		public void ClearAccountInfo()
		{
			// Nulls are accepted here because SaveData writes null strings as its "empty"
			// sentinel. The friend Facebook id and the friend list are left unchanged.
			_accountData._email = null;
            _accountData._mySnsID = null;
            _accountData._snsType = creatures.Request.SnsType.GUEST;

            _accountData._loginProfile = null;
			_accountData._friendProfile = null;
		}
		
        public bool LoadUserAccount()
		{
			System.Text.StringBuilder fileName = new System.Text.StringBuilder(Application.persistentDataPath);
			fileName.Append("/account.inf");
			
			// Returns false when the file cannot be loaded or the stored SNS id is empty; either
			// way the caller has to create an id on the client.
			if (_accountData.LoadFile(fileName.ToString()) == false)
			{
				return false;
			}

            if (string.IsNullOrEmpty(_accountData._mySnsID))
			{
                // mySnsId is invalid, should generate player Id in Client!! return false
				return false;
			}
			
			return true;
		}
		
        public void SetUserAccount(string email, string snsID, creatures.Request.SnsType snsType)
		{
			_accountData._email = email;
            _accountData._mySnsID = snsID;
            _accountData._snsType = snsType;
		}


        /// <summary>
        /// Keeps the current email and writes the record to disk with the new SNS id and type.
        /// </summary>
        public bool WriteSnsID(string snsID, creatures.Request.SnsType snsType)
		{
            return WriteUserAccount(_accountData._email, snsID, snsType);
        }

        /// <summary>
        /// Saves the current in-memory fields as they are and returns true regardless of SaveFile's
        /// outcome.
        /// </summary>
        public bool WriteUserAccount()
        {
            System.Text.StringBuilder fileName = new System.Text.StringBuilder(Application.persistentDataPath);
            fileName.Append("/account.inf");

            _accountData.SaveFile(fileName.ToString());
            return true;
        }
        public bool WriteUserAccount(string email, string snsID, creatures.Request.SnsType snsType)
        {
            _accountData._email = email;
            _accountData._mySnsID = snsID;
            _accountData._snsType = snsType;

            System.Text.StringBuilder fileName = new System.Text.StringBuilder(Application.persistentDataPath);
            fileName.Append("/account.inf");

            // Any existing file is deleted before the new values are saved.
            if (File.Exists(fileName.ToString()))
            {
                File.Delete(fileName.ToString());
            }

            _accountData.SaveFile(fileName.ToString());
            return true;
        }

		/// <summary>
		/// Static and file-only: the singleton's in-memory account remains until ClearAccountInfo
		/// runs.
		/// </summary>
		public static void DeleteAccountInfo()
		{
			StringBuilder fileName = new StringBuilder(Application.persistentDataPath);
			fileName.Append("/account.inf");
			
			if (File.Exists(fileName.ToString()))
			{
                File.Delete(fileName.ToString());
			}
		}
	}
}
