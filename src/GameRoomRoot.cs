/*
 * Registers the services this scene injects. One container binds save state, the popup factory,
 * the game-object factory, sound, popups and sprite atlases, each to the scene GameObject with the
 * given name.
 */
using Adic;
using UnityEngine;

public class GameRoomRoot : ContextRoot {

    public GameRoomRoot() {
    }

    public override void Init() {
    }

    public override void SetupContainers() {
        IInjectionContainer container = AddContainer<InjectionContainer>();
        container.Bind<SaveState>().ToGameObject("GameSave");
        container.Bind<FactoryPanel>().ToGameObject("FactoryPopup");
        container.Bind<GameObjectFactory>().ToGameObject("FactoryGameObject");
        container.Bind<SoundManager>().ToGameObject("SoundManager");
        container.Bind<PopUpManager>().ToGameObject("PopUpManager");
        container.Bind<SpriteAtlasCollection>().ToGameObject("SpriteAtlasCollection");
    }
}
