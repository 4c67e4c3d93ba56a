/// <summary>
/// Lists mentor stat bonuses; None comes first, so it is 0.
/// </summary>
public enum MentorStatType
{
    None, BonusXp, BonusGold, BonusGems
}
