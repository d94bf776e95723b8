// Stand-in for the iTween tweening asset: MoveTo and RotateTo move the object over "time" seconds
// on the frame loop (linear or ease-in-out-quad), then send "onComplete" to "onCompleteTarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Hashtable args;
    bool rotate;
    float elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.rotate = rotate;
        tween.from = tween.Current;
        tween.to = tween.from;
        if (args.ContainsKey("x")) tween.to.x = System.Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) tween.to.y = System.Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) tween.to.z = System.Convert.ToSingle(args["z"]);
    }

    bool IsLocal => args.ContainsKey("islocal") && (bool)args["islocal"];

    Vector3 Current
    {
        get
        {
            if (rotate) return IsLocal ? transform.localEulerAngles : transform.eulerAngles;
            return IsLocal ? transform.localPosition : transform.position;
        }
        set
        {
            if (rotate) { if (IsLocal) transform.localEulerAngles = value; else transform.eulerAngles = value; }
            else if (IsLocal) transform.localPosition = value; else transform.position = value;
        }
    }

    void Update()
    {
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        // Linear unless easetype holds the EaseType value easeInOutQuad, so a missing easetype or
        // one given by name runs linear; iTween itself defaults to easeOutExpo and accepts ease
        // names as strings.
        float eased = args["easetype"] is EaseType e && e == EaseType.easeInOutQuad
            ? (t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t)) : t;
        Current = rotate ? new Vector3(Mathf.LerpAngle(from.x, to.x, eased), Mathf.LerpAngle(from.y, to.y, eased), Mathf.LerpAngle(from.z, to.z, eased))
                         : Vector3.Lerp(from, to, eased);
        if (t < 1f) return;
        Destroy(this);
        GameObject target = args["onCompleteTarget"] as GameObject ?? gameObject;
        if (args["onComplete"] is string method) target.SendMessage(method);
    }
}
