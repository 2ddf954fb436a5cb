/// <summary>
/// The states among which a boss's script keeps its current one.
/// </summary>
public enum BossState {
	APPEAR,
	IDLE,
	APSAT,
	ATTACK1,
	ATTACK2,
	LUIVE
}
