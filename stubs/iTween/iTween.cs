// Stand-in for iTween, the tweening component: ValueTo / MoveTo / ScaleTo run on the engine
// stand-in's clock, call "onupdate" / "oncomplete" by name, and end on their target values;
// PutOnPath / PointOnPath place on a smooth curve through the path's points.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// iTween.EaseType has many more curves; any other name given as "easetype" makes Enum.Parse in
    /// Launch throw here.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeInOutQuad,
        easeOutSine,
        easeInOutCubic,
    }

    private enum Kind { Value, Move, Scale }

    private Kind kind;
    private Hashtable args;
    private float duration;
    private float delay;
    private float elapsed;
    private EaseType ease;
    private bool isLocal;
    private Vector3 fromVector;
    private Vector3 toVector;
    private bool started;

    /// <summary>Keys and values in turn: "time", 1f, "onupdate", "Name" ...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd count drops the last key here, while iTween logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Counts from "from" to "to", handing each step to "onupdate" (an int when both ends are ints).</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    /// <summary>Moves to "position" (local when "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Scales to "x", "y", "z" (each left as it is when not given).</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Stops every tween on the object where it is.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }

    public static void PutOnPath(GameObject target, Transform[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }

    public static void PutOnPath(Transform target, Transform[] path, float percent)
    {
        target.position = PointOnPath(path, percent);
    }

    /// <summary>The point at percent (0..1) of a Catmull-Rom curve through the path's points.</summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        if (path.Length == 1)
            return path[0].position;
        int segments = path.Length - 1;
        float t = Math.Max(0f, Math.Min(1f, percent)) * segments;
        int i = Math.Min((int)t, segments - 1);
        float u = t - i;
        // End control points repeat the first and last points here, while iTween mirrors the
        // neighbouring point past each end, so the curve near the ends differs.
        Vector3 p0 = path[Math.Max(i - 1, 0)].position;
        Vector3 p1 = path[i].position;
        Vector3 p2 = path[i + 1].position;
        Vector3 p3 = path[Math.Min(i + 2, segments)].position;
        return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    /// <summary>Draws the curve as debug lines.</summary>
    public static void DrawPath(Transform[] path, Color color)
    {
        const int steps = 20;
        Vector3 previous = PointOnPath(path, 0f);
        for (int s = 1; s <= steps * path.Length; s++)
        {
            Vector3 next = PointOnPath(path, (float)s / (steps * path.Length));
            // iTween's DrawPath draws with Gizmos, while this stub uses Debug.DrawLine.
            Debug.DrawLine(previous, next, color);
            previous = next;
        }
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        // Without "easetype" the tween is linear here, while iTween defaults to easeOutExpo.
        tween.ease = args.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString()) : EaseType.linear;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
    }

    private void Begin()
    {
        started = true;
        if (kind == Kind.Move)
        {
            fromVector = isLocal ? transform.localPosition : transform.position;
            // Only a Vector3 works here, while iTween's MoveTo also takes a Transform.
            toVector = (Vector3)args["position"];
        }
        else if (kind == Kind.Scale)
        {
            fromVector = transform.localScale;
            toVector = new Vector3(
                args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : fromVector.x,
                args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : fromVector.y,
                args.ContainsKey("z") ? Convert.ToSingle(args["z"]) : fromVector.z);
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        if (!started)
            Begin();

        float percent = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
        Apply(Ease(ease, percent));

        if (percent >= 1f)
        {
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
            {
                GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }

    /// <summary>
    /// Move and scale tweens never call "onupdate" here, and no kind calls "onstart", while iTween
    /// calls both.
    /// </summary>
    private void Apply(float eased)
    {
        if (kind == Kind.Value)
        {
            object from = args["from"];
            object to = args["to"];
            float start = Convert.ToSingle(from);
            float value = start + (Convert.ToSingle(to) - start) * eased;
            // iTween casts int arguments to float, so its "onupdate" gets a float where this stub
            // passes an int.
            object step = (from is int && to is int) ? (object)(int)Math.Round(value) : value;
            if (args.ContainsKey("onupdate"))
            {
                GameObject target = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
                target.SendMessage((string)args["onupdate"], step);
            }
        }
        else
        {
            Vector3 value = fromVector + (toVector - fromVector) * eased;
            if (kind == Kind.Scale)
                transform.localScale = value;
            else if (isLocal)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}
