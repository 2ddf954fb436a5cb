/// <summary>
/// The tutorial angel's phases; StickInTut waits for IDLE before granting the skill.
/// </summary>
public enum AngelInTutState {
	APPEAR,
	IDLE,
	DISAPPEAR
}
