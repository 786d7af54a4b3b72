/*
 * Serializable record; order defaults to -1, time strings empty.
 */
using UnityEngine;

[System.Serializable]
public class RankData
{
    public int order = -1;
    public int grade;
    public int score;
    public string time = string.Empty;
    public string regtime = string.Empty;
}
