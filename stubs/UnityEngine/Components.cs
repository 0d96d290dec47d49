// A plain stand-in for the Unity engine, which cannot run here: cameras, canvases, sound, sprites,
// animators, renderers, UI and TextMesh Pro labels. Nothing is drawn: each keeps the values it is
// given, in public fields, and the sound device writes "sound: NAME" to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        private Matrix4x4? customProjection;

        // Unless one is set, the orthographic matrix for the screen's aspect.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                float halfWidth = orthographicSize * Screen.width / Screen.height;
                return customProjection ?? Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
            }
            set => customProjection = value;
        }

        public void ResetProjectionMatrix() => customProjection = null;
    }

    public class Canvas : Component
    {
        public float scaleFactor = 1;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public void SetTextureOffset(string name, Vector2 value) => mainTextureOffset = value;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
