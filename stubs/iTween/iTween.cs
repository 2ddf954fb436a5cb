// Replacement for the iTween tween library: Hash and ValueTo, the members the game calls. A
// ValueTo runs a value from "from" to "to" over "time" seconds of scaled time and sends it each
// frame to the target's "onupdate" method, the last time exactly "to". Not the library's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float from, to, time, elapsed;
    object last;
    string onUpdate;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.last = args["to"];
        tween.to = Convert.ToSingle(tween.last);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.onUpdate = (string)args["onupdate"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            gameObject.SendMessage(onUpdate, last);
            Destroy(this);
            return;
        }
        gameObject.SendMessage(onUpdate, from + (to - from) * elapsed / time);
    }
}
