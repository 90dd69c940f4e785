/*
 * Builds the injection context for this scene with the same six bindings as the game-room context.
 * Save state, the popup and game-object factories, sound, popups and sprite atlases are each
 * resolved from a scene GameObject by name.
 */
using Adic;
using UnityEngine;

public class InGameContextRoot : ContextRoot {
    public InGameContextRoot() {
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
