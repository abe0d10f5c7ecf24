/*
 * Serializable player profile that starts with 500 Cash and 15 HardCash and is saved by Data.
 */
using System;

[Serializable]
public class PlayerProfile
{
    public string Name = string.Empty;
    public int Cash = 500;
    public int HardCash = 15;
    public Gender Sex = Gender.UNKNOWN;
    public float TotalPlayTime = 0;
    public DateTime TimeStamp;
}
