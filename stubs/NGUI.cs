// Stand-in for NGUI, the UI library: widgets keep what the game sets; TweenPosition really moves on real time.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UISprite : MonoBehaviour { public string spriteName; public void MakePixelPerfect() { } }
public class UISlicedSprite : UISprite { }
public class UISlider : MonoBehaviour { public int numberOfSteps; public float sliderValue; }
public class UIImageButton : MonoBehaviour { public UISprite target; }
public class UIInput : MonoBehaviour
{
    public string text = "";

    // What the player types, as NGUI's UICamera hands it on.
    void OnInput(string input) { text += input; }
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float factor, last;
    int dir = 1;

    void OnEnable() { last = Time.realtimeSinceStartup; }

    public void Play(bool forward) { dir = forward ? 1 : -1; enabled = true; }

    // Places the tween at factor f (0 = from, 1 = to) without playing.
    public void Sample(float f) { factor = f; transform.localPosition = Vector3.Lerp(from, to, f); }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        Sample(Mathf.Clamp(factor + dir * (duration > 0 ? (now - last) / duration : 1), 0f, 1f));
        last = now;
        if (factor != (dir > 0 ? 1 : 0)) return;
        enabled = false;
        if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
    }
}

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget, eventReceiver;
    public string callWhenFinished;

    public void Play(bool forward)
    {
        TweenPosition t = (tweenTarget ? tweenTarget : gameObject).GetComponent<TweenPosition>();
        if (!t) return;
        t.eventReceiver = eventReceiver;
        t.callWhenFinished = callWhenFinished;
        t.Play(forward);
    }
}
