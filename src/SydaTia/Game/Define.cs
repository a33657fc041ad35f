/*
 * Collects shared constants: string names and keys, plus a few numbers such as a default coin
 * count, a ship image scale, and a UI move time and distance.
 */
namespace SydaTia.Game
{
    public class Define
    {
        public const int DEFAULT_COIN_NUM = 1000;

        /// <summary>
        /// Const members are substituted where they are used, so editing a value here changes it
        /// for every reference.
        /// </summary>
        public const string LAST_PLAY_TIME = "LastPlayTime";

        /// <summary>
        /// Three world names numbered 1 to 3; the number in each constant name is the only order
        /// given here.
        /// </summary>
        public const string WORLD1_PREFAB_NAME = "WorldStone";
        public const string WORLD2_PREFAB_NAME = "WorldBronze";
        public const string WORLD3_PREFAB_NAME = "WorldViking";

        public const string WORLD_INSIDE_NAME = "Water_plan_b";

        public const string CAMERA_ROTATE_COORDINATE = "CameraRotateCoordinate";

        public const string SHIP_MERGE_BTN_NAME = "ShipMergeBtn1";

        public const string TREASURE_BOX_BIG = "TreasureBoxBig";
        public const string TREASURE_BOX_SMALL = "TreasureBoxSmall";

        public const string SHIP_TRAIL = "ShipTrail";
        public const string SHIP_DOT_TRAIL = "ShipDotTrail";

        public const string COIN_EFFECT = "CoinEffect";

        public const float SHIP_IMG_SCALE = 0.3f;
        public const string SHIP_SHADOW_NAME = "ShipShdowInUI";

        public const string SHIP_MERGE_EFF = "ShipMergeEff";
        public const string SHIP_EXP_TRAILEFF = "exp_Trailing";

        public const string EXP_SHIPMERGE_UPLEVEL = "Partical_ship-merge";

        public const string SHOP_DIAMOND = "Partical_gem_1";
        public const string SHOP_GOLD = "Partical_gold_1";

        public const string SHIP_COINREWARD_TRAIL = "CoinRewardTrail";
        public const string SHIP_BOOST_WIND = "WindEffect";

        /// <summary>
        /// A float time paired with an int distance; 500 divided by 0.4 gives 1250 per second.
        /// </summary>
        public const float UI_MOVE_TIME = 0.4f;
        public const int UI_MOVE_DIS = 500;

        public const string DIGIT_JUMP_ATK_MONSTER = "AtkDigitJumpUI";
        public const string DIGIT_SHIP_COIN_REWARD = "ShipCoinRewardDigit";

        public const string MONSTER_GUIDE_SHOWED = "MonsterGuideShowed";
        public const string TP_GUIDE_SHOWED = "TPGuideShowed";
    }
}
