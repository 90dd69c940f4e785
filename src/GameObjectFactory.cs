/*
 * Builds board pieces from prefabs matched by GameObject name and creates booster objects from a
 * fixed set of type names.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectFactory : MonoBehaviour
{
    public List<GameObject> prefabBaseGemObject;


    public GameObject create(string name, Transform parent)
    {
        // The match is exact on the prefab's name; an unknown name makes create return null.
        var prefab = prefabBaseGemObject.Find(x => x.gameObject.name == name);

        if (prefab != null)
        {
            var obj = GameObject.Instantiate(prefab);
            // worldPositionStays false keeps the prefab's local layout under the parent, and last
            // sibling puts it in front of earlier siblings in UI drawing order.
            obj.transform.SetParent(parent, false);
            obj.transform.SetAsLastSibling();

            return obj;
        }

        return null;
    }

    public BaseBooster createBooster(string name)
    {
        // Seven names are recognised; any other name returns null.
        switch (name)
        {
            case "BoosterBlueOsiris":
                return new BoosterBlueOsiris();
            case "BoosterGreenHathor":
                return new BoosterGreenHathor();
            case "BoosterOrangeIsida":
                return new BoosterOrangeIsida();
            case "BoosterPurpleAnubis":
                return new BoosterPurpleAnubis();
            case "BoosterRedTot":
                return new BoosterRedTot();
            case "BoosterGrayGor":
                return new BoosterGrayGor();
            case "BoosterYellowRa":
                return new BoosterYellowRa();
        }
        return null;
    }

}
