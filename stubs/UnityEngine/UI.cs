// Stand-in for Unity's UI (UnityEngine.UI, EventSystems, Events) plus Canvas, Camera, Screen and RectTransformUtility: controls that hold their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live, enabled camera active in the hierarchy, in creation order.</summary>
        public static Camera main
        {
            // No tag check is made here. Unity's Camera.main only considers cameras tagged
            // MainCamera.
            get
            {
                foreach (Component c in EngineLoop.components)
                {
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.go.activeInHierarchy && !cam.go.InPrefab)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>One world unit is one pixel.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores cam and the rect's rotation and scale, and always returns true. Unity projects
        /// through the camera and returns false when the point cannot reach the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, where Unity reports the real screen or window in pixels.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        [NonSerialized] internal bool dirtyFlag;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>Marks the graphic for the rebuild at the frame's end.</summary>
        public virtual void SetVerticesDirty()
        {
            if (!dirtyFlag)
            {
                dirtyFlag = true;
                EngineLoop.dirty.Add(this);
            }
        }

        /// <summary>
        /// Unity's Graphic fills a quad covering its rect here. This stub leaves the mesh empty.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        // As Unity's Graphic: enabling dirties the graphic.
        protected virtual void OnEnable()
        {
            SetVerticesDirty();
        }

        internal void Rebuild()
        {
            OnPopulateMesh(new VertexHelper());
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public TextAnchor alignment;
        public int fontSize = 14;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                }
            }
        }

        /// <summary>One quad per character: quad i spans x from i*fontSize to (i+1)*fontSize, corners top-left, top-right, bottom-right, bottom-left.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            for (int i = 0; i < m_Text.Length; i++)
            {
                float x0 = i * fontSize, x1 = x0 + fontSize;
                vh.AddUIVertexQuad(new[]
                {
                    new UIVertex { position = new Vector3(x0, fontSize, 0) },
                    new UIVertex { position = new Vector3(x1, fontSize, 0) },
                    new UIVertex { position = new Vector3(x1, 0, 0) },
                    new UIVertex { position = new Vector3(x0, 0, 0) }
                });
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field, so any value is kept. Unity's fillAmount setter clamps to 0..1.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Scrollbar : Selectable
    {
        float v;
        public int numberOfSteps;
        public UnityEvent onValueChanged = new UnityEvent();

        /// <summary>A change raises onValueChanged, as the scene's listeners expect.</summary>
        public float value
        {
            get { return v; }
            // Stores any value as given. Unity clamps to 0..1 and snaps to numberOfSteps when
            // there are more than one.
            set
            {
                if (v != value)
                {
                    v = value;
                    onValueChanged.Invoke();
                }
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public float matchWidthOrHeight;
    }

    public static class DefaultControls
    {
        public struct Resources
        {
        }

        /// <summary>A new GameObject "Image" holding an Image.</summary>
        public static GameObject CreateImage(Resources resources)
        {
            GameObject go = new GameObject("Image");
            go.AddComponent<Image>();
            return go;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();

        public void Clear()
        {
            verts.Clear();
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            this.verts.AddRange(verts);
        }

        /// <summary>As Unity's: a triangle list, six vertices per quad (corners 0, 1, 2, 2, 3, 0).</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int i = 0; i + 3 < verts.Count; i += 4)
            {
                stream.AddRange(new[] { verts[i], verts[i + 1], verts[i + 2], verts[i + 2], verts[i + 3], verts[i] });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Purchasing
{
    // Only so that src's `using UnityEngine.Purchasing;` resolves: nothing in it is called.
    public enum ProductType { Consumable }
}
