using UnityEngine;

/// <summary>
/// For SfSound
/// </summary>
public enum SoundEffect
{
    #region 냠냠 ver.3 규격(34)
    /// <summary>
    /// The trailing numbers are the implicit values. Inserting anywhere but the end shifts every
    /// later index.
    /// </summary>
    Knife,          //0
    Complete,       //1
    Bell,           //2
    Water,          //3

    GasOn,          //4
    GasIng,         //5
    GasOff,         //6
    Baking,         //7

    MixerOn,        //8
    MixerIng,       //9
    MixerOff,       //10
    Button,         //11

    Drop,           //12
    PutFruit,       //13
    Sauce,          //14
    Pinch,          //15
    Spread,         //16
    Delivery,       //17

    #region 쿠키 추가 규격(17)
    CatAttack1,         //18
    CatAttack2,         //19
    CatAngry,           //20
    CatHappy,           //21

    CatOrder,           //22
    CatCoin,            //23
    GetCoin,            //24

    OrderGood,          //25
    OrderFail,          //26

    ObjectGet,          //27

    Ready,              //28
    /// <summary>
    /// Three, Two and One take 29, 30 and 31 in one line.
    /// </summary>
    Three, Two, One,    //29 30 31
    Start,              //32

    /// <summary>
    /// UI_Button and GameOver carry on at 33 and 34.
    /// </summary>
    UI_Button,
    GameOver,
    Crush,

    #endregion
    #endregion
}

public enum Sound_BGM
{
    Game, Game2
}

public enum Sound_Judge
{
    Success, Failure, Result, Explain, Try
}

public enum Emotion
{
    Idle, Walk, Sit, Sit_Idle, Sit_Eat, Sit_Happy, Sit_Angry, SIt_Howl
}

public enum PlayMode
{
    Single, Online, COLLABORATE = Online
}

public enum ReleaseStyle
{
    NoChange, GetFromHand, ShortEstimation, AdvancedEstimation
}

/// <summary>
/// Values of VRConfig.gamemode, under the names GameMgr and the café scripts use.
/// </summary>
public static class GameMode
{
    public const int GAMEMODE_SOLO = 0, GAMEMODE_HOST = 1, GAMEMODE_STUDY = 2;
    public const int Normal = 0, Free = 1, Complete = 2;
}

/// <summary>
/// Values of VRConfig.playmode.
/// </summary>
public static class Playmode
{
    public const int PLAYMODE_HOST = 0, PLAYMODE_CLIENT = 1;
}

/// <summary>
/// Values of VRConfig.gametype.
/// </summary>
public static class GameType
{
    public const int GAMETYPE_TIME = 0;
}

/// <summary>
/// Café food numbers follow the theme order: 0 and 1 the juices, 2 the sandwich, 3 the ramen,
/// 4 the steak.
/// </summary>
public enum UsedFood
{
    TomatoSandwich = 2, Steak = 4
}

/// <summary>
/// Steak lesson step numbers (theme 6).
/// </summary>
public enum RecipeSteak
{
    Sauce = 8
}

public enum RecipeSteak_Test
{
    Pepper = 6, Salt = 7
}
