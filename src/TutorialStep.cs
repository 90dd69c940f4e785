/*
 * Plain data for one tutorial step: its ID, its type, the masked cells, and values for hand and
 * board placement.
 */
using System.Collections.Generic;

public class TutorialStep
{
    public List<MaskObject> mask;
    public int stepID;
    public float handX;
    public float handY;
    public float boardX, boardY;
    public string Type;
    public int handFlipX;
    public bool vertical;
}
