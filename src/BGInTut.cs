/*
 * Scrolls a background piece along x by speed each frame. Once it is no longer seen by any camera,
 * it jumps ahead by two offsetX widths so the pieces keep looping.
 */
using System.Collections;
using UnityEngine;

public class BGInTut : MonoBehaviour
{

    public float speed;
    [HideInInspector]
    public float originSpeed;

    Vector3 position;
    Transform trans;
    public float offsetX;



    protected virtual void Awake()
    {
        trans = transform;
    }

    void Start()
    {
        originSpeed = speed;

    }


    void Update()
    {
        position = trans.position;
        position.x += speed * Time.deltaTime;
        trans.position = position;
    }



    private void OnBecameInvisible()
    {
        trans.position = new Vector3(trans.position.x + 2 * offsetX, trans.position.y, trans.position.z);
    }

    public IEnumerator SlowDownBG()
    {




        // Only runs while speed is negative. The step is an eighth of the start value, so -4 rises
        // by 0.5 every 0.2 s and reaches 0 after 8 steps.
        float deltaSpeed = speed / 8;
        while (speed < 0)
        {

            speed -= deltaSpeed;
            if (speed > 0)
            {
                speed = 0;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }
}
