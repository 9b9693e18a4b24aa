namespace Behaviours.States
{
    /// <summary>
    /// A healer goes for a wounded ally the same way; the ally is let go once it needs no healing.
    /// </summary>
    public class BattleUnitStateMoveAndAttackHealer : BattleUnitStateMoveAndAttack
    {
        protected override bool TargetLost(IAttackable target)
        {
            return base.TargetLost(target) || !((BattleUnitBehaviour)target).IsHealNeed;
        }
    }
}
