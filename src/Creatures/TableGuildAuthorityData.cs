/*
 * Holds one parsed row of a guild authority table: a member level and eight integer columns, read
 * in fixed order from a split tab-separated line.
 */
using UnityEngine;
using System;

namespace Creatures
{
	public class TableGuildAuthorityData
	{
		protected int _no;
		protected GuildMemberLevel _memberLevel;
		protected int _memberManage;
		protected int _memberGiveMaster;
		protected int _memberEntrust;
		protected int _memberKicking;
		protected int _requestListManage;
		protected int _makeNotice;
		protected int _guildDisband;
		protected int _guildSetting;

		/// <summary>
		/// Needs ten fields, indexes 0 to 9, each parsable by Convert.ToInt32. Column 1 is cast to
		/// GuildMemberLevel with no range check, and the other columns are kept as raw ints.
		/// </summary>
		public TableGuildAuthorityData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_memberLevel = (GuildMemberLevel)Convert.ToInt32(splitData[1]);
			_memberManage = Convert.ToInt32(splitData[2]);
			_memberGiveMaster = Convert.ToInt32(splitData[3]);
			_memberEntrust = Convert.ToInt32(splitData[4]);
			_memberKicking = Convert.ToInt32(splitData[5]);
			_requestListManage = Convert.ToInt32(splitData[6]);
			_makeNotice = Convert.ToInt32(splitData[7]);
			_guildDisband = Convert.ToInt32(splitData[8]);
			_guildSetting = Convert.ToInt32(splitData[9]);
		}

		/// <summary>
		/// The properties are read-only, so values are fixed once the constructor has run unless a
		/// subclass changes the protected fields.
		/// </summary>
		public int no
		{
			get { return _no; }		
		}
		
		public GuildMemberLevel memberLevel
		{
			get { return _memberLevel; }		
		}
		
		public int memberManage
		{
			get { return _memberManage; }		
		}
		
		public int memberGiveMaster
		{
			get { return _memberGiveMaster; }		
		}
		
		public int memberEntrust
		{
			get { return _memberEntrust; }		
		}
		
		public int memberKicking
		{
			get { return _memberKicking; }		
		}
		
		public int requestListManage
		{
			get { return _requestListManage; }		
		}
		
		public int makeNotice
		{
			get { return _makeNotice; }		
		}
		
		public int guildDisband
		{
			get { return _guildDisband; }		
		}
		
		public int guildSetting
		{
			get { return _guildSetting; }		
		}
		
	}
}
