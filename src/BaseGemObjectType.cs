/// <summary>
/// Holds the string names of the board object kinds, which the object classes write into their Type
/// property and compare against when they branch on kind. Several constant names differ from their
/// values, so code that checks a kind must use the value: BASKET_BLOCKER is "BasketLevel3", NULL is
/// "rbNull", MARKER is "GrassMarker", and SUPRISE_BOX holds "SurpriseBox". The match constants such
/// as "match_4_row", "match_5" and "match_L" are also the Type strings the bonus gems set on
/// themselves. Being const, each value is compiled into every place that reads it.
/// </summary>
public class BaseGemObjectType
{
	public const string INVISIBLE_HAT = "InvisibleHat";

	public const string EMPTY = "Empty";

	public const string NULL = "rbNull";

	public const string GEM = "Gem";

	public const string BASKET_BLOCKER = "BasketLevel3";

	public const string CLONE_BLOCKER = "CloneBlocker";

	public const string DROP_ELEMENT = "DropElement";

	public const string DYNAMIC_BLOCKER = "DynamicBlocker";

	public const string STATIC_BLOCKER = "StaticBlocker";

	public const string STATIC_DOUBLE_BLOCKER = "StaticDoubleBlocker";

	public const string UP_ELEMENT = "UpElement";

	public const string MARKER = "GrassMarker";

	public const string MARKER2 = "GrassMarker2";

	public const string LIANA = "Liana";

	public const string GEM_MATCH4_ROW = "match_4_row";

	public const string GEM_MATCH4_COL = "match_4_col";

	public const string GEM_MATCH5 = "match_5";

	public const string GEM_MATCH_L = "match_L";

	public const string GEM_MATCH_T = "match_T";

	public const string LINE_DESTRUCTION = "LineDestruction";

	public const string MARKER_CHANGE_COLOR = "MarkerChangeColor";

	public const string PLATE_CLOCK_WISE = "PlateClockWise";

	public const string PLATE_COUNTER_CLOCK_WISE = "PlateCounterClockWise";

	public const string PORTAL_IN = "PortalIn";

	public const string PORTAL_OUT = "PortalOut";

	public const string ALARM_CLOCK = "AlarmClock";

	public const string STATIC_COLOR = "StaticColor";

	public const string TEMPLATE_OBJECT = "TemplateObject";

	public const string SUPRISE_BOX = "SurpriseBox";

	public const string COMBO_MATCH4_MATCH4 = "ComboMatch4Match4";

	public const string COMBO_MATCHL_MATCHL = "ComboMatchLMatchL";

	public const string BUSH_FRUIT = "BushFruit";

	public const string TOAST = "Toast";

	public const string TOAST_DOUBLE = "ToastDouble";

	public const string TOAST_JAM = "ToastJam";

	public const string INFECTION = "Infection";

	public const string BAKERY = "Bakery";

	public const string BAKERY_DOUBLE = "BakeryDouble";

	public const string BAKERY_TRIPLE = "BakeryTriple";

	public const string BAKERY_PRODUCT = "BakeryProduct";

	public const string JUICER = "Juicer";

	public const string TOASTER = "Toaster";

	public const string HONEYCOMB = "Honeycomb";

	public const string BEE = "Bee";

	public const string DEVOURER = "Devourer";

	public const string CLONE_BLOCKER_GENERATE = "CloneBlockerGenerate";

	public const string STATIC_TRIPLE_BLOCKER = "StaticTripleBlocker";

	public const string STATIC_QUAD_BLOCKER = "StaticQuadBlocker";

	public const string STATIC_FIVE_BLOCKER = "StaticFiveBlocker";

	public const string STATIC_SIX_BLOCKER = "StaticSixBlocker";
}
