/*
 * Builds the frame around one grid cell out of prefabs: four edge sticks, four outer corner images
 * and inner corner images. Each piece is created at most once and parented under this object. The
 * corner and stick methods share state. A stick trims an end only if the matching corner slot is
 * already filled or the matching isInner flag is set, so corners or flags must come before the
 * sticks they touch. Corner sprites come from the "BaseGemObject" atlas through grid._board, so
 * grid must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Border : MonoBehaviour
{
    /// <summary>
    /// Fill amount handed to BorderStick for a trimmed end: that end image keeps 0.47 of its fill
    /// when a corner or inner flag sits there. ShowBottom also shifts its stick sideways by this
    /// amount.
    /// </summary>
    public const float BORDER_OFFSET= 0.47f;
    public const int horizontalTop = 6;
    public const int horizontalBottom = 8;
    public const int verticalRight = 7;
    public const int verticalLeft = 5;
    public const int TopLeft = 1;
    public const int TopRight = 2;
    public const int BottomLeft = 4;
    public const int BottomRight = 3;
    public const int InnerTopLeftCorner = 9;
    public const int InnerTopRightCorner = 10;
    public const int InnerBottomRightCorner = 12;
    public const int InnerBottomLeftCorner = 11;

    public const int isInnerTopLeftNeighbour = 21;
    public const int isInnerTopRightNeighbour = 22;
    public const int isInnerBottomRightNeighbour = 23;
    public const int isInnerBottomLeftNeighbour = 24;

    public const int isInnerTopRightTopLeft = 25;
    public const int isInnerBottomLeftBottomRight = 26;
    public const int isInnerTopLeftTopRight = 27;
    public const int isInnerBottomRightBottomLeft = 28;

    /// <summary>
    /// Set from outside. Each flag makes the two sticks meeting at that corner trim their end
    /// there, even when no corner image fills the slot.
    /// </summary>
    public bool isInnerTopLeft;
    public bool isInnerTopRight;
    public bool isInnerBottomRight;
    public bool isInnerBottomLeft;

    private BorderStick top;
    private BorderStick left;
    private BorderStick right;
    private BorderStick bottom;
    /// <summary>
    /// Corner slots shared by the outer Show methods and the Inner methods. Whichever method fills
    /// a slot first wins, and later calls for that slot do nothing.
    /// </summary>
    private Image topLeft;
    private Image topRight;
    private Image bottomLeft;
    private Image bottomRight;
    public GridElement grid;

    public const float MagicNumber = 2.5f;
    public const float MagicInnerNumber = 15.5f;
    /// <summary>
    /// Distance beyond a quarter cell that outer corners are pushed from the cell centre on each
    /// axis.
    /// </summary>
    public const float LineWidth = 23;

    public GameObject prefabCornerInner;
    public GameObject prefabCornerOut;
    public GameObject prefabBorderHorizontal;
    public GameObject prefabBorderVertical;

    public Border(GridElement _grid)
    {
        grid = _grid;
    }

    /// <summary>
    /// GridElement.init calls this right after instantiating the border prefab; every corner method
    /// reads grid._board, so it must run before them.
    /// </summary>
    public void init(GridElement _grid)
    {
        grid = _grid;
    }

    #region ShowTopLeft
    public void ShowTop()
    {

        // The null check builds the stick only once, and its crops are decided only at that
        // moment, so a corner added later does not retrim it.
        if (top == null)
        {
            GameObject borderObject = Instantiate(prefabBorderHorizontal);
            top = borderObject.GetComponent<BorderStick>();
            borderObject.transform.SetParent(transform, false);
            // The Image field converts to bool through Unity's object check, so this is true once
            // the top-left slot holds an outer or inner corner.
            if (topLeft || isInnerTopLeft)
            {
                top.cropLeftOrTop(BORDER_OFFSET);
            }
            if (topRight || isInnerTopRight)
            {
                top.cropRightOrBottom(BORDER_OFFSET);
            }
            // With the pivot on its bottom edge and a shift up by half a cell, the stick's lower
            // edge lies on the cell's top edge and the stick sits outside the cell.
            top.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
            top.transform.localPosition = new Vector3(top.transform.localPosition.x, top.transform.localPosition.y + Const.GridSize / 2);
        }
    }

    public void ShowLeft()
    {
        if (left == null)
        {
            GameObject borderObject = Instantiate(prefabBorderVertical);
            left = borderObject.GetComponent<BorderStick>();
            borderObject.transform.SetParent(transform, false);
            if (topLeft || isInnerTopLeft)
            {
                left.cropLeftOrTop(BORDER_OFFSET);
            }
            if (bottomLeft || isInnerBottomLeft)
            {
                left.cropRightOrBottom(BORDER_OFFSET);
            }
            // Pivot on the right edge and a shift of half a cell left put the stick just outside
            // the cell's left edge; ShowRight mirrors this.
            left.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
            left.transform.localPosition = new Vector3(left.transform.localPosition.x - Const.GridSize / 2, left.transform.localPosition.y);
        }
    }

    public void ShowRight()
    {
        if (right == null)
        {
            GameObject borderObject = Instantiate(prefabBorderVertical);
            right = borderObject.GetComponent<BorderStick>();
            borderObject.transform.SetParent(transform, false);
            if (bottomRight || isInnerBottomRight)
            {
                right.cropRightOrBottom(BORDER_OFFSET);
            }
            if (topRight || isInnerTopRight)
            {
                right.cropLeftOrTop(BORDER_OFFSET);
            }
            right.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
            right.transform.localPosition = new Vector3(right.transform.localPosition.x + Const.GridSize / 2, right.transform.localPosition.y);
        }
    }

    public void ShowBottom()
    {
        if (bottom == null)
        {
            GameObject borderObject = Instantiate(prefabBorderHorizontal);
            borderObject.transform.SetParent(transform, false);
            // Net sideways shift matching the crops: a trimmed left end moves the stick +0.47 on
            // x, a trimmed right end -0.47, and both cancel to 0. Only the bottom stick shifts
            // this way.
            float reducing = 0f;
            bottom = borderObject.GetComponent<BorderStick>();

            if (bottomLeft || isInnerBottomLeft)
            {
                reducing += BORDER_OFFSET;
                bottom.cropLeftOrTop(BORDER_OFFSET);
            }
            if (bottomRight || isInnerBottomRight)
            {
                reducing -= BORDER_OFFSET;
                bottom.cropRightOrBottom(BORDER_OFFSET);
            }
            // Pivot on the top edge and a shift down by half a cell keep the stick below the
            // cell's bottom edge.
            bottom.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            bottom.transform.localPosition = new Vector3(bottom.transform.localPosition.x+ reducing, bottom.transform.localPosition.y - Const.GridSize / 2);

        }

    }

    public void ShowTopLeft()
    {
        if (topLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerOut);
            topLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            topLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderTopLeft");
            // Outer corners move diagonally outward by a quarter cell plus LineWidth on each axis;
            // with a GridSize of 100 that is 25 + 23 = 48 left and 48 up from the cell centre. The
            // other three mirror this.
            topLeft.transform.localPosition = new Vector3(topLeft.transform.localPosition.x - Const.GridSize / 4 - LineWidth, topLeft.transform.localPosition.y + Const.GridSize / 4 + LineWidth);
        }
    }

    public void ShowTopRight()
    {
        if (topRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerOut);
            topRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            topRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderTopRight");
            topRight.transform.localPosition = new Vector3(topRight.transform.localPosition.x + LineWidth + Const.GridSize / 4, topRight.transform.localPosition.y + LineWidth + Const.GridSize / 4);
        }
    }

    public void ShowBottomLeft()
    {
        if (bottomLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerOut);
            bottomLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            bottomLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderBottomLeft");
            bottomLeft.transform.localPosition = new Vector3(bottomLeft.transform.localPosition.x - Const.GridSize / 4 - LineWidth, bottomLeft.transform.localPosition.y - Const.GridSize / 4 - LineWidth);
        }
    }

    public void ShowBottomRight()
    {
        if (bottomRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerOut);
            bottomRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            bottomRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderBottomRight");
            bottomRight.transform.localPosition = new Vector3(bottomRight.transform.localPosition.x + LineWidth + Const.GridSize / 4, bottomRight.transform.localPosition.y - Const.GridSize / 4 - LineWidth);
        }
    }

    public void InnerTopLeft()
    {
        if (topLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            topLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            // The pivot is the image's bottom-right corner, moved half a cell up and left, so that
            // corner sits on the cell's top-left corner and the sprite extends up and left, away
            // from the cell.
            topLeft.rectTransform.pivot = new Vector2(1, 0);
            topLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerLeftTop");
            // SetNativeSize sizes the rect from the sprite just assigned, so the pivot-based
            // placement matches the sprite's pixel size.
            topLeft.SetNativeSize();
            topLeft.transform.localPosition = new Vector3(topLeft.transform.localPosition.x - Const.GridSize / 2, topLeft.transform.localPosition.y + Const.GridSize / 2);
        }
    }

    public void InnerTopRight()
    {
        if (topRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            topRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            // The bottom-left pivot sits on the cell's top-right corner, so this sprite extends up
            // and right.
            topRight.rectTransform.pivot = new Vector2(0, 0);
            topRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerRightTop");
            topRight.SetNativeSize();
            topRight.transform.localPosition = new Vector3(topRight.transform.localPosition.x + Const.GridSize / 2, topRight.transform.localPosition.y + Const.GridSize / 2);
        }
    }

    public void InnerBottomLeft()
    {
        if (bottomLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            bottomLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            // The top-right pivot sits on the cell's bottom-left corner, so this sprite extends
            // down and left.
            bottomLeft.rectTransform.pivot = new Vector2(1, 1);
            bottomLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerLeftBottom");
            bottomLeft.SetNativeSize();
            bottomLeft.transform.localPosition = new Vector3(bottomLeft.transform.localPosition.x - Const.GridSize / 2, bottomLeft.transform.localPosition.y - Const.GridSize / 2);
        }
    }

    public void InnerBottomRight()
    {
        if (bottomRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            bottomRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            // The top-left pivot sits on the cell's bottom-right corner, so this sprite extends
            // down and right.
            bottomRight.rectTransform.pivot = new Vector2(0, 1);
            bottomRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerRigthBottom");
            bottomRight.SetNativeSize();
            bottomRight.transform.localPosition = new Vector3(bottomRight.transform.localPosition.x + Const.GridSize / 2, bottomRight.transform.localPosition.y - Const.GridSize / 2);
        }
    }

    /// <summary>
    /// Fills the top-left slot with the top-right inner sprite. Its bottom-left pivot sits on the
    /// cell's top-left corner, so the piece extends up and right from there. ShowTop and ShowLeft
    /// then trim their ends at this corner.
    /// </summary>
    public void InnerTopRightTopLeft()
    {
        if (topLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            topLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            topLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerRightTop");
            topLeft.rectTransform.pivot = new Vector2(0, 0);
            topLeft.SetNativeSize();
            topLeft.transform.localPosition = new Vector3(topLeft.transform.localPosition.x - Const.GridSize / 2, topLeft.transform.localPosition.y + Const.GridSize / 2);
        }
    }

    /// <summary>
    /// Fills the bottom-right slot with the left-bottom inner sprite. Its top-right pivot sits on
    /// that corner, so it extends down and left, and ShowBottom and ShowRight trim there.
    /// </summary>
    public void InnerBottomLeftBottomRight()
    {
        if (bottomRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            bottomRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            bottomRight.rectTransform.pivot = new Vector2(1, 1);
            bottomRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerLeftBottom");
            bottomRight.SetNativeSize();
            bottomRight.transform.localPosition = new Vector3(bottomRight.transform.localPosition.x + Const.GridSize / 2, bottomRight.transform.localPosition.y - Const.GridSize / 2);
        }
    }

    /// <summary>
    /// Fills the top-right slot with the left-top inner sprite. Its bottom-right pivot sits on that
    /// corner, so it extends up and left, and ShowTop and ShowRight trim there.
    /// </summary>
    public void InnerTopLeftTopRight()
    {
        if (topRight == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            topRight = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            topRight.rectTransform.pivot = new Vector2(1, 0);
            topRight.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerLeftTop");
            topRight.SetNativeSize();
            topRight.transform.localPosition = new Vector3(topRight.transform.localPosition.x + Const.GridSize / 2, topRight.transform.localPosition.y + Const.GridSize / 2);
        }
    }

    /// <summary>
    /// Fills the bottom-left slot with the right-bottom inner sprite. Its top-left pivot sits on
    /// that corner, so it extends down and right, and ShowBottom and ShowLeft trim there.
    /// </summary>
    public void InnerBottomRightBottomLeft()
    {
        if (bottomLeft == null)
        {
            GameObject borderObject = Instantiate(prefabCornerInner);
            bottomLeft = borderObject.GetComponent<Image>();
            borderObject.transform.SetParent(transform, false);
            bottomLeft.rectTransform.pivot = new Vector2(0, 1);
            bottomLeft.sprite = grid._board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BorderInnerRigthBottom");
            bottomLeft.SetNativeSize();
            bottomLeft.transform.localPosition = new Vector3(bottomLeft.transform.localPosition.x - Const.GridSize / 2, bottomLeft.transform.localPosition.y - Const.GridSize / 2);
        }
    }
    #endregion
}
