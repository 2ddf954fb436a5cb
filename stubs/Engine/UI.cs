// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems)
// and its Social API over a local platform (UnityEngine.SocialPlatforms). Plain: nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        // As in the engine, the fill stays between 0 and 1.
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        /// <summary>
        /// This does nothing here. Unity's SetNativeSize resizes the image's RectTransform to the
        /// size of its sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The local platform behind Social: it keeps each board's reported scores.
    public static class Local
    {
        public static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!SocialPlatforms.Local.boards.TryGetValue(board, out var scores))
                SocialPlatforms.Local.boards[board] = scores = new List<long>();
            scores.Add(score);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (var board in SocialPlatforms.Local.boards)
                Debug.Log("  " + board.Key + ": " + string.Join(", ", board.Value));
        }
    }
}
