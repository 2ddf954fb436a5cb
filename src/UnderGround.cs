/*
 * Fills a repeating ground tile with a random layout of stones, enemies and coin packs, drawn from
 * pools held by gameController. A tile generates once when it becomes visible. When it leaves
 * view, JumpPos moves it two tile widths to the right and re-arms generation, so tiles leapfrog as
 * the camera advances. GenerateStone picks one of four layouts, takes free stones from the pool,
 * splits a random enemy count between the ground and the stones, and adds coins when a shared
 * countdown reaches zero. A pooled object counts as taken once it is active, which keeps
 * successive searches from picking the same one.
 */
using UnityEngine;

public class UnderGround : MonoBehaviour
{
    public GameController gameController;
    /// <summary>
    /// Tile width in world units; Awake overwrites any inspector value with 12.8.
    /// </summary>
    [SerializeField] private float nextPos;
    private Transform trans;
    [HideInInspector] public int totalEnemies;
    public Transform pos1;
    public Transform pos2;
    public Transform pos3;
    private int enemiesOnStone1;
    private int enemiesOnStone2;
    private int enemiesOnStone3;
    private int enemiesOnGround;

    private SpriteRenderer spriteRenderer;
    public SpriteRenderer topRenderer;

    /// <summary>
    /// Set after one generation so that visibility cannot fill the same tile twice; JumpPos clears
    /// it.
    /// </summary>
    [HideInInspector] public bool generated;
    private GameObject stone1;
    private GameObject stone2;
    private GameObject stone3;
    private GameObject stone4;
    private GameObject stone5;
    private GameObject stone6;
    private int firstIndex;
    private GameObject enemy;


    private void Awake()
    {
        trans = GetComponent<Transform>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        nextPos = 12.8f;
    }

    private void OnBecameVisible()
    {
        GenerateOnVisible();
    }

    public void GenerateOnVisible()
    {
        if (generated)
            return;
        generated = true;
        // The int Random.Range excludes 4, so the layout is 0 to 3, and 3 falls to the default
        // case with three stones.
        GenerateStone(Random.Range(0, 4));
    }

    private void OnBecameInvisible()
    {
        // Leaving view moves the tile ahead by two widths rather than one, past the tile that
        // follows it.
        JumpPos(2);
    }

    public void JumpPos(int x)
    {
        // With nextPos 12.8 and x 2, the tile moves 25.6 units to the right.
        trans.position += Vector3.right * nextPos * x;
        generated = false;
    }

    private void GenerateEnemies(int enemiesCount)
    {
        // The ground holds at most two enemies: a count of 1 uses pos1, and any count of 2 or more
        // uses pos2 and pos3.
        switch (enemiesCount)
        {
            case 0:
                break;
            case 1:
                GameObject enemy = gameController.ChooseEnemyKind();
                PlaceEnemyOnGround(enemy, pos1);
                break;
            default:
                GameObject enemy1 = gameController.ChooseEnemyKind();
                // Activated at once, as the stones are, so the second draw skips it.
                if (enemy1 != null)
                    enemy1.SetActive(true);
                GameObject enemy2 = gameController.ChooseEnemyKind();
                PlaceEnemiesOnGround(enemy1, pos2, enemy2, pos3);
                break;
        }
    }

    public void GenerateStone(int stoneNumer)
    {
        // While genarateAble is false nothing is generated, boxes included, and the coin countdown
        // is left unchanged.
        if (!gameController.genarateAble)
            return;
        // The countdown is shared by all tiles. It is decremented here and reset to 2 whenever
        // coins are placed, so coins follow every second generation after a reset.
        gameController.downCountToCoin--;
        // The int Random.Range excludes its max, so the +1 makes maxEnemies reachable; min 1 and
        // max 3 give 1, 2 or 3.
        totalEnemies = Random.Range(gameController.minEnemies, gameController.maxEnemies + 1);
        // A tile with no enemies must not reuse the previous tile's counts.
        enemiesOnGround = enemiesOnStone1 = enemiesOnStone2 = enemiesOnStone3 = 0;

        switch (stoneNumer)
        {
            case 0:
                if (totalEnemies > 2)
                    totalEnemies = 2;
                enemiesOnGround = totalEnemies;
                GenerateEnemies(enemiesOnGround);
                if (gameController.downCountToCoin == 0)
                {
                    GenerateCoins();
                    gameController.downCountToCoin = 2;
                }
                break;
            case 1:
                stone1 = null;
                // The first inactive stone in the pool is taken, and activating it at once marks
                // it as used. If no stone is free, stone1 stays null.
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone1 = gameController.stoneList[i];
                        stone1.SetActive(true);
                        // The stone goes to a random spot relative to the tile: x from -2 to 2,
                        // and y from 2.2 to 3.5 above it.
                        SetObjectToGround(stone1, -2, 2, 2.2f, 3.5f);
                        break;
                    }
                }

                if (totalEnemies > 2)
                { //Neu total enemies >= 3
                    // For example, with a total of 4 the ground gets 1 or 2, leaving 3 or 2 for
                    // the stone, which the next lines cap at 2.
                    enemiesOnGround = Random.Range(1, 3);
                    enemiesOnStone1 = totalEnemies - enemiesOnGround;
                    //Neu enemiesOnpos1 = totalEnemies - enemiesOnground van > 2
                    if (enemiesOnStone1 > 2)
                        enemiesOnStone1 = 2;
                }
                else if (totalEnemies > 0)
                { //Neu total enemies = 1hoac =2
                    // For example, with a total of 2 the ground gets 1 or 2, and the stone gets 1
                    // or 0.
                    enemiesOnGround = Random.Range(1, totalEnemies + 1);
                    enemiesOnStone1 = totalEnemies - enemiesOnGround;
                }

                GenerateEnemies(enemiesOnGround);
                GenerateEnemies(stone1, enemiesOnStone1);
                if (gameController.downCountToCoin == 0)
                {
                    GenerateCoins();
                    gameController.downCountToCoin = 2;
                }
                break;
            case 2:
                stone2 = null;
                stone3 = null;
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone2 = gameController.stoneList[i];
                        stone2.SetActive(true);
                        SetObjectToGround(stone2, -4, -2.2f, 2.2f, 3.1f);
                        break;
                    }
                }
                // This search runs after the first stone is active, so it takes a different one.
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone3 = gameController.stoneList[i];
                        stone3.SetActive(true);
                        // The two stones sit on opposite sides of the tile: x from -4 to -2.2 and
                        // from 2.2 to 4.
                        SetObjectToGround(stone3, 2.2f, 4, 2.7f, 5f);
                        break;
                    }
                }
                if (totalEnemies > 2)
                {
                    enemiesOnGround = Random.Range(1, 3);
                    // Each later share is drawn from what remains, with an exclusive upper bound,
                    // and capped at 2. For example, a total of 5 with 2 on the ground gives stone1
                    // from 0 to 2, then stone2 from 0 to 2 minus stone1.
                    enemiesOnStone1 = Random.Range(0, totalEnemies - enemiesOnGround);
                    if (enemiesOnStone1 > 2)
                        enemiesOnStone1 = 2;
                    enemiesOnStone2 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1);
                    if (enemiesOnStone2 > 2)
                        enemiesOnStone2 = 2;
                }
                else if (totalEnemies > 0)
                {
                    // With a total of 1, Random.Range(1, 1) returns 1, so the single enemy goes on
                    // the ground and both stone shares become 0.
                    enemiesOnGround = Random.Range(1, totalEnemies);
                    enemiesOnStone1 = Random.Range(0, totalEnemies - enemiesOnGround);
                    enemiesOnStone2 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1);
                }
                GenerateEnemies(enemiesOnGround);
                GenerateEnemies(stone2, enemiesOnStone1, stone3, enemiesOnStone2);
                if (gameController.downCountToCoin == 0)
                {
                    GenerateCoins();
                    gameController.downCountToCoin = 2;
                }
                break;
            default:
                stone4 = null;
                stone5 = null;
                stone6 = null;
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone4 = gameController.stoneList[i];
                        stone4.SetActive(true);
                        // The x ranges of -4.2 to -4, -0.1 to 0.1 and 4.1 to 4.2 put the three
                        // stones at nearly fixed left, middle and right spots.
                        SetObjectToGround(stone4, -4.2f, -4, 2.2f, 3.1f);
                        break;
                    }
                }
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone5 = gameController.stoneList[i];
                        stone5.SetActive(true);
                        SetObjectToGround(stone5, -0.1f, 0.1f, 2.9f, 5f);
                        break;
                    }
                }
                for (int i = 0; i < gameController.stoneList.Count; i++)
                {
                    if (!gameController.stoneList[i].activeSelf)
                    {
                        stone6 = gameController.stoneList[i];
                        stone6.SetActive(true);
                        SetObjectToGround(stone6, 4.1f, 4.2f, 2.7f, 5f);
                        break;
                    }
                }

                if (totalEnemies > 2)
                {
                    enemiesOnGround = Random.Range(1, 3);
                    enemiesOnStone1 = Random.Range(0, totalEnemies - enemiesOnGround);
                    if (enemiesOnStone1 > 2)
                        enemiesOnStone1 = 2;
                    enemiesOnStone2 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1);
                    if (enemiesOnStone2 > 2)
                        enemiesOnStone2 = 2;
                    // The third stone gets its share of what is left after the first two, capped
                    // at 2.
                    enemiesOnStone3 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1 - enemiesOnStone2);
                    if (enemiesOnStone3 > 2)
                        enemiesOnStone3 = 2;
                }
                else if (totalEnemies > 0)
                {
                    enemiesOnGround = Random.Range(1, totalEnemies);
                    enemiesOnStone1 = Random.Range(0, totalEnemies - enemiesOnGround);
                    enemiesOnStone2 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1);
                    enemiesOnStone3 = Random.Range(0, totalEnemies - enemiesOnGround - enemiesOnStone1 - enemiesOnStone2);
                }
                GenerateEnemies(enemiesOnGround);
                GenerateEnemies(stone4, enemiesOnStone1, stone5, enemiesOnStone2, stone6, enemiesOnStone3);
                if (gameController.downCountToCoin == 0)
                {
                    GenerateCoins();
                    gameController.downCountToCoin = 2;
                }
                break;
        }

        // Boxes are requested after every generation that passed the genarateAble check, whatever
        // the layout.
        gameController.GenerateSomeBox();
    }

    private void GenerateEnemies(GameObject stone, int enemiesCount)
    {
        // The enemy count is handed to the stone before the stone is activated. A stone is null when
        // the pool had none free, and is skipped like a used-up enemy pool.
        if (stone == null)
            return;
        stone.GetComponent<FlyingStone>().ActiveEnemiesNew(enemiesCount);
        stone.SetActive(true);
    }

    /// <summary>
    /// The two- and three-stone forms apply the single-stone form to each stone in order.
    /// </summary>
    private void GenerateEnemies(GameObject stone1, int enemiesCount1, GameObject stone2, int enemiesCount2)
    {
        GenerateEnemies(stone1, enemiesCount1);
        GenerateEnemies(stone2, enemiesCount2);
    }

    private void GenerateEnemies(GameObject stone1, int enemiesCount1, GameObject stone2, int enemiesCount2, GameObject stone3, int enemiesCount3)
    {
        GenerateEnemies(stone1, enemiesCount1);
        GenerateEnemies(stone2, enemiesCount2);
        GenerateEnemies(stone3, enemiesCount3);
    }

    private void GenerateCoins()
    {
        // firstIndex makes the second search start after the first pack. It stays 0 when no pack
        // is free, and the second search then finds none either.
        firstIndex = 0;
        for (int i = 0; i < gameController.packList.Count; i++)
        {
            if (!gameController.packList[i].activeSelf)
            {
                gameController.packList[i].SetActive(true);
                // One pack goes left of the tile centre (x from -5 to -1.5) and one to the right
                // (x from 1.5 to 5), both 2.5 to 4.5 units above it.
                SetObjectToGround(gameController.packList[i], -5, -1.5f, 2.5f, 4.5f);
                firstIndex = i + 1;
                break;
            }
        }

        for (int i = firstIndex; i < gameController.packList.Count; i++)
        {
            if (!gameController.packList[i].activeSelf)
            {
                gameController.packList[i].SetActive(true);
                SetObjectToGround(gameController.packList[i], 1.5f, 5, 2.5f, 4.5f);
                break;
            }
        }
    }

    private void SetObjectToGround(GameObject Obj, float minX, float maxX, float minY, float maxY)
    {
        // Every placed object gets z 2, whatever its previous depth.
        Obj.transform.position = new Vector3(trans.position.x + Random.Range(minX, maxX), trans.position.y + Random.Range(minY, maxY), 2);
    }

    private void PlaceEnemyOnGround(GameObject enemy, Transform pos)
    {
        // A null enemy is ignored.
        if (enemy == null)
            return;
        enemy.transform.position = pos.position;
        enemy.SetActive(true);
    }

    private void PlaceEnemiesOnGround(GameObject enemy1, Transform pos1, GameObject enemy2, Transform pos2)
    {
        if (enemy1 != null)
        {
            enemy1.transform.position = pos1.position;
            enemy1.SetActive(true);
        }
        if (enemy2 != null)
        {
            enemy2.transform.position = pos2.position;
            enemy2.SetActive(true);
        }
    }

    public void SetSceneSprite(int currentScene)
    {
        // The scene index starts at 0 while the names start at 1, so scene 0 loads "Floor 1" and
        // "Top sprite 1" from Resources.
        spriteRenderer.sprite = Resources.Load<Sprite>("Floor " + (currentScene + 1));
        topRenderer.sprite = Resources.Load<Sprite>("Top sprite " + (currentScene + 1));
    }
}
