/*
 * Pairs an id with a surface object and a copy of its selected indices taken at construction. When
 * the object is null, only Id is set and both other fields stay null.
 */
using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    public class SurfaceSelection
    {
        public AlsatiaSurfaceObject surface;
        public Guid Id;
        public List<int> SelectedIndices;
        public SurfaceSelection(Guid id, AlsatiaSurfaceObject surfaceObject)
        {
            Id = id;
            if (surfaceObject != null)
            {
                surface = surfaceObject;
                SelectedIndices = new List<int>(surfaceObject.SelectedItems);
            }

        }
    }
}
