using System;

/// <summary>
/// One of the player's daily-reward days: Claimed is the date it was claimed on (yyyyMMdd), 0 while unclaimed.
/// </summary>
[Serializable]
public class UserDailyRewardDay
{
    public int Claimed;
}
