// Replacement of iTween, which no registry serves: MoveTo (a hashtable with a path of Transforms or points
// or a position, "speed" or "time", "easetype", "looptype", "movetopath", "orienttopath"; or a point and a
// time), Pause, Resume and EaseType, written from the scripts' calls. The object really moves in Update
// along the path at even speed (straight lines between the points, where iTween bends a curve through them).
// As in iTween, a MoveTo with the same arguments as the running one is ignored (scripts call it each frame),
// different ones replace it; a finished move removes itself, a loop starts over.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo }

    Hashtable args;
    Vector3[] points;
    float length, time, elapsed;
    EaseType ease;
    bool loop, orient;

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        MoveTo(target, new Hashtable { ["position"] = position, ["time"] = time });

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLower()] = e.Value;
        var old = target.GetComponent<iTween>();
        if (old != null && old.args.Count == a.Count && a.Keys.Cast<object>().All(k => Equals(old.args[k], a[k]))) return;
        if (old != null) Destroy(old);
        var points = (a["path"] as Transform[])?.Select(t => t.position).ToList() ?? (a["path"] as Vector3[])?.ToList()
            ?? new[] { (Vector3)a["position"] }.ToList();
        if (a["path"] == null || !(a["movetopath"] is false)) points.Insert(0, target.transform.position);
        var tween = target.AddComponent<iTween>();
        tween.args = a;
        tween.points = points.ToArray();
        for (int i = 1; i < points.Count; i++) tween.length += Vector3.Distance(points[i - 1], points[i]);
        tween.time = a["speed"] != null ? tween.length / Convert.ToSingle(a["speed"]) : a["time"] != null ? Convert.ToSingle(a["time"]) : 1;
        tween.ease = a["easetype"] == null ? EaseType.easeOutExpo : (EaseType)Enum.Parse(typeof(EaseType), a["easetype"].ToString());
        tween.loop = a["looptype"]?.ToString() == "loop";
        tween.orient = a["orienttopath"] is true;
    }

    public static void Pause(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) t.enabled = false;
    }

    public static void Resume(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) t.enabled = true;
    }

    void Update()
    {
        elapsed = Mathf.Min(elapsed + Time.deltaTime, time);
        float k = elapsed >= time ? 1 : ease == EaseType.linear ? elapsed / time : 1 - (float)Math.Pow(2, -10 * elapsed / time);
        Vector3 p = PointAt(k);
        if (orient) transform.LookAt(p);
        transform.position = p;
        if (elapsed < time) return;
        if (loop) elapsed = 0;
        else Destroy(this);
    }

    Vector3 PointAt(float k)
    {
        float d = k * length;
        for (int i = 1; i < points.Length; i++)
        {
            float s = Vector3.Distance(points[i - 1], points[i]);
            if (d <= s) return Vector3.Lerp(points[i - 1], points[i], s > 0 ? d / s : 1);
            d -= s;
        }
        return points[points.Length - 1];
    }
}
