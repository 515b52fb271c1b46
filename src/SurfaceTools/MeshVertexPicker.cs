/*
 * Lets the user build and edit a polygon surface over a duplicated reference mesh by picking
 * points constrained to that mesh. RunPickingLoop drives everything from the results of Get.
 * Options switch into undo, delete or face-pull mode. Picked points add or remove vertices or
 * split a face. Any other result first leaves the active mode, then closes the open vertex chain
 * into a face, and only then ends the loop. The mouse overrides track the cursor and snap it to
 * nearby vertices, while the overlay handler draws the surface, the open chain and the face under
 * the cursor, and also applies vertex drags. Edits push a deep copy of the surface and the picked
 * list onto a capped undo stack before changing them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace SurfaceTools
{
	using Rhino.Display;
	using Rhino.Geometry;
	using Rhino.Input;
	using Rhino.Input.Custom;
	using Rhino;
	using Alsatia.Kernel.Geometry.BaseGeometry;

	class MeshVertexPicker : GetPoint
	{
		/// <summary>
		/// Maximum number of undo snapshots; once reached, the oldest snapshot is dropped as each
		/// new one is pushed.
		/// </summary>
		readonly int undoLimit;

		readonly Mesh referenceMesh;
		readonly Color hoverFaceColor;
		/// <summary>
		/// Each entry pairs a surface snapshot with a copy of the picked indices; the last element
		/// is the most recent.
		/// </summary>
		readonly List<KeyValuePair<AlsatiaSurface, List<int>>> undoStack;
		readonly BoundingBox meshBounds;
		readonly DisplayMaterial meshMaterial;

		AlsatiaSurface surface; Point3d dynamicPoint;
		/// <summary>
		/// Indices into surface.Vertices of the open chain that has not yet become a face, in click
		/// order.
		/// </summary>
		List<int> pickedVertices;

		bool isDragging, isPullMode;
		/// <summary>
		/// Index of the vertex the cursor snapped to, or -1. It is not updated while dragging, so
		/// it names the vertex being dragged.
		/// </summary>
		int hoverVertexIndex;
		List<Point3d> points;
		/// <summary>
		/// -1 means no face has been chosen yet in pull mode.
		/// </summary>
		int pullFaceIndex;
		/// <summary>
		/// World length equal to 10 screen pixels, set in OnPostDrawObjects; it stays zero until
		/// the first draw, so no snapping happens before then.
		/// </summary>
		double snapDistance;
		Point3d currentPoint;
		/// <summary>
		/// Cursor position in window pixels, used by the overlay to cast the hover ray.
		/// </summary>
		System.Drawing.Point windowPoint;
		bool isDeleteMode, isNearVertex;
		DisplayMaterial selectedMaterial;
		Point3d dragStartPoint;

		public MeshVertexPicker(Mesh inMesh)
		{
			PermitConstraintOptions(true); PermitOrthoSnap(true);
			meshMaterial = new DisplayMaterial(Color.Azure);
			selectedMaterial = new DisplayMaterial(Color.Azure, Color.BlueViolet, Color.Blue, Color.LightBlue, 0.5, 1.0);
			dragStartPoint = Point3d.Unset;
			points = new List<Point3d>();
			// The mesh is duplicated so the picker draws and constrains to its own copy.
			referenceMesh = inMesh.DuplicateMesh(); surface = new AlsatiaSurface();
			Constrain(referenceMesh, false);
			SetCommandPrompt(StringResources.GetString(18657));
			FullFrameRedrawDuringGet = true;
			pickedVertices = new List<int>();
			hoverFaceColor = Color.FromArgb(10, Color.Yellow);
			pullFaceIndex = -1;
			undoLimit = 20;
			undoStack = new List<KeyValuePair<AlsatiaSurface, List<int>>>();
			// Bounds are computed once, because the reference mesh never changes after
			// construction.
			if (referenceMesh != null) meshBounds = referenceMesh.GetBoundingBox(false);
			// The overlay handler stays subscribed until RunPickingLoop exits through its final
			// branch.
			DisplayPipeline.DrawOverlay += OnDrawOverlay;
		}

		public Mesh ResultMesh
		{
			get
			{
				// A new mesh is built on each access; the result is null when the surface is null.
				Mesh e = null; if (surface != null) surface.CreateMesh(out e, false);
				return e;
			}
		}

		public AlsatiaSurface Surface
		{
			get
			{
				return surface;
			}
		}

		public void RunPickingLoop()
		{
			DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
			DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBoxZoomExtents;
			var undoOption = AddOption(StringResources.GetString(18284)); var deleteOption = AddOption(StringResources.GetString(18293)); var facePullOption = AddOption(StringResources.GetString(18306));
			for (; ; )
			{
				// Passing true returns on mouse up, so a shift-drag runs between OnMouseDown and
				// the returned point.
				GetResult result = Get(true);
				if (result == GetResult.Option)
				{
					CommandLineOption option = Option(); var i = option.Index;
					if (i == facePullOption)
					{
						isPullMode = true;
						SetCommandPrompt(StringResources.GetString(18343));
					}
					if (i == undoOption) { Undo(); }
					if (i == deleteOption) { isDeleteMode = true; SetCommandPrompt(StringResources.GetString(18437)); }
				}
				else if (result == GetResult.Point)
				{
					if (isPullMode)
					{
						// Pull mode takes two clicks: the first picks the face, the second places
						// the new point. If no face is hit, pullFaceIndex stays -1 and the next
						// click tries again.
						if (pullFaceIndex == -1)
						{
							SetCommandPrompt(StringResources.GetString(18500));
							PickPullFace(); SetCommandPrompt(StringResources.GetString(18563));
							continue;
						}
						else
						{
							PullFace(); SetCommandPrompt(StringResources.GetString(18402)); isPullMode = false;
							pullFaceIndex = -1;
						}
					}
					else if (!isDragging)
					{
						if (!isDeleteMode) AddPickedVertex();
						else
						{
							// A zero tolerance works because OnMouseMove moves currentPoint
							// exactly onto a vertex when it snaps.
							int vertexIndex = surface.Vertices.IndexOfPoint(currentPoint, 0d);
							if (vertexIndex != -1) RemoveVertex(vertexIndex);
							else RemoveFaceUnderCursor();
							isDeleteMode = false; SetCommandPrompt(StringResources.GetString(18402));
						}
					}
					// Any picked point ends a drag, which stops the overlay from moving the
					// vertex.
					isDragging = false;
					dragStartPoint = Point3d.Unset;
				}
				else
				{
					// The order matters: the first Enter or cancel only leaves the delete or pull
					// mode, the next closes the open chain, and only with nothing pending does the
					// loop end.
					if (isDeleteMode) { isDeleteMode = false; SetCommandPrompt(StringResources.GetString(18402)); }
					else if (isPullMode) { SetCommandPrompt(StringResources.GetString(18563)); isPullMode = false; pullFaceIndex = -1; }
					else if (pickedVertices.Count > 0)
					{
						PushUndo();
						surface.Faces.AddFace(pickedVertices); pickedVertices.Clear();
					}
					else
					{
						// Removes the static pipeline handlers so they stop drawing after the
						// picker is done.
						DisplayPipeline.DrawOverlay -= OnDrawOverlay;
						DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
						DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBoxZoomExtents;
						break;
					}
				}
			}
		}

		void Undo()
		{
			if (undoStack != null && undoStack.Count > 0)
			{
				// Restores the snapshot objects themselves; there is no redo, so the current state
				// is discarded.
				surface = undoStack[undoStack.Count - 1].Key;
				pickedVertices = undoStack[undoStack.Count - 1].Value;
				undoStack.RemoveAt(undoStack.Count - 1); RhinoDoc.ActiveDoc.Views.Redraw();
				return;
			}
			RhinoApp.WriteLine(StringResources.GetString(18626));
		}

		void PushUndo()
		{
			if (undoStack != null)
			{
				if (undoStack.Count >= undoLimit)
				{
					// Copies entries 1 to Count-1, dropping the oldest. With 20 entries, 19
					// remain, and the push below makes 20 again.
					List<KeyValuePair<AlsatiaSurface, List<int>>> trimmed = new List<KeyValuePair<AlsatiaSurface, List<int>>>();
					for (int i = 0; i < undoStack.Count - 1; i++)
					{ trimmed.Add(new KeyValuePair<AlsatiaSurface, List<int>>(undoStack[i + 1].Key, undoStack[i + 1].Value)); }
					undoStack.Clear(); undoStack.AddRange(trimmed);
				}
				undoStack.Add(new KeyValuePair<AlsatiaSurface, List<int>>(surface.DeepCopy(), new List<int>(pickedVertices)));
			}
		}

		void PickPullFace()
		{
			System.Drawing.Point t1 = Point2d(); Line l;
			RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.GetFrustumLine(t1.X, t1.Y, out l);
			// The ray starts at the frustum line's end point and runs back along it. Only the
			// first face index returned is used.
			Ray3d r = new Ray3d(l.To, -l.UnitTangent); List<int> hitFaces = surface.GetFaceIndex(r);
			if (hitFaces != null) { if (hitFaces.Count != 0) pullFaceIndex = hitFaces[0]; }
		}

		void PullFace()
		{
			if (surface == null) { return; }
			PushUndo();
			Point3d e1 = new Point3d(); Point3d e2 = new Point3d();
			List<Line> edgeLines = new List<Line>(); List<double> edgeDistances = new List<double>();
			// Finds the face edge whose segment lies nearest the cursor, then inserts currentPoint
			// between that edge's two endpoints in the face's point order.
			List<int> faceEdges = surface.Faces[pullFaceIndex].GetEdgeList();
			for (int i = 0; i < faceEdges.Count; i++)
			{
				Point3d t1 = surface.Vertices[surface.Edges[faceEdges[i]].I].MPoint;
				Point3d t2 = surface.Vertices[surface.Edges[faceEdges[i]].J].MPoint;
				edgeLines.Add(new Line(t1, t2));
			}
			for (int i = 0; i < edgeLines.Count; i++) { double d = edgeLines[i].DistanceTo(currentPoint, true); edgeDistances.Add(d); }
			double nearestDistance = edgeDistances.Min(); int nearestIndex = edgeDistances.IndexOf(nearestDistance); int nearestEdge = faceEdges[nearestIndex];
			e1 = surface.Vertices[surface.Edges[nearestEdge].I].MPoint;
			e2 = surface.Vertices[surface.Edges[nearestEdge].J].MPoint;
			List<Point3d> newFacePoints = new List<Point3d>(); int i1 = surface.Faces[pullFaceIndex].Points.IndexOf(e1);
			int i2 = surface.Faces[pullFaceIndex].Points.IndexOf(e2);
			int last = surface.Faces[pullFaceIndex].Points.Count - 1;
			// The closing edge between the last and first points is remapped. For a quad with
			// points 0 to 3, edge 0–3 gives i1=3 and i2=4, so the new point is appended after
			// point 3. Edge 1–2 gives the order 0, 1, new, 2, 3.
			if (Math.Min(i1, i2) == 0 && Math.Max(i1, i2) == last) { i1 = last; i2 = last + 1; }
			if (i1 < i2)
			{
				for (int i = 0; i <= i1; i++) { newFacePoints.Add(surface.Faces[pullFaceIndex].Points[i]); }
				newFacePoints.Add(currentPoint); // add point to surface
				for (int i = i1 + 1; i < surface.Faces[pullFaceIndex].Points.Count; i++) { newFacePoints.Add(surface.Faces[pullFaceIndex].Points[i]); }
			}
			else if (i2 < i1)
			{
				for (int i = 0; i <= i2; i++) { newFacePoints.Add(surface.Faces[pullFaceIndex].Points[i]); }
				newFacePoints.Add(currentPoint); // add point to surface
				for (int i = i2 + 1; i < surface.Faces[pullFaceIndex].Points.Count; i++) { newFacePoints.Add(surface.Faces[pullFaceIndex].Points[i]); }
			}
			// The old face is removed and replaced by one built from the extended point list.
			surface.RemoveFace(pullFaceIndex); List<int> vertexIndices = surface.Vertices.AddPointsWithTolerance(newFacePoints, 0d); surface.Faces.AddFace(vertexIndices);
		}

		void RemoveFaceUnderCursor()
		{
			System.Drawing.Point t1 = Point2d(); Line l;
			RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.GetFrustumLine(t1.X, t1.Y, out l);
			Ray3d r = new Ray3d(l.To, -l.UnitTangent); List<int> hitFaces = surface.GetFaceIndex(r);
			// Undo is pushed only when a face is actually hit.
			if (hitFaces != null) { if (hitFaces.Count != 0) { PushUndo(); surface.RemoveFace(hitFaces[0]); } }
		}

		void RemoveVertex(int vertexIndex)
		{
			List<int> facesAtPoint = new List<int>(); List<List<Point3d>> rebuiltFaces = new List<List<Point3d>>(); PushUndo();
			// Faces with more than two points that contain the exact cursor point are removed;
			// those left with three or more points are rebuilt, so a quad becomes a triangle.
			for (int i = 0; i < surface.Faces.Count; i++) { if (surface.Faces[i].Points.Contains(currentPoint)) { if (surface.Faces[i].Points.Count > 2) { facesAtPoint.Add(i); } } }
			foreach (int i in facesAtPoint)
			{
				var p = surface.Faces[i].Points; p.Remove(currentPoint);
				if (p.Count > 2) rebuiltFaces.Add(p);
			}
			// Faces are removed after the scan, so the indices collected above stay valid while
			// scanning.
			surface.RemoveFaces(facesAtPoint);
			foreach (var l in rebuiltFaces)
			{
				List<int> vertexIndices = surface.Vertices.AddPointsWithTolerance(l, 0d); surface.Faces.AddFace(vertexIndices);
			}
			if (pickedVertices.Contains(vertexIndex)) { pickedVertices.Remove(vertexIndex); }
		}

		void AddPickedVertex()
		{
			PushUndo();
			int vertexIndex = surface.Vertices.IndexOfPoint(currentPoint, 0d);
			// Clicking a vertex that is already in the chain, such as the first one, closes the
			// chain into a face. Undo was already pushed for either branch.
			if (pickedVertices.Contains(vertexIndex))
			{ surface.Faces.AddFace(pickedVertices); pickedVertices.Clear(); return; }
			Point3d p3 = currentPoint;
			// The base point makes the rubber band run from the last picked vertex.
			vertexIndex = surface.Vertices.AddPoint(p3, true, 0d); pickedVertices.Add(vertexIndex); SetBasePoint(p3, true);
		}

		protected override void OnMouseDown(GetPointMouseEventArgs e)
		{
			// A shift-click near a vertex, outside delete mode, starts a drag. Undo is pushed
			// first so the whole drag can be undone in one step.
			if (e.ShiftKeyDown) { if (!isNearVertex || isDeleteMode) { } else if (isNearVertex) { PushUndo(); isDragging = true; dragStartPoint = currentPoint; } }
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(GetPointMouseEventArgs e)
		{
			currentPoint = e.Point; windowPoint = e.WindowPoint;
			// The scan runs over all vertices, and the last one within snapDistance wins. During a
			// drag no snapping happens, so the dragged vertex follows the raw cursor.
			if (isDragging != true) { isNearVertex = false; hoverVertexIndex = -1; for (int i = 0; i < surface.Vertices.Count; i++) { Point3d x = surface.Vertices[i].MPoint; if (x.DistanceTo(currentPoint) < snapDistance) { isNearVertex = true; hoverVertexIndex = i; currentPoint = x; } } }
			base.OnMouseMove(e);
		}

		protected override void OnPostDrawObjects(DrawEventArgs e)
		{
			// Scale is measured at the world origin. For example, at 50 pixels per unit the snap
			// distance is 0.2 units. The epsilon check avoids an oversized distance from a
			// near-zero scale.
			double pixelsPerUnit; var flag = e.Viewport.GetWorldToScreenScale(Plane.WorldXY.Origin, out pixelsPerUnit);
			if (flag && pixelsPerUnit > RhinoMath.SqrtEpsilon) { snapDistance = 10.0 / pixelsPerUnit; }
			if (referenceMesh != null) { e.Display.DrawMeshShaded(referenceMesh, meshMaterial); }
			base.OnPostDrawObjects(e);
		}

		protected override void OnDynamicDraw(GetPointDrawEventArgs e)
		{
			dynamicPoint = e.CurrentPoint; base.OnDynamicDraw(e);
		}

		void OnDrawOverlay(Object sender, DrawEventArgs args)
		{
			if (isNearVertex) { args.Display.DrawPoint(currentPoint, PointStyle.ControlPoint, 8, Color.Yellow); }
			else { args.Display.DrawPoint(currentPoint, PointStyle.X, 5, Color.Yellow); }

			// Drags are applied here: on every redraw the hovered vertex is moved to the cursor.
			if (dragStartPoint != Point3d.Unset) { surface.Vertices[hoverVertexIndex].MPoint = currentPoint; }
			// The first point is appended so each outline is drawn closed.
			for (int i = 0; i < surface.Faces.Count; i++) { var l = surface.Faces[i].Points; if (l.Count != 0) { l.Add(surface.Faces[i].Points[0]); args.Display.DrawPolyline(l, Color.Gray); } }
			for (int i = 0; i < surface.Faces.Count; i++) { var l = surface.Faces[i].Points; if (l.Count != 0) { l.Add(surface.Faces[i].Points[0]); args.Display.DrawPolygon(l, Color.LightCoral, true); } }

			for (int i = 0; i < surface.Vertices.Count; i++)
			{
				var p = surface.Vertices[i];
				// While a chain is open, its first vertex is drawn green and the others red, with
				// a brown rubber band from the chain to the cursor.
				if (pickedVertices.Count > 0)
				{
					int ii = surface.Vertices.IndexOfPoint(p.MPoint, 0d);
					if (pickedVertices[0] == ii) { args.Display.DrawPoint(new Point3d(p.MPoint), PointStyle.ControlPoint, 3, Color.Green); }
					else { args.Display.DrawPoint(new Point3d(p.MPoint), PointStyle.ControlPoint, 3, Color.Red); }
					List<Point3d> lp = new List<Point3d>();
					foreach (int j in pickedVertices) { lp.Add(surface.Vertices[j].MPoint); };
					lp.Add(currentPoint);
					args.Display.DrawPolyline(lp, Color.Brown);
				}
				else { args.Display.DrawPoint(new Point3d(p.MPoint), PointStyle.ControlPoint, 1, Color.Red); }
			}

			// Highlights the face that a click would act on: faint yellow in delete mode,
			// yellow-green while choosing a face to pull.
			if ((isDeleteMode || (isPullMode && (pullFaceIndex == -1))))
			{
				System.Drawing.Point t1 = windowPoint; Line cl;
				RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.GetFrustumLine(t1.X, t1.Y, out cl); Vector3d vv = cl.To - cl.From; vv.Unitize();
				Ray3d r = new Ray3d(cl.To, -cl.UnitTangent); List<int> hitFaces = surface.GetFaceIndex(r);
				if (hitFaces != null) { if (hitFaces.Count != 0) { if (isDeleteMode) { args.Display.DrawPolygon(surface.Faces[hitFaces[0]].Points, hoverFaceColor, true); } else { args.Display.DrawPolygon(surface.Faces[hitFaces[0]].Points, Color.YellowGreen, true); } } }
			}
		}

		void OnCalculateBoundingBoxZoomExtents(Object sender, CalculateBoundingBoxEventArgs args)
		{
			// Includes the reference mesh, which is not a document object, so that zoom extents
			// frame it.
			if (referenceMesh != null) { args.IncludeBoundingBox(meshBounds); }
		}

		void OnCalculateBoundingBox(Object sender, CalculateBoundingBoxEventArgs args)
		{
			// Includes the mesh bounds so that view clipping does not cut off the drawn reference
			// mesh.
			if (referenceMesh != null) { args.IncludeBoundingBox(meshBounds); }
		}
	}
}
