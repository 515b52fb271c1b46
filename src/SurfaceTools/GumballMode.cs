namespace SurfaceTools
{
    /// <summary>
    /// The gizmo that GizmoController shows. The commands and the toolbar name the same three
    /// gizmos and "none" under their own names: Move, FirstTool and Inset are the position
    /// gumball, Rotate and SecondTool the rotation one, Scale and ThirdTool the scale one
    /// (translationGumball).
    /// </summary>
    public enum GumballMode
    {
        gumballModeNone,
        positionGumball,
        rotationGumball,
        translationGumball,

        None = gumballModeNone,
        Disabled = gumballModeNone,
        Clear = gumballModeNone,
        Move = positionGumball,
        FirstTool = positionGumball,
        Inset = positionGumball,
        Rotate = rotationGumball,
        SecondTool = rotationGumball,
        Scale = translationGumball,
        ThirdTool = translationGumball,
    }
}
