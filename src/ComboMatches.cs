/*
 * Base type for special-match effects, plus the factory that picks one for a swapped pair.
 * DoubleComboMatchEffect tests the two gems' Type strings against a fixed list of pairings.
 * SelectedMainGem decides which gem becomes MainGem, and CreateCombo builds the matching subclass
 * and fills MainGem, SecondaryGem and matches. Each instance takes the board, level and gem grid
 * from the GameManager singleton when it is constructed. Callers then run ComboEffect, which does
 * nothing in this base class. DestroyBomb is a shared helper that destroys one cell after a bounds
 * check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComboMatches
{
    public const string MATCH3 = "match3";
    public const string MATCH4_ROW = "match_4_row";
    public const string MATCH4_COL = "match_4_col";
    public const string MATCH5 = "Combo_Match_5";
    public const string MATCH_L = "match_L";
    public const string MATCH_T = "match_T";

    public const string COMBO_MATCH4_MATCH4 = "ComboMatch4Match4";
    public const string COMBO_MATCH4_MATCHL = "ComboMatch4MatchL";
    public const string COMBO_MATCH4_MATCHT = "ComboMatch4MatchT";

    public const string COMBO_MATCH5_MATCH4 = "ComboMatch5Match4";
    public const string COMBO_MATCH5_MATCHT = "ComboMatch5MatchT";
    public const string COMBO_MATCH5_MATCHL = "ComboMatch5MatchL";
    public const string COMBO_MATCH5_MATCH5 = "ComboMatch5Match5";

    public const string COMBO_MATCH_L_MATCH_L = "ComboMatchLMatchL";
    public const string COMBO_MATCH_L_MATCH_T = "ComboMatchLMatchT";

    public const string COMBO_MATCH_T_MATCH_T = "ComboMatchTMatchT";

    /// <summary>
    /// Ranks the basic match kinds from MATCH5 first down to MATCH3 last.
    /// </summary>
    public static string[] PRIORITY = new string[] { MATCH5, MATCH_T, MATCH_L, MATCH4_ROW, MATCH4_COL, MATCH3 };
    public string MatchType;
    public string color;
    public BaseLevel _CurrentLevel;
    public BaseGemObject MainGem;

    public BaseGemObject SecondaryGem;

    public bool isBooster;

    /// <summary>
    /// Refers to the board's gemArray as it was at construction, so later reads see that array's
    /// current contents.
    /// </summary>
    public GridElement[,] gemArray;
    /// <summary>
    /// CreateCombo sets this to the two gems, MainGem first.
    /// </summary>
    public List<BaseGemObject> matches;
    public Board _board;

    public int ObjectScore;

    /// <summary>
    /// GameManager's board must already exist, since the board, its level and its grid are all read
    /// here.
    /// </summary>
    public ComboMatches()
    {
        _board = Singleton<GameManager>.Instance.board;
        _CurrentLevel = _board.CurrentLevel;
        gemArray = _board.gemArray;
    }

    //Delete colors from the board...
    public void DestroyBomb(GridElement[,] gemArray, int row, int col)
    {
        //Checks if it the lest grid
        if (row < 0 || row >= _CurrentLevel.GetGridHeigth() || col < 0 || col >= _CurrentLevel.GetGridWidth())
        {
            // Coordinates outside the level grid are ignored, so callers can sweep a square that
            // reaches past the edges, such as row -1 or a col equal to the width.
            return;
        }

        //Destroys the pieces...Deletes if are not empty.
        if (gemArray[row, col] != null && gemArray[row, col].baseObject != null &&
            gemArray[row, col].baseObject.Type != "DropElement")
        {
            // Destroys the cell's object rather than the GridElement. Null cells, cells without an
            // object and DropElement objects are left alone.
            gemArray[row, col].baseObject.Destructor();
        }
    }

    /// <summary>
    /// Does nothing here; subclasses override it with their effect.
    /// </summary>
    public virtual void ComboEffect()
    {
    }

    /// <summary>
    /// Maps a combo name to a new subclass instance, then fills MainGem, SecondaryGem and matches
    /// from gem1 and gem2 in that order.
    /// </summary>
    public static ComboMatches CreateCombo(string comboType, BaseGemObject gem1, BaseGemObject gem2)
    {
        ComboMatches combo = null;

        switch (comboType)
        {
            case MATCH5:
                combo = new ComboMatch5();
                break;

            case COMBO_MATCH4_MATCH4:
                combo = new ComboMatch4Match4();
                break;
            case COMBO_MATCH4_MATCHL:
                combo = new ComboMatch4MatchL();
                break;
            case COMBO_MATCH4_MATCHT:
                combo = new ComboMatch4MatchT();
                break;

            case COMBO_MATCH5_MATCH4:
                combo = new ComboMatch5Match4();
                break;
            case COMBO_MATCH5_MATCH5:
                combo = new ComboMatch5Match5();
                break;
            case COMBO_MATCH5_MATCHL:
                combo = new ComboMatch5MatchL();
                break;
            case COMBO_MATCH5_MATCHT:
                combo = new ComboMatch5MatchT();
                break;

            case COMBO_MATCH_L_MATCH_L:
                combo = new ComboMatchLMatchL();
                break;

            case COMBO_MATCH_L_MATCH_T:
                combo = new ComboMatchLMatchT();
                break;

            case COMBO_MATCH_T_MATCH_T:
                combo = new ComboMatchTMatchT();
                break;
        }

        // A name the switch doesn't list leaves combo null, and this assignment then throws
        // NullReferenceException.
        combo.MainGem = gem1;
        combo.SecondaryGem = gem2;
        combo.matches = new List<BaseGemObject>
        {
            gem1, gem2
        };

        return combo;
    }

    /// <summary>
    /// True when the pair's Types are type1 and type2 in either order; when type1 equals type2,
    /// both gems must have that Type.
    /// </summary>
    public static bool isCombination(BaseGemObject gem1, BaseGemObject gem2, string type1, string type2)
    {
        return (gem1.Type == type1 && gem2.Type == type2 ||
                gem1.Type == type2 && gem2.Type == type1);
    }

    /// <summary>
    /// True when one gem's type is in types1 and the other's is in types2, in either order.
    /// </summary>
    public static bool isCombinationArray(BaseGemObject gem1, BaseGemObject gem2, string[] types1, string[] types2)
    {
        return (Array.IndexOf(types1, gem1.Type) >= 0 && Array.IndexOf(types2, gem2.Type) >= 0 ||
                Array.IndexOf(types2, gem1.Type) >= 0 &&
                Array.IndexOf(types1, gem2.Type) >= 0);
    }


    /// <summary>
    /// The gem whose Type is comboGem goes to SecondaryGem and the other to MainGem. For a
    /// GEM_MATCH5 gem1, a MATCH4_ROW gem2 and COMBO_MATCH5_MATCH4, gem2 becomes MainGem, so
    /// ComboMatch5Match4 recolors with the MATCH4 gem's color. When gem1 doesn't have comboGem,
    /// gem1 stays MainGem.
    /// </summary>
    public static ComboMatches SelectedMainGem(BaseGemObject gem1, BaseGemObject gem2, string comboGem,
        string MatchCombo)
    {
        if (gem1.Type == comboGem)
        {
            return CreateCombo(MatchCombo, gem2, gem1);
        }

        return CreateCombo(MatchCombo, gem1, gem2);
    }

    /// <summary>
    /// Maps a swapped pair to its combination, and swapped needs at least two entries. The first
    /// matching check wins. Pairs not listed, such as two plain gems, return null.
    /// </summary>
    public static ComboMatches DoubleComboMatchEffect(BaseGemObject[] swapped)
    {
        if (swapped == null)
        {
            return null;
        }

        BaseGemObject gem1 = swapped[0];
        BaseGemObject gem2 = swapped[1];

        // The Unity bool test rejects null and destroyed gems alike.
        if (!gem1 || !gem2)
        {
            return null;
        }

        // A MATCH5 gem swapped with a plain gem is checked first, and the plain gem becomes
        // MainGem.
        if (isCombination(gem1, gem2, BaseGemObjectType.GEM_MATCH5, BaseGemObjectType.GEM))
        {
            return SelectedMainGem(gem1, gem2, BaseGemObjectType.GEM_MATCH5, MATCH5);
        }

        // Any mix of MATCH4_ROW and MATCH4_COL matches here, and the gem order is kept.
        if (isCombinationArray(gem1, gem2, new string[] { MATCH4_ROW, MATCH4_COL },
                new string[] { MATCH4_ROW, MATCH4_COL }))
        {
            return CreateCombo(COMBO_MATCH4_MATCH4, gem1, gem2);
        }

        if (isCombinationArray(gem1, gem2, new string[] { BaseGemObjectType.GEM_MATCH5 },
                new string[] { MATCH4_ROW, MATCH4_COL }))
        {
            return SelectedMainGem(gem1, gem2, BaseGemObjectType.GEM_MATCH5, COMBO_MATCH5_MATCH4);
        }


        if (isCombinationArray(gem1, gem2, new string[] { MATCH4_ROW, MATCH4_COL },
                new string[] { MATCH_L }))
        {
            // Here the MATCH_L gem goes to SecondaryGem, leaving the MATCH4 gem as MainGem.
            return SelectedMainGem(gem1, gem2, MATCH_L, COMBO_MATCH4_MATCHL);
        }


        if (isCombinationArray(gem1, gem2, new string[] { MATCH4_ROW, MATCH4_COL },
                new string[] { MATCH_T }))
        {
            // Unlike the L pairing, this keeps the swapped order without SelectedMainGem.
            return CreateCombo(COMBO_MATCH4_MATCHT, gem1, gem2);
        }


        if (isCombination(gem1, gem2, MATCH_L, MATCH_T))
        {
            return CreateCombo(COMBO_MATCH_L_MATCH_T, gem1, gem2);
        }

        if (isCombination(gem1, gem2, MATCH_L, MATCH_L))
        {
            return CreateCombo(COMBO_MATCH_L_MATCH_L, gem1, gem2);
        }

        if (isCombination(gem1, gem2, MATCH_T, MATCH_T))
        {
            return CreateCombo(COMBO_MATCH_T_MATCH_T, gem1, gem2);
        }

        if (isCombination(gem1, gem2, BaseGemObjectType.GEM_MATCH5, MATCH_T))
        {
            return SelectedMainGem(gem1, gem2, BaseGemObjectType.GEM_MATCH5, COMBO_MATCH5_MATCHT);
        }

        if (isCombination(gem1, gem2, BaseGemObjectType.GEM_MATCH5, MATCH_L))
        {
            return SelectedMainGem(gem1, gem2, BaseGemObjectType.GEM_MATCH5, COMBO_MATCH5_MATCHL);
        }

        // Both gems must have Type GEM_MATCH5, and their order is kept.
        if (isCombination(gem1, gem2, BaseGemObjectType.GEM_MATCH5, BaseGemObjectType.GEM_MATCH5))
        {
            return CreateCombo(COMBO_MATCH5_MATCH5, gem1, gem2);
        }


        return null;
    }
}
