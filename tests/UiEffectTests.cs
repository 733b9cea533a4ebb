/*
 * Calls the UI components the way Unity's UI would and checks what they produce. ColorExt rewrites
 * mesh vertices and colours, Hole and HoleImage handle raycasts and stencils, and UIDepth sets
 * sorting order. GuidePostEvent passes a click on to the other objects under the pointer. Each
 * test resets the world first, so objects from earlier tests are not in the scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

// Job 18: the parts Unity's UI calls, called as it calls them.
[Collection("world")]
public class UiEffectTests
{
    public UiEffectTests() => World.Reset();

    /// <summary>
    /// Makes an opaque black vertex, so any colour the effect sets is easy to spot.
    /// </summary>
    static UIVertex V(float x, float y) => new UIVertex { position = new Vector3(x, y), color = new Color32(0, 0, 0, 255) };

    // What Unity's serializer would set on the component.
    static ColorExt Effect(bool isMid, int direction = 0)
    {
        // The private serialized fields are set by reflection, as the serializer would set them.
        var fx = new GameObject().AddComponent<ColorExt>();
        FieldInfo Field(string name) => typeof(ColorExt).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        Field("isMid").SetValue(fx, isMid);
        // mDirection holds an enum, so the int is converted to that enum type first.
        Field("mDirection").SetValue(fx, System.Enum.ToObject(Field("mDirection").FieldType, direction));
        return fx;
    }

    [Fact]
    public void ColorExt_mid_splits_each_quad_into_four_triangles_coloured_in_the_middle()
    {
        var fx = Effect(true);
        fx.color = new Color(0, 1, 0);
        var vh = new VertexHelper();
        for (int q = 0; q < 2; q++)
        {
            foreach (var (x, y) in new[] { (0, 0), (0, 10), (10, 10), (10, 0) }) vh.AddVert(V(x + 20 * q, y));
            vh.AddTriangle(4 * q, 4 * q + 1, 4 * q + 2);
            vh.AddTriangle(4 * q + 2, 4 * q + 3, 4 * q);
        }
        fx.ModifyMesh(vh);
        var stream = new System.Collections.Generic.List<UIVertex>();
        vh.GetUIVertexStream(stream);
        // Each 4-vertex quad gains two middle vertices, 6 each, 12 in all; four triangles per quad
        // give 2 × 4 × 3 = 24 stream entries.
        Assert.Equal(12, vh.currentVertCount);
        Assert.Equal(24, stream.Count);
        // The first quad's four triangles, split at the middle x of 5.
        Assert.Equal("0,0 0,10 5,10 0,0 5,10 5,0 5,10 10,10 10,0 5,10 10,0 5,0",
            string.Join(" ", stream.Take(12).Select(v => v.position.x + "," + v.position.y)));
        // The new middle vertices (x 5 and 25) take the colour; the corners keep theirs.
        Assert.All(stream, v => Assert.Equal(v.position.x % 20 == 5 ? 255 : 0, v.color.g));
        // Each quad's triangle list has 6 entries at its middle x, 12 over both quads.
        Assert.Equal(12, stream.Count(v => v.color.g == 255));
    }

    [Fact]
    public void ColorExt_gradient_runs_from_the_first_vertex_colour_along_y_or_x()
    {
        byte[] Reds(int direction)
        {
            var fx = Effect(false, direction);
            fx.color = new Color(1, 0, 0);
            var vh = new VertexHelper();
            vh.AddVert(V(0, -50));
            vh.AddVert(V(-50, 0));
            vh.AddVert(V(50, 50));
            vh.AddTriangle(0, 1, 2);
            fx.ModifyMesh(vh);
            var stream = new System.Collections.Generic.List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream.Select(v => v.color.r).ToArray();
        }
        // Along y (direction 0), y −50, 0 and 50 give red 0, 128 and 255: from the first vertex's
        // black to the effect colour.
        Assert.Equal(new byte[] { 0, 128, 255 }, Reds(0));
        // Along x (direction 1), x 0 lies halfway from −50 to 50, so it gets 128.
        Assert.Equal(new byte[] { 128, 0, 255 }, Reds(1));
    }

    [Fact]
    public void Hole_lets_rays_through_inside_its_rect_and_blocks_outside_unless_inactive()
    {
        var hole = World.Rect().AddComponent<Hole>();
        // False lets the ray pass through: the point lies inside the hole's rect.
        Assert.False(hole.IsRaycastLocationValid(new Vector2(10, -40), null));
        // Outside the rect the hole blocks the ray.
        Assert.True(hole.IsRaycastLocationValid(new Vector2(60, 0), null));
        hole.enabled = false;
        // A disabled component blocks everywhere.
        Assert.True(hole.IsRaycastLocationValid(new Vector2(10, -40), null));
        hole.enabled = true;
        hole.gameObject.SetActive(false);
        // An inactive object also blocks everywhere.
        Assert.True(hole.IsRaycastLocationValid(new Vector2(10, -40), null));
    }

    [Fact]
    public void HoleImage_inverts_the_stencil_at_its_mask_depth()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var mask1 = World.Child(canvas);
        mask1.AddComponent<Mask>();
        var mask2 = World.Child(mask1);
        mask2.AddComponent<Mask>();
        var baseMat = new Material();
        // Two Mask ancestors give depth 2, so the stencil reference and read mask are both 3, the
        // low two bits.
        var mat = World.Child(mask2).AddComponent<HoleImage>().GetModifiedMaterial(baseMat);
        Assert.NotSame(baseMat, mat);
        Assert.Equal(new[] { 3, 3, (int)CompareFunction.NotEqual }, new[] { "_Stencil", "_StencilReadMask", "_StencilComp" }.Select(mat.GetInt));
        // With no Mask above it, the material is returned unchanged.
        Assert.Same(baseMat, World.Child(canvas).AddComponent<HoleImage>().GetModifiedMaterial(baseMat));
    }

    [Fact]
    public void UIDepth_overrides_the_canvas_order_or_sets_each_active_renderer()
    {
        var bare = new GameObject().AddComponent<UIDepth>();
        bare.order = 5;
        var withCanvas = new GameObject();
        var canvas = withCanvas.AddComponent<Canvas>();
        withCanvas.AddComponent<UIDepth>().order = 7;
        var world = new GameObject().AddComponent<UIDepth>();
        world.isUI = false;
        world.order = 9;
        var shown = World.Child(world.gameObject).AddComponent<Renderer>();
        var hidden = World.Child(world.gameObject).AddComponent<Renderer>();
        hidden.gameObject.SetActive(false);
        // One frame runs the components, so each applies its order.
        Player.Frame();
        Assert.True(bare.GetComponent<Canvas>().overrideSorting);
        Assert.Equal(5, bare.GetComponent<Canvas>().sortingOrder);
        // An existing Canvas is reused rather than a second one added.
        Assert.Single(withCanvas.GetComponents<Canvas>());
        Assert.True(canvas.overrideSorting);
        Assert.Equal(7, canvas.sortingOrder);
        // Only the active renderer gets order 9; the inactive one keeps 0.
        Assert.Equal((9, 0), (shown.sortingOrder, hidden.sortingOrder));
        // A non-UI UIDepth adds no Canvas.
        Assert.Null(world.GetComponent<Canvas>());
    }

    /// <summary>
    /// Counts the clicks it receives.
    /// </summary>
    public class Clicks : MonoBehaviour, IPointerClickHandler
    {
        public int n;
        public void OnPointerClick(PointerEventData eventData) => n++;
    }

    [Fact]
    public void GuidePostEvent_passes_a_click_to_each_other_object_under_the_pointer()
    {
        Clicks At(float x)
        {
            var go = World.Rect(x);
            go.AddComponent<Image>();
            return go.AddComponent<Clicks>();
        }
        // The pointer hit the guide's image; Unity bubbled the click up to the GuidePostEvent.
        var guide = new GameObject("guide").AddComponent<GuidePostEvent>();
        var image = At(0);
        image.transform.SetParent(guide.transform);
        var (a, b, far) = (At(0), At(30), At(300));
        // The pointer at (20, 0) lies over the objects at x 0 and 30, not the one at 300.
        guide.OnPointerClick(new PointerEventData(EventSystem.current)
        {
            position = new Vector2(20, 0),
            pointerCurrentRaycast = new RaycastResult { gameObject = image.gameObject },
        });
        // The image that was hit is skipped, since Unity already delivered its click; only a and b
        // get one each.
        Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { image, a, b, far }.Select(c => c.n));
    }
}
