/*
 * Creates scene content in code instead of from scene files: named objects placed on the z = 0
 * plane, UI objects with a RectTransform, components added through Add, colliders, sprite sizes,
 * animator controllers, placeholder audio clips and reflected field values. Label, Img and Button
 * call UI and then Add, and Add runs the caller's init callback straight after AddComponent, so
 * values are in place before any helper returns. Fields sets instance fields by name, public or
 * not, and Sounds gives a SoundManager a named clip for each field it lists.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// What the engine's scene files would hold, made in code: objects, UI pieces, placeholder
// sounds and the fields the editor would set.
static class Build
{
    /// <summary>
    /// Attaches the new object under parent only when one is given, so with no parent (x, y) is a
    /// world position; z is always 0, and the active state is applied last.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// With a null init the component keeps its defaults; otherwise init runs on the new component
    /// before it is returned, which lets callers set values inline.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Unlike Obj, the parent is required and only x can be chosen; y and z stay 0.
    /// </summary>
    public static GameObject UI(string name, Transform parent, bool active = true, float x = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "", bool active = true) =>
        Add<Text>(UI(name, parent, active), t => t.text = text);

    public static Image Img(string name, Transform parent, bool active = true) => Add<Image>(UI(name, parent, active));

    /// <summary>
    /// The Image is added before the Button on the same object, and onClick gets the given action
    /// as its listener.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var go = UI(name, parent, active);
        Add<Image>(go);
        var button = Add<Button>(go);
        button.onClick.AddListener(onClick);
        return button;
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float ox = 0, float oy = 0) =>
        Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.offset = new Vector2(ox, oy); b.isTrigger = trigger; });

    public static SpriteRenderer Sprite(GameObject go, float w, float h) => Add<SpriteRenderer>(go, r => r.size = new Vector2(w, h));

    /// <summary>
    /// Each call makes a fresh controller and Animator on go, and returns the controller so callers
    /// can chain On and While calls on it.
    /// </summary>
    public static RuntimeAnimatorController Clips(GameObject go)
    {
        var controller = new RuntimeAnimatorController();
        Add<Animator>(go).runtimeAnimatorController = controller;
        return controller;
    }

    public static GameObject Child(GameObject go, string name) => go.transform.Find(name).gameObject;

    /// <summary>
    /// Length in samples is seconds times 44100, mono at 44100 Hz; 90 seconds gives 3,969,000
    /// samples, and the cast drops any fraction of a sample.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static AudioClip[] Clips(string name, int count, float seconds = 1)
    {
        var clips = new AudioClip[count];
        // Names count from 1, so Clips("multiKill", 5) makes "multiKill 1" to "multiKill 5".
        for (int i = 0; i < count; i++) clips[i] = Clip(name + " " + (i + 1), seconds);
        return clips;
    }

    // Sets the serialized fields that the editor would, private ones included.
    public static void Fields(object target, object values)
    {
        // Each property name of the anonymous values object must match a field on target or one of
        // its base types.
        foreach (var p in values.GetType().GetProperties())
        {
            FieldInfo f = null;
            // The walk up BaseType is needed because GetField with NonPublic does not return
            // private fields declared on a base class.
            for (var t = target.GetType(); f == null && t != null; t = t.BaseType)
                f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A property with no matching field throws MissingFieldException; fields set by
            // earlier properties in the loop keep their new values.
            if (f == null) throw new MissingFieldException(target.GetType().Name, p.Name);
            f.SetValue(target, p.GetValue(values));
        }
    }

    public static SoundManager Sounds(GameObject go)
    {
        Add<AudioSource>(go);
        return Add<SoundManager>(go, s =>
        {
            // Each slot gets a one-second clip named after its field, except the five multi-kill
            // clips and the two 90-second gameplay tracks.
            s.heroJump = Clip("heroJump"); s.heroHurt = Clip("heroHurt"); s.heroTransform = Clip("heroTransform");
            s.heroTakeEnergyBox = Clip("heroTakeEnergyBox"); s.multiKillSound = Clips("multiKill", 5);
            s.heroDieSound = Clip("heroDie"); s.heroHitSound = Clip("heroHit"); s.heroBatTu = Clip("heroBatTu");
            s.pressButton = Clip("pressButton"); s.enemyHit = Clip("enemyHit"); s.enemyShoot = Clip("enemyShoot");
            s.enemyAttack = Clip("enemyAttack"); s.boss1Attack = Clip("boss1Attack"); s.boss1Laugh = Clip("boss1Laugh");
            s.boss1Die = Clip("boss1Die"); s.boss2Attack = Clip("boss2Attack"); s.boss2Laugh = Clip("boss2Laugh");
            s.boss2Die = Clip("boss2Die"); s.boss3Die = Clip("boss3Die"); s.boss3Laugh = Clip("boss3Laugh");
            s.bomBoss3Fire = Clip("bomBoss3Fire"); s.takeCoin = Clip("takeCoin"); s.upgradeSucceed = Clip("upgradeSucceed");
            s.questCompleted = Clip("questCompleted"); s.gamePlayMusic = Clips("gameplayMusic", 2, 90);
        });
    }

    public static Camera MainCamera(float size)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        // A z of -10 puts the camera in front of the z = 0 plane where Obj places everything;
        // orthographicSize is half the visible height.
        go.transform.position = new Vector3(0, 0, -10);
        return Add<Camera>(go, c => c.orthographicSize = size);
    }
}
