using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
/// <summary>
/// Holds one dungeon's settings from the dungeon table. Every field is read once in the constructor
/// and has only a getter.
/// </summary>
public class TableDungeonData
{
	/// <summary>
	/// One row of the dungeon sheet. The field comments give each column's meaning, and their order
	/// matches the column order.
	/// </summary>
	protected int						_no;							//던전 번호
	protected string					_dungeonName;					//던전 이름
	protected string					_dungeonDifficulty;				//던전 난이도
	protected DungeonType				_type;							//던전종류
	protected int						_dungeonOpenRank;				//오픈레벨
	protected int						_requireVipGrade;				//vip요구레벨
	protected ElementalType				_elemental;						//속성
	protected int						_dungeonLevel;					//기본 몹 레벨
	protected int						_reqAp;							//소모AP
	protected int						_areaCount;						//총구간 수
	protected int						_linkedDungeonNo;				//이어지는 던전 번호
	protected List<int>					_areaNoList = new List<int>();	//Area_DB 번호
	protected List<int>					_lastAreaNoList = new List<int>();	//이벤트 상황에 따른 마지막 Area 번호
	protected string					_dungeonBg;						//던전 배경
	protected string					_dungeonTileName;				//타일명 리소스 참조명
	protected string					_fieldIllustImg;				//필드이동시 그림이름
	protected string					_preDungeonDialogue;			//던전에 들어갈때 전 보여줄 다이얼로그
	protected string					_preBossDialogue;				//보스 진입 직전 다이얼로그
	protected string					_postBossDialogue;				//보스 클리어 후 다이얼로그
	protected string					_postDungeonDialogue;			//던전 결과창 전에 보여줄 다이얼로그
	protected string					_dungeonBgmName;				//던전 인카운트 BGM
	protected int						_creatureExp;					//피그미 경험치
	protected TutorialNo				_gameTutorialNo;				//인트로 개임씬 튜토리얼 번호
	protected string					_gameTutorialFile;				//인트로 개임씬 튜토리얼 파일명
	protected string					_dungeonBannerBoardName;		//던전 배너 이미지 이름
	protected string					_dungeonBossPotraitBoardName;	//보스 이미지 이름
	protected int						_dungeonSkillForMove;			//이동 버튼에 보여질 스킬 번호
	protected List<int>					_dungeonBuffList = new List<int>();	//적용되는 버프 리스트
	protected string					_dungeonDescription;			//던전에 대한 목표 설명
	protected ItemType					_dungeonClearRewardType;		//던전 완료시 보상 Type
	protected int						_dungeonClearRewardNo;			//던전 완료시 보상 인덱스
	protected int						_dungeonClearRewardAmount;		//던전 완료시 보상 수량
	
	/// <summary>
	/// The columns are read strictly in order through dataIndex. Adding, removing or moving a
	/// column in the sheet shifts every field after it. A row with fewer cells than expected throws
	/// IndexOutOfRangeException, and a number cell that is not a whole number throws
	/// FormatException.
	/// </summary>
	public TableDungeonData(string[] splitData)
	{
		int	dataIndex = 0;

		_no									= Convert.ToInt32(splitData[dataIndex++]);			//던전 번호
		_dungeonName						= splitData[dataIndex++];							//던전 이름
		_dungeonDifficulty					= splitData[dataIndex++];							//던전 난이도
		// The enum casts do not check their range. A number with no matching DungeonType member is
		// stored as it is.
		_type								= (DungeonType)Convert.ToInt32(splitData[dataIndex++]);						//던전종류
		_dungeonOpenRank					= Convert.ToInt32(splitData[dataIndex++]);			//오픈레벨
		_requireVipGrade					= Convert.ToInt32(splitData[dataIndex++]);			//vip요구레벨
		_elemental							= (ElementalType)Convert.ToInt32(splitData[dataIndex++]);					//속성
		_dungeonLevel						= Convert.ToInt32(splitData[dataIndex++]);			//기본 몹 레벨
		_reqAp								= Convert.ToInt32(splitData[dataIndex++]);			//소모AP
		// areaCount is read separately and is never checked against the number of entries in
		// areaNoList. The two can disagree.
		_areaCount							= Convert.ToInt32(splitData[dataIndex++]);			//총구간 수
		_linkedDungeonNo					= Convert.ToInt32(splitData[dataIndex++]);			//이어지는 던전 번호
		// Each Area_DB column holds one area number, or the text "-1" for an empty slot. An empty
		// slot is skipped, but dataIndex still moves on, so the column positions stay fixed.
		// Example: "3, 7, -1, -1, -1, -1, -1" gives areaNoList [3, 7]. The check compares the raw
		// text, so " -1" or "-1.0" are treated as real entries and will fail or be added as
		// numbers.
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		if( splitData[dataIndex] != "-1" )		_areaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//Area_DB 번호
		// There are two last-area slots, read with the same "-1" skip rule. The list can therefore
		// hold zero, one or two entries, and callers cannot assume it has any.
		if( splitData[dataIndex] != "-1" )		_lastAreaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//이벤트 상황에 따른 마지막 Area 번호
		if( splitData[dataIndex] != "-1" )		_lastAreaNoList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//이벤트 상황에 따른 마지막 Area 번호
		_dungeonBg							= splitData[dataIndex++];							//던전 배경
		_dungeonTileName					= splitData[dataIndex++];							//타일명 리소스 참조명
		_fieldIllustImg						= splitData[dataIndex++];							//필드이동시 그림이름
		_preDungeonDialogue					= splitData[dataIndex++];							//던전에 들어갈때 전 보여줄 다이얼로그
		_preBossDialogue					= splitData[dataIndex++];							//보스 진입 직전 다이얼로그
		_postBossDialogue					= splitData[dataIndex++];							//보스 클리어 후 다이얼로그
		_postDungeonDialogue				= splitData[dataIndex++];							//던전 결과창 전에 보여줄 다이얼로그
		_dungeonBgmName						= splitData[dataIndex++];							//던전 인카운트 BGM
		_creatureExp						= Convert.ToInt32(splitData[dataIndex++]);			//피그미 경험치
		_gameTutorialNo						= (TutorialNo)Convert.ToInt32(splitData[dataIndex++]);						//인트로 개임씬 튜토리얼 번호
		_gameTutorialFile					= splitData[dataIndex++];							//인트로 개임씬 튜토리얼 파일명
		_dungeonBannerBoardName				= splitData[dataIndex++];							//던전 배너 이미지 이름
		_dungeonBossPotraitBoardName		= splitData[dataIndex++];							//보스 이미지 이름
		_dungeonSkillForMove				= Convert.ToInt32(splitData[dataIndex++]);			//이동 버튼에 보여질 스킬 번호
		// There are four buff slots. The same "-1" skip rule applies, so dungeonBuffList can be
		// empty.
		if( splitData[dataIndex] != "-1" )		_dungeonBuffList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//적용되는 버프 리스트
		if( splitData[dataIndex] != "-1" )		_dungeonBuffList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//적용되는 버프 리스트
		if( splitData[dataIndex] != "-1" )		_dungeonBuffList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//적용되는 버프 리스트
		if( splitData[dataIndex] != "-1" )		_dungeonBuffList.Add(Convert.ToInt32(splitData[dataIndex])); dataIndex++;	//적용되는 버프 리스트
		_dungeonDescription					= splitData[dataIndex++];							//던전에 대한 목표 설명
		_dungeonClearRewardType				= (ItemType)Convert.ToInt32(splitData[dataIndex++]);						//던전 완료시 보상 Type
		_dungeonClearRewardNo				= Convert.ToInt32(splitData[dataIndex++]);			//던전 완료시 보상 인덱스
		_dungeonClearRewardAmount			= Convert.ToInt32(splitData[dataIndex++]);			//던전 완료시 보상 수량
	}
	
	public int			no { get { return _no; } }						//던전 번호
	public string		dungeonName { get { return _dungeonName; } }	//던전 이름
	public string		dungeonDifficulty { get { return _dungeonDifficulty; } }	//던전 난이도
	public DungeonType			type { get { return _type; } }					//던전종류
	public int			dungeonOpenRank { get { return _dungeonOpenRank; } }	//오픈레벨
	public int			requireVipGrade { get { return _requireVipGrade; } }	//vip요구레벨
	public ElementalType		elemental { get { return _elemental; } }				//속성
	public int			dungeonLevel { get { return _dungeonLevel; } }	//기본 몹 레벨
	public int			reqAp { get { return _reqAp; } }				//소모AP
	public int			areaCount { get { return _areaCount; } }		//총구간 수
	public int			linkedDungeonNo { get { return _linkedDungeonNo; } }	//이어지는 던전 번호
	public List<int>	areaNoList { get { return _areaNoList; } }			//Area_DB 번호
	public List<int>	lastAreaNoList { get { return _lastAreaNoList; } }	//이벤트 상황에 따른 마지막 Area 번호
	public string		dungeonBg { get { return _dungeonBg; } }		//던전 배경
	public string		dungeonTileName { get { return _dungeonTileName; } }	//타일명 리소스 참조명
	public string		fieldIllustImg { get { return _fieldIllustImg; } }		//필드이동시 그림이름
	public string		preDungeonDialogue { get { return _preDungeonDialogue; } }	//던전에 들어갈때 전 보여줄 다이얼로그
	public string		preBossDialogue { get { return _preBossDialogue; } }	//보스 진입 직전 다이얼로그
	public string		postBossDialogue { get { return _postBossDialogue; } }	//보스 클리어 후 다이얼로그
	public string		postDungeonDialogue { get { return _postDungeonDialogue; } }	//던전 결과창 전에 보여줄 다이얼로그
	public string		dungeonBgmName { get { return _dungeonBgmName; } }	//던전 인카운트 BGM
	public int			creatureExp { get { return _creatureExp; } }	//피그미 경험치
	public TutorialNo			gameTutorialNo { get { return _gameTutorialNo; } }	//인트로 개임씬 튜토리얼 번호
	public string		gameTutorialFile { get { return _gameTutorialFile; } }	//인트로 개임씬 튜토리얼 파일명
	public string		dungeonBannerBoardName { get { return _dungeonBannerBoardName; } }	//던전 배너 이미지 이름
	public string		dungeonBossPotraitBoardName { get { return _dungeonBossPotraitBoardName; } }	//보스 이미지 이름
	public int			dungeonSkillForMove { get { return _dungeonSkillForMove; } }	//이동 버튼에 보여질 스킬 번호
	public List<int>	dungeonBuffList { get { return _dungeonBuffList; } }	//적용되는 버프 리스트
	public string		dungeonDescription { get { return _dungeonDescription; } }	//던전에 대한 목표 설명
	public ItemType			dungeonClearRewardType { get { return _dungeonClearRewardType; } }	//던전 완료시 보상 Type
	public int			dungeonClearRewardNo { get { return _dungeonClearRewardNo; } }	//던전 완료시 보상 인덱스
	public int			dungeonClearRewardAmount { get { return _dungeonClearRewardAmount; } }	//던전 완료시 보상 수량
	
	/// <summary>
	/// Only these three text fields are replaced, and they are taken in this order: name,
	/// difficulty, description. The list needs at least three entries.
	/// </summary>
	public void ChangeLocalizeData(List<string> localizeString)
	{
		_dungeonName = localizeString[0];	_dungeonDifficulty = localizeString[1];	_dungeonDescription = localizeString[2];
	}
}
}
