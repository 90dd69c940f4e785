/*
 * Builds the map scene's injection container, binding each service type to the component on the
 * scene object with the given name so that injected fields receive those components.
 */
using UnityEngine;
using Adic;

public class MapContextRoot : ContextRoot, IContextRoot
{
    public override void Init()
    {
    }

    public override void SetupContainers()
    {
        // Each name must match a scene object that carries the bound component type.
        IInjectionContainer _container = AddContainer<InjectionContainer>();
        _container.Bind<SaveState>().ToGameObject("GameSave");
        _container.Bind<FactoryPanel>().ToGameObject("FactoryPopup");
        _container.Bind<GameObjectFactory>().ToGameObject("FactoryGameObject");
        _container.Bind<SoundManager>().ToGameObject("SoundManager");
        _container.Bind<PopUpManager>().ToGameObject("PopUpManager");
        _container.Bind<SpriteAtlasCollection>().ToGameObject("SpriteAtlasCollection");
        _container.Bind<MapBottomPanel>().ToGameObject("MapBottomPanel");
    }
}
