/*
 * Drives a pooled bomb that is held on a holder, released under gravity, and then either deals
 * damage or homes in above a boss. Generating parks it on a holder as a kinematic body. Drop
 * detaches it and gives it physics, its collider and a sideways velocity. A trigger contact with
 * the player or a boss applies damage, shows a reusable blast effect and deactivates the bomb.
 * Contact with layer 12 turns gravity off and makes Update steer the bomb toward a point above
 * boss3Trans.
 */
using UnityEngine;

public class BomBoss3 : MonoBehaviour
{
    public float speed;
    private Transform trans;
    public GameObject boomEffect;
    private GameObject initedEffect;
    [HideInInspector] public StickHero stickHero;
    public int damage;
    /// <summary>
    /// Set on the first damaging contact; both damage branches return early while it is true, and
    /// only EnableHit clears it.
    /// </summary>
    private bool hit;
    private Rigidbody2D rigid2D;
    private Vector3 destBom;
    private Boss3 boss3;
    [HideInInspector] public Transform boss3Trans;
    [HideInInspector] public GameController gameController;

    private Animator anim;
    private CircleCollider2D circleCollider;
    private bool batLai;

    [SerializeField] private GameObject child;

    private void Awake()
    {
        rigid2D = GetComponent<Rigidbody2D>();
        trans = transform;
        anim = GetComponent<Animator>();
        circleCollider = GetComponent<CircleCollider2D>();
    }

    private void Start()
    {
        if (boomEffect)
        {
            // Each bomb gets one blast effect, created once and then moved and shown again on each
            // hit instead of being spawned anew.
            initedEffect = Instantiate(boomEffect) as GameObject;
            initedEffect.SetActive(false);
        }
    }

    private void Update()
    {
        if (batLai)
        {
            BatLai();
        }
    }

    private void OnEnable()
    {
        batLai = false;
        hit = false;
        // Gravity is restored here because a layer-12 contact sets it to zero for the homing
        // phase.
        rigid2D.gravityScale = 5;
        if (initedEffect)
        {
            initedEffect.SetActive(false);
        }
    }

    private void EnableHit()
    {
        hit = false;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(Tags.playerTag))
        {
            // The sound plays before the hit check, so repeated contacts still make the sound
            // without dealing damage again.
            SoundManager.soundManger.MakeBomBoss3Fire();
            if (hit)
                return;
            hit = true;
            stickHero.ChangeHealthValue(damage);
            initedEffect.transform.position = trans.position;
            initedEffect.SetActive(true);
            Enqueue();
        }
        else if (col.CompareTag(Tags.boss3))
        {
            SoundManager.soundManger.MakeBomBoss3Fire();
            if (hit)
                return;
            // The Boss3 component is cached from the first boss contact, and later hits reuse it.
            if (!boss3)
            {
                boss3 = col.GetComponent<Boss3>();
                boss3.Hit(-damage);
            }
            else
            {
                boss3.Hit(-damage);
            }
            hit = true;
            initedEffect.transform.position = trans.position;
            initedEffect.SetActive(true);
            Enqueue();
        }
        else if (col.gameObject.layer == 12)
        {
            rigid2D.gravityScale = 0;
            batLai = true;
        }
    }

    private void OnBecameInvisible()
    {
        Enqueue();
    }

    private void BatLai()
    {
        // The target is recomputed every frame, 2 units above and 0.5 units left of the boss, so
        // the bomb follows the boss as it moves. The bomb moves at 15 times speed per second.
        destBom = boss3Trans.position + Vector3.up * 2 + Vector3.left * 0.5f;
        trans.position = Vector3.MoveTowards(trans.position, destBom, 15 * speed * Time.deltaTime);
    }

    public void Drop()
    {
        trans.parent = null;
        // Released from the holder, the bomb keeps its world position and starts moving at speed
        // units per second along x.
        rigid2D.isKinematic = false;
        child.SetActive(true);
        circleCollider.enabled = true;
        anim.SetTrigger(gameController.hash.dropBom);
        rigid2D.velocity = new Vector2(speed, 0);
    }

    public void Generating(GameObject obj)
    {
        trans.parent = obj.transform;
        trans.position = obj.transform.position;
        gameObject.SetActive(true);
        // The body is kinematic while held, so gravity does not pull the bomb off the holder.
        rigid2D.isKinematic = true;
    }

    public void Enqueue()
    {
        child.SetActive(false);
        circleCollider.enabled = false;
        trans.localScale = Vector3.zero;
        gameObject.SetActive(false);
    }
}
