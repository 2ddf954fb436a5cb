using UnityEngine;

/// <summary>
/// A scrolling background piece of the run. Its speed follows the hero's: originSpeed is set for
/// a hero running at heroSpeed.
/// </summary>
public class Midground : BGInTut
{
    public float heroSpeed = 5;

    protected override void Awake()
    {
        base.Awake();
        GameObject.FindGameObjectWithTag(Tags.gcTag).GetComponent<GameController>().bgQueue.Enqueue(gameObject);
    }

    public void UpdateSpeed(float currentHeroSpeed)
    {
        speed = originSpeed * currentHeroSpeed / heroSpeed;
    }
}
