/*
 * Holds the ids of the animator parameters, each a hash of its name, so scripts pass an int to the
 * Animator instead of a string. Scenes builds one instance and hands it to both AngelInTut and
 * StickInTut. Each string must match a parameter of the Animator Controller exactly: a misspelled
 * name hashes to an id that matches no parameter.
 */
using UnityEngine;

/// <summary>
/// The animator parameters' ids, each hashed where it is declared so that no Awake order matters.
/// </summary>
public class HashIDs : MonoBehaviour {

	public int angelFly = Animator.StringToHash("AngelFly");
	public int angelIdle = Animator.StringToHash("AngelIdle");
	public int bossATK1 = Animator.StringToHash("BossATK1");
	public int bossATK2 = Animator.StringToHash("BossATK2");
	public int bossAppear = Animator.StringToHash("BossAppear");
	public int bossDie1 = Animator.StringToHash("BossDie1");
	public int bossDie2 = Animator.StringToHash("BossDie2");
	public int bossHit = Animator.StringToHash("BossHit");
	public int coinTextScale = Animator.StringToHash("CoinTextScale");
	public int dropBom = Animator.StringToHash("DropBom");
	public int enemyBarAppear = Animator.StringToHash("EnemyBarAppear");
	public int enemyBarDisappear = Animator.StringToHash("EnemyBarDisappear");
	public int heroATK1 = Animator.StringToHash("HeroATK1");
	public int heroATK2 = Animator.StringToHash("HeroATK2");
	public int heroATK3 = Animator.StringToHash("HeroATK3");
	public int heroDie = Animator.StringToHash("HeroDie");
	public int heroFallDown = Animator.StringToHash("HeroFallDown");
	public int heroHoaNguoi = Animator.StringToHash("HeroHoaNguoi");
	public int heroHoaThu = Animator.StringToHash("HeroHoaThu");
	public int heroJump = Animator.StringToHash("HeroJump");
	public int heroJump2 = Animator.StringToHash("HeroJump2");
	/// <summary>
	/// HeroRun and HeroRunTrigger are separate parameters; StickInTut passes heroRun to SetBool, so
	/// HeroRun must be a bool parameter.
	/// </summary>
	public int heroRun = Animator.StringToHash("HeroRun");
	public int heroRunTrigger = Animator.StringToHash("HeroRunTrigger");
	public int monsterATK = Animator.StringToHash("MonsterATK");
	public int monsterDie1 = Animator.StringToHash("MonsterDie1");
	public int monsterDie2 = Animator.StringToHash("MonsterDie2");
	public int monsterDie3 = Animator.StringToHash("MonsterDie3");
	public int monsterIdle = Animator.StringToHash("MonsterIdle");
	public int monsterRedATK = Animator.StringToHash("MonsterRedATK");
	public int monsterRedIdle = Animator.StringToHash("MonsterRedIdle");
	/// <summary>
	/// The only static field, so it is read as HashIDs.monsterAtkMiss without any instance, and is
	/// hashed when the class is first used.
	/// </summary>
	public static int monsterAtkMiss = Animator.StringToHash("MonsterAtkMiss");
}
