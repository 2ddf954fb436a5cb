/*
 * Moves a pooled projectile along a straight line that runs past the hero, and removes it by
 * deactivation. On each activation, OnEnable resets its physics, picks its aim point and starts an
 * off-screen check. Update then steps it toward that point until a hero attack knocks it away,
 * after which gravity, a random push and spin move it. Touching the player, or falling behind or
 * below the camera, deactivates it.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour
{
    private Rigidbody2D rigid2D;
    public float speed;
    private Transform trans;
    private Transform cameraTrans;
    public float offsetX;
    private Vector3 heroPos;
    [HideInInspector] public Transform heroTrans;
    [HideInInspector] public GameController gameController;
    private BoxCollider2D box2D;
    private bool vangRa;

    private void Awake()
    {
        box2D = GetComponent<BoxCollider2D>();
        rigid2D = GetComponent<Rigidbody2D>();
        trans = GetComponent<Transform>();
        // Any value set from outside before Awake is replaced by the object found by this exact
        // name.
        heroTrans = GameObject.Find("Stick Hero").transform;
        cameraTrans = Camera.main.transform;
    }

    private void Update()
    {
        // After being knocked away the arrow stops moving toward its aim point, and the rigidbody
        // moves it instead.
        if (vangRa)
            return;
        trans.position = Vector3.MoveTowards(trans.position, heroPos, speed * Time.deltaTime);
    }

    private void OnEnable()
    {
        rigid2D.gravityScale = 0;
        vangRa = false;
        box2D.enabled = true;

        heroPos = heroTrans.position + Vector3.right * 2 + Vector3.up;
        // Adding the offset from arrow to aim point again doubles the distance along the same
        // line, so the arrow keeps going past the hero. For example, an arrow at (10,0) and a hero
        // at (0,0) give an aim point of (2,1); adding (-8,1) gives (-6,2).
        heroPos += new Vector3(heroPos.x - trans.position.x, heroPos.y - trans.position.y, 0);
        Vector3 vectorToTarget = trans.position - heroPos;
        Quaternion q = Quaternion.LookRotation(vectorToTarget);
        trans.rotation = q;
        // The pitch of the 3D look rotation is reused, negated, as the 2D z angle, so the sprite
        // leans along its flight line.
        trans.eulerAngles = new Vector3(0, 0, -trans.eulerAngles.x);
        // Unity stops coroutines when the object is deactivated, so each activation has to start a
        // new check.
        StartCoroutine(CheckForOutOfScreen());
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(Tags.playerTag))
        {
            gameObject.SetActive(false);
        }
        else if (col.tag == Tags.heroAttack)
        {
            VangRa();
        }
    }

    private void VangRa()
    {
        SoundManager.soundManger.MakeHeroBatTuSound();
        vangRa = true;
        // The collider is turned off so the falling arrow can neither touch the player nor be
        // knocked again.
        box2D.enabled = false;
        rigid2D.gravityScale = 3;
        // The int overload of Random.Range excludes its max, so the x force is 400 to 599; the y
        // force uses the float overload.
        rigid2D.AddForce(new Vector2(Random.Range(400, 600), Random.Range(-100f, 200f)));
        rigid2D.AddTorque(Random.Range(400, 1000));
    }

    public void Enqueue()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator CheckForOutOfScreen()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            // The check runs every 0.2 s, not every frame. The arrow counts as gone once it is 8
            // units left of the camera or 5 units below it.
            if (trans.position.x < cameraTrans.position.x - 8 || trans.position.y < cameraTrans.position.y - 5)
            {
                Enqueue();
            }
        }
    }
}
