// Stand-in for the iTween tweening library: each tween is a component on its target that moves or
// scales it, or drives a value, over time in the engine's loop, and calls back by method name. A
// From tween puts its target at the start at once and ends where the target stood.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only five of iTween's ease types and two of its three loop types exist here; iTween also has
    /// a plain loop.
    /// </summary>
    public enum EaseType { linear, spring, easeOutSine, easeOutBack, easeOutElastic }
    public enum LoopType { none, pingPong }

    enum Mode { To, From, By }

    Hashtable args;
    string kind;
    Vector3 from, to;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    bool local, unscaled;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i].ToString().ToLower()] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", Mode.To); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", Mode.From); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", Mode.By); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", Mode.To); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", Mode.From); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", Mode.By); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", Mode.To); }

    /// <summary>Stops every tween on target at once.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    static void Launch(GameObject target, Hashtable args, string kind, Mode mode)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.kind = kind;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        // iTween's own default ease is easeOutExpo; here a tween with no easetype runs linear.
        tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.local = args.Contains("islocal") && (bool)args["islocal"];
        tween.unscaled = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
        if (kind == "value")
        {
            // Only numbers are read for from and to here; iTween's ValueTo also tweens vectors,
            // colours and rects.
            tween.from = new Vector3(Number(args, "from", 0), 0);
            tween.to = new Vector3(Number(args, "to", 0), 0);
            return;
        }
        Vector3 now = tween.Get();
        float none = mode == Mode.By && kind == "scale" ? 1 : 0;
        Vector3 given = mode == Mode.By ? new Vector3(none, none, none) : now;
        given = new Vector3(Number(args, "x", given.x), Number(args, "y", given.y), Number(args, "z", given.z));
        tween.from = mode == Mode.From ? given : now;
        tween.to = mode == Mode.To ? given : mode == Mode.From ? now : kind == "move" ? now + given : Vector3.Scale(now, given);
        if (mode == Mode.From) tween.Set(given);
    }

    Vector3 Get()
    {
        if (kind == "scale") return transform.localScale;
        return local ? transform.localPosition : transform.position;
    }

    void Set(Vector3 v)
    {
        if (kind == "scale") transform.localScale = v;
        else if (local) transform.localPosition = v;
        else transform.position = v;
    }

    void Update()
    {
        float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            return;
        }
        elapsed += dt;
        float p = time > 0 ? elapsed / time : 1;
        bool done = loop == LoopType.none && p >= 1;
        p = loop == LoopType.pingPong ? 1 - Math.Abs(Mathf.Repeat(p, 2) - 1) : Math.Min(p, 1);
        Vector3 v = Vector3.LerpUnclamped(from, to, Ease(p));
        if (kind == "value") gameObject.SendMessage((string)args["onupdate"], v.x);
        else Set(v);
        if (!done) return;
        enabled = false;
        Destroy(this);
        if (args.Contains("oncomplete"))
        {
            GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"]);
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2);
            case EaseType.easeOutBack: p -= 1; return p * p * (2.70158f * p + 1.70158f) + 1;
            case EaseType.easeOutElastic: return p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p) * Mathf.Cos(p * 6 * Mathf.PI);
            case EaseType.spring: return 1 - Mathf.Cos(p * 2.5f * Mathf.PI) * (1 - p) * (1 - p);
            default: return p;
        }
    }
}
