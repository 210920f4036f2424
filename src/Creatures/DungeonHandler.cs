/*
 * Builds and runs the battle board. CreateDungeon reads sizes from GameHandler.gameData, loads the
 * dungeon background, and lays out one trigger-collider GameObject per tile with Tile and
 * TileObject components registered in gameData.tileInfos, then adds a hidden grid sprite that the
 * fade methods animate. Construct and consumable objects are drawn from the area and object-set
 * tables and placed by tile id through each tile's TileObject. Field skills are chosen by
 * processor and region type and stored in gameData.gameProcessData.fieldSkillSet. The object and
 * skill methods look tiles up by id, so CreateDungeon has to run before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class DungeonHandler : MonoBehaviour
	{
		/// <summary>
		/// Found in Awake as a child of this object; every placed dungeon object is parented here
		/// through SetTileObject.
		/// </summary>
		private Transform _dungeonObjectRoot;
		/// <summary>
		/// Set by CreateTileGrid; the fade callbacks read it, so a fade started before
		/// CreateTileGrid has no renderer to change.
		/// </summary>
		private SpriteRenderer _tileGridRenderer;

		/// <summary>
		/// Only read by CreateTileSpriteForScroll as the x start of its first column.
		/// </summary>
		private Vector3 _scrollTileStartPos = new Vector3 (0f, 0f, 0f);
		private Vector3 _baseTileStartPos = new Vector3 (0f, 0f, 0f);
		/// <summary>
		/// Tile id to object number for construct objects with a fixed spawn point; rebuilt from
		/// scratch on each CreateConstructObject call.
		/// </summary>
		private Dictionary<int, int> _spawnObjectIndexes = new Dictionary<int, int> ();
		
		public Transform dungeonObjectRoot{
			get{
				return _dungeonObjectRoot;
			}
		}
		public Vector3 baseTileStartPos{
			get{ return _baseTileStartPos; }
		}


		
		#region LifeTimeFunctions
		void Awake ()
		{
			_dungeonObjectRoot = transform.FindChild ("DungeonObjectRoot");
		}
		void OnDestroy(){
			_dungeonObjectRoot = null;
		}
		#endregion
		#region Handling Function
		public void Initialize(){
		}
		public void CreateDungeon(){
			// Takes the board size and spacing from gameData instead of parameters, so those
			// values must be set before this runs.
			CreateBoard(GameHandler.gameData.tileXCount, GameHandler.gameData.tileYCount, GameHandler.gameData.tileWidth, GameHandler.gameData.tileHeight, GameHandler.gameData.spacing);
		}
		private void CreateBoard(int _tileXCount, int _tileYCount, float tileWidth, float tileHeight, float spacing){
			
			string bgStr = TableDungeon.GetDungeonBg(GameHandler.gameData._currentDungeonNo);
			GameObject bgPrefab = ResourceLoader.CreatePrefab(Path.GetDungeonMapFolder(), bgStr);

			Transform dungeonRootTF = GameObject.Find("Logic_Game").transform.FindChild("Dungeon");
			bgPrefab.transform.parent = dungeonRootTF;

			Transform mapBgTF = null;
			Transform mapFgTF = null;
			// Picks the background and foreground layers by child name; if several names match,
			// the last child wins. Both must be found, because their gameObject is used right
			// below.
			for(int c = 0; c < bgPrefab.transform.childCount; c++){
				Transform childTF = bgPrefab.transform.GetChild(c);
				if(childTF.name.Contains("bg")){
					mapBgTF = childTF;
				}
				if(childTF.name.Contains("fg")){
					mapFgTF = childTF;
				}
			}
			Util.SetSortingLayer(mapBgTF.gameObject, "GameBg");
			Util.SetSortingLayer(mapFgTF.gameObject, "Tile");




			string objName = string.Empty;
			float xPos = 0f;
			float yPos = 0f;
			int tileId = 0;
			GameObject prefab = GameObject.Find("Logic_Game");
			Transform gameHandler = prefab.transform.FindChild("GameHandler");
			Transform colliderRoot = gameHandler.FindChild("DungeonHandler").FindChild("TileColliderRoot");
			// Starts at the centre of the top row. With 4 rows, tileHeight 100 and spacing 10:
			// (400 + 50) * 0.5 = 225, minus 10 + 50 gives 165, minus 20 gives 145. Rows then fall
			// at 145, 35, -75 and -185, so the whole grid sits 20 units below centre.
			yPos = (_tileYCount * tileHeight + (_tileYCount + 1) * spacing) * 0.5f;
			yPos -= spacing + (tileHeight * 0.5f);
			yPos -= 20f;
			// Ids restart at 0 on every call, so entries from an earlier board are cleared before
			// new tiles are added under the same ids.
			GameHandler.gameData.tileInfos.Clear();
			for(int j = 0; j < _tileYCount; j++){
				// Resets to the centre of the leftmost column for each row. With 4 columns,
				// tileWidth 100 and spacing 10: -(400 + 50) * 0.5 = -225, plus 60 gives -165.
				// Columns land at -165, -55, 55 and 165, centred on x = 0.
				xPos = -(_tileXCount * tileWidth + ((_tileXCount+1) * spacing)) * 0.5f;
				xPos += (tileWidth * 0.5f) + spacing;
				for(int i = 0; i < _tileXCount; i++){
					// Ids run row by row, so tileId equals j * tileXCount + i; the name joins the
					// id, column and row.
					objName = Util.StringFormat (tileId.ToString(), "-", i.ToString(), "x", j.ToString());
					GameObject tmpObj = new GameObject (objName);
					tmpObj.transform.parent = colliderRoot;
					tmpObj.transform.position = new Vector3 (xPos, yPos, 0f);
					// The rotation turns the tile's local Z axis onto world Y. That is why the
					// collider below takes tileHeight as its Z size: it then spans the tile's
					// vertical extent on screen.
					tmpObj.transform.Rotate(Vector3.left, 90f);
					tmpObj.tag = "Tile";

					tmpObj.layer = LayerMask.NameToLayer("Tile");
					
					GameObject uiMarkObj = ResourceLoader.CreatePrefab ("EffectUI/", "ui_mark_movable");
					uiMarkObj.transform.parent = tmpObj.transform;
					uiMarkObj.transform.position = tmpObj.transform.position;

					GameObject uiMarkScopeObj = ResourceLoader.CreatePrefab ("EffectUI/", "ui_mark_target");
					uiMarkScopeObj.transform.parent = tmpObj.transform;
					uiMarkScopeObj.transform.position = tmpObj.transform.position;
					// Only the target mark is shrunk to half size; the movable mark keeps its
					// prefab scale.
					uiMarkScopeObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					
					xPos += spacing + tileWidth;

					Tile tile = tmpObj.AddComponent(typeof(Tile)) as Tile;
					tile.Initialize(tileId);
					TileObject objTiles = tmpObj.AddComponent(typeof(TileObject)) as TileObject;
					// Tile keeps a reference to its TileObject; every object placement and
					// emptiness check in this class reaches the TileObject through this link.
					tile._tileObjectInfo = objTiles;


					BoxCollider col = tmpObj.AddComponent<BoxCollider>();
					col.size = new Vector3(tileWidth, 1f, tileHeight);
					col.isTrigger = true;

					GameHandler.gameData.tileInfos.Add(tileId, tile);

					tileId++;
				}
				yPos -= spacing + tileHeight;
			}

			CreateTileGrid ();
		}

		private void CreateTileGrid(){
			
			GameObject prefab1;
			Transform dungeonRootTF = GameObject.Find("Logic_Game").transform.FindChild("Dungeon");

			int dungeonNo = GameHandler.gameData._currentDungeonNo;
			string tileName = TableDungeon.GetDungeonTileName (dungeonNo);

			prefab1 = ResourceLoader.CreatePrefab(Path.GetDungeonMapFolder(), tileName);
			prefab1.transform.parent = dungeonRootTF;
			
			_tileGridRenderer = prefab1.GetComponentInChildren<SpriteRenderer>();
			Color curColor = _tileGridRenderer.color;
			// The grid starts fully transparent and stays hidden until FadeInTileGrid runs.
			curColor.a = 0f;
			_tileGridRenderer.color = curColor;
		}

		public void FadeInTileGrid(){
			// iTween finds the update and completion handlers by method name on this GameObject,
			// so renaming those private methods breaks the fade without any compile error. Fading
			// in takes 2 seconds, fading out 0.5.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f,  "to", 1.0f, "time", 2f, "onupdate", "OnUpdateTileGridAlpha", "OnComplete", "OnCompleteShowTileGridAlpha", "OnCompleteTarget", this.gameObject));
		}
		
		public void FadeOutTileGrid(){
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f,  "to", 0f, "time", 0.5f, "onupdate", "OnUpdateTileGridAlpha", "OnComplete", "OnCompleteHideTileGridAlpha", "OnCompleteTarget", this.gameObject));
		}

		private void OnUpdateTileGridAlpha(float alpha){
			Color curColor = _tileGridRenderer.color;
			curColor.a = alpha;
			_tileGridRenderer.color = curColor;
		}

		/// <summary>
		/// Pins alpha to the exact end value, in case the last tween update stops just short of it.
		/// </summary>
		private void OnCompleteShowTileGridAlpha(){
			Color curColor = _tileGridRenderer.color;
			curColor.a = 1f;
			_tileGridRenderer.color = curColor;
		}

		private void OnCompleteHideTileGridAlpha(){
			Color curColor = _tileGridRenderer.color;
			curColor.a = 0f;
			_tileGridRenderer.color = curColor;
		}
		
		private void CreateTileSpriteForScroll(){
			
			float xPos = _scrollTileStartPos.x;
			float zPos = 0f;
			
			Transform uiCameraRootTransform = this.transform.parent.FindChild("DirectionHandler").FindChild("ParentRoot");
			
			Transform tileSpritesRootTransform = uiCameraRootTransform.FindChild("TileSpriteslScrollRoot");
			
			GameObject tileSpritePrefab;


			int dungeonNo = GameHandler.gameData._currentDungeonNo;
			string tileName = TableDungeon.GetDungeonTileName (dungeonNo);
			
			// Each outer pass moves x one column to the left, and the inner pass steps downward
			// from the same top position CreateBoard uses. Every sprite is parented under a root
			// that is then deactivated.
			for(int j = 0; j < GameHandler.gameData.tileYCount; j++){
				zPos = ((GameHandler.gameData.tileYCount * GameHandler.gameData.tileHeight) + ((GameHandler.gameData.tileYCount+1) * GameHandler.gameData.spacing)) * 0.5f;
				zPos -= GameHandler.gameData.spacing + (GameHandler.gameData.tileHeight * 0.5f);
				zPos -= 20f;
				for(int i = 0; i < GameHandler.gameData.tileXCount; i++){
					tileSpritePrefab = ResourceLoader.CreatePrefab("Dungeon", tileName);
					tileSpritePrefab.name = string.Format("scrolltile", j);
					tileSpritePrefab.tag = "TileSprite";

					tileSpritePrefab.layer = LayerMask.NameToLayer("Tile");
					
					tileSpritePrefab.transform.parent = tileSpritesRootTransform;
					tileSpritePrefab.transform.position = new Vector3(xPos, zPos, 0f);
					var ren = tileSpritePrefab.GetComponent<SpriteRenderer>();
					ren.sortingLayerName = "Tile";
					zPos -= GameHandler.gameData.spacing + GameHandler.gameData.tileHeight;
				}
				xPos -= GameHandler.gameData.tileWidth + GameHandler.gameData.spacing;
			}
			tileSpritesRootTransform.gameObject.SetActive(false);
		}

		public void CreateFieldSkills(){
			// Three sources of skills. Test mode draws randomly from a battlefield list. PvP and
			// replay games take the list from arena storage or from the recorded replay. Other
			// games use the area's list, and only when single-player field skills are enabled. In
			// branches that assign nothing, fieldSkillSet stays as it was, which is why the
			// methods below check it for null.
			if(GameHandler.gameData.processorType == ProcessorType.Test){
				if(GameHandler.gameRule._isEnableTestFieldSkill){
					List<int> skillNos = TableBattleFieldList.GetFieldSkillNoList(GameHandler.gameRule._battleFieldListIndex);
					GameHandler.preLoad.PreLoadFieldSkillEffect(skillNos);

					List<int> orderSkillNos = new List<int>();
					int selectCount = 0;
					int skillCount = skillNos.Count;
					int i = 0;
					// Makes 20 draws with replacement, so a skill may repeat. Each draw is used
					// directly as a list index and must fall between 0 and Count - 1.
					for(i = 0; i < 20; i++){
						selectCount = Util.GetRandomValue(0, skillCount);
						orderSkillNos.Add(skillNos[selectCount]);
					}
					
					GameHandler.gameData.gameProcessData.fieldSkillSet = new FieldSkillSet(orderSkillNos);
				}
			}else if(GameHandler.gameData.regionType == RegionType.BattleField){
				if(GameHandler.gameData.processorType == ProcessorType.InGamePvP){
					GameHandler.gameData.gameProcessData.fieldSkillSet = new FieldSkillSet(GSingleton<StorageArena>.instance.fieldSkillList);
					GameHandler.preLoad.PreLoadFieldSkillEffect(GSingleton<StorageArena>.instance.fieldSkillList);
					// On reconnect, the order index stored in arena storage is restored so the
					// skill sequence resumes where it left off.
					if(GameHandler.gameData.isPvPReconnectGame){
						GameHandler.gameData.gameProcessData.fieldSkillSet.SetFieldSkillOrderIndex(GSingleton<StorageArena>.instance.fieldSkillArrayIndex);
					}
				}else if(GameHandler.gameData.processorType == ProcessorType.InGameReplay){
					GameHandler.gameData.gameProcessData.fieldSkillSet = new FieldSkillSet(GameHandler.replay.currentReplay._fieldSkills);
				}
			}else{
				if(GameHandler.gameRule._isEnableFieldSkillForSingle){
					int fieldSkillIndex = TableArea.GetFieldSkillList(GameHandler.gameData.currentAreaNo);
					// -1 from the area table means the area has no field skill set.
					if(fieldSkillIndex != -1){
						GameHandler.gameData.gameProcessData.fieldSkillSet = new FieldSkillSet(fieldSkillIndex);
						GameHandler.preLoad.PreLoadFieldSkillEffect(TableBattleFieldList.GetFieldSkillNoList(fieldSkillIndex));
					}
				}
			}
		}
		public List<int> GetFieldSkillRanges(){
			// Uses fieldSkillSet without a null check, so it expects CreateFieldSkills to have
			// assigned one.
			return GameHandler.gameData.gameProcessData.fieldSkillSet.GetFieldSkillRanges();
		}
		public void UpdateFieldSkillTurn(){
			if(GameHandler.gameData.gameProcessData.fieldSkillSet == null){
				return;
			}
			GameHandler.gameData.gameProcessData.fieldSkillSet.UpdateFieldSkill();
		}
		public bool ShowFieldSkillRange(){
			if(GameHandler.gameData.gameProcessData.fieldSkillSet == null){
				return false;
			}
			return GameHandler.gameData.gameProcessData.fieldSkillSet.ShowFieldSkillRange();
		}

		public float UseFieldSkill(bool isChainSkill){
			if(GameHandler.gameData.gameProcessData.fieldSkillSet == null){
				return 0f;
			}
			return GameHandler.gameData.gameProcessData.fieldSkillSet.UseFieldSkillSet(isChainSkill);
		}
		/// <summary>
		/// The skill comes from the dungeon table; -1 there means none, and then 0 is returned. A
		/// friendTileId other than -1 becomes the only target; otherwise null targets are passed.
		/// </summary>
		public float UseFieldSkillByElemental (int friendTileId = -1){
			int currentDungeonNo = GameHandler.gameData._currentDungeonNo;
			int skillPillerNo = TableDungeon.GetDungeonSkillForMove (currentDungeonNo);
			if(skillPillerNo == -1){
				return 0f;
			}
			
			if(friendTileId != -1){
				List<int> targetTileIds = new List<int>();
				targetTileIds.Add(friendTileId);
				return SkillHandler.UseFieldSkill(skillPillerNo, TableCreatureSkill.GetSkillActivePoint(skillPillerNo), targetTileIds, true); 
			}
			return SkillHandler.UseFieldSkill(skillPillerNo, TableCreatureSkill.GetSkillActivePoint(skillPillerNo),null, true);
		}



		public void CreateConstructObject(){
			int constructObjectSetNo = TableArea.GetConstructObjectSet(GameHandler.gameData.currentAreaNo);
			if(constructObjectSetNo == -1){
				return;
			}

			// The object list and the spawn point list are read in parallel by index, so both must
			// have the same length.
			List<int> objIndexes = TableObjectSet.GetObjectNoList(constructObjectSetNo);
			List<int> objTileIndexes = TableObjectSet.GetObjectSpawnPointList(constructObjectSetNo);
			
			Vector3 pos = new Vector3 ();
			
			Tile tileInfo = null;
			int tileId = -1;
			
			_spawnObjectIndexes.Clear ();
			List<int> randomObjIndexes = new List<int>();
			for(int i = 0; i < objIndexes.Count; i++){
				// A spawn point of 16 or more means a random tile; smaller values are fixed tile
				// ids. Example: spawn points [3, 16, 7] with objects [A, B, C] put A on tile 3 and
				// C on tile 7, and B goes to a random empty tile. Two fixed entries with the same
				// tile id make Dictionary.Add throw.
				if(16 <= objTileIndexes[i]){ 
					randomObjIndexes.Add(objIndexes[i]);
				}else{
					_spawnObjectIndexes.Add(objTileIndexes[i], objIndexes[i]);
				}
			}
			
			// All fixed-position objects are placed before the first random tile is drawn.
			foreach (KeyValuePair<int, int> element in _spawnObjectIndexes) {
				int tileIndex = element.Key;
				int objIndex = element.Value;	
				tileId = tileIndex;
				tileInfo = GameHandler.gameData.GetTileInfo(tileId);
				pos = tileInfo.transform.position;
				
				TileObject tileObject = tileInfo._tileObjectInfo;
				tileObject.SetTileObject(tileId, objIndex, pos, _dungeonObjectRoot);
			}
			
			for(int i = 0; i < randomObjIndexes.Count; i++){
				// GetRandomEmptyTile returns -1 when the board is full, and then the remaining
				// random objects are not placed.
				tileId = GetRandomEmptyTile();
				if(tileId == -1){
					break;
				}
				tileInfo = GameHandler.gameData.GetTileInfo(tileId);
				pos = tileInfo.transform.position;
				TileObject tileObject = tileInfo._tileObjectInfo;
				tileObject.SetTileObject(tileId, randomObjIndexes[i], pos, _dungeonObjectRoot);
			}
		}
		public bool CreateConsumableObject(){
			// Only one consumable object may be on the board at a time.
			if(IsHaveConsumableObject()){
				return false;
			}
			
			int consumableObjectProb = TableArea.GetConsumableObjectSpwanRate(GameHandler.gameData.currentAreaNo);
			if(GameHandler.gameRule.isTestMode){
				consumableObjectProb = GameHandler.gameRule._ObjectProbability;
			}
			if(consumableObjectProb == 0){
				return false;
			}
			
			// The rate is out of 10000. A roll passes only when 1 <= roll <= rate, so a rate of
			// 500 accepts rolls 1 through 500, and a rate of 0 never spawns.
			int objectProb = Util.GetRandomInGame(0, 10000);
			if(objectProb == 0){
				return false;
			}
			if(objectProb > consumableObjectProb){
				return false;
			}
			
			int objectSetNo = TableArea.GetConsumableObjectSet(GameHandler.gameData.currentAreaNo);
			if(objectSetNo == -1){
				return false;
			}

			List<int> consumableObjIndexes = TableObjectSet.GetObjectNoList(objectSetNo);
			
			// The same index selects both the object number and its spawn point.
			int selectedIndex = Util.GetRandomInGame(0, consumableObjIndexes.Count);
			int selectedObjNo = consumableObjIndexes[selectedIndex];
			
			Vector3 pos = new Vector3 ();
			
			Tile tileInfo = null;
			int tileId = -1;
			
			List<int> objTileIndexes = TableObjectSet.GetObjectSpawnPointList(objectSetNo);
			// Here only a spawn point of exactly 16 means a random empty tile; any other value is
			// used directly as the tile id.
			if(objTileIndexes[selectedIndex] == 16){
				tileId = GetRandomEmptyTile();
				if(tileId == -1){
					return false;
				}
			}else{
				tileId = objTileIndexes[selectedIndex];
			}
			tileInfo = GameHandler.gameData.GetTileInfo(tileId);
			pos = tileInfo.transform.position;
			TileObject tileObject = tileInfo._tileObjectInfo;
			tileObject.SetTileObject(tileId, selectedObjNo, pos, _dungeonObjectRoot);
			return true;
		}
		public void CreateTileObjectFromSaveFile(){
			// The list is cleared without destroying any GameObjects; each saved entry is then
			// placed on its tile by id.
			GameHandler.gameData.dungeonObjectList.Clear();
			Tile tileInfo = null;
			TileObject tileObject = null;
			foreach(TileObjectData objData in GameHandler.gameData.dungeonObjectSaveDataList){
				tileInfo = GameHandler.gameData.GetTileInfo(objData._tileId);
				tileObject = tileInfo._tileObjectInfo;
				tileObject.SetTileObject(objData._tileId, objData._objectId, tileInfo.transform.position, _dungeonObjectRoot);
			}
		}
		
		public void CreateDungeonObject(){
			// Construct objects go down first, then the consumable roll, then field skill
			// selection.
			CreateConstructObject ();
			CreateConsumableObject ();
			CreateFieldSkills ();
		}
		public void CreateDungeonObjectByContinue(){
			StorageArena arena = GSingleton<StorageArena>.instance;
			List<creatures.Object> dungeonObjects = arena.fieldObjectList;
			foreach(creatures.Object objectData in dungeonObjects){
				Tile tileInfo = GameHandler.gameData.GetTileInfo(objectData.position);
				TileObject tileObject = tileInfo._tileObjectInfo;
				tileObject.SetTileObject(objectData.position, objectData.data_id, tileInfo.transform.position, _dungeonObjectRoot);
			}
			// Afterwards fieldSkillSet must be non-null, because the saved PvP ranges are applied
			// to it right away.
			CreateFieldSkills();
			GameHandler.gameData.gameProcessData.fieldSkillSet.SetFieldSkillRangePvPReconnect(GSingleton<StorageArena>.instance.fieldSkillRanges);
		}

		
		public float UpdateConstructObjcectSkillByTurn(bool isChainSkill){
			float lastRemainTime = 0;
			float remainTime = 0;
			foreach(TileObject tileObject in GameHandler.gameData.dungeonObjectList){
				if(GameHandler.gameData.currentTeam == TeamEnum.BlueTeam){
					remainTime = tileObject.UpdateObjectSkillByTurn(GameHandler.gameData.blueTeamCreatures, isChainSkill);
				}else{ 
					remainTime = tileObject.UpdateObjectSkillByTurn(GameHandler.gameData.redTeamCreatures, isChainSkill);
				}
				
				// Keeps the largest remaining time over all objects, so the caller can wait for
				// the longest one. Example: 0.5, 1.2 and 0.8 give 1.2; an empty list gives 0.
				if(lastRemainTime == 0){
					lastRemainTime = remainTime;
				}else{
					if(remainTime > lastRemainTime){
						lastRemainTime = remainTime;
					}
				}
			}
			return lastRemainTime;
		}
		public bool IsHaveConsumableObject(){
			foreach(TileObject tileObject in GameHandler.gameData.dungeonObjectList){
				if(tileObject.IsComsumableObject()){
					return true;
				}
			}
			return false;
		}
		
		
		public void DestroyDungeonObject(int tileId){
			Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
			TileObject tileObject = tileInfo._tileObjectInfo;
			GameObject.Destroy(tileObject.dungeonObject);
			tileObject.ResetObjectInfo();
			// Destroys the visual object, resets the tile's object data, and drops the TileObject
			// from the shared list, in that order.
			GameHandler.gameData.dungeonObjectList.Remove(tileObject);
		}
		
		public void DestroyDungeonObjects(){
			// The list is cleared after the loop instead of removing inside it, so the collection
			// stays unchanged while it is enumerated.
			foreach(TileObject tileObject in GameHandler.gameData.dungeonObjectList){
				GameObject.Destroy(tileObject.dungeonObject);
				tileObject.ResetObjectInfo();
			}
			GameHandler.gameData.dungeonObjectList.Clear();
		}
		public void GetRandomTileList(int randomCount, List<int> tileIndexes, bool isCheckEmpty){
			// Draws ids from 0 to 15 until the list holds randomCount entries. Ids already in the
			// list are skipped, and entries the caller passed in count toward the total. The loop
			// only ends if enough qualifying tiles exist.
			while(true){
				int randomTileIndex = -1;
				randomTileIndex = Util.GetRandomInGame(0, 16);
				if(tileIndexes.Exists(x => x == randomTileIndex)){
					continue;
				}
				
				if(isCheckEmpty){
					if(IsEmptyTile(randomTileIndex)){
						tileIndexes.Add(randomTileIndex);
					}
				}else{
					tileIndexes.Add(randomTileIndex);
				}
				if(tileIndexes.Count >= randomCount){
					break;
				}
			}
		}
		public int GetRandomEmptyTile(){
			bool bEmptyTileExist = false;
			
			// This scan is what lets the retry loop below finish: without at least one empty tile,
			// the random draws would never succeed.
			for(int i = 0; i < GameHandler.gameData.GetTileCount(); i++){
				if(IsEmptyTile(i)){
					bEmptyTileExist = true;
					break;
				}
			}
			if(bEmptyTileExist == false){
				return -1;
			}
			
			bool bRetry = true;
			int emptyTileId = -1;
			do{
				// Rejection sampling: draws keep coming until one lands on an empty tile, so each
				// empty tile is equally likely to be picked.
				emptyTileId = Util.GetRandomInGame(0, 16);
				bRetry = !IsEmptyTile(emptyTileId);
			}while(bRetry);
			return emptyTileId;
		}
		/// <summary>
		/// Same check as the board scan in GetRandomEmptyTile, but run against a caller-supplied
		/// tile map, so a hypothetical board state can be tested.
		/// </summary>
		public bool IsHaveEmptyTileInVirtual(Dictionary<int, Tile> virtualTileInfos){
			bool bRetVal = false;
			
			for(int i = 0; i < GameHandler.gameData.GetTileCount(); i++){
				if(IsEmptyTileInVirtual(i, virtualTileInfos)){
					bRetVal = true;
					break;
				}
			}
			return bRetVal;
		}
		/// <summary>
		/// A tile is empty only if its attribute is Empty and its TileObject reports no object.
		/// Unknown ids count as not empty.
		/// </summary>
		public bool IsEmptyTile(int tileId){
			
			Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
			if(null == tileInfo){
				return false;
			}
			
			bool bEmptyTile = false;
			bool bEmptyObject = false;
			
			if(tileInfo._attribute == TileAttr.Empty){
				bEmptyTile = true;
			}
			TileObject tileObject = tileInfo._tileObjectInfo;
			bEmptyObject = tileObject.IsEmptyObject();
			
			return bEmptyTile && bEmptyObject ? true : false;
		}

		/// <summary>
		/// Same as IsEmptyTile, except that a BigBoss attribute also counts as empty, so big boss
		/// tiles can be chosen.
		/// </summary>
		public bool IsEmptyTileAllowBigboss(int tileId){
			Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
			if(null == tileInfo){
				return false;
			}
			
			bool bEmptyTile = false;
			bool bEmptyObject = false;
			
			if(tileInfo._attribute == TileAttr.Empty || tileInfo._attribute == TileAttr.BigBoss){
				bEmptyTile = true;
			}
			TileObject tileObject = tileInfo._tileObjectInfo;
			bEmptyObject = tileObject.IsEmptyObject();
			
			return bEmptyTile && bEmptyObject ? true : false;
		}

		/// <summary>
		/// Ids missing from the given map count as not empty, the same way IsEmptyTile treats
		/// unknown tiles.
		/// </summary>
		public bool IsEmptyTileInVirtual(int tileId, Dictionary<int, Tile> virtualTileInfos){
			Tile tileInfo = null;
			if(!virtualTileInfos.TryGetValue(tileId, out tileInfo)){
				return false;
			}
			
			bool bEmptyTile = false;
			bool bEmptyObject = false;
			
			if(tileInfo._attribute == TileAttr.Empty){
				bEmptyTile = true;
			}
			TileObject tileObject = tileInfo._tileObjectInfo;
			bEmptyObject = tileObject.IsEmptyObject();
			
			return bEmptyTile && bEmptyObject ? true : false;
		}

		#endregion
	}
}
