// Stand-in for UnityEngine.UI (Graphic, Image, Text, Button, Canvas, CanvasScaler, CanvasRenderer,
// VertexHelper, GraphicRaycaster), UnityEngine.Events (UnityEvent) and UnityEngine.EventSystems
// (EventSystem, PointerEventData, RaycastResult). UI positions are screen pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [NonSerialized] private readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToList())
            {
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    public class Canvas : Behaviour { }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(1920, 1080);
    }

    public class CanvasRenderer : Component
    {
        public bool cull;
        public Mesh LastMesh { get; private set; }
        public int MeshSets { get; private set; }
        public void SetMesh(Mesh mesh) { LastMesh = mesh; MeshSets++; }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private static readonly List<Graphic> _dirty = new List<Graphic>();
        private static readonly Material _defaultMaterial = new Material { name = "Default UI Material" };
        public Color color = Color.white;
        public bool raycastTarget = true;
        [NonSerialized] private Material _material;

        public virtual Material material { get { return _material ?? _defaultMaterial; } set { _material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture { get { return null; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetMaterialDirty() { if (!_dirty.Contains(this)) { _dirty.Add(this); } }
        public virtual void SetVerticesDirty() { if (!_dirty.Contains(this)) { _dirty.Add(this); } }
        public virtual void Rebuild(CanvasUpdate update)
        {
            // No vertices are built and nothing is passed to the CanvasRenderer here, unlike
            // Unity, whose Graphic rebuild fills the mesh and calls SetMesh.
            if (update == CanvasUpdate.PreRender) { OnPopulateMesh(new VertexHelper()); }
        }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        internal static void RebuildDirty()
        {
            List<Graphic> dirty = _dirty.ToList();
            _dirty.Clear();
            foreach (Graphic g in dirty)
            {
                if (!g || !g.isActiveAndEnabled) { continue; }
                try { g.Rebuild(CanvasUpdate.PreRender); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Whether the screen point falls in the rect: position +- sizeDelta x lossyScale / 2.</summary>
        internal bool Holds(Vector2 p)
        {
            RectTransform rt = rectTransform;
            Vector3 c = rt.position, s = rt.lossyScale;
            return Math.Abs(p.x - c.x) <= Math.Abs(rt.sizeDelta.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(rt.sizeDelta.y * s.y) / 2;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        public float fillAmount = 1;
        public Sprite sprite { get { return _sprite; } set { _sprite = value; SetVerticesDirty(); } }
        public override Texture mainTexture { get { return _sprite == null ? null : _sprite.texture; } }
        public void SetNativeSize()
        {
            if (_sprite != null) { rectTransform.sizeDelta = new Vector2(_sprite.rect.width, _sprite.rect.height); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        public string text { get { return _text; } set { _text = value; SetVerticesDirty(); } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        internal override void AfterClone() { onClick = new Events.UnityEvent(); }
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>The active raycast-target graphics under this object holding the point, top one first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> results)
        {
            if (!isActiveAndEnabled) { return; }
            // Hits come in reverse hierarchy order and are tested against position and sizeDelta
            // only, ignoring pivot, anchors, rotation and the event camera, unlike Unity's
            // raycaster, which sorts hits by depth.
            foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>().Reverse())
            {
                if (g.raycastTarget && g.enabled && g.Holds(eventData.position)) { results.Add(new RaycastResult { gameObject = g.gameObject }); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// One shared instance for the whole program, unlike Unity, where current is the active
        /// EventSystem component in the scene.
        /// </summary>
        private static readonly EventSystem _system = new EventSystem();
        public static EventSystem current { get { return _system; } }

        /// <summary>Whether a raycaster hits a graphic at the pointer.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            // pointerId is ignored and the mouse position is always used, unlike Unity, where each
            // touch id is checked on its own.
            PointerEventData data = new PointerEventData(this) { position = Input.mousePosition };
            List<RaycastResult> hits = new List<RaycastResult>();
            foreach (UI.GraphicRaycaster r in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UI.GraphicRaycaster>()))
            {
                r.Raycast(data, hits);
            }
            return hits.Count > 0;
        }
    }
}
