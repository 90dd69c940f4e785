/*
 * Drives the on-board selection highlight. A first tapped gem is marked and the highlight moves to
 * it; a tap on a neighbour of the marked gem asks the board to swap the two and hides the
 * highlight, and any other tap just moves the mark. init must run before use; it hides the
 * highlight on board SWAP and global SELECTED_BOOSTER events, and removeListener detaches both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectorManager : MonoBehaviour
{
    
    public Board board;
    public Image Selector;
    public BaseGemObject SelectedObject;
   
    public void init(Board _board)
    {
        board = _board;
        board.eventDispatcher.addEventListener(BoardEvent.SWAP, onRemoveGemSelector);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.SELECTED_BOOSTER,
            onRemoveGemSelector);
        gameObject.SetActive(false);
    }
    
    public void Selected(BaseGemObject _selectedObject)
    {
        if (_selectedObject)
        {
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_TOKEN_CLICK);
            if (SelectedObject &&
                board.isNeighbor(SelectedObject, _selectedObject))
            {
                board.SwapingObject(SelectedObject, _selectedObject);
                SelectedObject = null;
                // The handler never reads its event argument, so null is passed.
                onRemoveGemSelector(null);
            }
            else
            {
                addGemSelector(_selectedObject);
            }
        }
    }

    public void addGemSelector(BaseGemObject gem)
    {
        SelectedObject = gem;
        transform.localPosition = gem.GetPosition();
        gameObject.SetActive(true);
    }

    public void onRemoveGemSelector(GameEvent Event)
    {
        gameObject.SetActive(false);
        SelectedObject = null;
    }

    public void removeListener()
    {
        board.eventDispatcher.removeEventListener(BoardEvent.SWAP, onRemoveGemSelector);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.SELECTED_BOOSTER,
            onRemoveGemSelector);
    }

    public void dispose()
    {
        
    }
    
    
}
