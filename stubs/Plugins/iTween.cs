// Stand-in for the iTween tweening plug-in: the calls the game makes. Each tween is a component on
// its object that runs over its time after its delay, in scaled time unless it ignores the time
// scale, until done or stopped; every ease is linear here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeOutBack, easeInBack, easeOutElastic }
    public enum LoopType { none, pingPong }

    Vector3 from, to;
    Action<Vector3> apply;
    float time, delay, elapsed;
    bool unscaled;
    LoopType loop;

    /// <summary>Keys in any case; numbers as int, float or double.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i].ToString().ToLower()] = args[i + 1];
        return hash;
    }

    static float Num(Hashtable h, string key, float otherwise) => h.Contains(key) ? Convert.ToSingle(h[key]) : otherwise;

    static Vector3 Target(Hashtable h, Vector3 current) => h["position"] is Vector3 p ? p :
        new Vector3(Num(h, "x", current.x), Num(h, "y", current.y), Num(h, "z", current.z));

    static void Tween(GameObject target, Hashtable h, Vector3 from, Vector3 to, Action<Vector3> apply)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = from;
        tween.to = to;
        tween.apply = apply;
        tween.time = Num(h, "time", 1);
        tween.delay = Num(h, "delay", 0);
        tween.unscaled = h["ignoretimescale"] is true;
        tween.loop = h["looptype"] is LoopType l ? l : LoopType.none;
    }

    public static void MoveTo(GameObject target, Hashtable h)
    {
        Transform t = target.transform;
        Tween(target, h, t.position, Target(h, t.position), v => t.position = v);
    }

    public static void MoveFrom(GameObject target, Hashtable h)
    {
        Transform t = target.transform;
        Vector3 to = t.position;
        t.position = Target(h, to);
        Tween(target, h, t.position, to, v => t.position = v);
    }

    public static void ScaleFrom(GameObject target, Hashtable h)
    {
        Transform t = target.transform;
        Vector3 to = t.localScale;
        t.localScale = h["scale"] is Vector3 s ? s : new Vector3(Num(h, "x", to.x), Num(h, "y", to.y), Num(h, "z", to.z));
        Tween(target, h, t.localScale, to, v => t.localScale = v);
    }

    public static void RotateTo(GameObject target, Hashtable h)
    {
        Transform t = target.transform;
        Vector3 from = t.localEulerAngles;
        // Only x is read here, while iTween's RotateTo also takes y, z and a whole rotation; this
        // stub leaves y and z as they were.
        Tween(target, h, from, new Vector3(Num(h, "x", from.x), from.y, from.z), v => t.localEulerAngles = v);
    }

    /// <summary>Amounts in whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable h)
    {
        Transform t = target.transform;
        Vector3 from = t.localEulerAngles;
        // Only z is read here, while iTween's RotateBy also turns by x and y amounts.
        Tween(target, h, from, from + new Vector3(0, 0, Num(h, "z", 0) * 360), v => t.localEulerAngles = v);
    }

    /// <summary>Hands each value, a boxed float, to the "onupdate" Action&lt;object&gt;.</summary>
    public static void ValueTo(GameObject target, Hashtable h)
    {
        var onUpdate = (Action<object>)h["onupdate"];
        Tween(target, h, new Vector3(Num(h, "from", 0), 0), new Vector3(Num(h, "to", 1), 0), v => onUpdate(v.x));
    }

    public static void Stop(GameObject target)
    {
        while (target.GetComponent<iTween>() is iTween tween) Destroy(tween);
    }

    void Update()
    {
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float p = (elapsed - delay) / time;
        if (p < 0) return;
        if (loop == LoopType.pingPong) p = 1 - Math.Abs(p % 2 - 1);
        else if (p >= 1)
        {
            apply(to);
            Destroy(this);
            return;
        }
        apply(Vector3.Lerp(from, to, p));
    }
}
