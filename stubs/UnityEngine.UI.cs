// Stand-in for Unity's UI package (UnityEngine.UI), not the package itself: only the members that
// the game's scripts call. Nothing is drawn; a fade's alpha is worked out from scaled time.
using UnityEngine;

namespace UnityEngine.UI {

    public class CanvasRenderer {
        float from = 1.0f;
        float to = 1.0f;
        double start;
        float duration;

        public void SetAlpha(float alpha) {
            from = to = alpha;
            duration = 0;
        }

        public float GetAlpha() {
            return duration <= 0 ? to : Mathf.Lerp(from, to, (float)((Engine.Now - start) / duration));
        }

        internal void Fade(float alpha, float seconds) {
            from = GetAlpha();
            to = alpha;
            start = Engine.Now;
            duration = seconds;
        }
    }

    public class Graphic : Behaviour {
        public Color color;
        public readonly CanvasRenderer canvasRenderer = new CanvasRenderer();

        /// <summary>The alpha moves linearly to the target over scaled time.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
            canvasRenderer.Fade(alpha, duration);
        }
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1.0f;
    }

    public class Text : Graphic {
        public string text = string.Empty;
    }

    public class Button : Behaviour {
        public bool interactable = true;
    }
}
