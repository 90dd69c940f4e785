/*
 * Binds the four services the menu scene injects to components on named scene objects; compared
 * with the map root, it binds no save state, object factory or bottom panel.
 */
using UnityEngine;
using Adic;

public class MenuContextRoot : ContextRoot, IContextRoot
{
    public override void Init()
    {
    }

    public override void SetupContainers()
    {
        IInjectionContainer _container = AddContainer<InjectionContainer>();
        _container.Bind<FactoryPanel>().ToGameObject("FactoryPopup");
        _container.Bind<SoundManager>().ToGameObject("SoundManager");
        _container.Bind<PopUpManager>().ToGameObject("PopUpManager");
        _container.Bind<SpriteAtlasCollection>().ToGameObject("SpriteAtlasCollection");
    }
}
