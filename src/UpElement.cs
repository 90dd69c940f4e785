/*
 * A board piece that climbs its column after each valid move while the level is in play. init sets
 * its flags and score, builds a looping sprite animation from the UpElement atlas and subscribes
 * to valid-move completion; dispose removes that subscription. Up looks for the first movable
 * piece above, animates a move to it and swaps the two 0.1 s later. When none is found and nothing
 * occupies the column above, the piece is replaced by an ordinary gem of its color.
 */
using UnityEngine;
using DG.Tweening;

public class UpElement : BaseGemObject
{
    public MovieClipLoop clip;
    public UpElement()
    {
    }

    public override void init(int Row, int Col, string _color = null, string _type = null)
    {
        base.init(Row, Col, _color, _type);
        Type = "UpElement";

        canMove = true;
        canSwap = true;
        canMatch = true;
        canDestroyMarker = true;
        ObjectScore = 20;

        clip = _board.factory.CreateAnimation<MovieClipLoop>("AnimationBase", transform, transform.position);
		
        SettingsAnimation setAnim = new SettingsAnimation();
        setAnim.AtlasName = "UpElement";
        setAnim.AnimationName = color + "Up";
        setAnim.Prefix = color + "Up_";
        setAnim.fps = 16;
        // Frames 17 to 24 of the color-prefixed sequence; zero is passed with the prefix to the
        // sprite lookup.
        setAnim.StartIndex = 17;
        setAnim.EndIndex = 24;
        setAnim.zero = 5;

        Sprite[] textures = _board.spriteCollection.getSpritePrefix(setAnim);
        clip.setTextures(textures);
		
        // The still first frame comes from the BaseGemObject atlas under color plus type, the same
        // name TextureName returns.
        Sprite firstTexture = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(color + Type);
        clip.ChangeFrame(firstTexture, 0);
        clip.setTextures(textures);
        clip.init(setAnim.fps);
        clip.SetFirstFrame();
        clip.SetNativeSize();
        clip.isSetNativeSize = true;

        soundDestroyedName = SoundManager.SOUND_EXSPLOTION_UP_ELEMENT;
        _board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);

        SetSettingsAnimation();
    }
    public override string TextureName
    {
        get
        {
            return color + Type;
        }
    }
    public override void SetSettingsAnimation()
    {
        base.SetSettingsAnimation();
        settingAnimation.AtlasName = "UpElement";
        settingAnimation.StartIndex = 17;
        settingAnimation.EndIndex = 24;
        settingAnimation.layer = 0;
    }
    public override SettingsAnimation getSettingAnimation()
    {
        // Here the animation name is type then color, unlike the color-plus-Up names built in
        // init.
        settingAnimation.AnimationName = Type + color;
        settingAnimation.Prefix = "UpElement"+color+"_";
        return base.getSettingAnimation();
    }

    public void Move(Vector3 position)
    {
        GameAnimation gameAnimation = new GameAnimation("UpElement");
        gameAnimation.data.positions.Enqueue(position);
        AddToQueueAnimation(gameAnimation);
    }

    void onValidMoveComplete(GameEvent Event)
    {
        // Pieces already destroyed, or a level not in the play state, do not climb.
        if(_board._postManager.levelState == BoardState.LEVEL_PLAY)
        {
            if(!_destroyed)
            {
                Up();
            }
        }
    }
    public override void dispose()
    {
        _board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
        base.dispose();
    }
    public void Up()
    {
        if(!canMove || !canSwap)
        {
            return;
        }
        BaseGemObject gem = FindPosition();
        if (gem && gem.Type!= "UpElement")
        {
            
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_MOVE_UP_ELEMENT);

            Move(gem.GetPosition());
            
            // The swap waits 0.1 s, and the final true makes DOVirtual.DelayedCall ignore
            // Time.timeScale; ValidMoveComplete is set only after the swap.
            DOVirtual.DelayedCall(0.1f, ()=>
            {
                _board.swapObject2(this, gem);
                _board._postManager.ValidMoveComplete = true;
            }, true);
        }
        else
        {
            // Replacement happens only when no target was found and no grid cell above holds an
            // object, so a piece under an immovable one stays. At row 0 nothing lies above, so it
            // becomes a Gem at once.
            if (!objectExistAbove())
            {
				GameObjectFactoryData goData = new GameObjectFactoryData(row, col, "Gem", color, null);
                var obj = _board.SelectBaseGem(goData);
                _board.ObjectReplacement(this, obj);
            }
        }
    }

    public BaseGemObject FindPosition()
    {
        // Scans upward from the row just above, passing over empty cells; the first occupied cell
        // ends the scan and is returned only if it can move and is not another UpElement. Example:
        // at row 5 with rows 4 and 3 empty and a movable gem in row 2, the row 2 gem is returned.
        for (int r = row - 1; r >= 0 ; r--)
        {
            BaseGemObject obj = _board.getObject(r, col);
            if(obj==null)
            {
                // do nothing
            }else if(obj && obj.canMove && obj.Type != "UpElement")
            {
                return obj;
            }else
            {
                return null;
            }
        }
        return null;
    }
    public bool objectExistAbove()
    {
        int r = 0;
        GridElement ge = null;
        if(row <= 0){
            return false;
        }
        r = row - 1 ;
        for (; r >= 0 ; r--)
        {
            // Reads gemArray directly and counts any grid cell whose baseObject is set, whether or
            // not it can move.
            ge = _board.gemArray[r, col];
            if(ge != null && ge.baseObject != null)
            {
                return true;
            }
        }
        return false;
    }
}
