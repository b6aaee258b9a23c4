using System;

// One of the player's daily-reward days: Claimed is the date it was claimed on (yyyyMMdd), 0 while unclaimed.
[Serializable]
public class UserDailyRewardDay
{
    public int Claimed;
}
