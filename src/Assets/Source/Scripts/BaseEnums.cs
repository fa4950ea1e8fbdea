/// <summary>
/// Holds the shared named constants: game and state-machine phases, animation and sound slots, shop
/// and stats items, text and menu ids, interface anchors, platforms and button actions. Many enums
/// reserve -1 (NO, UNKNOWN, UNDEFINED) as an empty value, so the first real entry is 0. A closing
/// ALL or TOTAL member then equals the number of real entries. Several enums give one value more
/// than one name. Explicit values fix the numbers, so renumbering an entry changes what any stored
/// or cast integer means.
/// </summary>
internal enum FILE_MODE : byte
{
    DEFAULT,
    PLANTS,
    BONUS_CHANCES,
    SHELF_POSITIONS,
    DESCENT_PARAMETER,
    KAMIKAZE_PARAMETER,
    GOOD_PILOT_PARAMETER,
    CARROT_PARAMETER,
    ENEMY_APPEARANCE,
    ENEMY_LOOP_APPEARANCE,
    BOSS_TYPE,
    FOG,
    FROG,
    BOX_POINTS,
    TOTAL,
    /// <summary>
    /// MAX takes TOTAL's value, 14, the count of the modes DEFAULT through BOX_POINTS; neither
    /// names a mode of its own.
    /// </summary>
    MAX = TOTAL
}

public enum GAME_PHASE
{
	MENU = 0,
	START_LEVEL = 1,
	PLAY = 2,
	PAUSE = 3,
	END_LEVEL = 4
}

public enum ROCKET_PHASE
{
    /// <summary>
    /// NO is -1, so STAY is the first real phase at 0 and a default-initialised field starts as
    /// STAY, not NO.
    /// </summary>
    NO = -1,
    STAY = 0,
    FLY = 1
}

public enum GORILLA_PHASE
{
    NO = -1,
    MOVE = 0,
    JUMP_START = 1,
    JUMP_END = 2,
    CHANGE = 3,
    SPECIAL_START = 4,
    SPECIAL_LOOP = 5,
    ATTACK_START = 6,
    ATTACK_END = 7,
    DEATH_START = 8,
    DEATH_START_2 = 9,
    DEATH_LOOP = 10,
    /// <summary>
    /// ALL is 11, one past DEATH_LOOP, so it counts the real phases MOVE through DEATH_LOOP.
    /// </summary>
    ALL = 11
}

public enum FROG_PHASE 
{
    NO = -1,
    JUMP_START = 0,
    IDLE_1 = 1,
    IDLE_2 = 2,
    IDLE_3 = 3,
    SPECIAL_START = 4,
    SPECIAL_LOOP = 5,
    SPECIAL_END = 6,
    CHEW_LOOP = 7,
    SPIT_START = 8,
    SPIT_END = 9,
    JUMP_END = 10,
    VICTORY = 11,
    ALL = 12
}

public enum LANGUAGE
{
    UNKNOWN = -1,
    ENGLISH = 0,
    GERMAN = 1,
    FRENCH = 2,
    SPANISH = 3,
    ITALIAN = 4,
    RUSSIAN = 5,
    CHINESE = 6,
    KOREAN = 7,
    JAPANESE = 8,
    /// <summary>
    /// ALL is 10, the count of languages from ENGLISH through CHINESE_2; UNKNOWN sits outside that
    /// range at -1.
    /// </summary>
    CHINESE_2 = 9,
    ALL = 10
}

public enum STAT_COIN
{
    UNDEFINED = -1,
    Handful = 0,
    Pouch = 1,
    Pot = 2,
    Chest = 3,
    Heap = 4,
    Donate_3 = 5,
    Donate_5 = 6,
    Upgrade = 7,
    PAID = 8
}

public enum STAT_START
{
    UNDEFINED = -1,
    SHOP_1_2 = 0,
    MORE_CHARGES = 1,
    SHOP_3 = 2,
    /// <summary>
    /// INGAME shares value 1 with MORE_CHARGES, so a stored value of 1 cannot tell the two apart,
    /// and converting it to text may produce either name.
    /// </summary>
    INGAME = MORE_CHARGES
}

public enum STAT_ITEM
{
    UNDEFINED = -1,
    /// <summary>
    /// Values 0 to 19 line up with the SHOP_ITEM entries of the same plant or item, though the
    /// names are spelled differently.
    /// </summary>
    Sunflower_1 = 0,
    Sunflower_2 = 1,
    Tomato_1 = 2,
    Tomato_2 = 3,
    Pumpkin_1 = 4,
    Pumpkin_2 = 5,
    Peas_1 = 6,
    Peas_2 = 7, 
    Cucumber_1 = 8,
    Cucumber_2 = 9,
    Corn_1 = 10,
    Corn_2 = 11,
    Pepper_1 = 12,
    Pepper_2 = 13,
    Firs_Aid = 14,
    Firs_Aid_3 = 15,
    Untouchable = 16,
    Untouchable_3 = 17,
    Airstrike = 18,
    Airstrike_3 = 19,
    Sale = 20,
    Bundle_of_Plants = 21,
    Artifact = 22
}

public enum TEXT_ID
{
    NO = -1,
    TEST_1 = 0,
    TEST_2 = 1,
    PLAY_BUTTON = 2,
    BUY_BUTTON = 3,
    SHOP_HEADER = 4,    
    ACHIEV_HEADER = 5,
    ACHIEV_POPUP_HEADER = 6,
    COINS_POPUP_HEADER = 7,
    HARD_POPUP_HEADER = 8,
    CHARGES_POPUP_HEADER = 9,
    CREDITS_HEADER = 10,
    WIN_LOSE_HEADER = 11,
    PURCHASE_HEADER = 12,
    PURCHASE_NOW_HEADER = 13,
    SUCCESS_HEADER = 14,
    NOT_ENOUGH_CAPTION = 15,
    NOT_ENOUGH_TEXT = 16,
    ACHIEV_POPUP_TEXT = 17,
    HARD_POPUP_TEXT = 18,
    REWARD = 19,
    SCORE = 20,
    PROC_REQUEST = 21,
    PROC_REQUEST_FAIL = 22,
    PROC_REQUEST_SUCCESS = 23,
    PAUSE = 24,
    POPUP_RESTART_HEADER = 25,
    POPUP_RESTART = 26,
    POPUP_EXIT2MAIN_HEADER = 27,
    POPUP_EXIT2MAIN = 28,
    RATE_US = 29,
    MOVIE1 = 30,
    MOVIE4_1 = 31,
    MOVIE4_2 = 32,
    HINT = 33,
    HINT_0 = 34,
    HINT_1 = 35,
    HINT_2 = 36,
    HINT_3 = 37,
    HINT_4 = 38,
    PUSH_0 = 39,
    PUSH_1 = 40,
    PUSH_2 = 41,
    PROC_WAIT = 42,
    PROC_FAIL = 43,
    SHOP_TIME_HEADER = 44,
    SHOP_TIME_TEXT = 45,
    HINT_5 = 46,
    RATE = 47,
    LATER = 48,
    LOSER_CAPTION = 49,
    LOSER_TEXT = 50,
    LOCATION_EAST = 51,
    LOCATION_WEST = 52,
    LOCATION_NORTH = 53,
    LOCATION_SOUTH = 54,
    NOT_ENOUGH_TEXT_LITE = 55,
    FULLVERSION_LITE = 56,
    BANNER_1 = 57,
    BANNER_2 = 58,
    BANNER_3 = 59,
    POPUP_EXIT_HEADER = 60,
    POPUP_EXIT_TEXT = 61,
    PROPOSAL_CAPTION = 62,
    PROPOSAL_TEXT = 63,
    SOCIAL_DONE = 64,
    THANK_YOU = 65,
    THANK_YOU_TEXT = 66,
    THANK_YOU_TEXT_BREAKED = 67,
    CREDITS_TEXT = 68,
    SECRET = 69,
    SECRET_DESCRIPTION = 70,
    SECRET_TEXT = 71,
    SECRET_LOOT = 72,
    SECRET_WIN = 73,
    RESTORE_YES = 74,
    RESTORE_NO = 75,
    /// <summary>
    /// ALL is 76, one past RESTORE_NO, so it counts every real text id.
    /// </summary>
    ALL = 76
}

public enum GOOD_PILOT_PHASE
{
    NO = -1,
    MOVE = 0,
    ATTACK = 1,
    ESCAPE = 2
}

public enum PILOT_PHASE
{
    NO = -1,
    MOVE = 0,
    DESCENT = 1,
    DEATH_START = 2,
    DEATH_LOOP = 3,
    ESCAPE = 4
}

public enum GOOD_PILOT_ANIM
{
    NO = -1,
    MOVE = 0,
    ATTACK = 1,
    ALL = 2
}

public enum PILOT_ANIM
{
    NO = -1,
    /// <summary>
    /// Implicit numbering continues from NO = -1, so MOVE is 0, ATTACK 1, DEATH_START 2, DEATH_LOOP
    /// 3 and ALL 4.
    /// </summary>
    MOVE, ATTACK, DEATH_START, DEATH_LOOP, ALL
}

public enum PUMPKIN_SOUND 
{
    JUMP_START = 0,
    JUMP_END = 1
}

public enum JUMP_ENEMY_ANIM
{
    NO = -1,
    /// <summary>
    /// With no explicit values, LAND_LOOP is 0 and ALL ends at 20.
    /// </summary>
    LAND_LOOP, LAND_END,
    MOVE, JUMP_START, JUMP, JUMP_END,
    MOVE_2, JUMP_START_2, JUMP_2, JUMP_END_2,
    SPECIAL_START, SPECIAL_END,
    ATTACK_START, ATTACK_LOOP, 
    ATTACK_START_2, ATTACK_LOOP_2, 
    DEATH_START, DEATH_LOOP,
    DEATH_2, DEATH_LOOP_2,
    ALL
}

public enum JUMP_ENEMY_PHASE
{
    NO = -1,
    /// <summary>
    /// Shares names with JUMP_ENEMY_ANIM but not values: LAND_LOOP is 1 here and 0 there. A phase
    /// therefore cannot be cast straight to an animation.
    /// </summary>
    LAND_START, LAND_LOOP, LAND_END,
    MOVE_IN_CELL, MOVE_TO_CELL,
    JUMP_START, JUMP, JUMP_END, SPECIAL_START, SPECIAL_END,
    CHANGE_START, CHANGE, CHANGE_END, 
    ATTACK_START, ATTACK_LOOP, 
    ESCAPE_START, ESCAPE,
    DEATH_START, DEATH_LOOP, DEATH_SPECIAL,
    ALL
}

public enum FROG_SOUND 
{
    /// <summary>
    /// No NO or count member here: JUMP is 0 and SPLIT is 3.
    /// </summary>
    JUMP, ATTACK, CHEW, SPLIT
}

public enum PLANT_PHASE
{
    NO = -1,
    IDLE, AIM_START, AIM_LOOP, ATTACK, ATTACK_LOOP, ATTACK_END, RELOAD_START, RELOAD_LOOP, RELOAD_END,
    VICTORY, ALL,
    /// <summary>
    /// The aliases come after ALL and take explicit values, so ATTACK_START is 3 and ATTACKING is 4
    /// while ALL stays 10.
    /// </summary>
    ATTACK_START = ATTACK, ATTACKING = ATTACK_LOOP
}

internal enum WIN_LOSE_PHASE
{
    STAMP_START, COINS_START, STAR_START, END
}

public enum PLANT_TYPE 
{
    /// <summary>
    /// Unlike most enums here, NONE is 0, not -1, so a default value means no plant. TOTAL is 10.
    /// </summary>
    NONE, PEAS, PUMPKIN, TOMATO, CUCUMBER, PEPPER, CORN, ERROR, SUNFLOWER_AG, EGGPLANT, TOTAL
}

public enum FINAL_SHELF_POSITION 
{
    /// <summary>
    /// TOTAL is 3, the number of shelf positions.
    /// </summary>
    TOP, MIDDLE, BOTTOM, TOTAL
}

public enum PLATE_PHASE
{
    NO = -1,
    THROW, STAY
}

public enum FLY_ENEMY_PHASE
{
    MOVE, ATTACK
}

public enum UPGRADE_ENTITY
{
    /// <summary>
    /// Listed in a different order from PLANT_TYPE: PEAS is 3 here but 1 there. Converting between
    /// them needs a mapping, not a cast. ALL is 8.
    /// </summary>
    SUNFLOWER,
    TOMATO,
    CORN,
    PEAS,
    CUCUMBER,
    PUMPKIN,
    PEPPER,
    FERTILIZER,
    ALL
}

public enum PRIORITY
{
	NO = -1,
	INTERFACE = 0,
	BONUS = 1,
	EMENY = 2,
	PLANT = 3,	
    /// <summary>
    /// ALL takes the next implicit value, 4, and YES shares it.
    /// </summary>
    ALL,
    YES = ALL
}


public enum LECTURER
{
    NO = -1,
    PEAS,
    PEPPER,
    SUNLOWER,
    TOTAL
}

public enum LISTENER_1
{
    NO = -1,
    /// <summary>
    /// LISTENER_1 and LISTENER_2 reuse names with different values: PEPPER is 3 here and 2 in
    /// LISTENER_2.
    /// </summary>
    CORN,
    CUCUMBER,
    EGGPLANT,
    PEPPER,
    PUMPKIN,
    TOMATO,
    TOTAL
}

public enum LISTENER_2
{
    NO = -1,
    CORN,
    CUCUMBER,
    PEPPER,
    TOMATO,
    TOTAL
}

/// <summary>
/// The nine anchors form a 3x3 grid in row order, so value = row * 3 + column; LowerCenter is 2 * 3
/// + 1 = 7.
/// </summary>
public enum IF_ANCHOR : byte
{
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    LowerLeft,
    LowerCenter,
    LowerRight
}

public enum IN_GAME_TRACK
{
    MAIN,
    VICTORY,
    LOSE
}

public enum PLATFORM
{
    /// <summary>
    /// Every value is explicit, so stored platform numbers keep their meaning whatever order the
    /// entries are listed in.
    /// </summary>
    EDITOR = 0,
    IOS = 1,
    IOS_RU = 2,
    AMAZON = 3,
    STEAM = 4,
    android = 5,
    winStoreMetro = 6,
    ANDROID_GOOGLE_PLAY = 7,
    ANDROID_AMAZON = 8,
    ANDROID_SAMSUNG = 9,
    ANDROID_YANDEX = 10,
    ANDROID_RU = 11,
    GooglePlay_RUS = 12,
    AmazonShop_RUS = 13,
    Samsung_RUS = 14,
    SamsungGalaxyShop = 15,
    WebRU = 16
}

public enum SCORE_TYPE
{
    COINS = 0,
    POINTS = 1
}

public enum SPEC_TYPE
{
    ARMAGEDDON = 0,
    STREAM = 1,
    FERTILIZER = 2
}

// one menu can have several names: the same value
public enum IF_MENU_ID
{
    NO = -1,
    /// <summary>
    /// NO, NONE and NULL are all -1.
    /// </summary>
    NONE = NO,
    NULL = NO,
    BLOCK = 0,
    LOADING_GAME = 1,
    MAIN_MENU = 2,
    MENU_2 = MAIN_MENU,
    ID_MAIN_MENU = MAIN_MENU,
    HOME = MAIN_MENU,
    MAIN_UPGRADE = 3,
    MENU_INTERFACE = 4,
    MENU_4 = MENU_INTERFACE,
    MENU_PAUSE = 5,
    MENU_5 = MENU_PAUSE,
    MENU_START_WIN = 6,
    MENU_6 = MENU_START_WIN,
    MENU_START_LOSSE = 7,
    MENU_BUY = 8,
    INGAME_CONTINUE = 9,
    BRIEFING = 10,
    SECRET = 11,
    SECRET_LEVELS = SECRET,
    DONATE = 12,
    DONAT = DONATE,
    SHOP = 13,
    SHOP_DAMAGED = 14,
    SHOP_CONSUMABLE = 15,
    SHOP_COINS = 16,
    SETINGS = 17,
    MAIN_GIFT = 18,
    CHOICE_UPGRADE_MENU = 19,
    BUY_COINS_WAIT = 20,
    BUY_SUCCESS = 21,
    NOT_ENOUGH_COINS = 22,
    FAIL = 23,
    DEBUG = 24,
    // menus reached only through their buttons
    MAP = 25,
    ACHIEVEMENTS = 26,
    CREDITS = 27,
    HINT = 28,
    GOT_ACHIEVEMENT = 29,
    /// <summary>
    /// Values 30 to 34 have no name. ID_MAX_COUNT is 36, one past the highest id, not the number of
    /// named menus.
    /// </summary>
    MENU_START_WIN_SECRET = 35,
    ID_MAX_COUNT = 36
}

// one button can have several names: the same value
public enum IF_ACTION
{
    NONE = -1,
    NULL = NONE,
    START = 0,
    STOP = 1,
    BACK_TO_MAIN_MENU = 2,
    PLAY_LEVEL_BUTTON = 3,
    MAPSCREEN_PRESS = 4,
    MENU_SELECT = 5,
    MENU_BGRND = 6,
    SOUND_BUTTON = 7,
    SHOW_SETTINGS = 8,
    SHOP_BUTTON = 9,
    BUY_PLANT = 10,
    BUY_SPECS = 11,
    BUY_SPEC = BUY_SPECS,
    BUY_SUPERSPEC = 12,
    BUY_SUPER = BUY_SUPERSPEC,
    BUY_COINS = 13,
    BUY_COIN = BUY_COINS,
    BUY_CONSUMABLE = 14,
    BUY_BACK = 15,
    NOT_ENOUGH_BUY = 16,
    CLOSE_NOT_ENOUGH_BUTTON = 17,
    BUY_NOT_ENOUGH_CONTINUE = CLOSE_NOT_ENOUGH_BUTTON,
    CONTINUE_IN_GAME = 18,
    UPGRADE_PLUS_BUTTON = 19,
    REVERT_UPGRADE = 20,
    SELECT_BUY_OR_RESTORE = 21,
    HNS = 22,
    BACK_FROM_SECRET_SUCCESS = 23,
    CHOICE_BUY = 24,
    CHOICE_SUPER = CHOICE_BUY,
    CHOICE_UPGRADE = 25,
    CHOICE_COINS = CHOICE_UPGRADE,
    CHOICE_CANCEL = 26,
    FACEBOOK_BUTTON = 27,
    TWITTER_BUTTON = 28,
    LEAVE_GAME_REVIEW = 29,
    BRIEFING_HOLDPOST = 30,
    BRIEFING_BUY = 31,
    SECRET_BUTTON_DOWN = 32,
    DONATE_SKIP = 33,
    DONATE_BACK = 34,
    GOTO_FINAL = 35,
    EXIT = 36,
    DEBUG_MONEY = 37,
    SPEC_BUTTON = 38,       // value: special id (SPEC_TYPE)
    /// <summary>
    /// EARTHQUAKE_BUTTON is the highest action, 39; IF_ACTION has no count member.
    /// </summary>
    EARTHQUAKE_BUTTON = 39
}
