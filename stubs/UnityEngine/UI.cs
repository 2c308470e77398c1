// Stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement: only the members that src/
// calls. Unity is an engine and is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool IsActive() { return isActiveAndEnabled; }

        // Sets the colour at once.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            m_Color = targetColor;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite ?? m_Sprite; }
            set { m_OverrideSprite = value; }
        }
    }

    public class Slider : Behaviour
    {
        [SerializeField] private float m_Value;

        // Kept within 0..1, the default range.
        public float value
        {
            get { return m_Value; }
            set { m_Value = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class Button : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public bool IsInteractable() { return m_Interactable; }

        /// <summary>
        /// Listeners can only be added here, whereas Unity's event can also remove them.
        /// </summary>
        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (Action call in listeners) call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
