/*
 * On Awake, injects the sprite atlas collection and registers two atlases under keys that other
 * components use to fetch sprites.
 */
using Adic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    [Inject] SpriteAtlasCollection spriteCollection;
    public Image back;
    private void Awake()
    {
        this.Inject();
        spriteCollection.setAtlas("BaseGemObject", "Materials/BaseGemObject");
        spriteCollection.setAtlas("GameUI", "Materials/GameUI");
    }
}
