/*
 * Collects one board item's game objects into element, grid and collector lists, and later hands
 * them to the matching layers of a Board. Elements and collectors are parented under this object
 * as they are added. changeParent moves every listed object onto the layer the Board exposes for
 * its kind. init must run first, because it sets board and creates the element and grid lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseLayerObject : MonoBehaviour
{
    
    public List<GameObject> _elementsLayer;
    public List<GameObject> _gridLayer;
    public List<GameObject> _collectorLayer;
    public Board board;

    public void init(Board _board)
    {
        board = _board;
        _elementsLayer = new List<GameObject>();
        _gridLayer = new List<GameObject>();
    }
    public void addElement (GameObject _gameObject)
    {
        // Passing false keeps the object's local position, rotation and scale, so they become
        // relative to this object.
        _gameObject.transform.SetParent(transform, false);
        _elementsLayer.Add(_gameObject);
    }

    public void addCollector(GameObject _gameObject)
    {
        _gameObject.transform.SetParent(transform, false);
        _collectorLayer.Add(_gameObject);
    }
    public void addGrid(GameObject _gameObject)
    {
        _gridLayer.Add(_gameObject);
    }

    public void changeParent()
    {
        
        foreach (GameObject item in _elementsLayer)
        {
            item.transform.SetParent(board.ElementLayers.transform, false);
        }
        foreach (GameObject item in _gridLayer)
        {
            item.transform.SetParent(board.GridLayer.transform, false);
        }
        foreach (GameObject item in _collectorLayer)
        {
            item.transform.SetParent(board.CollectorLayer.transform, false);
        }
    
    }
    void OnDestroy()
    {
        // Kills any DOTween tweens whose target is this GameObject, so none keep running after it
        // is destroyed.
        DG.Tweening.DOTween.Kill(gameObject);
    }
}
