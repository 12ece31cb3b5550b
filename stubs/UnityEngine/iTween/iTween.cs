// Stand-in for the iTween plug-in: MoveTo and ShakePosition run as a component on the target over the simulated clock; PutOnPath places it at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine,
        easeInOutBounce,
    }

    string type;
    float time = 1.0f;
    float delay;
    float speed;
    /// <summary>
    /// Defaults to easeInOutSine here, whereas iTween defaults to easeOutExpo.
    /// </summary>
    EaseType easeType = EaseType.easeInOutSine;
    Vector3[] path;
    Vector3 amount;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;
    float elapsed;
    bool started;
    Vector3 origin;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        args = Lower(args);
        Vector3[] nodes;
        if (args.ContainsKey("path"))
        {
            nodes = ToPoints(args["path"]);
        }
        else
        {
            nodes = new Vector3[] { ToPoint(args["position"]) };
        }
        iTween tween = Launch(target, "move");
        tween.path = nodes;
        tween.ReadArgs(args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween tween = Launch(target, "shake");
        tween.amount = amount;
        tween.time = time;
    }

    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        if (target != null && path != null && path.Length > 0)
        {
            target.transform.position = PointOnPath(path, percent);
        }
    }

    /// <summary>
    /// Runs in straight lines between nodes, with percent spread evenly by node index, unlike
    /// iTween, which follows a Catmull-Rom curve through the nodes.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1)
        {
            return path[0];
        }
        float t = Mathf.Clamp01(percent) * (path.Length - 1);
        int i = Math.Min((int)t, path.Length - 2);
        return Vector3.Lerp(path[i], path[i + 1], t - i);
    }

    static iTween Launch(GameObject target, string type)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.type == type)
            {
                running.type = null;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        return tween;
    }

    /// <summary>
    /// Only these keys are read here, so options such as looptype or islocal have no effect, unlike
    /// in iTween.
    /// </summary>
    void ReadArgs(Hashtable args)
    {
        if (args.ContainsKey("time"))
        {
            time = Convert.ToSingle(args["time"]);
        }
        if (args.ContainsKey("delay"))
        {
            delay = Convert.ToSingle(args["delay"]);
        }
        if (args.ContainsKey("easetype"))
        {
            object ease = args["easetype"];
            easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        if (args.ContainsKey("speed"))
        {
            speed = Convert.ToSingle(args["speed"]);
        }
        oncomplete = args["oncomplete"] as string;
        oncompletetarget = args["oncompletetarget"] as GameObject;
        oncompleteparams = args["oncompleteparams"];
    }

    void Update()
    {
        if (type == null)
        {
            Destroy(this);
            return;
        }
        if (delay > 0.0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!started)
        {
            Begin();
        }
        elapsed += Time.deltaTime;
        float t = time > 0.0f ? Mathf.Clamp01(elapsed / time) : 1.0f;
        Apply(t);
        if (t >= 1.0f)
        {
            if (!string.IsNullOrEmpty(oncomplete))
            {
                GameObject receiver = oncompletetarget != null ? oncompletetarget : gameObject;
                receiver.SendMessage(oncomplete, oncompleteparams, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(this);
        }
    }

    void Begin()
    {
        started = true;
        origin = transform.position;
        if (type == "move")
        {
            Vector3[] nodes = new Vector3[path.Length + 1];
            nodes[0] = origin;
            Array.Copy(path, 0, nodes, 1, path.Length);
            path = nodes;
            if (speed > 0.0f)
            {
                float length = 0.0f;
                for (int i = 1; i < path.Length; i++)
                {
                    length += Vector3.Distance(path[i - 1], path[i]);
                }
                time = length / speed;
            }
        }
    }

    void Apply(float t)
    {
        if (type == "move")
        {
            transform.position = PointOnPath(path, Ease(t));
        }
        else if (t < 1.0f)
        {
            float fade = 1.0f - t;
            transform.position = origin + new Vector3(
                amount.x * fade * UnityEngine.Random.Range(-1.0f, 1.0f),
                amount.y * fade * UnityEngine.Random.Range(-1.0f, 1.0f),
                amount.z * fade * UnityEngine.Random.Range(-1.0f, 1.0f));
        }
        else
        {
            transform.position = origin;
        }
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInOutBounce:
                return t < 0.5f ? (1.0f - Bounce(1.0f - t * 2.0f)) * 0.5f : Bounce(t * 2.0f - 1.0f) * 0.5f + 0.5f;
            default:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1.0f);
        }
    }

    static float Bounce(float t)
    {
        if (t < 1.0f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2.0f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable table = new Hashtable(args.Count);
        foreach (DictionaryEntry entry in args)
        {
            table[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        return table;
    }

    static Vector3 ToPoint(object value)
    {
        Transform t = value as Transform;
        return t != null ? t.position : (Vector3)value;
    }

    static Vector3[] ToPoints(object value)
    {
        Transform[] transforms = value as Transform[];
        if (transforms == null)
        {
            return (Vector3[])value;
        }
        Vector3[] points = new Vector3[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            points[i] = transforms[i].position;
        }
        return points;
    }
}
