/*
 * Static settings shared by every scene for the life of the process, such as mode, player, server
 * flag and step. It also has helpers that turn a score into a grade band and read a hardware
 * address.
 */
using System.Net.NetworkInformation;

public static class VRConfig
{
    public static bool bCheat = false;
    /// <summary>
    /// -1 equals none of the GameMode values, so checks for modes 0 or 2 fail until it is set.
    /// </summary>
    public static int gamemode = -1;
    public static int sceneno = 0;
    public static string nickname = string.Empty;
    public static string macaddr = string.Empty;
    public static int gameno = 0;
    public static int step = 0;
    public static string userid = "";
    public static string serverip = "192.168.0.3";
    public static string ssid = "";
    public static int playmode = 0; // 0: 스토리, 1: 프리플레이 
    public static int gametype = 0;
    public static int grade = 0; // 0: 하(0~29), 1: 중(30~59), 2: 상(60~79), 3: 최상(80~100) 
    public static bool isPlay = false;
    public static bool isServer = false;
    public static int nCurrentNode = -1;

    /// <summary>
    /// Values of gamemode: 0 the guided lesson, 1 the café, 2 the timed test.
    /// </summary>
    public static class GameMode
    {
        /// <summary>
        /// Aliases share a value, so comparing with any of them gives the same result.
        /// </summary>
        public const int PRACTICE = 0, Study = 0;
        public const int Info = 1;
        public const int PLAY = 2, Free = 2, FREE = 2;
    }

    /// <summary>
    /// Values of playmode: 1 is a client of a multiplayer session.
    /// </summary>
    public static class PlayMode
    {
        public const int MULTI = 1;
    }

    /// <summary>
    /// Thresholds are checked from the top: 80 gives 3, 79 gives 2, 59 gives 1 and 29 gives 0;
    /// negative scores also give 0.
    /// </summary>
    public static int GetGrade(int score)
    {
        if (score >= 80)
        {
            return 3;
        }
        else if (score >= 60)
        {
            return 2;
        }
        else if (score >= 30)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static string GetMacAddress()
    {
        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface adapter in adapters)
        {
            PhysicalAddress address = adapter.GetPhysicalAddress();
            // Returns the first adapter whose address text is non-empty, in the order the system
            // lists them.
            if (address.ToString() != "")
            {
                return address.ToString();
            }
        }
        return string.Empty;
    }
}
