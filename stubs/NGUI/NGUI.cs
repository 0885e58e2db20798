/*
 * Small working replacement for the NGUI and HUDText add-ons: widgets keep their values, toggles
 * in a group switch each other off, tweens run over real time and fire onFinished, EventDelegate
 * lists call their methods, grids and scroll views keep their layout state, and Localization
 * reads a CSV TextAsset (KEY,language...). Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] private Callback _callback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { _callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (_callback != null) { _callback(); return true; }
        if (target != null && !string.IsNullOrEmpty(methodName)) return EngineHost.Call(target, methodName);
        return false;
    }
    public static void Execute(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera { get { return Camera.main; } }
}

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint { public Transform target; }
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public float alpha = 1f;
    public Color color = Color.white;
    public int width = 100, height = 100;
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = string.Empty;
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

[Serializable]
public class UISpriteData { public string name; }

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public List<string> GetListOfSprites() { return spriteList.ConvertAll(s => s.name); }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : UIWidget
{
    public float value = 1f;
    public void ForceUpdate() { }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] private bool mEnabled = true;
    public bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
    }
    protected void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            if (value && group != 0)
                foreach (GameObject go in EngineHost.Objects())
                    foreach (UIToggle t in go.GetComponents<UIToggle>())
                        if (t != this && t.group == group) t.value = false;
            mValue = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    protected void OnClick()
    {
        if (group == 0 || !value) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public UILabel label;
    public string defaultText = string.Empty;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private string mValue = string.Empty;
    public bool isSelected;

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? string.Empty;
            if (label != null) label.text = value.Length == 0 ? defaultText : value;
            if (mValue == value) return;
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
    public void Submit()
    {
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }
    protected void OnSelect(bool selected) { isSelected = selected; }
}

public class UIScrollView : MonoBehaviour
{
    public Vector3 scroll;
    public void ResetPosition() { scroll = Vector3.zero; }
    public void UpdatePosition() { }
    public void UpdateScrollbars(bool recalculateBounds) { }
    public void MoveAbsolute(Vector3 absolute) { scroll += absolute; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public void AddChild(Transform t)
    {
        t.SetParent(transform, false);
        Reposition();
    }
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float mFactor;
    private float mDirection = 1f;

    public float tweenFactor { get { return mFactor; } }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
        Update();
    }
    protected void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        mFactor = Mathf.Clamp01(mFactor + mDirection * (duration > 0f ? delta / duration : 1f));
        OnUpdate(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
    protected virtual void OnUpdate(float factor) { }
}

public class TweenAlpha : UITweener
{
    public float from = 0f, to = 1f;
    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 0f; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }
    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
}

public static class Localization
{
    static string[] mLanguages = new string[0];
    static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static int mIndex;

    public static string[] knownLanguages { get { return mLanguages; } }
    public static string language
    {
        get { return mLanguages.Length > 0 ? mLanguages[mIndex] : string.Empty; }
        set { int i = Array.IndexOf(mLanguages, value); if (i >= 0) mIndex = i; }
    }
    public static bool LoadCSV(TextAsset asset)
    {
        if (asset == null) return false;
        List<string[]> rows = new List<string[]>();
        foreach (string line in asset.text.Replace("\r", string.Empty).Split('\n'))
            if (line.Trim().Length > 0) rows.Add(splitCsv(line));
        if (rows.Count == 0) return false;
        mLanguages = new string[rows[0].Length - 1];
        Array.Copy(rows[0], 1, mLanguages, 0, mLanguages.Length);
        mDictionary.Clear();
        mIndex = 0;
        for (int i = 1; i < rows.Count; i++)
        {
            string[] values = new string[mLanguages.Length];
            for (int j = 0; j < values.Length; j++) values[j] = j + 1 < rows[i].Length ? rows[i][j + 1] : string.Empty;
            mDictionary[rows[i][0]] = values;
        }
        return true;
    }
    static string[] splitCsv(string line)
    {
        List<string> cells = new List<string>();
        System.Text.StringBuilder cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells.ToArray();
    }
    public static string Get(string key)
    {
        string[] values;
        return mDictionary.TryGetValue(key, out values) && values[mIndex].Length > 0 ? values[mIndex] : key;
    }
}

// ---------------- HUDText ----------------

public class HUDRoot : MonoBehaviour
{
    public static GameObject go;
    protected void Awake() { go = gameObject; }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera, uiCamera;
    public bool disableIfInvisible = true;
    public Vector3 offset;
    protected void Update()
    {
        if (target != null) transform.position = target.position + offset;
    }
}

public class HUDText : MonoBehaviour
{
    public class Entry { public string text; public Color color; public float time; }
    public float fadeTime = 1f;
    public readonly List<Entry> entries = new List<Entry>();

    public void Add(object obj, Color c, float stayDuration)
    {
        entries.Add(new Entry { text = obj.ToString(), color = c, time = stayDuration + fadeTime });
    }
    protected void Update()
    {
        foreach (Entry e in entries) e.time -= RealTime.deltaTime;
        entries.RemoveAll(e => e.time <= 0f);
    }
}
