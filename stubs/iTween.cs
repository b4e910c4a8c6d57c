// Replacement for the iTween tween library (written here from its callers, not its code): each
// tween is a component on the tweened object, run by the frame loop. Keys are read in any case:
// x, y, z, position, scale, rotation, time (1 s unless given), delay, easetype, looptype, islocal,
// from, to, onupdate(target), oncomplete(target), oncompleteparams; ignoretimescale changes
// nothing, as time is never scaled here. "From" tweens jump to the given value at once and return
// to where the object stood; callbacks go by SendMessage to the tweened object unless a target is
// given.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeOutBack, easeOutBounce, easeOutExpo }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Rotate, Value, Shake }

    Kind kind;
    Hashtable args;
    bool local, fixedEnds, begun, reverse;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // A trailing key with no value is dropped. iTween's own Hash logs an error for an odd
        // count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
    public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Value, false);
        t.from = new Vector3(Number(args, "from", 0), 0);
        t.to = new Vector3(Number(args, "to", 0), 0);
        t.fixedEnds = true;
    }

    static float Number(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

    static iTween Launch(GameObject target, Hashtable args, Kind kind, bool fromTween)
    {
        // A new tween is only added beside any tween already on the object and never stops it.
        // iTween itself ends an older tween of the same kind on that object when a new one starts.
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
        t.time = Number(args, "time", 1);
        t.delay = Number(args, "delay", 0);
        // Only enum values are read. An easetype or looptype given as a name string falls back to
        // easeOutExpo or none, unlike iTween, which also accepts names.
        t.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
        t.loop = args["looptype"] is LoopType l ? l : LoopType.none;
        if (fromTween)
        {
            t.to = t.Read();
            t.from = t.Target(t.to);
            t.Write(t.from);
            t.fixedEnds = true;
        }
        return t;
    }

    Vector3 Read()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Scale: return tr.localScale;
            case Kind.Rotate: return local ? tr.localEulerAngles : tr.eulerAngles;
            default: return local ? tr.localPosition : tr.position;
        }
    }

    void Write(Vector3 v)
    {
        Transform tr = transform;
        if (kind == Kind.Scale) tr.localScale = v;
        else if (kind == Kind.Rotate && local) tr.localEulerAngles = v;
        else if (kind == Kind.Rotate) tr.eulerAngles = v;
        else if (local) tr.localPosition = v;
        else tr.position = v;
    }

    // The value the tween heads for: the named whole value, then any x, y or z given.
    Vector3 Target(Vector3 here)
    {
        Vector3 v = kind == Kind.Shake ? Vector3.zero : here;
        object whole = args[kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation"];
        if (whole is Transform tr) v = kind == Kind.Move ? tr.position : kind == Kind.Scale ? tr.localScale : tr.eulerAngles;
        else if (whole is Vector3 given) v = given;
        return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay - 1e-4f) return;
        if (!begun)
        {
            begun = true;
            if (!fixedEnds)
            {
                from = Read();
                to = Target(from);
            }
        }
        float p = time <= 0 || elapsed - delay >= time - 1e-4f ? 1 : (elapsed - delay) / time;
        float e = Ease(ease, reverse ? 1 - p : p);
        if (kind == Kind.Value) Send("onupdate", from.x + (to.x - from.x) * e);
        else if (kind == Kind.Shake)
            Write(p >= 1 ? from : from + new Vector3(Jitter(to.x), Jitter(to.y), Jitter(to.z)) * (1 - p));
        else if (kind == Kind.Rotate)
            Write(new Vector3(Turn(from.x, to.x, e), Turn(from.y, to.y, e), Turn(from.z, to.z, e)));
        else Write(from + (to - from) * e);
        if (p < 1) return;
        Send("oncomplete", args["oncompleteparams"]);
        if (loop == LoopType.none) Destroy(this);
        else
        {
            elapsed = delay;
            reverse = loop == LoopType.pingPong && !reverse;
        }
    }

    static float Jitter(float amount) { return UnityEngine.Random.Range(-amount, amount); }

    // Turns the short way round, as angles wrap at 360.
    static float Turn(float a, float b, float t) { return a + ((b - a) % 360 + 540) % 360 * t - 180 * t; }

    void Send(string callback, object value)
    {
        if (!(args[callback] is string method)) return;
        GameObject target = args[callback + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    static float Ease(EaseType type, float x)
    {
        switch (type)
        {
            case EaseType.linear: return x;
            case EaseType.easeInSine: return 1 - Mathf.Cos(x * Mathf.PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(x * Mathf.PI / 2);
            case EaseType.easeInOutSine: return (1 - Mathf.Cos(x * Mathf.PI)) / 2;
            case EaseType.easeOutBack: x -= 1; return x * x * (2.70158f * x + 1.70158f) + 1;
            case EaseType.easeOutBounce:
                if (x < 1 / 2.75f) return 7.5625f * x * x;
                if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
                if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
                x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
            default: return x >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * x);
        }
    }
}
