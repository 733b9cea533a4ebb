// Stand-in for the UnityEngine.Rendering enums that stencil materials take, and the U2D and
// Serialization namespaces.
namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}
// HoleImage imports these two namespaces without using them; one type each makes them exist.
namespace UnityEngine.U2D { public class SpriteAtlas : Object { } }
namespace UnityEngine.Serialization { public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } } }
