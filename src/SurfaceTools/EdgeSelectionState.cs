/*
 * Carries a list of edge indices, a curve and an AlsatiaSurfaceObject together, so one object can
 * pass an edge selection and its context between steps.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Input;
using Rhino.Input.Custom;

using Alsatia.Kernel.Geometry;


namespace SurfaceTools
{
    public class EdgeSelectionState
    {
        private List<int> m_selected;
        private Curve m_curveToTouch;
        private AlsatiaSurfaceObject m_selectedobject;

        /// <summary>
        /// Sets nothing, so all three properties return null until a caller assigns them.
        /// </summary>
        public EdgeSelectionState()
        {
            
        }

        public List<int> EdgeSelection { get { return m_selected; } set { m_selected = value; } }
        public Curve Curve { get { return m_curveToTouch; } set { m_curveToTouch = value; } }
        public  AlsatiaSurfaceObject SelectedObject { get { return m_selectedobject; } set { m_selectedobject = value; } }
    }
}
