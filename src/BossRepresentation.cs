/*
 * Plays a scripted big-boss entrance and then hands control back. AppearStart keeps one live
 * instance, spawns it from a prefab and runs AppearAct, which awaits AppearProcess and then starts
 * AppearFinished. AppearProcess claims four board tiles for the boss and drops a stone with a
 * camera shake. It then fades a background in while zooming both cameras onto the stone, spawns an
 * element rune and a summon effect, drops the boss, shows its name and rarity, and zooms back out.
 * A touch in Update cuts this short and jumps to AppearFinished, and Initialize removes the stone,
 * rune, summon effect and info UI the instance still holds.
 */
using UnityEngine;
using System.Collections;

public class BossRepresentation : MonoBehaviour 
{
    #region Public Member Variable
    /// <summary>
    /// Camera shake strength on each axis and its length, played as the stone starts to fall in
    /// FallingStep.
    /// </summary>
    public float _fallShakeX = 5.0f;
    public float _fallShakeY = 5.0f;
    public float _fallShakeTime = 10.0f;

    /// <summary>
    /// Both heights are offsets above the boss tile position: the stone falls from
    /// +_fallStartHeight to +_fallTargetHeight, and the boss later drops from +_fallTargetHeight to
    /// the tile itself. With the defaults and a tile at y = 0, the stone goes from 100 to 20 and
    /// the boss from 20 to 0.
    /// </summary>
    public float _fallStartHeight = 100.0f;
    public float _fallTargetHeight = 20.0f;
    public NgMath.EaseType _fallingEaseType = NgMath.EaseType.easeOutBack;
    /// <summary>
    /// Seconds for the stone fall; FallingStep divides by it to turn elapsed time into a 0-to-1
    /// ratio.
    /// </summary>
    public float _fallingDuration = 1.0f;

    /// <summary>
    /// Duration shared by the background fade and the camera zoom, so a fade and a zoom started
    /// together finish together.
    /// </summary>
    public float _fadeTime = 1.0f;

    /// <summary>
    /// Orthographic size both cameras ease to while focusing on the stone; with the defaults it is
    /// smaller than _originalViewPortSize, so less of the scene fills the view.
    /// </summary>
    public float _zoomInViewPortSize = 240.0f;

    /// <summary>
    /// Pause in RuneStep between spawning the rune and spawning the summon effect.
    /// </summary>
    public float _effectDelayTime = 2.5f;

    /// <summary>
    /// Seconds for the boss's own drop in BossFallingStep.
    /// </summary>
    public float _fallingBossTime = 0.3f;

    /// <summary>
    /// Vertical-only landing shake, played once the boss reaches its tile.
    /// </summary>
    public float _appearShakeY = 10.0f;
    public float _appearShakeTime = 1.0f;

    /// <summary>
    /// 보스 정보 UI 유지 시간
    /// </summary>
    [Tooltip("보스 정보 UI 유지 시간")]
    public float _bossInfoUITime = 2.0f;

    /// <summary>
    /// Added to the boss target y to place the info UI under UI Root.
    /// </summary>
    public float _bossInfoHeight = 100.0f;
    #endregion

    #region Private Member Variable
    /// <summary>
    /// One entrance runs at a time: AppearStart destroys the previous instance before creating the
    /// next.
    /// </summary>
    private static BossRepresentation _instance;
    private Creatures.DirectionHandler _dh;

    private SpriteRenderer _fadeSprRenderer;

    /// <summary>
    /// Set by FallingStep from the tile id; the rune, the boss drop, the info UI and AppearFinished
    /// all use it.
    /// </summary>
    private Vector3 _bossTargetPosition;

    /// <summary>
    /// Restored only on the skip path; the normal path zooms back to the direction handler's
    /// mainCameraOrthoSize.
    /// </summary>
    private float _originalViewPortSize = 440.0f;

    private Creatures.CreatureActivation _creAct;

    /// <summary>
    /// Set by a touch in Update; AppearFinished then snaps the fade and zoom instead of animating
    /// them.
    /// </summary>
    private bool _isSkip = false;

    /// <summary>
    /// Objects spawned during the entrance; this instance owns them, and Initialize destroys
    /// whichever are still alive.
    /// </summary>
    private Transform _stoneTrans;
    private GameObject _runeObj;
    private GameObject _summonEffObj;
    private GameObject _bossInfoUIObj;
    #endregion

    #region Monobehviour
    void OnDestroy()
    {
        // 포지션이 전체적으로 밀려나기 때문에 초기화 해줌
        StopMainCamShakeTween("shakeposition");

        // Destroys the spawned objects along with this one, so a skipped or replaced entrance
        // leaves no stone, rune or UI behind.
        Initialize();

        // Destroy is deferred, so by now AppearStart may have stored a newer instance; the check
        // keeps that one from being cleared.
        if (_instance == this)
            _instance = null;
    }

    void Initialize()
    {
        if (_stoneTrans != null)
        {
            Destroy(_stoneTrans.gameObject);
            _stoneTrans = null;
        }

        if (_runeObj != null)
        {
            Destroy(_runeObj);
            _runeObj = null;
        }

        if (_summonEffObj != null)
        {
            Destroy(_summonEffObj);
            _summonEffObj = null;
        }

        if (_bossInfoUIObj != null)
        {
            Destroy(_bossInfoUIObj);
            _bossInfoUIObj = null;
        }

        _isSkip = false;
        _creAct = null;
    }

    void Update()
    {
        // Any touch skips the entrance: every running step coroutine stops and the finish runs at
        // once, snapping the boss onto its tile.
        if (Input.touchCount > 0)
        {
            _isSkip = true;
            StopAllCoroutines();
            StartCoroutine(AppearFinished());
        }
    }
    #endregion
    #region Function
    /// <summary>
    /// Stops the named iTween on the main camera object and zeroes that transform's local position,
    /// removing any shake offset left on it.
    /// </summary>
    void StopMainCamShakeTween(string type)
    {
        iTween.Stop(Camera.main.gameObject, type);
        Camera.main.transform.localPosition = Vector3.zero;
    }

    #endregion
    #region Static Function
    public static void AppearStart(Creatures.CreatureActivation ca, int tileId)
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
            _instance = null;
        }

        GameObject res = Creatures.ResourceLoader.CreatePrefab("SystemPrefab/BossRepresentation");
        // When the prefab fails to load or has no BossRepresentation, nothing runs and _instance
        // is left null.
        if (res == null)
            return;

        _instance = res.GetComponent<BossRepresentation>();
        if (_instance == null)
            return;

        // Clears the skip flag and the creature reference before the sequence starts.
        _instance.Initialize();

        _instance.StartCoroutine(_instance.AppearAct(ca, tileId));
    }
    #endregion

    /// <summary>
    /// Eases the main camera's parent and the UI camera to the same position and orthographic size
    /// with easeOutQuart. Moving the parent leaves the camera's own local position to the shake
    /// tween that StopMainCamShakeTween stops and zeroes.
    /// </summary>
    IEnumerator ZoomInOut(Vector3 targetPos, float targetViewportSize, float duration)
    {
        Camera mainCam = Camera.main;
        Transform mainCamTrans = mainCam.transform.parent;

        Vector3 camPos = mainCamTrans.localPosition;

        Camera uiCam = GameObject.Find("/UI Root/UICamera").GetComponent<Camera>();
        Transform uiCamTrans = uiCam.transform;

        float viewportSize = 1.0f;
        float startViewportSize = mainCam.orthographicSize;
        float startX = camPos.x;
        float startY = camPos.y;

        NgMath.EasingFunction easeFunc = NgMath.GetEasingFunction(NgMath.EaseType.easeOutQuart);
        // Without an easing function, both cameras jump straight to the target.
        if (easeFunc == null)
        {
            mainCamTrans.localPosition = targetPos;
            mainCam.orthographicSize = targetViewportSize;

            uiCamTrans.localPosition = targetPos;
            uiCam.orthographicSize = targetViewportSize;
            yield break;
        }

        // A duration of zero or less skips the loop, and only the final snap below runs;
        // AppearFinished passes 0 for an instant skip.
        if (duration > 0.0f)
        {
            float recipDuration = 1.0f / duration;
            float timeStamp = 0.0f;

            while (timeStamp < duration)
            {
                timeStamp += Time.deltaTime;
                // The ratio can pass 1 on the last frame. For example, with a 1 s duration, 0.9833
                // s elapsed plus a 0.0333 s frame gives 1.0166, so the values are snapped to the
                // target after the loop.
                float easeValue = timeStamp * recipDuration;
                
                camPos.x = easeFunc(startX, targetPos.x, easeValue);
                camPos.y = easeFunc(startY, targetPos.y, easeValue);
                // 위치 옮기기
                mainCamTrans.localPosition = camPos;

                uiCamTrans.localPosition = camPos;

                viewportSize = easeFunc(startViewportSize, targetViewportSize, easeValue);
                mainCam.orthographicSize = viewportSize;
                uiCam.orthographicSize = viewportSize;
                yield return null;
            }
        }
        mainCamTrans.localPosition = targetPos;
        mainCam.orthographicSize = targetViewportSize;
        uiCamTrans.localPosition = targetPos;
        uiCam.orthographicSize = targetViewportSize;
    }

    /// <summary>
    /// Eases the FadeBackground sprite's alpha from its current value to targetAlpha with
    /// easeOutQuart; 1 makes the sprite opaque and 0 fully transparent. Without the sprite or an
    /// easing function, it ends without changing the alpha.
    /// </summary>
    IEnumerator FadeInOut(float targetAlpha, float duration)
    {
        if (_fadeSprRenderer == null)
            yield break;

        Color col = _fadeSprRenderer.color;
        float startAlpha = col.a;

        NgMath.EasingFunction easeFunc = NgMath.GetEasingFunction(NgMath.EaseType.easeOutQuart);
        if (easeFunc == null)
            yield break;

        if (duration > 0.0f)
        {
            float recipDuration = 1.0f / duration;
            float timeStamp = 0.0f;
            while (timeStamp < duration)
            {
                timeStamp += Time.deltaTime;
                col.a = easeFunc(startAlpha, targetAlpha, timeStamp * recipDuration);
                _fadeSprRenderer.color = col;
                yield return null;
            }
        }
        col.a = targetAlpha;
        _fadeSprRenderer.color = col;
    }

    IEnumerator AppearAct(Creatures.CreatureActivation ca, int tileId)
    {
        // A skip stops this coroutine too, and Update then starts AppearFinished itself.
        yield return StartCoroutine(AppearProcess(ca, tileId));
        StartCoroutine(AppearFinished());
    }

    IEnumerator AppearProcess(Creatures.CreatureActivation ca, int tileId)
    {
        // Without a creature there is nothing to present, so the instance destroys itself.
        if (ca == null)
        {
            Destroy(_instance.gameObject);
            yield break;
        }

        _creAct = ca;
        _creAct.SetCurrentTile(tileId);

        // Writes the boss into the first four entries of its tileIndexArray as BigBoss tiles.
        for (int i = 0; i < 4; ++i)
        {
            // 큰 보스용 타일에 보스가 이미 조각나서 갖고 있음.
            Creatures.GameHandler.gameData.SetTileInfo(_creAct.tileIndexArray[i], Creatures.TileAttr.BigBoss, _creAct);
        }

        _dh = Creatures.GameHandler.direction;
        if (_dh == null)
            yield break;

        // FadeBackground is optional; a null renderer makes FadeInOut end at once.
        Transform fadeTrans = Camera.main.transform.FindChild("FadeBackground");
        if (fadeTrans == null)
            _fadeSprRenderer = null;
        else
            _fadeSprRenderer = fadeTrans.GetComponent<SpriteRenderer>();

        // Multiplies the creature's x and y scale by the handler's bigBossScale, so an x of 1
        // times 2 becomes 2; z is left as it was.
        Vector3 bossScale = _creAct.transform.localScale;
        bossScale.x *= _dh.bigBossScale.x;
        bossScale.y *= _dh.bigBossScale.y;

        _creAct.transform.localScale = bossScale;
        
        // The Boss layer holds only during the entrance; AppearFinished calls UpdateSortingLayer
        // afterwards.
        _creAct.ForceSetSortingLayer("Boss");

        // 1. 떨어지는 애니메이션
        yield return StartCoroutine(FallingStep(tileId));

        // 2. Fade Out과 Zoom In을 동시에 함
        StartCoroutine(FadeInOut(1.0f, _fadeTime));
        // Only the zoom is awaited; the fade runs beside it with the same _fadeTime, so both
        // finish together.
        yield return StartCoroutine(ZoomInOut(_stoneTrans.position, _zoomInViewPortSize, _fadeTime));

        // 3. 룬 등장 및 소환 이펙트
        yield return StartCoroutine(RuneStep());

        // 4. 보스 떨어지는 Step
        yield return StartCoroutine(BossFallingStep());

        // 5. 원래 위치로
        StartCoroutine(ZoomInOut(Vector3.zero, Creatures.GameHandler.direction.mainCameraOrthoSize, _fadeTime));
    }

    /// <summary>
    /// Puts the boss on its tile, clears the fade and zoom, calls the direction handler's
    /// completion callback, resets the camera size and destroys the instance.
    /// </summary>
    IEnumerator AppearFinished()
    {
        if (_creAct != null)
        {
            _creAct.transform.position = _bossTargetPosition;

            // On a skip, the fade and zoom start with zero duration and snap on their first step;
            // otherwise the fade-out is awaited before the sorting layer is restored.
            if (_isSkip == true)
            {
                _creAct.UpdateSortingLayer();
                StartCoroutine(FadeInOut(0.0f, 0.0f));
                StartCoroutine(ZoomInOut(Vector3.zero, _originalViewPortSize, 0.0f));
            }
            else
            {
                yield return StartCoroutine(FadeInOut(0.0f,  _fadeTime));
                _creAct.UpdateSortingLayer();
            }
        }

        if (_dh != null)
        {
            if (_dh._onCompleteBigBossApeear == null)
                yield break;

            _dh._onCompleteBigBossApeear();
        }

        Creatures.GameHandler.direction.ResetCameraOrthoSize();

        Destroy(_instance.gameObject);
    }

    /// <summary>
    /// Shakes the camera, spawns this creature's drop image on the Boss layer, and eases it from
    /// the start height down to the target height above the boss tile.
    /// </summary>
    IEnumerator FallingStep(int tileId)
    {
        // 쉐이크
        _dh.ProduceShakeCamera(Creatures.CameraShakeType.Managed, _fallShakeX, _fallShakeY, _fallShakeTime, iTween.LoopType.none);

        // 돌 생성
        string imgName = Creatures.TableCreature.GetDropImgName(_creAct.tableIndex);
        GameObject stone = Creatures.ResourceLoader.CreatePrefab("DungeonCommon/", imgName);
        if (stone == null)
            yield break;

        Creatures.ChildSortingLayer csl = stone.AddComponent<Creatures.ChildSortingLayer>();
        csl.UpdateSortingLayer("Boss");

        // Stored here for every later step.
        _bossTargetPosition = Creatures.GameHandler.gameData.GetBigBossTilePos(tileId);

        NgMath.EasingFunction easeFunc = NgMath.GetEasingFunction(_fallingEaseType);
        if (easeFunc == null)
            yield break;

        float recipDuration = 1.0f / _fallingDuration;
        float timeStamp = 0.0f;

        float x = _bossTargetPosition.x;

        float sY = _bossTargetPosition.y + _fallStartHeight;
        float eY = _bossTargetPosition.y + _fallTargetHeight;

        Vector3 pos = new Vector3(x, sY, 0.0f);

        // Kept so ZoomInOut can focus on the stone and RuneStep can place the summon effect on it.
        _stoneTrans = stone.transform;

        while (timeStamp < _fallingDuration)
        {
            timeStamp += Time.deltaTime;
            pos.y = easeFunc(sY, eY, timeStamp * recipDuration);
            _stoneTrans.position = pos;
            yield return null;
        }

        // Snaps to eY because the last ratio can pass 1.
        pos.y = eY;
        _stoneTrans.position = pos;
    }

    /// <summary>
    /// Picks the rune prefab from the creature's element and places it on the boss tile. After
    /// waiting _effectDelayTime, it adds the summon effect on the stone at double x and y scale.
    /// </summary>
    IEnumerator RuneStep()
    {
        Creatures.ElementalType eleType = Creatures.TableCreature.GetElemental(_creAct.tableIndex);
        string runePrefabName = string.Empty;

        switch (eleType)
        {
            case Creatures.ElementalType.Fire: runePrefabName = "EffectCombat/eff_boss_fire_01"; break;
            case Creatures.ElementalType.Water: runePrefabName = "EffectCombat/eff_boss_water_01"; break;
            case Creatures.ElementalType.Forest: runePrefabName = "EffectCombat/eff_boss_forest_01"; break;
            case Creatures.ElementalType.Light: runePrefabName = "EffectCombat/eff_boss_light_01"; break;
            case Creatures.ElementalType.Dark: runePrefabName = "EffectCombat/eff_boss_dark_01"; break;
        }

        _runeObj = Creatures.ResourceLoader.CreatePrefab(runePrefabName);
        if (_runeObj == null)
            yield break;

        _runeObj.transform.position = _bossTargetPosition;

        // Only the first ChildSortingLayer found among the rune's children is moved to the Boss
        // layer; without one, the rune keeps its prefab layers.
        Creatures.ChildSortingLayer csl = _runeObj.GetComponentInChildren<Creatures.ChildSortingLayer>();
        if (csl == null)
        {
        }
        else
        {
            csl.UpdateSortingLayer("Boss");
        }

        // 이펙트 retTime만큼 대기
        yield return new WaitForSeconds(_effectDelayTime);

        // 이펙트 등장
        _summonEffObj = Creatures.ResourceLoader.CreatePrefab("EffectCombat/", "eff_ui_getcreature_01", _stoneTrans.position);
        _summonEffObj.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
    }

    /// <summary>
    /// Drops the boss from the stone's resting height to its tile with easeInQuart, which starts
    /// slow and lands fast: over 0.3 s, the boss covers about 6% of the drop by 0.15 s. It then
    /// shakes the camera and shows the info UI for _bossInfoUITime.
    /// </summary>
    IEnumerator BossFallingStep()
    {
        Transform caTrans = _creAct.transform;
        NgMath.EasingFunction easeFunc = NgMath.GetEasingFunction(NgMath.EaseType.easeInQuart);
        if (easeFunc == null)
            yield break;

        // 보스 떨어지는 애니메이션
        float recipDuration = 1.0f / _fallingBossTime;
        float timeStamp = 0.0f;

        float sY = _bossTargetPosition.y + _fallTargetHeight;
        float eY = _bossTargetPosition.y;
        Vector3 pos = new Vector3(_bossTargetPosition.x, sY, 0.0f);

        while (timeStamp < _fallingBossTime)
        {
            timeStamp += Time.deltaTime;
            pos.y = easeFunc(sY, eY, timeStamp * recipDuration);
            caTrans.localPosition = pos;
            yield return null;
        }

        // 지면 쿵 나오는 흔들림
        _dh.ProduceShakeCamera(Creatures.CameraShakeType.Managed, 0.0f, _appearShakeY, _appearShakeTime, iTween.LoopType.none);

        Creatures.TableCreatureData tcd = Creatures.TableCreature.GetData(_creAct.tableIndex);
        // Without table data, a UI Root or the UI prefab, the boss still lands but no info UI
        // appears.
        if (tcd == null)
            yield break;

        // 보스정보 UI 출력
        GameObject uiRootObj = GameObject.Find("/UI Root");
        if (uiRootObj == null)
            yield break;

        _bossInfoUIObj = Creatures.ResourceLoader.CreatePrefab("DungeonCommon/ui_boss_action_01");
        if (_bossInfoUIObj == null)
            yield break;

        // The UI sits _bossInfoHeight above the boss target position, written as a local position
        // under UI Root; its scale and rotation are reset after parenting.
        Vector3 uiPos = _bossTargetPosition;
        uiPos.y += _bossInfoHeight;
        _bossInfoUIObj.transform.parent = uiRootObj.transform;
        _bossInfoUIObj.transform.localPosition = uiPos;
        _bossInfoUIObj.transform.localScale = Vector3.one;
        _bossInfoUIObj.transform.localRotation = Quaternion.identity;

        Transform nameTrans = _bossInfoUIObj.transform.Find("txt_boss_name");
        if (nameTrans == null)
        {
        }
        else
        {
            UILabel nameLabel = nameTrans.GetComponent<UILabel>();
            if (nameLabel != null)
                nameLabel.text = tcd.name;
        }

        Transform rarityTrans = _bossInfoUIObj.transform.Find("RarityStarList");
        if (rarityTrans == null)
        {
        }
        else
        {
            // Star children count from 0 and rarity from 1, so only the matching child stays on:
            // rarity 3 leaves child 2 active and hides the rest.
            int rarity = tcd.rarity - 1;

            int childCount = rarityTrans.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                rarityTrans.GetChild(i).gameObject.SetActive(i == rarity);
            }
        }

        // If the sequence is skipped before this, Initialize removes the UI when the instance is
        // destroyed.
        yield return new WaitForSeconds(_bossInfoUITime);

        Destroy(_bossInfoUIObj);
    }
}
