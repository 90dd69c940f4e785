/*
 * Builds the injection context for this scene with five bindings. Save state, the popup and
 * game-object factories, sound and popups are each resolved from a scene GameObject by name. No
 * sprite atlas collection is bound here.
 */
using Adic;
using UnityEngine;

public class LoadContextRoot : ContextRoot {
    public LoadContextRoot() {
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
    }
}
