/*
 * Mode enums in which many names alias a few values, so each alias is equal to the member it is
 * set to.
 */
namespace SurfaceTools
{
    /// <summary>
    /// 选择模式
    /// </summary>
    public enum SelectionMode2
    {
        None,
        Light,
        Object = Light,
        Edge2,
        Face2,
        /// <summary>
        /// Maximum is 4, and CollectSelectionVertices reads its items as vertex indices.
        /// </summary>
        Maximum
    }

    /// <summary>
    /// 显示模式
    /// </summary>
    public enum VisualizationMode2
    {
        Object,
        Basic,
        /// <summary>
        /// Every name from here to Solid except Smooth equals Basic (1), so a switch can use only
        /// one of them as a case label.
        /// </summary>
        Box = Basic,
        Mesh = Basic,
        JustMesh = Basic,
        Edit = Basic,
        Smooth = Object,
        Smoothed = Basic,
        Solid = Basic,
        RenderObjects = Object
    }

    /// <summary>
    /// 边环类型
    /// </summary>
    public enum LoopKind
    {
        None,
        Invalid = None,
        Closed,
        OpenBoundary
    }

    public enum GrowDirection
    {
        NextEdge,
        PreviousEdge,
        ToFaces = PreviousEdge,
        ToVertices = NextEdge
    }

    /// <summary>
    /// 四边面分割方向
    /// </summary>
    public enum FaceDirection
    {
        Horizontal,
        Vertical,
        Equal,
        Face = Equal,
        VertexLeftToTop = Vertical,
        VertexLeftToBottom = Horizontal
    }

    /// <summary>
    /// 拾取方式：按下的修饰键
    /// </summary>
    public enum PickAction
    {
        Normal,
        Shift,
        Ctrl
    }
}
