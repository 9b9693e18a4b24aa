/*
 * Holds one weapon influence: the constructor copies damage values, the freeze and smoke flags and
 * the duration from the weapon definitions, and records the combat clock's time. Ready reports
 * when that duration has passed, and UseInfluence marks the influence Done; subclasses may
 * override it.
 */
using Shared.Definitions;
using Utils;

public class BaseInfluence {
	public enum Effect { Continuous, Instant }
	public Effect Long { get; protected set; }
	public bool IsFreeze { get; protected set; }
	public bool IsSmoke { get; protected set; }
	public bool Done { get; protected set; }
	public float DamageInstant { get; protected set; }
	public float DamagePerSecond { get; protected set; }
	public float TimeLength { get; protected set; }

	protected CombatContext env;
	protected FFP startTime = 0f;
	public BaseInfluence(Effect longType, WeaponDef weaponDef, WeaponLevelDef weaponLevelDef, CombatContext env)
	{
		Long = longType;
		DamageInstant = weaponLevelDef.DamageInstant;
		DamagePerSecond = weaponLevelDef.DamagePerSecond;
		IsFreeze = weaponDef.Freeze;
		IsSmoke = weaponDef.Smoke;
		this.env = env;
		startTime = env.time.time;
		// Milliseconds become seconds, so 1500 gives 1.5; a value of 0 makes Ready true at once.
		TimeLength = weaponLevelDef.InfluenceTimeMS / 1000f;
		Done = false;
	}

	public bool Ready()
	{
		return env.time.time - startTime >= TimeLength;
	}

	public virtual void UseInfluence()
	{
		Done = true;
	}
}
