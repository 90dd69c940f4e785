/*
 * Models one board cell: its row and column, the gem, marker and liana in it, plus its
 * checkerboard background and Border, both built in init. Static helpers turn a row and column
 * into a local position, with rows growing downward. Destruction and animation callbacks go to
 * whatever occupies the cell. Layer objects and collectors are registered with the board's layer
 * at baseLayerObjects[row, col].
 */
using UnityEngine;
using UnityEngine.UI;

public class GridElement : MonoBehaviour
{

    public BaseGemObject baseObject;
    public Marker marker;
    public Liana liana;
    public string MatchType;
    public bool isEmpty = false;
    public Vector3 PositionGem;
    public int col;
    public int row;
    public Image imageGrid;
    public Border border;
    public BaseGemObject LayerGameObject;

    public GameObject CollectorImage;
    public GameObject BorderPrefab;
    public GameObject Layer1;
    public GameObject Layer2;
    public GameObject Layer3;
    public GameObject Layer4;
    public GameObject Layer5;


    public Board _board;

    public void init(int Row, int Col, bool invisible = false)
    {
        this.row = Row;
        this.col = Col;
        _board = GameManager.Instance.board;
        if (invisible)
            this.gameObject.SetActive(false);
            
        this.imageGrid = this.gameObject.GetComponent<Image>();

        // Alternates background sprites like a checkerboard: (0,0) and (1,1) get "grid", while
        // (0,1) and (1,0) get "grid2".
        if ((row + col) % 2 == 0)
            imageGrid.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("grid");
        else
            imageGrid.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("grid2");

        // The border is parented to Layer1 and bound to this cell, and this must happen before any
        // of its Show or Inner methods run.
        GameObject borderObject = Instantiate(BorderPrefab);
        borderObject.transform.SetParent(Layer1.transform, false);
        border = borderObject.GetComponent<Border>();
        border.init(this);
    }

    public bool invisible()
    {
        return baseObject && baseObject.invisible();
    }

    public void Destructor(float delay = 0f)
    {
        // A liana takes priority: when there is one, only it is destroyed in this call, and the
        // gem and marker stay.
        if(liana != null)
        {
           liana.Destructor(0f); 
        }
        else if (baseObject != null ){
        // The marker goes only if the gem allows it; the gem's animation is then switched off
        // before the gem is destroyed with the same delay.
        if (marker != null && baseObject.canDestroyMarker)
        {
            marker.Destructor(delay);
            if(baseObject)
                baseObject.NeedAnim = false;
        }
        baseObject.Destructor(delay);
        }
    }


    public void AddLayerGameObject(BaseGemObject layerObject)
    {
        this.LayerGameObject = layerObject;
        var layer = GameManager.Instance.board.baseLayerObjects[row, col];
        layer.addCollector(layerObject.gameObject);

        // Portal pieces shift 0.7 of a cell from their own position: PortalIn moves down,
        // PortalOut moves up.
        if (layerObject.Type == "PortalIn")
            LayerGameObject.transform.localPosition = new Vector3(layerObject.transform.localPosition.x, layerObject.transform.localPosition.y - Const.GridSize * 0.7f);
        else if (layerObject.Type == "PortalOut")
            LayerGameObject.transform.localPosition = new Vector3(layerObject.transform.localPosition.x, layerObject.transform.localPosition.y + Const.GridSize * 0.7f);
    }

    public void AddCollector()
    {
        var layer = GameManager.Instance.board.baseLayerObjects[row, col];
        CollectorImage = GameManager.Instance.board.factoryGameObject.create("Collector", layer.transform);
        layer.addCollector(CollectorImage);
        CollectorImage.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y - Const.GridSize * 0.8f);
    }


    private bool checkOnEmpty()
    {
        return _board.isTypeOf(baseObject, BaseGemObjectType.NULL);
    }

    private bool checkInvisibleHat()
    {
        return _board.isTypeOf(baseObject, BaseGemObjectType.INVISIBLE_HAT);
    }

    private bool checkOnNull()
    {
        return baseObject == null;
    }

    /// <summary>
    /// The cell counts as clear with no gem, a NULL-type gem or an INVISIBLE_HAT gem.
    /// </summary>
    public bool isClear()
    {
        return checkOnEmpty() || checkOnNull() || checkInvisibleHat();
    }

    public static Vector3 position(int row, int col)
    {
        return new Vector3(GridElement.positionCol(col), GridElement.positionRow(row), 0);
    }
    public static float positionRow(int row)
    {
        // Row centres move downward: with a GridSize of 100 and an OffsetY of 0, row 0 gives -50
        // and row 2 gives -250. Columns grow rightward the same way from OffsetX.
        return (row * Const.GridSize + Const.GridSize / 2) * -1 + Const.OffsetY;
    }
    public static float positionCol(int col)
    {
        return col * Const.GridSize + Const.OffsetX + Const.GridSize / 2;
    }

    public void onAnimatedComplete()
    {
        if (baseObject != null)
        {
            baseObject.onAnimatedComplete();
        }
    }

}
