/*
 * Sets up dependency injection for this scene. Four shared services are bound to scene GameObjects
 * found by name, and injected fields resolve to those objects.
 */
using Adic;
using UnityEngine;

public class ComicsContextRoot : ContextRoot {

    public ComicsContextRoot() {
    }

    public override void Init() {
    }

    public override void SetupContainers() {
        IInjectionContainer container = AddContainer<InjectionContainer>();
        container.Bind<FactoryPanel>().ToGameObject("FactoryPopup");
        container.Bind<SoundManager>().ToGameObject("SoundManager");
        container.Bind<PopUpManager>().ToGameObject("PopUpManager");
        container.Bind<SpriteAtlasCollection>().ToGameObject("SpriteAtlasCollection");
    }
}
