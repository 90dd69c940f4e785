/*
 * Gathers game-wide tuning values: level limits, booster unlock levels, shop and booster prices,
 * bank and free coin packs, life-restore time, starting lives and balance, and board layout. The
 * class derives from MonoBehaviour but declares no methods, so every value is read statically as
 * Const.Name. The const fields are fixed when the code is built. The static fields that are not
 * const can be reassigned at runtime, and all readers share them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Const : MonoBehaviour
{
	public const int MaxLevelPanda = 21;
	public const int MaxLevel = 60;

	public const int BoosterStepUnlocked = 1;
	public const int BoosterBombUnlocked = 2;
	public const int Booster5inRowUnlocked = 3;

	public const float GemSpeed = 100;

	/// <summary>
	/// GameManager uses this as the repeat count of its 1000 ms life-restore timer, so a full
	/// restore runs 1800 ticks.
	/// </summary>
	public const int TimeLifeRestore = 30 * 60; // wall clock seconds

	public const int UserLives = 5;
	public const int UserBalance = 100;

	public static string STUDIO_NAME = "BelnoVik";
	public static string PRODUCT_NAME = "AncientStories_GodsOfEgypt";
	/// <summary>
	/// Unlike the const values, these statics can be changed while the game runs, and every reader
	/// sees the change.
	/// </summary>
	public static float scale = 1;
	public static int GridSize = 100;

	public static float OffsetX;
	public static float OffsetY = 120;
	public static int MaxSizeBoard = 9;

	public const int PreLevelFiveStepPrice = 30;
	public const int PreLevelBombaPrice = 50;
	public const int PreLevel5inRowPrice = 76;
	public const int OneElementDestroyPrice = 44;
	public const int VerLineDestroyPrice = 76;
	public const int FiveinRowPrice = 96;
	
	public const int BombPrice = 52;
	public const int HorLineDestroyPrice = 60;

	public const int ExtraMovesPrice = 40;

	public const int ExtraMovesPriceSale = 25;

	public const int BankPack1 = 56;
	public const int BankPack2 = 100;
	public const int BankPack3 = 200;
	public const int BankPack4 = 400;
	public const int BankPack5 = 1000;
	public const int BankPack6 = 2000;

	public const int FreeCoinsPack3 = 30;
	public const int FreeCoinsPack4 = 70;
	public const int FreeCoinsPack5 = 180;
	public const int FreeCoinsPack6 = 300;

	public const int RefillLifePrice = 99;


	public const int SpinPrice = 30;

	//UNLOCK
	public const int UnlockDestroyOneElement = 8;
	public const int UnlockFiveStepPreLevel = 10;
	public const int UnlockDestroyVerLine = 12;
	public const int UnlockDestroyHorLine = 17;


	//FAIRY BOARD
	public const int UnlockDestroyBomb = 18;
	public const int UnlockDestroy5inRowPreLevel = 20;
	public const int UnlockDestroyBombPreLevel = 23;
	public const int UnlockDestroy5inRow = 25;
}
