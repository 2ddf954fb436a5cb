/*
 * Moves a tutorial companion through three states each frame: flying in beside the hero, hovering
 * around random points near the hero, and flying off toward the camera's upper right. Targets are
 * recomputed from the live hero and camera transforms every frame, so the angel follows them as
 * they move. OnEnable restarts the fly-in from off-screen left.
 */
using UnityEngine;

public class AngelInTut : MonoBehaviour
{
    private Transform trans; //cache transform
    public StickInTut stickInTut;
    public Transform heroTrans;
    Vector3 dest;
    public float speed;

    /// <summary>
    /// Set to APPEAR by OnEnable and Appear, to IDLE when the fly-in arrives, and to DISAPPEAR only
    /// by Disappear.
    /// </summary>
    public AngelInTutState angelState;
    public float appearSpeed;
    public float idleSpeed;
    public float disappearSpeed;
    public Transform cameraTrans;
    private Animator anim;
    public HashIDs hash;

	private void Awake()
	{
        trans = transform;
        anim = GetComponent<Animator>();
	}
	// Update is called once per frame
	void Update()
    {
        switch (angelState)
        {
            case AngelInTutState.APPEAR:

                anim.SetTrigger(hash.angelFly);
                // The target is 1.2 left of and 2 above the hero at fixed z 2. MoveTowards never
                // overshoots, so the 0.1 arrival check below is reached.
                trans.position = Vector3.MoveTowards(trans.position, new Vector3(heroTrans.position.x - 1.2f, heroTrans.position.y + 2, 2), appearSpeed * Time.deltaTime);

                if ((trans.position - new Vector3(heroTrans.position.x - 1.2f, heroTrans.position.y + 2, 2)).magnitude < 0.1f)
                {
                    angelState = AngelInTutState.IDLE;




                    anim.SetTrigger(hash.angelIdle);

                    // The hover offset has x in [-1, 0], y in [1, 3] and z 0, so the hover target
                    // keeps the hero's depth. For example, (-0.5, 2, 0) sits half a unit left of
                    // and two above the hero.
                    dest = new Vector3(Random.Range(-1f, 0), Random.Range(1f, 3), 0);
                }



                break;
            case AngelInTutState.IDLE:
                anim.SetTrigger(hash.angelIdle);
                trans.position = Vector3.MoveTowards(trans.position, heroTrans.position + dest, idleSpeed * Time.deltaTime);

                if ((trans.position - (heroTrans.position + dest)).magnitude < 0.1f)
                {
                    // A new hover point is picked once within 0.1 of the old one, which gives a
                    // wandering motion.
                    dest = new Vector3(Random.Range(-1f, 0), Random.Range(1f, 3), 0);
                }

                break;
            case AngelInTutState.DISAPPEAR:

                anim.SetTrigger(hash.angelFly);
                trans.position = Vector3.MoveTowards(trans.position, new Vector3(cameraTrans.position.x + 5, cameraTrans.position.y + 5, 2), disappearSpeed * Time.deltaTime);
                break;
        }



    }


    void OnEnable()
    {
        angelState = AngelInTutState.APPEAR;
        // Starts 8 left of and 1 below the camera. Awake runs before OnEnable, so trans is already
        // set.
        trans.position = cameraTrans.position + Vector3.left * 8 + Vector3.down * 1;



    }

    public void Appear()
    {
        anim.SetTrigger(hash.angelFly);
        angelState = AngelInTutState.APPEAR;
    }

    public void Disappear()
    {
        anim.SetTrigger(hash.angelFly);
        angelState = AngelInTutState.DISAPPEAR;
    }
}
