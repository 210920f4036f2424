/*
 * Keeps a snapshot of the current run so it can be written to disk and restored later.
 * InitializeGameProcessData copies the values from GameHandler.gameData at the start of a run,
 * UpdateGameProcessData refreshes them on each move, and InitializeBossPatternSaveData turns on
 * saving of boss pattern state. Save writes these fields, plus some values read straight from
 * gameData and StorageDungeon, to one binary file per account in a fixed order. Load reads that
 * order back, rebuilds the dungeon partway through, and then copies the restored values into
 * gameData. Save expects _areaListSave to be filled first, because it writes the array's Length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Creatures
{
    /// <summary>
    /// 게임 현재 진행 상태 데이터
    /// </summary>
    public class GameProcessData
    {
        #region Public Variables
        /// <summary>
        /// -1 means no region has been copied yet. The value is set from gameData or from the save
        /// file.
        /// </summary>
        public int _regionIdSave = -1;
        public RegionType _regionTypeSave;
        /// <summary>
        /// Copied element by element. The array is allocated once, on the first copy, with the
        /// length at that time, and is reused afterward.
        /// </summary>
        public int[] _areaListSave;
        /// <summary>
        /// Only Load sets this, to the area order read from the file, so it stays -1 until a file
        /// is loaded. Load also copies it into _currentAreaOrderSave and gameData.currentAreaOrder.
        /// </summary>
        public int _loadedAreaOrderSave = -1;
        public int _currentAreaOrderSave;

        // 현재 진행중인 상황
        public TeamEnum _currentTeamSave = TeamEnum.None;

        // 플레이어 진영
        public TeamEnum _playerTeamSave = TeamEnum.None;

        // 적 진영
        public TeamEnum _enemyTeamSave = TeamEnum.None;

        // 획득한 골드
        public int _acquireGoldSave;

        // 획득한 경험치
        public int _acquireExpSave;

        // 획득한 몬스터 리스트
        public List<int> _acquireDropCreaturesSave;

        /// <summary>
        /// Tile and object id pairs, rebuilt from scratch by InitializeGameProcessData and
        /// UpdateGameProcessData. Save writes each pair as tileId, then objectId.
        /// </summary>
        public List<TileObjectData> _dungeonObjectSaveDataList;

        /// <summary>
        /// Optional. Save writes this data, preceded by a true flag, only when it is non-null. Load
        /// creates one when the flag it reads is true.
        /// </summary>
        public FieldSkillSet _fieldSkillSet;

        /// <summary>
        /// Only InitializeBossPatternSaveData or Load creates this object. UpdateGameProcessData
        /// refreshes it only when it already exists, so boss saving stays off until one of those
        /// two methods runs.
        /// </summary>
        public BossPatternSaveData _bossPatternSaveData;
        #endregion

        #region Private Variables
        /// <summary>
        /// Full save path, built on the first Save or Load. An empty string means it has not been
        /// built yet. Once set, it keeps the account email that was current at that time.
        /// </summary>
        private string _saveFileName = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// 생성자
        /// </summary>
        public GameProcessData()
        {
            // Both lists are created here so the Clear and Add calls in other methods have a list
            // to work on. Destroy empties them but keeps the instances.
            _acquireDropCreaturesSave = new List<int>();
            _dungeonObjectSaveDataList = new List<TileObjectData>();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes the same field that Save and Load check for null.
        /// </summary>
        public FieldSkillSet fieldSkillSet
        {
            get { return _fieldSkillSet; }
            set { _fieldSkillSet = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// 게임 데이터가 존재하는지 확인
        /// </summary>
        /// <returns></returns>
        public static bool IsHaveFile()
        {
            // Builds persistentDataPath + "/" + email + "_gamedata.single". Save and Load build
            // the same string, so all of these methods refer to one file per account.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(Application.persistentDataPath);
            stringBuilder.Append("/");
            stringBuilder.Append(AccountInfo.instance.email);
            stringBuilder.Append("_gamedata.single");

            return File.Exists(stringBuilder.ToString());
        }

        /// <summary>
        /// 게임 데이터 파일 삭제
        /// </summary>
        public static void DeleteSaveFile()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(Application.persistentDataPath);
            stringBuilder.Append("/");
            stringBuilder.Append(AccountInfo.instance.email);
            stringBuilder.Append("_gamedata.single");

            // Deletes the file only when it exists. Otherwise the method returns without doing
            // anything.
            if (File.Exists(stringBuilder.ToString()))
                File.Delete(stringBuilder.ToString());
        }

        /// <summary>
        /// 해제
        /// </summary>
        public void Destroy()
        {
            // The two lists are emptied rather than set to null, so the object can be filled again
            // later by InitializeGameProcessData.
            _areaListSave = null;

            _dungeonObjectSaveDataList.Clear();

            _acquireDropCreaturesSave.Clear();

            // The skill set is disposed before its reference is dropped. A later Load or
            // assignment then starts from a new instance.
            if (_fieldSkillSet != null)
            {
                _fieldSkillSet.Dispose();
                _fieldSkillSet = null;
            }

            // After Release the pattern list is null, so the reference is also cleared here.
            // InitializeBossPatternSaveData or Load will then create a new object.
            if (_bossPatternSaveData != null)
            {
                _bossPatternSaveData.Release();
                _bossPatternSaveData = null;
            }
        }

        /// <summary>
        /// 게임 진행 데이터 1차 초기화
        /// </summary>
        public void InitializeGameProcessData()
        {
            // Unlike UpdateGameProcessData, this replaces the saved drop creature list entirely.
            // It does not touch the boss pattern data.
            _regionIdSave = GameHandler.gameData.regionId;
            _regionTypeSave = GameHandler.gameData.regionType;
            if(_areaListSave == null)
                _areaListSave = new int[GameHandler.gameData.areaList.Length];

            for (int i = 0; i < GameHandler.gameData.areaList.Length; i++)
                _areaListSave[i] = GameHandler.gameData.areaList[i];
            
            _currentAreaOrderSave = GameHandler.gameData.currentAreaOrder;
            _currentTeamSave = GameHandler.gameData.currentTeam;
            _playerTeamSave = GameHandler.gameData.playerTeam;
            _enemyTeamSave = GameHandler.gameData.enemyTeam;
            _acquireGoldSave = GameHandler.gameData.acquireGold;
            _acquireExpSave = GameHandler.gameData.acquireExp;

            // The list is cleared before copying, so calling this method again does not duplicate
            // entries.
            _acquireDropCreaturesSave.Clear();

            for (int i = 0; i < GameHandler.gameData.acquireDropCreatures.Count; i++)
                _acquireDropCreaturesSave.Add(GameHandler.gameData.acquireDropCreatures[i]);

            _dungeonObjectSaveDataList.Clear();

            for (int i = 0; i < GameHandler.gameData.dungeonObjectList.Count; i++)
            {
                // Each saved entry is a new TileObjectData that holds copies of the two int ids.
                TileObjectData tileObjectData = new TileObjectData();
                tileObjectData._objectId = GameHandler.gameData.dungeonObjectList[i].objectId;
                tileObjectData._tileId = GameHandler.gameData.dungeonObjectList[i].tileId;

                _dungeonObjectSaveDataList.Add(tileObjectData);
            }
        }

        /// <summary>
        /// 보스 몬스터 패턴 세이브 데이터를 위한 데이터 초기화 
        /// </summary>
        public void InitializeBossPatternSaveData()
        {
            // Creating the object here is what makes Save write the boss block and what lets
            // UpdateGameProcessData keep it current.
            if (_bossPatternSaveData == null)
                _bossPatternSaveData = new BossPatternSaveData();

            _bossPatternSaveData._bigBossPatternTableIndex = GameHandler.gameData.bossPattern.bigBossPatternTableIndex;
            _bossPatternSaveData._bigBossTableIndex = GameHandler.gameData.bossPattern.bigBossTableIndex;
            _bossPatternSaveData._arrayIndex = GameHandler.gameData.bossPattern.arrayIndex;
            // The list is cleared before copying, so repeated calls replace the entries instead of
            // adding to them. _durationCount is not set from gameData here.
            _bossPatternSaveData._patternDataSaveList.Clear();

            for (int i = 0; i < GameHandler.gameData.bossPattern.bigBossPatternList.Count; i++)
                _bossPatternSaveData._patternDataSaveList.Add(GameHandler.gameData.bossPattern.bigBossPatternList[i]);
        }

        /// <summary>
        /// 이동할 때마다 저장 할 데이터 갱신
        /// </summary>
        public void UpdateGameProcessData()
        {
            _regionIdSave = GameHandler.gameData.regionId;
            _regionTypeSave = GameHandler.gameData.regionType;
            
            if(_areaListSave == null)
                _areaListSave = new int[GameHandler.gameData.areaList.Length];

            for (int i = 0; i < GameHandler.gameData.areaList.Length; i++)
                _areaListSave[i] = GameHandler.gameData.areaList[i];

            _currentAreaOrderSave = GameHandler.gameData.currentAreaOrder;
            _currentTeamSave = GameHandler.gameData.currentTeam;
            _playerTeamSave = GameHandler.gameData.playerTeam;
            _enemyTeamSave = GameHandler.gameData.enemyTeam;
            _acquireGoldSave = GameHandler.gameData.acquireGold;
            _acquireExpSave = GameHandler.gameData.acquireExp;

            // Only appends entries beyond the count already saved. For example, with 3 saved and 5
            // in gameData, indexes 3 and 4 are added. If gameData's list is not longer, the saved
            // list stays as it is.
            if (GameHandler.gameData.acquireDropCreatures.Count > _acquireDropCreaturesSave.Count)
            {
                for (int i = _acquireDropCreaturesSave.Count; i < GameHandler.gameData.acquireDropCreatures.Count; i++)
                    _acquireDropCreaturesSave.Add(GameHandler.gameData.acquireDropCreatures[i]);
            }

            // The tile objects are rebuilt in full on every update, unlike the append-only drop
            // list above.
            _dungeonObjectSaveDataList.Clear();

            for (int i = 0; i < GameHandler.gameData.dungeonObjectList.Count; i++)
            {
                TileObjectData tileObjectData = new TileObjectData();
                tileObjectData._objectId = GameHandler.gameData.dungeonObjectList[i].objectId;
                tileObjectData._tileId = GameHandler.gameData.dungeonObjectList[i].tileId;

                _dungeonObjectSaveDataList.Add(tileObjectData);
            }

            // Boss data is refreshed only when InitializeBossPatternSaveData or Load has already
            // created it.
            if (_bossPatternSaveData != null)
            {
                _bossPatternSaveData._bigBossPatternTableIndex = GameHandler.gameData.bossPattern.bigBossPatternTableIndex;
                _bossPatternSaveData._bigBossTableIndex = GameHandler.gameData.bossPattern.bigBossTableIndex;
                _bossPatternSaveData._arrayIndex = GameHandler.gameData.bossPattern.arrayIndex;
                _bossPatternSaveData._patternDataSaveList.Clear();

                for (int i = 0; i < GameHandler.gameData.bossPattern.bigBossPatternList.Count; i++)
                    _bossPatternSaveData._patternDataSaveList.Add(GameHandler.gameData.bossPattern.bigBossPatternList[i]);
            }
        }

        /// <summary>
        /// 현재 진행 상태 데이터를 파일로 저장
        /// </summary>
        public void Save()
        {
            // The path is built lazily and cached, so later saves reuse it without rebuilding.
            if (_saveFileName.Equals(string.Empty))
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(Application.persistentDataPath);
                stringBuilder.Append("/");
                stringBuilder.Append(AccountInfo.instance.email);
                stringBuilder.Append("_gamedata.single");

                _saveFileName = stringBuilder.ToString();
            }

            // FileMode.Create creates the file or truncates an existing one, so each save replaces
            // the whole file.
            FileStream fileStream = new FileStream(_saveFileName, FileMode.Create, FileAccess.Write);

                // Every write below must stay in the same order and type as the reads in Load. The
                // version number comes first so Load can reject a file with a different layout
                // before reading further.
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);

                // 파일 버전 번호
                binaryWriter.Write(StorageDungeon.instance.fileVersion_gamedata);

                // 지역 아이디 리스트 개수
                binaryWriter.Write(_areaListSave.Length);

                // 각 지역 아이디 리스트
                for (int i = 0; i < _areaListSave.Length; i++)
                    binaryWriter.Write(_areaListSave[i]);

                // 지역 아이디
                binaryWriter.Write(_regionIdSave);

                // 현재 던전번호
                binaryWriter.Write(GameHandler.gameData._currentDungeonNo);

                // 플레이어 진영
                binaryWriter.Write((int)_playerTeamSave);

                // 턴 구분
                binaryWriter.Write((int)_currentTeamSave);

                // 현재 이동한 지역
                binaryWriter.Write(_currentAreaOrderSave);

                // 지금까지 획득한 골드
                binaryWriter.Write(_acquireGoldSave);

                // 지금까지 획득한 경험치
                binaryWriter.Write(_acquireExpSave);

                // 지금까지 획득한 몬스터들
                binaryWriter.Write(_acquireDropCreaturesSave.Count);
                // Each id is written as a 4-byte int after its count. Load reads them back in the
                // same loop shape.
                foreach (var dropCreadture in _acquireDropCreaturesSave)
                    binaryWriter.Write(dropCreadture);

                // 지금까지 획득한 몬스터 리스트
                binaryWriter.Write(StorageDungeon.instance.dropCreatureList.Count);
                // StorageDungeon's list is saved separately from the acquired list above. Load
                // clears it and refills it from this block.
                for (int i = 0; i < StorageDungeon.instance.dropCreatureList.Count; i++)
                    binaryWriter.Write(StorageDungeon.instance.dropCreatureList[i]);

                // Taken directly from gameData rather than from a save field. Load writes it
                // straight back to gameData.
                binaryWriter.Write(GameHandler.gameData.npcCreateOrder);

                // Written as a one-byte bool. Load reads it as the bonus mode flag.
                binaryWriter.Write(GameHandler.gameData.isContinueGameByAllDie);

                // The flag byte tells Load whether a skill block follows. SaveFieldSkill and
                // LoadFieldskill must agree on that block's layout.
                if (_fieldSkillSet != null)
                {
                    binaryWriter.Write(true);
                    _fieldSkillSet.SaveFieldSkill(binaryWriter);
                }
                else
                    binaryWriter.Write(false);

                // The count is written first so Load knows how many pairs to read.
                binaryWriter.Write(_dungeonObjectSaveDataList.Count);

                foreach (var tileData in _dungeonObjectSaveDataList)
                {
                    binaryWriter.Write(tileData._tileId);
                    binaryWriter.Write(tileData._objectId);
                }

                if (_bossPatternSaveData != null)
                {
                    binaryWriter.Write(true);

                    // Note that the table index is written before the pattern table index, the
                    // reverse of the order used when copying. Load reads them in this written
                    // order.
                    binaryWriter.Write(_bossPatternSaveData._bigBossTableIndex);
                    binaryWriter.Write(_bossPatternSaveData._bigBossPatternTableIndex);
                    binaryWriter.Write(_bossPatternSaveData._arrayIndex);
                    // _durationCount is written from the save object itself. It holds what Load
                    // read earlier, or 0 on a new object.
                    binaryWriter.Write(_bossPatternSaveData._durationCount);

                    // Each pattern entry serializes itself. BigBossPatternData.Load must read
                    // exactly what Save writes.
                    binaryWriter.Write(_bossPatternSaveData._patternDataSaveList.Count);
                    for (int i = 0; i < _bossPatternSaveData._patternDataSaveList.Count; i++)
                        _bossPatternSaveData._patternDataSaveList[i].Save(binaryWriter);
                }
                else
                    binaryWriter.Write(false);

                // Closing the FileStream flushes its buffered bytes to the file.
                fileStream.Close();
                fileStream = null;
        }

        /// <summary>
        /// 저장된 파일에서 게임 진행 상태 데이터 불러오기
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // Returns false when the version read does not match StorageDungeon's
            // fileVersion_gamedata. Otherwise it reads every block and then pushes the values into
            // gameData, returning true.
            Util.DebugInGame("SaveDataGameProcess.Load()");

            if (_saveFileName.Equals(string.Empty))
            {
                // Produces the same path string as IsHaveFile, DeleteSaveFile and Save.
                _saveFileName = string.Format("{0}/{1}_gamedata.single", Application.persistentDataPath, AccountInfo.instance.email);
            }

            // FileMode.Open throws when the file is absent. IsHaveFile can test the same path
            // first.
            FileStream fileStream = new FileStream(_saveFileName, FileMode.Open, FileAccess.Read);
            if (fileStream == null)
                return false;

            BinaryReader binaryReader = new BinaryReader(fileStream);

            // 파일 버전 번호
            int readFileVersion = binaryReader.ReadInt32();

            // 현재 파일버전과 관련 파일버전이 다를 경우
            if (readFileVersion != StorageDungeon.instance.fileVersion_gamedata)
            {
                // On a version mismatch, both the reader and the stream are closed before
                // returning. No saved field has been changed at this point.
                binaryReader.Close();
                fileStream.Close();
                return false;
            }

            // 지역 아이디 리스트 개수
            var areaListCount = binaryReader.ReadInt32();

            // The array is allocated only when null, with the length read from the file.
            if(_areaListSave == null)
                _areaListSave = new int[areaListCount];

            // 각 지역 아이디 리스트
            for (int i = 0; i < areaListCount; i++)
                _areaListSave[i] = binaryReader.ReadInt32();

            // 지역 아이디
            var regionId = binaryReader.ReadInt32();
            _regionIdSave = regionId;
            // The region type is not stored in the file. It is looked up from the region id.
            _regionTypeSave = TableRegion.GetType(_regionIdSave);

            // 현재 던전번호
            var currentDungeonNo = binaryReader.ReadInt32();
            // The dungeon number is written straight into gameData and is not kept in this class.
            GameHandler.gameData._currentDungeonNo = currentDungeonNo;

            // 플레이어 진영
            var playerTeam = binaryReader.ReadInt32();
            _playerTeamSave = (TeamEnum)playerTeam;

            // 턴 구분
            var currentTeam = binaryReader.ReadInt32();
            _currentTeamSave = (TeamEnum)currentTeam;
            // The enemy team is not stored. It is derived as the opposite of the saved player
            // team.
            _enemyTeamSave = GameHandler.gameData.GetOppositeTeam(_playerTeamSave);

            // 현재 이동한 지역
            var currentAreaOrder = binaryReader.ReadInt32();
            // Both fields get the file's value. The end of this method copies _loadedAreaOrderSave
            // into gameData.
            _currentAreaOrderSave = _loadedAreaOrderSave = currentAreaOrder;

            // 지금까지 획득한 골드
            var acquireGold = binaryReader.ReadInt32();
            _acquireGoldSave = acquireGold;

            // 지금까지 획득한 경험치
            var acquireExp = binaryReader.ReadInt32();
            _acquireExpSave = acquireExp;

            // 지금까지 획득한 몬스터들
            var acquireDropCreaturesCount = binaryReader.ReadInt32();
            for (int i = 0; i < acquireDropCreaturesCount; i++)
            {
                var dropCreatureId = binaryReader.ReadInt32();
                _acquireDropCreaturesSave.Add(dropCreatureId);
            }

            // 지금까지 획득한 몬스터 리스트
            StorageDungeon.instance.dropCreatureList.Clear();
            var dropCreatureListCount = binaryReader.ReadInt32();
            for (int i = 0; i < dropCreatureListCount; i++)
            {
                var dropCreature = binaryReader.ReadInt32();
                StorageDungeon.instance.dropCreatureList.Add(dropCreature);
            }

            // The NPC create order is restored into gameData before CreateDungeon runs below.
            GameHandler.gameData.npcCreateOrder = binaryReader.ReadInt32();

            // 저장할 때의 던전을 생성
            GameHandler.dungon.CreateDungeon();

            bool isBonusMode = binaryReader.ReadBoolean();
            GameHandler.gameData.isContinueGameByAllDie = isBonusMode;


            // The flag written by Save. When it is true, a skill set is created if needed and it
            // reads its own block.
            bool isSkillBookSaveData = binaryReader.ReadBoolean();
            if (isSkillBookSaveData)
            {
                if (_fieldSkillSet == null)
                    _fieldSkillSet = new FieldSkillSet();

                _fieldSkillSet.LoadFieldskill(binaryReader);
            }

            // Cleared first, so the tile list holds exactly the pairs from the file. Each pair is
            // read as tileId, then objectId.
            _dungeonObjectSaveDataList.Clear();

            int tileObjectCount = binaryReader.ReadInt32();
            for (int i = 0; i < tileObjectCount; i++)
            {
                TileObjectData tileObjectData = new TileObjectData();

                tileObjectData._tileId = binaryReader.ReadInt32();
                tileObjectData._objectId = binaryReader.ReadInt32();

                _dungeonObjectSaveDataList.Add(tileObjectData);
            }

            // The boss block is present only if boss saving was active when the file was written.
            bool isBossPatternSaveData = binaryReader.ReadBoolean();
            if (isBossPatternSaveData)
            {
                if (_bossPatternSaveData == null)
                    _bossPatternSaveData = new BossPatternSaveData();

                _bossPatternSaveData._bigBossTableIndex = binaryReader.ReadInt32();
                _bossPatternSaveData._bigBossPatternTableIndex = binaryReader.ReadInt32();
                _bossPatternSaveData._arrayIndex = binaryReader.ReadInt32();
                _bossPatternSaveData._durationCount = binaryReader.ReadInt32();

                int bossPatternSaveCount = binaryReader.ReadInt32();
                for (int i = 0; i < bossPatternSaveCount; i++)
                {
                    BigBossPatternData bigBossPatternData = new BigBossPatternData();
                    bigBossPatternData.Load(binaryReader);

                    _bossPatternSaveData._patternDataSaveList.Add(bigBossPatternData);
                }

                // Called only after the pattern list has been filled from the file, so
                // SyncSaveData runs on the loaded entries.
                GameHandler.gameData.bossPattern.SyncSaveData();
            }

            // The file is closed before the values are pushed into gameData. The steps below use
            // only in-memory fields.
            binaryReader.Close();
            fileStream.Close();

            GameHandler.gameData.regionId = _regionIdSave;
            GameHandler.gameData.regionType = _regionTypeSave;
            
            // gameData's area array is allocated only when null, with the saved length.
            if(GameHandler.gameData.areaList == null)
                GameHandler.gameData.areaList = new int[_areaListSave.Length];

            for (int i = 0; i < _areaListSave.Length; i++)
                GameHandler.gameData.areaList[i] = _areaListSave[i];

            // Restores the area order that was read from the file, through _loadedAreaOrderSave.
            GameHandler.gameData.currentAreaOrder = _currentAreaOrderSave = _loadedAreaOrderSave;
            GameHandler.gameData.currentTeam = _currentTeamSave;
            GameHandler.gameData.playerTeam = _playerTeamSave;
            GameHandler.gameData.enemyTeam = _enemyTeamSave;
            GameHandler.gameData.acquireGold = _acquireGoldSave;
            GameHandler.gameData.acquireExp = _acquireExpSave;

            // The saved drop creatures are added to gameData's existing list.
            for (int i = 0; i < _acquireDropCreaturesSave.Count; i++)
                GameHandler.gameData.acquireDropCreatures.Add(_acquireDropCreaturesSave[i]);

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Holds boss pattern progress between saves. Save and Load write and read its fields in a
    /// fixed order, and Release drops the pattern list.
    /// </summary>
    public class BossPatternSaveData
    {
        public int _bigBossTableIndex;
        public int _bigBossPatternTableIndex;
        public int _arrayIndex;
        public int _durationCount;

        /// <summary>
        /// Created in the constructor. It is null after Release, so a released instance is replaced
        /// rather than refilled.
        /// </summary>
        public List<BigBossPatternData> _patternDataSaveList;

        public BossPatternSaveData()
        {
            _patternDataSaveList = new List<BigBossPatternData>();
        }

        public void Release()
        {
            if (_patternDataSaveList != null)
            {
                _patternDataSaveList.Clear();
                _patternDataSaveList = null;
            }
        }
    }
}
