using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    /// <summary>
    /// Bookkeeping for one pull of selected faces on the surface whose id is OriginalSurface. Every
    /// list property stores the reference it is given, not a copy, so later edits by the caller
    /// show up here.
    /// </summary>
    class ExtrudedSurfaceData
    {
        private Curve m_extrudeCurve;
        //original srf 
        private Guid m_originalSrf;
        //surface Face of pull operation
        private List<int> m_selectedFaces;
        //a list of list the contains all the groups of selected faces
        private List<List<int>> m_groups;
        //saves all the normals from the surface
        private List<Vector3d> m_normals;
        //number of segments we have on pulling
        private int m_numberOfSegs;
        //initianal faces
        private List<int> m_topEdges;
        //bottom faces for pulling
        private List<int> m_bottomEdges;
        //wall faces of the pull operation
        private List<int> m_wallEdges;
        // container for all the interior Edges "segment faces"
        private List<int> m_segEdges;
        //This list includes multiple list that groups the vertices per segments.
        private List<List<List<int>>> m_groupSegVertexs;
        //temporar plans
        private List<Plane> m_planes;



        /// <summary>
        /// The face, edge, normal and segment lists start empty, while ExtrudeCurve, Groups,
        /// GroupSegmentVertexs and Planes stay null until assigned, so check those before use.
        /// </summary>
        public ExtrudedSurfaceData(Guid originalSrf)
        {
            // Only the id is kept; the surface geometry itself is not held here.
            OriginalSurface = originalSrf;           
            SelectedFaces = new List<int>();
            BottomEdges = new List<int>();
            Normals = new List<Vector3d>();
            SegmentsEdges = new List<int>();
            TopEdges = new List<int>();
            WallEdges = new List<int>();                    
            BottomEdges = new List<int>();                   
            // Segments starts at 1; no setter keeps it positive, so 0 or less is stored as given.
            Segments = 1;                    
        }

        // curve we gonna extrude on 
        public Curve ExtrudeCurve { get { return m_extrudeCurve; } set { m_extrudeCurve = value; } }
        // whole surface we gonna rebuild on the change 
        public Guid OriginalSurface { get { return m_originalSrf; } set { m_originalSrf = value; } }
        // current face select
        public List<int> SelectedFaces { get { return m_selectedFaces; } set { m_selectedFaces = value; } }
        // assigned list
        public List<List<int>> Groups { get { return m_groups; } set { m_groups = value; } }
        //normals to calculate the extrusion
        public List<Vector3d> Normals { get { return m_normals; } set { m_normals = value; } }
        // number of segments we gonna have when pulling
        public int Segments { get { return m_numberOfSegs; } set { m_numberOfSegs = value; } }        
        //TOP 
        public List<int> TopEdges { get { return m_topEdges; } set { m_topEdges = value; } }
        //Bottom 
        public List<int> BottomEdges { get { return m_bottomEdges; } set { m_bottomEdges = value; } }
        //Walls 
        public List<int> WallEdges { get { return m_wallEdges; } set { m_wallEdges = value; } }        
        // wall segments
        public List<int> SegmentsEdges { get { return m_segEdges; } set { m_segEdges = value; } }        
        //list of segments per group
        public List<List<List<int>>> GroupSegmentVertexs { get { return m_groupSegVertexs; } set { m_groupSegVertexs= value; } }        
        //Planes
        public List<Plane> Planes { get { return m_planes; } set { m_planes = value; } }

    }
}
