/*
 * Recolors a model for the current episode. init maps the episode to a color folder, then each
 * setter loads materials from Resources under "Textures/Materials/Pharaoh/" plus that folder and
 * swaps them into fixed slots of the renderers. If a required material fails to load, that
 * renderer is left as it is and a message is logged. The setters are public but rely on color,
 * which only init sets.
 */
using UnityEngine;

public class PharaohModel : MonoBehaviour
{
    public SkinnedMeshRenderer EliteD_Pants;
    public SkinnedMeshRenderer Scarf;
    public SkinnedMeshRenderer Cloak;
    
    public MeshRenderer Posoh;
    
    private string color;
    private int episode = 0;

    public void init()
    {
        episode = Singleton<GameManager>.Instance.gameCache.episode;
        color = GetEpisodeColor(episode);
        
        SetEliteD_PantsSkin();
        SetScarfSkin();
        SetCloakSkin();
        SetPosohSkin();
    }

    private void SetPosohSkin()
    {
        Material StringMaterial = Resources.Load("Textures/Materials/Pharaoh" + "/" + color + "/BaseGoldMaterial", typeof(Material)) as Material;
        Material BlueRingMaterial = Resources.Load("Textures/Materials/Pharaoh" + "/" + color + "/AluminiumMaterial", typeof(Material)) as Material;

        if (StringMaterial != null && BlueRingMaterial != null)
        {
            // Renderer.materials returns a copy of the array, so the edited array is assigned
            // back; Posoh needs at least two slots.
            Material[] materials = Posoh.materials;
            materials[0] = BlueRingMaterial;
            materials[1] = StringMaterial;
            Posoh.materials = materials;
        }
        else
        {
            Debug.Log("No find material EliteD"+ color);
        }
    }

    public void SetEliteD_PantsSkin()
    {
        Material EliteDMaterial = Resources.Load("Textures/Materials/Pharaoh" + "/" + color + "/EliteD1Material", typeof(Material)) as Material;
        Material PantsMaterial = Resources.Load("Textures/Materials/Pharaoh"+ "/" + color + "/PantsMaterial", typeof(Material)) as Material;

        if (EliteDMaterial != null && PantsMaterial != null)
        {
            // Slots 0 and 3 are replaced, so EliteD_Pants needs at least four materials; slots 1
            // and 2 keep theirs.
            Material[] materials = EliteD_Pants.materials;
            materials[0] = EliteDMaterial;
            materials[3] = PantsMaterial;
            EliteD_Pants.materials = materials;
        }
        else
        {
            Debug.Log("No find material EliteD"+ color);
        }
    }

    public void SetScarfSkin()
    {
        Material ScarfMaterial = Resources.Load("Textures/Materials/Pharaoh" + "/" + color + "/ScarfMaterial", typeof(Material)) as Material;
        
        if (ScarfMaterial != null)
        {
            // Scarf and Cloak each have only slot 0 replaced; their other slots keep their
            // materials.
            Material[] materials = Scarf.materials;
            materials[0] = ScarfMaterial;
            Scarf.materials = materials;
        }
        else
        {
            Debug.Log("No find material Scarf"+ color);
        }
    }

    public void SetCloakSkin()
    {
        Material CloakMaterial = Resources.Load("Textures/Materials/Pharaoh"+ "/" + color + "/CloakMaterial", typeof(Material)) as Material;
        
        if (CloakMaterial != null)
        {
            Material[] materials = Cloak.materials;
            materials[0] = CloakMaterial;
            Cloak.materials = materials;
        }
        else
        {
            Debug.Log("No find material Cloak"+ color);
        }
    }

    public string GetEpisodeColor(int episode)
    {
        // Episodes 1 to 5 each map to a folder; any other value, including 0, falls back to
        // "Blue", the same folder as episode 4.
        switch (episode)
        {
            case 1:
                return "Yellow";
            case 2:
                return "Violet";
            case 3:
                return "Green";
            case 4:
                return "Blue";
            case 5:
                return "White";
            default:
                return "Blue";
        }
    }
}
