/*
 * Fades a creature's sprites, skinned and plain meshes, UI sprites, attack arrow and shadow by
 * driving their alpha, and swaps the shaders or materials they render with. Awake looks up two
 * sprite shaders and collects from this object's children any renderer arrays that are still null.
 * GetArrowSpriteRenderer and GetShadowSpriteRenderer add the arrow and shadow sprites once those
 * exist. StartAlphaControl runs a coroutine that steps alpha from startAlpha to endAlpha over
 * alphaProcessTime, or there and back for PingPong. When a fade ends at 0 or 1 it stops, hides or
 * restarts the creature's animation, then fires any registered completion callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Creatures{
    public class CreatureAlphaControl : MonoBehaviour {
        /// <summary>
        /// Called as soon as a fade ends, then cleared, so each registration is used only once.
        /// </summary>
        public delegate void OnCompleteDirect();
        /// <summary>
        /// Called one second after a fade ends, then cleared like the direct callback.
        /// </summary>
        public delegate void OnCompleteDelay();

        /// <summary>
        /// Arrow and shadow arrays stay null until GetArrowSpriteRenderer and
        /// GetShadowSpriteRenderer fill them, which is why every loop over them checks for null
        /// first.
        /// </summary>
        public SpriteRenderer[] _arrowSpriteRenderers;
        public SpriteRenderer[] _shadowSpriteRenderers;
        /// <summary>
        /// These four arrays are filled from children in Awake only when null; SetAllRenderAlpha,
        /// the fade, SetShader and SetMaterial loop over several of them without a null check.
        /// </summary>
        public SpriteRenderer[] _spriteRenderers;
        public SkinnedMeshRenderer[] _skindedRenderers;
        public MeshRenderer[] _meshRenderers;
        public UISprite[] _uiSprites;

        private Shader _spritesDefault = null;
        private Shader _spritesDiffuse = null;

        private OnCompleteDirect _onCompleteFunc = null;
        private OnCompleteDelay _onCompleteDelayFunc = null;
        
        private TweenType _tweenType;
        /// <summary>
        /// Alpha read from the first shadow sprite; fades cap the shadow at this value, and
        /// SetAllRenderAlpha restores it for any positive alpha.
        /// </summary>
        private float _shadowAlpha;
        /// <summary>
        /// Seconds per fade; it sets the step size and also how long the ping-pong waits before
        /// reversing.
        /// </summary>
        private float _alphaProcessTime = 0.5f;
        /// <summary>
        /// Start and end are exchanged in place by the ping-pong coroutine and exchanged back when
        /// it finishes.
        /// </summary>
        private float _startAlpha = 1.0f;
        private float _endAlpha;

        public TweenType tweenType { get { return _tweenType; } set { _tweenType = value; } }
        public float shadowAlpha { get { return _shadowAlpha; } set { _shadowAlpha = value; } }
        public float alphaProcessTime { get { return _alphaProcessTime; } set { _alphaProcessTime = value; } }
        public float startAlpha { get { return _startAlpha; } set { _startAlpha = value; } }
        public float endAlpha { get { return _endAlpha; } set { _endAlpha = value; } }
        public SpriteRenderer[] spriteRenderers { get { return _spriteRenderers; } }

        /// <summary>
        /// Empties each collected array element by element and then drops the array; the renderers
        /// and sprites themselves are not destroyed, only these references released.
        /// </summary>
        void OnDestroy()
        {
            int iIndex = 0;

            if (null != _arrowSpriteRenderers)
            {
                for(iIndex = 0; iIndex < _arrowSpriteRenderers.Length; iIndex++) { _arrowSpriteRenderers[iIndex] = null; }
                _arrowSpriteRenderers = null;
            }
            if (null != _shadowSpriteRenderers)
            {
                for (iIndex = 0; iIndex < _shadowSpriteRenderers.Length; iIndex++) { _shadowSpriteRenderers[iIndex] = null; }
                _shadowSpriteRenderers = null;
            }
            if (null != _spriteRenderers)
            {
                for (iIndex = 0; iIndex < _spriteRenderers.Length; iIndex++) { _spriteRenderers[iIndex] = null; }
                _spriteRenderers = null;
            }
            if (null != _skindedRenderers)
            {
                for (iIndex = 0; iIndex < _skindedRenderers.Length; iIndex++) { _skindedRenderers[iIndex] = null; }
                _skindedRenderers = null;
            }
            if (null != _meshRenderers)
            {
                for (iIndex = 0; iIndex < _meshRenderers.Length; iIndex++) { _meshRenderers[iIndex] = null; }
                _meshRenderers = null;
            }
            if (null != _uiSprites)
            {
                for (iIndex = 0; iIndex < _uiSprites.Length; iIndex++) { _uiSprites[iIndex] = null; }
                _uiSprites = null;
            }

            _spritesDefault = null;
            _spritesDiffuse = null;
        }

        void Awake()
        {
            // Both shaders are looked up by name once here and reused by SetCurrentTeamShader and
            // SetOppositeTeamShader.
            _spritesDefault = Shader.Find("Sprites/Default");
            _spritesDiffuse = Shader.Find("Sprites/Diffuse");

            SetDefaultShanderToAllRenderer();
        }

        /// <summary>
        /// Each array is gathered from all children, inactive ones included, only while it is still
        /// null, so an array that already has a value keeps its contents and its shaders are left
        /// untouched.
        /// </summary>
        public void SetDefaultShanderToAllRenderer() {
            if (_spriteRenderers == null)
            {
                _spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
                if (_spriteRenderers != null)
                {
                    for (int iIndex = 0; iIndex < _spriteRenderers.Length; iIndex++)
                    {
                        // Reading .material gives each renderer its own material instance, so this
                        // shader change does not reach the shared asset.
                        _spriteRenderers[iIndex].material.shader = _spritesDefault;
                    }
                }
            }
            if ((_skindedRenderers == null))
            {
                _skindedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
                if (_skindedRenderers != null)
                {
                    for (int iIndex_0 = 0; iIndex_0 < _skindedRenderers.Length; iIndex_0++)
                    {
                        // Every material slot of each skinned mesh gets the default sprite shader,
                        // not only the first slot.
                        for (int iIndex_1 = 0; iIndex_1 < (_skindedRenderers[iIndex_0].materials).Length; iIndex_1++)
                        {
                            _skindedRenderers[iIndex_0].materials[iIndex_1].shader = _spritesDefault;
                        }
                    }
                }
            }
            if (_meshRenderers == null)
            {
                _meshRenderers = GetComponentsInChildren<MeshRenderer>(true);

                for (int iIndex_0 = 0; iIndex_0 < _meshRenderers.Length; iIndex_0++)
                {
                    for (int iIndex_1 = 0; iIndex_1 < (_meshRenderers[iIndex_0].materials).Length; iIndex_1++)
                    {
                        _meshRenderers[iIndex_0].materials[iIndex_1].shader = _spritesDefault;
                    }
                }
            }
            // UI sprites are only collected; they get no shader change.
            if (_uiSprites == null) { _uiSprites = GetComponentsInChildren<UISprite>(true); }
        }

        /// <summary>
        /// Takes the first direct child of creature_jump_position whose name contains object_arrow
        /// and gathers all sprite renderers beneath it; if either lookup fails, the arrow array
        /// keeps its previous value.
        /// </summary>
        public void GetArrowSpriteRenderer()
        {
            Transform jumpTrans = transform.FindChild("creature_jump_position");
            if (null != jumpTrans)
            {
                Transform findTransform = null;
                for (int i = 0; i < jumpTrans.childCount; i++)
                {
                    Transform childTrans = jumpTrans.transform.GetChild(i);
                    if (childTrans.name.Contains("object_arrow"))
                    {
                        findTransform = childTrans;
                        break;
                    }
                }
                if (null != findTransform)
                {
                    _arrowSpriteRenderers = findTransform.GetComponentsInChildren<SpriteRenderer>(true);
                }
            }
        }
        public void GetShadowSpriteRenderer()
        {
            // The shadow is looked up beside this object, under its parent, not among its own
            // children.
            Transform parentTransform = transform.parent.FindChild("creature_shadow");
            if (null != parentTransform)
            {
                _shadowSpriteRenderers = parentTransform.GetComponentsInChildren<SpriteRenderer>(true);
                // With no shadow sprites found, _shadowAlpha keeps its previous value.
                if (_shadowSpriteRenderers.Length > 0)
                {
                    _shadowAlpha = _shadowSpriteRenderers[0].color.a;
                }
            }
        }

        public void SetOnCompleteFunc(OnCompleteDirect completeFunc) { _onCompleteFunc = completeFunc; }
        public void SetOnCompleteDelayFunc(OnCompleteDelay completeFunc) { _onCompleteDelayFunc = completeFunc; }

        /// <summary>
        /// Applies one alpha to everything at once, without a coroutine.
        /// </summary>
        public void SetAllRenderAlpha(float alpha)
        {
            if (null != _arrowSpriteRenderers)
            {
                foreach (SpriteRenderer spriterenderer in _arrowSpriteRenderers)
                {
                    Color fixcolor = spriterenderer.color;
                    fixcolor.a = alpha;
                    spriterenderer.color = fixcolor;
                }
            }
            if (null != _shadowSpriteRenderers)
            {
                foreach (SpriteRenderer spriterenderer in _shadowSpriteRenderers)
                {
                    Color fixcolor = spriterenderer.color;
                    // A positive alpha restores the shadow to its remembered alpha rather than
                    // using the given value: SetAllRenderAlpha(1) with _shadowAlpha 0.6 leaves the
                    // shadow at 0.6, while 0 hides it.
                    if (alpha > 0.0f) { fixcolor.a = _shadowAlpha; }
                    else { fixcolor.a = alpha; }
                    spriterenderer.color = fixcolor;
                }
            }
            
            foreach (SpriteRenderer spriterenderer in _spriteRenderers)
            {
                Color fixcolor = spriterenderer.color;
                fixcolor.a = alpha;
                spriterenderer.color = fixcolor;
            }
            
            Material[] materials = null;
            foreach (SkinnedMeshRenderer skindedmeshrenderer in _skindedRenderers)
            {
                materials = skindedmeshrenderer.materials;
                foreach (Material material in materials)
                {
                    Color fixcolor = material.color;
                    fixcolor.a = alpha;
                    material.color = fixcolor;
                }
            }
            
            foreach (MeshRenderer meshrenderer in _meshRenderers)
            {
                materials = meshrenderer.materials;
                foreach (Material material in materials)
                {
                    Color fixcolor = material.color;
                    fixcolor.a = alpha;
                    material.color = fixcolor;
                }
            }
            
            foreach (UISprite uiSprite in _uiSprites)
            {
                uiSprite.alpha = alpha;
            }
        }

        /// <summary>
        /// Any other tween type starts nothing.
        /// </summary>
        public void StartAlphaControl()
        {
            if (_tweenType == TweenType.Default) { StartCoroutine(AlphaCorutine()); }
            else if (_tweenType == TweenType.PingPong) { StartCoroutine(AlphaCorutinePingPoing()); }
        }
        /// <summary>
        /// Stops every fade this component has started, including both halves of a ping-pong.
        /// </summary>
        public void StopAlphaControl()
        {
            // A stop between the two swaps of a ping-pong leaves _startAlpha and _endAlpha
            // exchanged.
            StopAllCoroutines();
        }

        /// <summary>
        /// Runs one fade, waits alphaProcessTime, swaps the ends and fades back, then swaps again
        /// so the fields end as they began. Each AlphaCorutine copies the ends into locals when it
        /// starts, so swapping the fields does not disturb a fade already running.
        /// </summary>
        IEnumerator AlphaCorutinePingPoing()
        {
            StartCoroutine(AlphaCorutine());
            yield return new WaitForSeconds(_alphaProcessTime);

            float fTemp = _startAlpha;
            _startAlpha = _endAlpha;
            _endAlpha = fTemp;

            StartCoroutine(AlphaCorutine());
            yield return new WaitForSeconds(_alphaProcessTime);

            fTemp = _startAlpha;
            _startAlpha = _endAlpha;
            _endAlpha = fTemp;
        }
        IEnumerator AlphaCorutine()
        {
            bool isContinue = true;
            float applyAlpha = _startAlpha;
            float fromAlpha = _startAlpha;
            float toAlpha = _endAlpha;
            float addAlpha = 0f;
            // The step is fixed once, from the frame time at the start. When falling it is the
            // start alpha per alphaProcessTime; when rising it is the end alpha per
            // alphaProcessTime. For example, 1 to 0 over 0.5 s at 0.016 s frames gives -0.032 per
            // step, about 32 steps; 0.2 to 0.8 gives +0.0256, covering 0.6 in about 24 steps.
            if(_startAlpha > _endAlpha) { addAlpha = -(_startAlpha * Time.smoothDeltaTime / _alphaProcessTime); }
            else { addAlpha = (_endAlpha * Time.smoothDeltaTime / _alphaProcessTime); }

            while (isContinue)
            {
                // The step is added before anything is drawn, so the first value written is
                // already one step past the start.
                applyAlpha += addAlpha;

                if (null != _arrowSpriteRenderers)
                {
                    foreach(SpriteRenderer spriterenderer in _arrowSpriteRenderers)
                    {
                        Color fixcolor = spriterenderer.color;
                        fixcolor.a = applyAlpha;
                        spriterenderer.color = fixcolor;
                    }
                }

                if (null != _shadowSpriteRenderers)
                {
                    foreach (SpriteRenderer spriterenderer in _shadowSpriteRenderers)
                    {
                        Color fixcolor = spriterenderer.color;
                        // When fading up to exactly 1, the shadow follows the same fraction of its
                        // own maximum: applyAlpha 0.5 with _shadowAlpha 0.6 gives 0.3.
                        if (toAlpha == 1.0f) { fixcolor.a = applyAlpha * _shadowAlpha / toAlpha; }
                        else {
                            fixcolor.a = applyAlpha;
                            if(fixcolor.a > _shadowAlpha) { fixcolor.a = _shadowAlpha; }
                        }
                        spriterenderer.color = fixcolor;
                    }
                }

                foreach (SpriteRenderer spriterenderer in _spriteRenderers)
                {
                    Color fixcolor = spriterenderer.color;
                    fixcolor.a = applyAlpha;
                    spriterenderer.color = fixcolor;
                }

                // This second pass runs after the first within the same step, so each step leaves
                // the shadow at applyAlpha capped by _shadowAlpha.
                if (null != _shadowSpriteRenderers)
                {
                    foreach (SpriteRenderer spriterenderer in _shadowSpriteRenderers)
                    {
                        Color fixcolor = spriterenderer.color;
                        if (applyAlpha > _shadowAlpha) { fixcolor.a = _shadowAlpha; }
                        else { fixcolor.a = applyAlpha; }
                        spriterenderer.color = fixcolor;
                    }
                }

                Material[] materials = null;
                foreach (SkinnedMeshRenderer skindedmeshrenderer in _skindedRenderers)
                {
                    materials = skindedmeshrenderer.materials;
                    foreach (Material material in materials)
                    {
                        Color fixcolor = material.color;
                        fixcolor.a = applyAlpha;
                        material.color = fixcolor;
                    }
                }

                foreach (MeshRenderer meshrenderer in _meshRenderers)
                {
                    materials = meshrenderer.materials;
                    foreach (Material material in materials)
                    {
                        Color fixcolor = material.color;
                        fixcolor.a = applyAlpha;
                        material.color = fixcolor;
                    }
                }

                foreach (UISprite uiSprite in _uiSprites) { uiSprite.alpha = applyAlpha; }

                // Waits roughly one frame between steps.
                yield return new WaitForSeconds(Time.deltaTime);

                // The end test runs after a step has been drawn; once the target is passed,
                // applyAlpha is snapped to it so the exact 0 and 1 comparisons below can match.
                if(fromAlpha > toAlpha)
                {
                    if (applyAlpha <= toAlpha)
                    {
                        isContinue = false;
                        applyAlpha = toAlpha;
                    }
                }
                else
                {
                    if (applyAlpha >= toAlpha)
                    {
                        isContinue = false;
                        applyAlpha = toAlpha;
                    }
                }
            }
            
            // The creature component is optional; without it, a fade to zero deactivates this
            // whole object.
            CreatureActivation creature = this.gameObject.GetComponent<CreatureActivation>();
            if (0f == applyAlpha)
            {
                // A fade to zero also restores the game speed if time had been slowed below
                // normal.
                if (Time.timeScale < 1f) { Time.timeScale = GameHandler.gameData.speed; }
                if (null != creature) { creature.StopAnimation(); }
                else { this.gameObject.SetActive(false); }
            }
            else if(1f == applyAlpha && null != creature) { creature.StartAnimation(); }

            // The direct callback fires before the one-second wait for the delayed callback; both
            // are cleared after use.
            if (null != _onCompleteFunc)
            {
                _onCompleteFunc();
                _onCompleteFunc = null;
            }
            if (null != _onCompleteDelayFunc)
            {
                yield return new WaitForSeconds(1.0f);
                _onCompleteDelayFunc();
                _onCompleteDelayFunc = null;
            }
        }

        /// <summary>
        /// The current team uses the default sprite shader; the opposing team uses the diffuse one.
        /// </summary>
        public void SetCurrentTeamShader()
        {
            SetShader(_spritesDefault);
        }
        public void SetOppositeTeamShader()
        {
            SetShader(_spritesDiffuse);
        }
        /// <summary>
        /// Sets the shader on every material slot of every renderer; the sprite and mesh arrays
        /// must already be filled, since only the skinned array is checked for null.
        /// </summary>
        public void SetShader(Shader shader)
        {
            int iIndex_1 = 0;
            int iIndex_2 = 0;
            
            for (iIndex_1 = 0; iIndex_1 < _spriteRenderers.Length; iIndex_1++)
            {
                _spriteRenderers[iIndex_1].material.shader = shader;
            }
            if (null != _skindedRenderers)
            {
                for (iIndex_1 = 0; iIndex_1 < _skindedRenderers.Length; iIndex_1++)
                {
                    for (iIndex_2 = 0; iIndex_2 < _skindedRenderers[iIndex_1].materials.Length; iIndex_2 ++)
                    {
                        _skindedRenderers[iIndex_1].materials[iIndex_2].shader = shader;
                    }
                }
            }

            for (iIndex_1 = 0; iIndex_1 < _meshRenderers.Length; iIndex_1++)
            {
                for (iIndex_2 = 0; iIndex_2 < _meshRenderers[iIndex_1].materials.Length; iIndex_2++)
                {
                    _meshRenderers[iIndex_1].materials[iIndex_2].shader = shader;
                }
            }
        }
        /// <summary>
        /// Puts the same material on every renderer. Skinned and mesh slots are written into the
        /// array returned by .materials, which is then assigned back to the renderer.
        /// </summary>
        public void SetMaterial(Material inputMaterial)
        {
            // Each sprite renderer's material is replaced directly, while multi-slot renderers
            // keep their slot count with every slot holding inputMaterial.
            foreach(SpriteRenderer spriteRenderer in _spriteRenderers)
            {
                spriteRenderer.material = inputMaterial;
            }
            int iIndex_1 = 0;
            int iIndex_2 = 0;
            if (null != _skindedRenderers)
            {
                for (iIndex_1 = 0; iIndex_1 < _skindedRenderers.Length; iIndex_1++)
                {
                    Material[] materials = _skindedRenderers[iIndex_1].materials;
                    for (iIndex_2 = 0; iIndex_2 < materials.Length; iIndex_2++)
                    {
                        materials[iIndex_2] = inputMaterial;
                    }
                    _skindedRenderers[iIndex_1].materials = materials;
                }
            }
            for (iIndex_1 = 0; iIndex_1 < _meshRenderers.Length; iIndex_1++)
            {
                Material[] materials = _meshRenderers[iIndex_1].materials;
                for (iIndex_2 = 0; iIndex_2 < materials.Length; iIndex_2++)
                {
                    materials[iIndex_2] = inputMaterial;
                }
                _meshRenderers[iIndex_1].materials = materials;
            }
        }
    }
}
