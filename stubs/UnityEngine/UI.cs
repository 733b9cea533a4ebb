// Stand-in for UnityEngine.UI: the graphics and controls as state holders (nothing is drawn),
// Mask and its raycast filter, BaseMeshEffect with a real VertexHelper, MaskUtilities and
// StencilMaterial; plus RectTransformUtility, which tests points against a RectTransform's rect
// (a screen point is taken as a world point: the canvas is the screen).
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// UI components keep only their fields; Mask passes a raycast only inside its RectTransform's
    /// rect, VertexHelper stores vertices and index triples and turns them back into a per-triangle
    /// stream, and StencilMaterial copies a base material with the stencil settings stored as named
    /// ints.
    /// </summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local = rect.InverseTransformPoint(screenPoint);
            return rect.rect.Contains(local);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Always succeeds here, unlike Unity, which returns false when the camera ray misses
            // the rectangle's plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public partial class Material
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetInt(string name, int value) => ints[name] = value;
        public int GetInt(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
        protected bool m_ShouldRecalculateStencil = true;
        protected int m_StencilValue;
        protected Material m_MaskMaterial;
        /// <summary>
        /// Returns the material unchanged, unlike Unity, which swaps in a stencil material for a
        /// maskable graphic under an active Mask.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public class Image : MaskableGraphic
    {
        float fill = 1;
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public void SetNativeSize() { }
        public Rect GetPixelAdjustedRect() => rectTransform.rect;
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Toggle : UIBehaviour
    {
        public bool isOn;
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
    }

    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform => transform as RectTransform;
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
    }

    // A mesh under construction: vertices and triangle indices.
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void AddUIVertexStream(List<UIVertex> vertices, List<int> triangles)
        {
            int start = verts.Count;
            verts.AddRange(vertices);
            foreach (var i in triangles) indices.Add(start + i);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> vertices)
        {
            for (int i = 0; i < vertices.Count; i++) { indices.Add(verts.Count); verts.Add(vertices[i]); }
        }
        // The triangles' vertices, three per triangle.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in indices) stream.Add(verts[i]);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public static class MaskUtilities
    {
        // The nearest Canvas above that overrides sorting, else the top-most Canvas.
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas found = null;
            for (var t = start; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c == null || !c.isActiveAndEnabled) continue;
                found = c;
                if (c.overrideSorting) break;
            }
            return found?.transform;
        }

        // How many active Masks sit above the transform, up to stopAfter.
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter) return depth;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var m = t.GetComponent<Mask>();
                if (m != null && m.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    // Makes stencil materials: a copy of the base with the stencil settings as its ints.
    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null) return null;
            var m = new Material(baseMat);
            m.SetInt("_Stencil", stencilID);
            m.SetInt("_StencilOp", (int)operation);
            m.SetInt("_StencilComp", (int)compareFunction);
            m.SetInt("_StencilReadMask", readMask);
            m.SetInt("_StencilWriteMask", writeMask);
            m.SetInt("_ColorMask", (int)colorWriteMask);
            return m;
        }

        /// <summary>
        /// Does nothing, unlike Unity, which counts users of each shared stencil material and
        /// destroys it after the last Remove.
        /// </summary>
        public static void Remove(Material customMat) { }
    }
}
