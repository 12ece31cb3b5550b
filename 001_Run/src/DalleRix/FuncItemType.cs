/*
 * Lists the function item kinds with implicit values, None at 0 through RemoveMob at 15, so the
 * order sets each number.
 */
namespace DalleRix
{
    public enum FuncItemType
    {
        None,
        MoreTime,//1
        PlusTileScore,
        MinusPenaltyTime,
        PlusComboTime,
        PlusFeverTime,
        StartWithFever,
        QuickHint,
        MinusSkillGauge,
        LastPang,
        StartWithBonus,    
        Bomb,
        RemoveGhost,

        StopTime,
        Angel,
        RemoveMob
    }
}
