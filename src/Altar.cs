/*
 * Sets up the altar for the current episode: init loads that episode's GameRoom sprite atlas, puts
 * its AltarBack sprite on the back image and initializes the pharaoh. onFire starts every particle
 * system in the fires list.
 */
using System.Collections.Generic;
using Adic;
using UnityEngine;
using UnityEngine.UI;

public class Altar : MonoBehaviour {

    [Inject]
    SpriteAtlasCollection spriteCollection;
    
    public Image back;

    int episode;

    public ParticleSystem altarAll;
    public ParticleSystem altar2;

    public List<ParticleSystem> fires;

    public PharaohModel pharaoh;

    void Awake() {
        MonoInjectionExtension.Inject(this);
    
    }
    public void init()
    {
        // Injects again so that spriteCollection is filled before it is used below, even if init
        // runs before Awake has.
        MonoInjectionExtension.Inject(this);

        episode = Singleton<GameManager>.Instance.gameCache.episode;
        // For episode 3 this caches atlas GameRoom3 from Materials/GameRoom3, so the getAtlas call
        // below finds it.
        spriteCollection.checkAtlas("GameRoom" + episode, "Materials/GameRoom" + episode);
        back.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("AltarBack");


        pharaoh.init();
    }

    public void onFire()
    {
        foreach (ParticleSystem ps in fires)
        {
            ps.Play();
        }
    }

}
