/// <summary>
/// Gathers tag strings in static fields; being neither const nor readonly, any code can reassign
/// them, and a field's name may differ from its value.
/// </summary>
public static class Tags {

	public static string playerTag = "Player";
	public static string enemyTag = "Enemies";
	public static string gcTag = "GameController";
	public static string health = "Health";
	public static string mana = "Mana";
	public static string secret = "Secret";
	public static string coin = "Coin";
	public static string boss12 = "Boss2";
	public static string boss3 = "Boss3";
	public static string groundCheck = "GroundCheck";
	public static string heroAttack = "HeroAttack";
}
