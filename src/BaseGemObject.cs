/*
 * A board piece component that joins pointer input, animation queueing and the destruction
 * lifecycle. init must run before most other members, because it fetches the board and animation
 * manager from the GameManager singleton and creates settingAnimation. Taps and drags go to the
 * board as booster selections or swaps, while Motion, Drop and explosions pass through
 * AddToQueueAnimation. Destruction runs Destructor, then Destroyed or BaseDestroyed, which counts
 * hits against MatchToDestroy and clears the object's board cell once enough hits land. Subclasses
 * override init, Destroyed, SetSettingsAnimation and dispose, calling the base version first.
 */
using System.Collections.Generic;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseGemObject : MonoBehaviour,
    IBeginDragHandler, IDragHandler, IEndDragHandler,
    IPointerDownHandler,
    IPointerEnterHandler, IPointerExitHandler
{
    public Board _board;
    public AnimationManager _animationManager;
    public Image Mask;

    public List<GameAnimation> Animations = new List<GameAnimation>();
    public GameAnimation _animation;


    public float DelayAnimation;
    public float StartAnimation;
    public int col;
    public int row;
    public string Type;
    private bool _canMatch;
    public bool canMove;
    public bool canSwap = true;
    public bool canDestroyByBooster = true;
    public string color = string.Empty;
    public string soundDestroyedName;
    protected string soundCreateElement;
    public bool isLiana;
    public Image imageGem;
    public bool StepMotion;
    public float lastMove;
    public int ObjectScore;
    public bool alreadyScored;
    /// <summary>
    /// Hits needed before BaseDestroyed removes the object; init sets it to 1.
    /// </summary>
    public int MatchToDestroy;
    /// <summary>
    /// Hits received so far; BaseDestroyed raises it and init resets it to 0.
    /// </summary>
    public int countMatch;
    /// <summary>
    /// Set by Destructor so that repeated calls do nothing.
    /// </summary>
    public bool _destroyed;
    public bool canDestroyMarker;
    /// <summary>
    /// When true, Destructor skips any Destroyed override and calls BaseDestroyed directly.
    /// </summary>
    public bool OnlyBaseDestroyed;
    public bool _destroyComboEffect = true;
    public string _AnimationDestroyedName;
    public bool _invisible;
    public bool destroyByBooster;
    /// <summary>
    /// Drag distance summed since the last press or drag end; OnDrag compares it with the swap
    /// threshold.
    /// </summary>
    private float TouchDeltaX;
    private float TouchDeltaY;
    public bool destroyedInNeighboring;
    public List<Animation> cacheAnimation;
    public bool isImmortal;
    /// <summary>
    /// When false, explosionAnimation queues a "Standart" animation only on the final hit instead
    /// of an explosion.
    /// </summary>
    public bool NeedAnim = true;
    public bool collectForBooster;

    public UIDissolve uiDissolve;
    private void Start()
    {

    }

    public virtual string AnimationDestroyedName 
    { 
        get { return _AnimationDestroyedName; } 
        set { _AnimationDestroyedName = value; } 
    }

    public bool canMatch 
    { 
        get { return _canMatch; } 
        set { _canMatch = value; } 
    }
    public virtual string TextureName
    {
        get { return Type; }
    }

    public void AddDissolve()
    {
        if(uiDissolve==null)
            uiDissolve = gameObject.AddComponent<UIDissolve>();
    }

    public void RemoveDissolve()
    {
    }

    public void DisposeShuffle(int x = 375, int y = 325, float duration = 1.5f)
    {

    }

    /// <summary>
    /// Every animation of this object goes through here: it is appended to Animations and the
    /// object itself is queued with the animation manager, so init must have set _animationManager
    /// first.
    /// </summary>
    public void AddToQueueAnimation(GameAnimation animation)
    {
        Animations.Add(animation);
        _animationManager.queueAnimation(this);
    }
    public SettingsAnimation settingAnimation;

    public bool invisible()
    {
        return _invisible;
    }

    public void DestroyMask()
    {
        if (Mask != null)
        {
            Mask.gameObject.SetActive(false);
            // Hiding the mask gives pointer input back to the gem. VisibleMaskLightRaycastTarget
            // takes it away.
            imageGem.raycastTarget = true;
        }
    }

    public void VisibleMaskLight()
    {
        if (Mask != null)
        {
            CreateMask();
            Mask.gameObject.SetActive(true);
        }
    }

    public void VisibleMaskLightRaycastTarget()
    {
        if (Mask != null)
        {
            CreateMask();
            Mask.gameObject.SetActive(true);
            imageGem.raycastTarget = false;
        }
    }

    /// <summary>
    /// Sets the mask to half alpha and stops it catching raycasts; it also hides the mask, which is
    /// why VisibleMaskLight shows it again right after this call.
    /// </summary>
    public void CreateMask()
    {
        if (Mask != null)
        {
            Color mask = Mask.color;
            mask.a = 0.5f;
            Mask.color = mask;
            Mask.gameObject.SetActive(false);
            Mask.raycastTarget = false;
        }
    }

    public void DeleteBlocker()
    {
        // The entries of getNeighbors may be null.
        var neighbors = _board.getNeighbors(this);
        if (neighbors != null)
        {
            // Each neighbour flagged destroyedInNeighboring is destroyed through its own
            // NeighborDestructor, with this object passed as the cause.
            for (var i = neighbors.Length - 1; i >= 0; i--)
            {
                if (neighbors[i] != null && neighbors[i].destroyedInNeighboring)
                {
                    neighbors[i].NeighborDestructor(this);
                }
            }
        }
    }

    public virtual void NeighborDestructor(BaseGemObject gameObj)
    {
        // Destroys the board cell at this object's own row and col, reusing the cause's
        // DelayAnimation so both destructions start with the same delay.
        _board.gemArray[row, col].Destructor(gameObj.DelayAnimation);
    }

    public void onAnimatedComplete()
    {
        StepMotion = false;
    }

    public void LianaOff()
    {
        canMove = true;
        isLiana = false;
        canSwap = true;
        ResetGemSprite();
    }

    public void LianaOn()
    {
        canMove = false;
        isLiana = true;
        canSwap = false;
        ResetGemLiana();
    }

    private void ResetGemLiana()
    {

    }

    public void ResetGemSprite()
    {
    }

    /// <summary>
    /// Returns the first neighbour whose Type is listed in ComboMatches.PRIORITY, or null if there
    /// is none.
    /// </summary>
    public BaseGemObject isNeighborCombo()
    {
        var neighbors = _board.getNeighbors(this);
        foreach (var obj in neighbors)
        {
            if (obj != null && obj.isCombo())
            {
                return obj;
            }
        }

        return null;
    }

    public bool isCombo()
    {
        return System.Array.IndexOf(ComboMatches.PRIORITY, Type) != -1;
    }

    public BaseGemObject isNeighborColor()
    {
        var neighbors = _board.getNeighbors(this);
        foreach (var obj in neighbors)
        {
            // Unity's bool conversion also treats destroyed objects as absent.
            if (obj && !string.IsNullOrEmpty(obj.color))
            {
                return obj;
            }
        }

        return null;
    }

    public void Motion(double toX, double toY)
    {
        GameAnimation anim = new GameAnimation();
        anim.CreateMotion(this, toX, toY);
        AddToQueueAnimation(anim);
        // StepMotion stays true until onAnimatedComplete clears it.
        StepMotion = true;
        // lastMove records when the move was queued, in Time.time seconds.
        lastMove = Time.time;
    }

    public void Drop(List<PathFallPoint> path, int respawn)
    {
        GameAnimation anim = new GameAnimation();
        anim.createFall("Drop", path);
        anim.respawn = respawn;
        AddToQueueAnimation(anim);
        StepMotion = true;
        lastMove = Time.time;
    }

    public void checkCacheAnimation()
    {
        if (cacheAnimation.Count > 0)
        {
        }
    }

    /// <summary>
    /// Flattened cell index: on a board of width 8, row 2 col 3 gives 2 * 8 + 3 = 19. OnDrag passes
    /// it as a string to the tutorial check.
    /// </summary>
    public int key
    {
        get { return row * _board.Width + col; }
    }

    public void ChangeColorRandom()
    {
        var nextColor = color;
        // Weighted draws repeat until the color differs, so the new color never equals the old
        // one.
        while (nextColor == color)
        {
            nextColor = ColorManager.selectColor(_board.CurrentLevel.ColorsWeight);
        }

        color = nextColor;
        refreshSprite();
    }

    public virtual void refreshSprite()
    {
        SetImage();
    }

    public virtual void SetImage()
    {
        // The sprite is looked up in the "BaseGemObject" atlas under TextureName, so subclasses
        // choose their sprite by overriding TextureName. SetNativeSize then resizes the image to
        // match the sprite.
        imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(TextureName);
        imageGem.SetNativeSize();
    }

    public void ChangeColor(string changeColor)
    {
        color = changeColor;
        refreshSprite();
    }

    public virtual bool JustKill(BaseGemObject[] swapped)
    {
        return false;
    }

    private string randomSelect(string[] GemMaterials)
    {
        // Null or empty input returns null. Random.Range with int bounds excludes the upper bound,
        // so the index runs from 0 to Length - 1.
        if (GemMaterials != null && GemMaterials.Length > 0)
        {
            var r = Random.Range(0, GemMaterials.Length);
            return GemMaterials[r];
        }

        return null;
    }

    protected void explosionAnimation()
    {
        // With NeedAnim, the explosion takes getSettingAnimation, so subclass overrides supply its
        // settings.
        if (NeedAnim) {
            GameAnimation anim = new GameAnimation();
            anim.createExplosion(getSettingAnimation());
            AddToQueueAnimation(anim);
        }
        else if(countMatch>=MatchToDestroy)
        {
            GameAnimation animMaxArmor = new GameAnimation("Standart");
            AddToQueueAnimation(animMaxArmor);
        }
    }

    public void CreateAnimationChangeColor(string colorsSelect)
    {
        GameAnimation anim = new GameAnimation();
        anim.createAnimationChangeColor(colorsSelect);
        AddToQueueAnimation(anim);
    }

    public virtual void Destructor(float delay = 0f)
    {
        // The _destroyed guard means only the first call acts.
        if (!_destroyed)
        {
            DelayAnimation = delay;

            _destroyed = true;
            if (OnlyBaseDestroyed)
            {
                BaseDestroyed();
            }
            else
            {
                Destroyed();
            }
        }
    }

    public virtual void Destroyed()
    {
        BaseDestroyed();
    }

    public virtual void Remove()
    {
        // The cell is cleared only while it still holds this object, so a cell already taken by
        // another piece is left alone.
        if (_board.gemArray[row, col].baseObject == this)
        {
            _board.gemArray[row, col].isEmpty = true;
            _board.gemArray[row, col].baseObject = null;
            if (destroyByBooster && !_board.BoosterUsed)
            {
                _board._animationManager.queueAnimation(null);
            }
        }
    }

    public void BaseDestroyed()
    {
        // Example: with MatchToDestroy 3, the first two calls raise countMatch to 1 and 2 and only
        // animate. The third call reaches 3, removes the object from its cell and animates.
        // DESTRUCTION is dispatched on every hit.
        countMatch++;
        _board.eventDispatcher.dispatchEventWith(BoardEvent.DESTRUCTION, false, this);
        if (countMatch >= MatchToDestroy)
        {
            Remove();
            explosionAnimation();
        }
        else
        {
            explosionAnimation();
        }
    }

    public virtual void setData(object data)
    {
        
    }

    public Vector3 GetPosition()
    {
        return GridElement.position(row, col);
    }

    public virtual void init(int Row, int Col, string _color = null, string _type = null)
    {
        // The creation sound plays before any field is set, so a subclass must set
        // soundCreateElement before calling base.init.
        if (!string.IsNullOrEmpty(soundCreateElement))
            Singleton<GameManager>.Instance._soundManager.playSound(soundCreateElement);

        row = Row;
        col = Col;
        color = _color;
        settingAnimation = new SettingsAnimation();
        imageGem = this.gameObject.GetComponent<Image>();
        _invisible = false;
        canDestroyMarker = false;

        // The board must exist before any piece is initialised, since every later call goes
        // through _board.
        _board = Singleton<GameManager>.Instance.board;
        _animationManager = _board._animationManager;

        ObjectScore = 20;

        MatchToDestroy = 1;

        DelayAnimation = 0.0f;
        countMatch = 0;
    }

    public virtual SettingsAnimation getSettingAnimation()
    {
        return settingAnimation;
    }

    public virtual void SetSettingsAnimation()
    {
        settingAnimation.animation = true;
        settingAnimation.PrefabName = "AnimationBase";
        settingAnimation.fps = 16;
        settingAnimation.zero = 5;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Taps are ignored while DetrmineBoardState returns true.
        if (_board.DetrmineBoardState())
        {
            return;
        }

        // Клик по гему если активен бустер
        if (_board.PanelBoosters != null && _board.PanelBoosters.canGemSelected(this))
        {
            _board.SwapGemsByBooster(this);
            // Zeroing the drag sums lets a drag that follows this press start from nothing.
            TouchDeltaX = 0;
            TouchDeltaY = 0;
        }
        else if (canSwap)
        {
            _board.SwapGems(this);
            TouchDeltaX = 0;
            TouchDeltaY = 0;
        }
    }

    public virtual bool CanSelectByBooster(string BoosterType)
    {
        return true;
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_board != null)
        {
            if (_board.PanelBoosters != null && _board.PanelBoosters.selected)
            {
                _board.PanelBoosters.selectedBooster.booster.SelectBoosterHint(this);
            }
        }
    }

    public bool TestTouch(TouchInformation touch)
    {
        // The hit box runs 175 units right and up from the transform's position, with edges
        // excluded: at position (0, 0), a touch at (100, 50) hits, but one at (175, 10) does not.
        Vector3 touchScreen = Camera.main.ScreenToWorldPoint(touch.position);
        float touchX = touchScreen.x;
        float touchY = touchScreen.y;

        Vector3 point = this.transform.position;
        float spriteX = point.x;
        float spriteY = point.y;

        int spriteWidth = 175;
        int spriteHeight = 175;

        return touchX > spriteX && touchX < spriteX + spriteWidth && touchY > spriteY && touchY < spriteY + spriteHeight;
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       TouchDeltaX = 0;
       TouchDeltaY = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_board.DetrmineBoardState())
        {
            return;
        }

        if (canSwap)
        {
            TouchDeltaX += eventData.delta.x;
            TouchDeltaY += eventData.delta.y;

            // The threshold is a tenth of a scaled grid cell; for example, GridSize 100 and scale
            // 1 give 10, so a drag summing 12 to the right passes it.
            if (Mathf.Abs(TouchDeltaX) > Const.GridSize * Const.scale / 10f ||
                Mathf.Abs(TouchDeltaY) > Const.GridSize * Const.scale / 10f)
            {
                int row;
                int col;

                // The axis comes from this frame's delta, while the direction comes from the
                // summed one.
                if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
                {
                    // horizontal
                    if (TouchDeltaX > 0)
                    {
                        row = this.row;
                        col = this.col + 1;
                    }
                    else
                    {
                        row = this.row;
                        col = this.col - 1;
                    }
                }
                else
                {
                    // vertical
                    if (TouchDeltaY > 0)
                    {
                        // Dragging up (positive Y) targets row - 1, so row numbers grow downward
                        // on screen.
                        row = this.row - 1;
                        col = this.col;
                    }
                    else
                    {
                        row = this.row + 1;
                        col = this.col;
                    }
                }

                // A target off the board comes back null, and nothing happens.
                var target = _board.getObject(row, col);
                if (target != null)
                {
                    // While a booster is selected, dragging only shows the booster hint.
                    if (_board.PanelBoosters != null && _board.PanelBoosters.selected)
                    {
                        OnPointerEnter(eventData);
                        return;
                    }

                    if (_board.tutorial)
                    {
                        // During a tutorial, the swap goes on only if the tutorial accepts the
                        // target's key.
                        if (!_board.gameManager._tutorial.CurrentTutorial.checkTouch(target.key.ToString()))
                        {
                            return;
                        }
                    }

                    if (target.canSwap)
                    {
                        // The swap needs the target to allow swapping and to be a board neighbour.
                        if (_board.isNeighbor(target, this))
                            _board.SwapingObject(this, target);
                    }
                }
            }
        }
    }

    public virtual void dispose()
    {

    }

    public void OnDestroy()
    {
        // Unity calls OnDestroy when the object is destroyed, so dispose overrides are where
        // subclasses release event listeners.
        dispose();
    }
}
