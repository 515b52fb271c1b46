using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace SurfaceTools
{
    /// <summary>
    /// Splits a face's loop of points into triangles by ear clipping in the given plane. Each
    /// triangle lists positions in the point list, in the loop's own direction.
    /// </summary>
    internal class FaceTriangulator
    {
        private readonly double[] _x;
        private readonly double[] _y;

        public FaceTriangulator(List<Point3d> points, Plane plane)
        {
            _x = points.Select(p => (p - plane.Origin) * plane.XAxis).ToArray();
            _y = points.Select(p => (p - plane.Origin) * plane.YAxis).ToArray();
        }

        public List<List<int>> GetTriangles()
        {
            var triangles = new List<List<int>>();
            var loop = Enumerable.Range(0, _x.Length).ToList();
            double area = 0;
            for (int i = 0; i < loop.Count; i++)
            {
                int j = (i + 1) % loop.Count;
                area += _x[i] * _y[j] - _x[j] * _y[i];
            }
            double turn = area < 0 ? -1 : 1;
            while (loop.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < loop.Count && ear == -1; i++)
                {
                    int a = loop[(i + loop.Count - 1) % loop.Count], b = loop[i], c = loop[(i + 1) % loop.Count];
                    if (Cross(a, b, c) * turn > 0 && !loop.Any(p => p != a && p != b && p != c && Inside(p, a, b, c, turn)))
                    {
                        ear = i;
                    }
                }
                // A loop with no ear left (degenerate or self-crossing) is cut at its first corner.
                if (ear == -1)
                {
                    ear = 0;
                }
                triangles.Add(new List<int> { loop[(ear + loop.Count - 1) % loop.Count], loop[ear], loop[(ear + 1) % loop.Count] });
                loop.RemoveAt(ear);
            }
            if (loop.Count == 3)
            {
                triangles.Add(loop);
            }
            return triangles;
        }

        private double Cross(int a, int b, int c)
        {
            return (_x[b] - _x[a]) * (_y[c] - _y[a]) - (_y[b] - _y[a]) * (_x[c] - _x[a]);
        }

        private bool Inside(int p, int a, int b, int c, double turn)
        {
            return Cross(a, b, p) * turn >= 0 && Cross(b, c, p) * turn >= 0 && Cross(c, a, p) * turn >= 0;
        }
    }
}
