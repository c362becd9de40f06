// Stand-in for the Unity engine (see README.md): animators, renderers, sprites, materials and UI
// images hold values only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        internal override void Copied() => bools = new Dictionary<string, bool>(bools);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class CanvasRenderer : Component
    {
        float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;

        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // No fade is drawn: the alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the index; the host empties the scene at the frame's end and loads nothing,
        /// whereas Unity loads the scene with that build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex);
    }
}
