/// <summary>
/// Holds string keys as public static fields, and every value equals its field name except LANG_ID.
/// The fields are neither const nor readonly, so any code can reassign them at run time, and each
/// reader sees the current value rather than one fixed at compile time.
/// </summary>
public class LString
{
	/// <summary>
	/// The only value that is lowercase and differs from its field name.
	/// </summary>
	public static string LANG_ID = "lang_id";

	public static string YOUR_SCORE = "YOUR_SCORE";

	public static string NEW_RECORD = "NEW_RECORD";

	public static string BEST_SCORE = "BEST_SCORE";

	public static string CONTINUE = "CONTINUE";

	public static string MAIN_MENU = "MAIN_MENU";

	public static string RETRY = "RETRY";

	public static string BUY = "BUY";

	public static string PLAY = "PLAY";

	public static string BACK = "BACK";

	public static string EQUIP = "EQUIP";

	public static string NO_ENOUGH_MONEY = "NO_ENOUGH_MONEY";

	public static string SPEED_UP = "SPEED_UP";

	public static string SLOW_DOWN = "SLOW_DOWN";

	public static string ENDLESS = "ENDLESS";

	public static string TIME_TRIAL = "TIME_TRIAL";

	public static string ONE_WAY = "ONE_WAY";

	public static string TWO_WAY = "TWO_WAY";

	public static string SPEED = "SPEED";

	public static string HANDLING = "HANDLING";

	public static string BRAKING = "BRAKING";

	public static string PAINT = "PAINT";

	public static string WHEELS = "WHEELS";

	public static string UPGRADE = "UPGRADE";

	public static string BODY = "BODY";

	public static string FACILITY = "FACILITY";

	public static string WINDOW = "WINDOW";

	public static string RIMS = "RIMS";

	public static string COUNTRY = "COUNTRY";

	public static string TOWN = "TOWN";

	public static string DESERT = "DESERT";

	public static string SNOW = "SNOW";

	public static string LOCKED = "LOCKED";

	public static string PRICE = "PRICE";

	public static string SETTINGS = "SETTINGS";

	public static string MUSIC = "MUSIC";

	public static string SOUNDS = "SOUNDS";

	public static string SENSITIVITY = "SENSITIVITY";

	public static string ACCELERATION = "ACCELERATION";

	public static string GARAGE = "GARAGE";

	public static string TOTAL_DISTANCE = "TOTAL_DISTANCE";

	public static string CLOSE_OVERTAKES = "CLOSE_OVERTAKES";

	public static string HIGH_SPEED = "HIGH_SPEED";

	/// <summary>
	/// The name and its value use this spelling, so both must match wherever the key is looked up.
	/// </summary>
	public static string OPOSITE_LINE = "OPOSITE_LINE";

	public static string TOTAL = "TOTAL";

	public static string TIME_LEFT = "TIME_LEFT";

	public static string TIME_BONUS = "TIME_BONUS";

	public static string MANUAL = "MANUAL";

	public static string AUTOMATIC = "AUTOMATIC";

	public static string TIME_OUT = "TIME_OUT";

	public static string LOADING = "LOADING";

	public static string CALIBRATE = "CALIBRATE";

	public static string CALIBRATED = "CALIBRATED";

	public static string CALIBRATING = "CALIBRATING";

	public static string NITRO = "NITRO";

	/// <summary>
	/// TUTORIAL_1 through TUTORIAL_13 form a numbered run with no gaps.
	/// </summary>
	public static string TUTORIAL_1 = "TUTORIAL_1";

	public static string TUTORIAL_2 = "TUTORIAL_2";

	public static string TUTORIAL_3 = "TUTORIAL_3";

	public static string TUTORIAL_4 = "TUTORIAL_4";

	public static string TUTORIAL_5 = "TUTORIAL_5";

	public static string TUTORIAL_6 = "TUTORIAL_6";

	public static string TUTORIAL_7 = "TUTORIAL_7";

	public static string TUTORIAL_8 = "TUTORIAL_8";

	public static string TUTORIAL_9 = "TUTORIAL_9";

	public static string TUTORIAL_10 = "TUTORIAL_10";

	public static string TUTORIAL_11 = "TUTORIAL_11";

	public static string TUTORIAL_12 = "TUTORIAL_12";

	public static string TUTORIAL_13 = "TUTORIAL_13";

	/// <summary>
	/// The four race tiers are bronze, silver, gold and platinum. The same tiers appear again as
	/// plain keys further down.
	/// </summary>
	public static string BRONZE_RACE = "BRONZE_RACE";

	public static string SILVER_RACE = "SILVER_RACE";

	public static string GOLD_RACE = "GOLD_RACE";

	public static string PLATINUM_RACE = "PLATINUM_RACE";

	public static string POSITION = "POSITION";

	public static string REWARD = "REWARD";

	/// <summary>
	/// HINT_1 through HINT_6 form a numbered run with no gaps.
	/// </summary>
	public static string HINT_1 = "HINT_1";

	public static string HINT_2 = "HINT_2";

	public static string HINT_3 = "HINT_3";

	public static string HINT_4 = "HINT_4";

	public static string HINT_5 = "HINT_5";

	public static string HINT_6 = "HINT_6";

	public static string INFO_ENDLESS = "INFO_ENDLESS";

	public static string INFO_RACE = "INFO_RACE";

	public static string HIGH_SCORE = "HIGH_SCORE";

	/// <summary>
	/// These plain tier names are separate from the *_RACE keys above.
	/// </summary>
	public static string BRONZE = "BRONZE";

	public static string SILVER = "SILVER";

	public static string GOLD = "GOLD";

	public static string PLATINUM = "PLATINUM";

	public static string RACE = "RACE";

	public static string ENTRY_FEE = "ENTRY_FEE";

	public static string FIRST_PRIZE = "FIRST_PRIZE";

	public static string RECORD = "RECORD";

	public static string CHECKPOINTS = "CHECKPOINTS";

	public static string NITRO_COLLECTED = "NITRO_COLLECTED";

	public static string DISTANCE = "DISTANCE";

	public static string TIME = "TIME";
}
