using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Display;

namespace SurfaceTools
{
	/// <summary>
	/// Drag handle for a plane. Plane grips are tested for hover before the axes, and on mouse down
	/// a plane grip takes priority over an axis. While dragging, "plane" moves, and "initialPlane"
	/// is re-based every few moves so that GetTransform reports the step since the last event.
	/// </summary>
	class GumballTool : GizmoBase
	{
		#region Custom events

		/// <summary>This event triggers when the target in the frame are first clicked upon.</summary>
		public override event EventHandler DragChanged;

		/// <summary>This event triggers when any of the axis in the frame are dragged.</summary>
		public override event EventHandler DragCompleted;

		/// <summary>This event triggers when the mouse up input is interpreted.</summary>
		public override event EventHandler DragStarted;

		/// <summary>Triggers the <see cref="DragChanged"/> event.</summary>
		/// <param name="sender"></param>
		/// <param name="e">Event arguments.</param>
		public override void HandleDragCompleted(object sender, EventArgs e)
		{
			var handler = DragChanged;
			if (handler != null) handler(sender, e);
		}

		/// <summary>Fires the <see cref="DragCompleted"/> event.</summary>
		/// <param name="sender"></param>
		/// <param name="e">Event arguments.</param>
		public override void HandleDragStarted(object sender, EventArgs e)
		{
			var handler = DragCompleted;
			if (handler != null) handler(sender, e);
		}

		/// <summary>Fires the <see cref="DragStarted"/> event.</summary>
		/// <param name="sender"></param>
		/// <param name="e">Event arguments.</param>
		public override void HandleDragChanged(object sender, EventArgs e)
		{
			var handler = DragStarted;
			if (handler != null) handler(sender, e);
		}

		/// <summary>Stops drawing the gumball.</summary>
		public override void Dispose()
		{
			Rhino.Display.DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
			Rhino.Display.DisplayPipeline.DrawOverlay -= DisplayPipeline_DrawOverlay;
		}

		#endregion Custom events

		#region Private fields

		private Point3d _xAxisGrip1PointPositiveDirection;
		private Point3d _yAxisGrip1PointPositiveDirection;
		private Point3d _zAxisGrip1PointPositiveDirection;
		private Point3d _normalAxisGrip1PointPositiveDirection;

		private bool _isMouseOverXAxis;
		private bool _isMouseOverYAxis;
		private bool _isMouseOverZAxis;
		private bool _isMouseOverXYPlane;
		private bool _isMouseOverYZPlane;
		private bool _isMouseOverXZPlane;
		private bool _isMouseOverViewCAxis;

		private bool _isMouseDownOnXAxis;
		private bool _isMouseDownOnYAxis;
		private bool _isMouseDownOnZAxis;
		private bool _isMouseDownOnXYPlane;
		private bool _isMouseDownOnYZPlane;
		private bool _isMouseDownOnXZPlane;
		private bool _isMouseDownOnViewCAxis;
		private bool _isDraggingPlaneGrip;

		private double _distanceFromOriginToClosestPoints;

		private LineCurve _xAxisGrip1Curve;
		private LineCurve _yAxisGrip1Curve;
		private LineCurve _zAxisGrip1Curve;
		private LineCurve _normalAxis;

		private Vector3d _normalAxisVector;
		private Vector3d _vectorBetweenOriginAndMouseIntersection = Vector3d.Unset;

		private Mesh _xyPlaneMesh;
		private Mesh _yzPlaneMesh;
		private Mesh _xzPlaneMesh;

		private readonly Mesh _originalCylinderMesh;

		private Plane _yzPlane;
		private Plane _xzPlane;

		private int _movesSinceLastEvent;
		/// <summary>
		/// The counter starts at 0 and grows by one per drag move until it equals 3. On the next
		/// move the event fires and the counter resets, so one event fires per four moves.
		/// OnMouseUp fires once more for any moves left over.
		/// </summary>
		private const int _thresholdToTriggerGumballMoveEvent = 3;

		#endregion Private fields

		#region Public constructors
		/// <summary>
		/// Constructor method for Gumball.
		/// </summary>
		/// <param name="referenceFrame">Location and orientation for the center of the gumball.</param>
		public GumballTool(Plane referenceFrame)
		{
			plane = referenceFrame;
			initialPlane = referenceFrame;

			// Set material for the gumball components.
			primaryMaterial = new DisplayMaterial(handleFillColor, 0.1);
			secondaryMaterial = new DisplayMaterial(selectedColor, 0.0);

			_normalAxisVector = Vector3d.Unset;
			GumballMode = GizmoMode.Idle;

			// Grip's shapes.
			var cylinder = new Cylinder(new Circle(Plane.WorldXY, 1), 1);

			// A capped cylinder is meshed and indexes 0 to 2 are merged into one mesh, so this
			// relies on at least three meshes coming back. The result has radius 1 and height 1
			// and is scaled into each plane grip when drawn.
			var meshes = Mesh.CreateFromBrep(cylinder.ToBrep(true, true));
			_originalCylinderMesh = meshes[0];
			_originalCylinderMesh.Append(meshes[1]);
			_originalCylinderMesh.Append(meshes[2]);

		}

		#endregion Public constructors

		#region Public properties

		/// <summary>Returns true if the mouse is over any of the grips.</summary>
		public override bool IsVisible
		{
			get
			{
				return _isMouseOverXAxis || _isMouseOverYAxis || _isMouseOverZAxis ||
					   _isMouseOverXYPlane || _isMouseOverYZPlane || _isMouseOverXZPlane ||
					   _isMouseOverViewCAxis;
			}
		}

		/// <summary>Returns true if the mouse is dragging any of the grips.</summary>
		private bool IsMouseDrag
		{
			get
			{
				return _isMouseDownOnXAxis || _isMouseDownOnYAxis || _isMouseDownOnZAxis ||
					   _isMouseDownOnXYPlane || _isMouseDownOnYZPlane || _isMouseDownOnXZPlane ||
					   _isMouseDownOnViewCAxis;
			}
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Gets the transformation between an original plane (initialPlane) and the current reference plane (plane).
		/// </summary>
		/// <returns></returns>
		public override Transform GetTransform()
		{
			// The transform is relative to the last re-base of initialPlane (mouse down, each
			// fourth drag move, mouse up), not to the frame passed to the constructor.
			return Transform.PlaneToPlane(initialPlane, plane);
		}
		#endregion Public methods

		#region Events

		/// <summary>
		/// MouseDown triggers each time a mouse button is pushed down.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseCallbackEventArgs e)
		{
			try
			{
				// Cleared on every press so that a plane-grip drag from an earlier press cannot
				// send this drag down the plane branch in OnMouseMove.
				_isDraggingPlaneGrip = false;

				if (!IsVisible)
				{
					return;
				}

				if (e.Button != MouseButtons.Left)
				{
					return;
				}

				// Fire an event when the gumball is first clicked on.
				HandleDragCompleted(this, null);

				// Shoot a ray from the target point where intersection curves are closest.
				var point = e.ViewportPoint;
				Line line;
				e.View.ActiveViewport.GetFrustumLine(point.X, point.Y, out line);
				double intersection;
				if (_isMouseOverXYPlane)
				{
					_isMouseDownOnXYPlane = true;
					Intersection.LinePlane(line, plane, out intersection);
					// The grab offset is flattened into the plane, so that during the drag the
					// origin keeps the same in-plane offset from the cursor and does not jump to
					// the cursor point.
					_vectorBetweenOriginAndMouseIntersection = line.PointAt(intersection) - plane.Origin;
					_vectorBetweenOriginAndMouseIntersection.Transform(Transform.PlanarProjection(plane));
					_isDraggingPlaneGrip = true;
					e.Cancel = true; // Moves the object without selecting it.
				}
				else if (_isMouseOverYZPlane)
				{
					_isMouseDownOnYZPlane = true;
					Intersection.LinePlane(line, _yzPlane, out intersection);
					_vectorBetweenOriginAndMouseIntersection = line.PointAt(intersection) - plane.Origin;
					_vectorBetweenOriginAndMouseIntersection.Transform(Transform.PlanarProjection(_yzPlane));
					_isDraggingPlaneGrip = true;
					e.Cancel = true; // Moves the object without selecting it.
				}
				else if (_isMouseOverXZPlane)
				{
					_isMouseDownOnXZPlane = true;
					Intersection.LinePlane(line, _xzPlane, out intersection);
					_vectorBetweenOriginAndMouseIntersection = line.PointAt(intersection) - plane.Origin;
					_vectorBetweenOriginAndMouseIntersection.Transform(Transform.PlanarProjection(_xzPlane));
					_isDraggingPlaneGrip = true;
					e.Cancel = true; // Moves the object without selecting it.
				}

				// If it's not on one of the three planes, check for the axes.
				if (!_isDraggingPlaneGrip)
				{
					Point3d mousePosition, pointFoundByRay;
					if (_isMouseOverXAxis)
					{
						e.Cancel = true; // Moves the object without selecting it.
						// The hover curve runs from the origin towards the positive end, so the
						// grabbed point lies on the positive side. This distance is the offset
						// that OnMouseMove subtracts along the same axis.
						_xAxisGrip1Curve.ClosestPoints(new LineCurve(line), out mousePosition, out pointFoundByRay);
						_distanceFromOriginToClosestPoints = plane.Origin.DistanceTo(mousePosition);
						_isMouseDownOnXAxis = true;
					}
					else if (_isMouseOverYAxis)
					{
						e.Cancel = true; // Moves the object without selecting it.
						_yAxisGrip1Curve.ClosestPoints(new LineCurve(line), out mousePosition, out pointFoundByRay);
						_distanceFromOriginToClosestPoints = plane.Origin.DistanceTo(mousePosition);
						_isMouseDownOnYAxis = true;
					}
					else if (_isMouseOverZAxis)
					{
						e.Cancel = true; // Moves the object without selecting it.
						_zAxisGrip1Curve.ClosestPoints(new LineCurve(line), out mousePosition, out pointFoundByRay);
						_distanceFromOriginToClosestPoints = plane.Origin.DistanceTo(mousePosition);
						_isMouseDownOnZAxis = true;
					}
					else if (_isMouseOverViewCAxis)
					{
						e.Cancel = true; // Moves the object without selecting it.
						_normalAxis.ClosestPoints(new LineCurve(line), out mousePosition, out pointFoundByRay);
						_distanceFromOriginToClosestPoints = plane.Origin.DistanceTo(mousePosition);
						_isMouseDownOnViewCAxis = true;
					}
				}

				// Re-basing here makes GetTransform start from zero for this drag instead of
				// adding up earlier drags.
				if (_isMouseOverXAxis || _isMouseOverYAxis || _isMouseOverZAxis || _isMouseOverViewCAxis || _isMouseOverXYPlane || _isMouseOverXZPlane || _isMouseOverYZPlane)
				{
					// This sets the plane to a new position that stops the gumball from returning to its original position.
					initialPlane = plane;
				}

				base.OnMouseDown(e);
			}
			catch (Exception ex)
			{
				RecentCommandsTracker.ShowPanel("GumballMove.OnMouseDown: " + ex.Message.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>MouseDrag events trigger after a line has been drawn from the MouseDownPoint to the CurrentPoint.</summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseCallbackEventArgs e)
		{
			try
			{
				// Copy original position.
				var xAxisStartPoint = plane.Origin;
				var xAxisEndPoint = plane.Origin;
				var yAxisStartPoint = plane.Origin;
				var yAxisEndPoint = plane.Origin;
				var zAxisStartPoint = plane.Origin;
				var zAxisEndPoint = plane.Origin;
				var viewCAxisStartPoint = plane.Origin;
				var viewCAxisEndPoint = plane.Origin;

				var point = e.ViewportPoint;
				Line line;
				e.View.ActiveViewport.GetFrustumLine(point.X, point.Y, out line);

				// While a grip is held, only the held grip is moved. The hover flags are
				// recomputed only when no grip is held, so the highlight stays fixed during a
				// drag.
				if (IsMouseDrag)
				{
					if (_isDraggingPlaneGrip)
					{
						double parameter;
						if (_isMouseDownOnXYPlane)
						{
							Intersection.LinePlane(line, plane, out parameter);

							// The origin follows the ray's hit on the plane, less the grab offset
							// from mouse down. With an offset of (2,3,0) and a hit at (10,10,0),
							// the origin becomes (8,7,0).
							plane.Origin = line.PointAt(parameter);
							var movedOrigin = plane.Origin;
							movedOrigin.Transform(Transform.Translation(-_vectorBetweenOriginAndMouseIntersection));
							plane.Origin = movedOrigin;
							// Same counter rule as in every drag branch: fire on the fourth move,
							// then re-base initialPlane so the next event carries only the newer
							// movement.
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
						else if (_isMouseDownOnYZPlane)
						{
							Intersection.LinePlane(line, _yzPlane, out parameter);
							// Only this local copy's origin is moved. _yzPlane and _xzPlane are
							// rebuilt from "plane" on every overlay draw.
							_yzPlane.Origin = line.PointAt(parameter);
							var movedOrigin = _yzPlane.Origin;
							movedOrigin.Transform(Transform.Translation(-_vectorBetweenOriginAndMouseIntersection));
							plane.Origin = movedOrigin;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
						else if (_isMouseDownOnXZPlane)
						{
							Intersection.LinePlane(line, _xzPlane, out parameter);

							_xzPlane.Origin = line.PointAt(parameter);
							var movedOrigin = _xzPlane.Origin;
							movedOrigin.Transform(Transform.Translation(-_vectorBetweenOriginAndMouseIntersection));
							plane.Origin = movedOrigin;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
					}
					else
					{
						// This triggers every time the mouse is moved.
						// This section updates the point that the axis follows.

						xAxisStartPoint.Transform(Transform.Translation(plane.XAxis * axisLength * 10));
						// With the start point above, each drag curve runs ten arrow lengths
						// either side of the origin, so the cursor can drag well past the drawn
						// arrow. The hover curves in the other branch run only from the origin to
						// the arrow tip.
						xAxisEndPoint.Transform(Transform.Translation(plane.XAxis * -axisLength * 10));
						yAxisStartPoint.Transform(Transform.Translation(plane.YAxis * axisLength * 10));
						yAxisEndPoint.Transform(Transform.Translation(plane.YAxis * -axisLength * 10));
						zAxisStartPoint.Transform(Transform.Translation(plane.ZAxis * axisLength * 10));
						zAxisEndPoint.Transform(Transform.Translation(plane.ZAxis * -axisLength * 10));
						viewCAxisStartPoint.Transform(Transform.Translation(_normalAxisVector * axisLength * 10));
						viewCAxisEndPoint.Transform(Transform.Translation(_normalAxisVector * -axisLength * 10));

						// Update the intersection curves.
						_xAxisGrip1Curve = new LineCurve(xAxisStartPoint, xAxisEndPoint);
						_yAxisGrip1Curve = new LineCurve(yAxisStartPoint, yAxisEndPoint);
						_zAxisGrip1Curve = new LineCurve(zAxisStartPoint, zAxisEndPoint);
						_normalAxis = new LineCurve(viewCAxisStartPoint, viewCAxisEndPoint);

						// This gets point on the direction that needs to be dragged, locates closest point on curve, sets
						// position point on gumball accordingly.

						Point3d movingGumballPosition;
						Point3d pointFoundByRay;

						if (_isMouseDownOnXAxis)
						{
							_xAxisGrip1Curve.ClosestPoints(new LineCurve(line), out movingGumballPosition, out pointFoundByRay);
							// Stepping back by the grab distance keeps the grabbed point under the
							// cursor. If the arrow was grabbed 4 units from the origin and the
							// closest point is now at 10 along X, the origin moves to 6.
							movingGumballPosition.Transform(Transform.Translation(plane.XAxis * -_distanceFromOriginToClosestPoints));
							plane.Origin = movingGumballPosition;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
						else if (_isMouseDownOnYAxis)
						{
							_yAxisGrip1Curve.ClosestPoints(new LineCurve(line), out movingGumballPosition, out pointFoundByRay);
							movingGumballPosition.Transform(Transform.Translation(plane.YAxis * -_distanceFromOriginToClosestPoints));
							plane.Origin = movingGumballPosition;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
						else if (_isMouseDownOnZAxis)
						{
							_zAxisGrip1Curve.ClosestPoints(new LineCurve(line), out movingGumballPosition, out pointFoundByRay);
							movingGumballPosition.Transform(Transform.Translation(plane.ZAxis * -_distanceFromOriginToClosestPoints));
							plane.Origin = movingGumballPosition;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
						else if (_isMouseDownOnViewCAxis)
						{
							_normalAxis.ClosestPoints(new LineCurve(line), out movingGumballPosition, out pointFoundByRay);
							movingGumballPosition.Transform(Transform.Translation(_normalAxisVector * -_distanceFromOriginToClosestPoints));
							plane.Origin = movingGumballPosition;
							if (_movesSinceLastEvent == _thresholdToTriggerGumballMoveEvent)
							{
								HandleDragStarted(this, null);
								initialPlane = plane;
								_movesSinceLastEvent = 0;
							}
							else
							{
								_movesSinceLastEvent += 1;
							}
						}
					}
				}
				else
				{
					// Plane grips are rebuilt on each overlay draw. A grip set to null because it
					// is seen edge-on is skipped here, so it cannot be hovered.
					_isMouseOverXYPlane = _isMouseOverYZPlane = _isMouseOverXZPlane = false;

					if (_xyPlaneMesh != null)
					{
						// MeshRay returns a negative value when the ray misses. Only -1 is treated
						// as a miss here.
						var intersectionTemp = Intersection.MeshRay(_xyPlaneMesh, new Ray3d(line.From, line.UnitTangent));
						if (intersectionTemp != -1)
						{
							_isMouseOverXYPlane = true;
						}
					}

					if (_yzPlaneMesh != null)
					{
						var intersectionTemp = Intersection.MeshRay(_yzPlaneMesh, new Ray3d(line.From, line.UnitTangent));
						if (intersectionTemp != -1)
						{
							_isMouseOverYZPlane = true;
						}
					}

					if (_xzPlaneMesh != null)
					{
						var intersectionTemp = Intersection.MeshRay(_xzPlaneMesh, new Ray3d(line.From, line.UnitTangent));
						if (intersectionTemp != -1)
						{
							_isMouseOverXZPlane = true;
						}
					}

					// This runs if not hovering above the Plane Grips.
					if (!_isMouseOverXYPlane && !_isMouseOverYZPlane && !_isMouseOverXZPlane)
					{
						// Hover curves are one arrow length long, matching the drawn arrows,
						// starting at the origin.
						xAxisEndPoint.Transform(Transform.Translation(plane.XAxis * axisLength));
						yAxisEndPoint.Transform(Transform.Translation(plane.YAxis * axisLength));
						zAxisEndPoint.Transform(Transform.Translation(plane.ZAxis * axisLength));
						viewCAxisEndPoint.Transform(Transform.Translation(_normalAxisVector * axisLength));

						// Update the intersection curves.
						_xAxisGrip1Curve = new LineCurve(xAxisStartPoint, xAxisEndPoint);
						_yAxisGrip1Curve = new LineCurve(yAxisStartPoint, yAxisEndPoint);
						_zAxisGrip1Curve = new LineCurve(zAxisStartPoint, zAxisEndPoint);
						_normalAxis = new LineCurve(viewCAxisStartPoint, viewCAxisEndPoint);

						// Run calculations to find the closest mouse direction to determine which intersection point is being selected.
						double minimumDistanceFromAxesCurves;
						// Ties go to the axis listed first: X, then Y, then Z, then the view axis.
						var closestSide = ClosestToMouse(_xAxisGrip1Curve.Line.MinimumDistanceTo(line), _yAxisGrip1Curve.Line.MinimumDistanceTo(line), _zAxisGrip1Curve.Line.MinimumDistanceTo(line), _normalAxis.Line.MinimumDistanceTo(line), out minimumDistanceFromAxesCurves);

						// Set axis to true if within range of selection.
						_isMouseOverXAxis = _isMouseOverYAxis = _isMouseOverZAxis = _isMouseOverViewCAxis = false;
						// The pick tolerance is pickRadius, a quarter of the arrow length. An
						// arrow of 25 units can be picked within 6.25 units of its line.
						if (minimumDistanceFromAxesCurves < pickRadius)
						{
							switch (closestSide)
							{
								case 1:
									_isMouseOverXAxis = true;
									break;
								case 2:
									_isMouseOverYAxis = true;
									break;
								case 3:
									_isMouseOverZAxis = true;
									break;
								case 4:
									_isMouseOverViewCAxis = true;
									break;
							}
						}
					}
				}

				base.OnMouseMove(e);
			}
			catch (Exception ex)
			{
				RecentCommandsTracker.ShowPanel("GumballMove.OnMouseDrag: " + ex.Message.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>Finds which of the four axis curves is closest to the mouse ray.</summary>
		/// <returns>1, 2, 3 or 4 for the X, Y, Z and view axis; -1 if none is found.</returns>
		private int ClosestToMouse(double xDistance, double yDistance, double zDistance, double viewCDistance, out double minimumDistance)
		{
			// Each test uses <=, so equal distances pick the earlier axis. The -1 result is
			// reached only when no value passes its test, which happens if a distance is NaN.
			if (xDistance <= yDistance && xDistance <= zDistance && xDistance <= viewCDistance)
			{
				minimumDistance = xDistance;
				return 1;
			}
			if (yDistance <= xDistance && yDistance <= zDistance && yDistance <= viewCDistance)
			{
				minimumDistance = yDistance;
				return 2;
			}
			if (zDistance <= xDistance && zDistance <= yDistance && zDistance <= viewCDistance)
			{
				minimumDistance = zDistance;
				return 3;
			}
			if (viewCDistance <= xDistance && viewCDistance <= yDistance && viewCDistance <= zDistance)
			{
				minimumDistance = viewCDistance;
				return 4;
			}
			minimumDistance = -1.0;
			return -1;
		}

		/// <summary>MouseUp triggers when the mouse button is released.</summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseCallbackEventArgs e)
		{
			try
			{
				if (IsMouseDrag)
				{
					// A non-zero counter means moves happened since the last event. Only one
					// mouse-down flag is set per press, so one event fires here.
					if (_movesSinceLastEvent != 0)
					{
						if (_isMouseDownOnXAxis)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnYAxis)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnZAxis)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnViewCAxis)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnXYPlane)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnYZPlane)
						{
							HandleDragStarted(this, null);
						}
						if (_isMouseDownOnXZPlane)
						{
							HandleDragStarted(this, null);
						}

						_movesSinceLastEvent = 0;
					}

					// Re-initialize Mouse Down booleans.
					_isMouseDownOnXAxis = false;
					_isMouseDownOnYAxis = false;
					_isMouseDownOnZAxis = false;
					_isMouseDownOnViewCAxis = false;
					_isMouseDownOnXYPlane = false;
					_isMouseDownOnYZPlane = false;
					_isMouseDownOnXZPlane = false;

					// Keep the gumball where it was released.
					initialPlane = plane;

					// Fire an event when the gumball is released.
					HandleDragChanged(this, null);
				}

				base.OnMouseUp(e);
			}
			catch (Exception ex)
			{
				RecentCommandsTracker.ShowPanel("GumballMove.OnMouseUp: " + ex.Message.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Setting true subscribes the overlay and bounding-box handlers, and setting false removes
		/// them. Dispose removes them as well.
		/// </summary>
		public override bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				base.Enabled = value;

				if (isActive)
				{
					Rhino.Display.DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
					Rhino.Display.DisplayPipeline.DrawOverlay += DisplayPipeline_DrawOverlay;
				}
				else
				{
					Rhino.Display.DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
					Rhino.Display.DisplayPipeline.DrawOverlay -= DisplayPipeline_DrawOverlay;
				}
			}
		}

		/// <summary>
		/// Draws the locations of the target and the target line when clicked on.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DisplayPipeline_DrawOverlay(object sender, DrawEventArgs e)
		{
			// Set Screen Scale to 100 pixels.
			var scaleFactor = 1d;
			double pixelsPerUnit;
			// RhinoCommon returns pixels per world unit at the origin, so 100 divided by it is the
			// world length of 100 pixels. At 4 pixels per unit, the arrows are 25 units long and
			// pickRadius is 6.25.
			var worldToScreenScaleHasSucceeded = e.Viewport.GetWorldToScreenScale(plane.Origin, out pixelsPerUnit);
			if (worldToScreenScaleHasSucceeded)
			{
				// Guards the division against a near-zero scale. If the test fails, scaleFactor
				// stays 1.
				if (pixelsPerUnit > RhinoMath.SqrtEpsilon)
				{
					scaleFactor = 100.0 / pixelsPerUnit;
					pickRadius = scaleFactor;
				}

			}
			// This overwrites the value set inside the if. The pick tolerance is always a quarter
			// of the arrow length.
			pickRadius = scaleFactor / 4.0;
			axisLength = scaleFactor;

			_xAxisGrip1PointPositiveDirection = plane.Origin;
			_xAxisGrip1PointPositiveDirection.Transform(Transform.Translation(plane.XAxis * axisLength));

			_yAxisGrip1PointPositiveDirection = plane.Origin;
			_yAxisGrip1PointPositiveDirection.Transform(Transform.Translation(plane.YAxis * axisLength));

			_zAxisGrip1PointPositiveDirection = plane.Origin;
			_zAxisGrip1PointPositiveDirection.Transform(Transform.Translation(plane.ZAxis * axisLength));

			_normalAxisGrip1PointPositiveDirection = plane.Origin;
			_normalAxisGrip1PointPositiveDirection.Transform(Transform.Translation(_normalAxisVector * axisLength));

			// Projection must be camera to point, not point to camera.
			var cameraToFrameOrigin = (e.Viewport.CameraTarget - e.Viewport.CameraLocation);
			cameraToFrameOrigin.Unitize();

			//Calculate angle.
			var angle = Vector3d.VectorAngle(plane.Normal, cameraToFrameOrigin);
			// A plane grip whose normal is within 20 degrees of perpendicular to the view
			// direction is seen nearly edge-on. It is not drawn, and its null mesh disables hover
			// for it.
			if (angle > RhinoMath.ToRadians(70.0) && angle < RhinoMath.ToRadians(110.0))
			{
				_xyPlaneMesh = null; //Returning because don't want XY plane to be displayed since it's almost parallel to the viewport.
			}
			else
			{
				var gripCenter = plane.Origin;
				gripCenter.Transform(Transform.Translation((plane.YAxis + plane.XAxis) * axisLength / 2.0));
				_xyPlaneMesh = _originalCylinderMesh.DuplicateMesh();

				// The unit cylinder becomes a disc of radius L/8 and thickness L/40, where L is
				// the arrow length, centred on the diagonal at L/2 along both in-plane axes. With
				// L = 25, the radius is 3.125, the thickness 0.625 and the centre offset 12.5
				// along each axis.
				_xyPlaneMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8.0 / 1.0, axisLength / 8.0 / 1.0, axisLength / 40.0 / 1.0));
				_xyPlaneMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
				_xyPlaneMesh.Transform(Transform.Translation(gripCenter - plane.Origin));

				e.Display.DrawMeshShaded(_xyPlaneMesh, _isMouseOverXYPlane ? secondaryMaterial : primaryMaterial);

			}

			// Projection must be camera to point, not point to camera.
			_yzPlane = new Plane(plane.Origin, plane.YAxis, plane.ZAxis);

			//Calculate angle.
			angle = Vector3d.VectorAngle(_yzPlane.Normal, cameraToFrameOrigin);
			// The normal of this YZ plane points along the main plane's X axis, so the edge-on
			// test is against that direction.
			if (angle > RhinoMath.ToRadians(70.0) && angle < RhinoMath.ToRadians(110.0))
			{
				_yzPlaneMesh = null; //Returning because don't want YZ plane to be displayed since it's almost parallel to the viewport.
			}
			else
			{
				var gripCenter = _yzPlane.Origin;
				gripCenter.Transform(
					Transform.Translation((_yzPlane.YAxis + _yzPlane.XAxis) * axisLength / 2.0));
				_yzPlaneMesh = _originalCylinderMesh.DuplicateMesh();

				_yzPlaneMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8.0 / 1.0, axisLength / 8.0 / 1.0, axisLength / 40.0 / 1.0));
				_yzPlaneMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, _yzPlane));
				_yzPlaneMesh.Transform(Transform.Translation(gripCenter - plane.Origin));

				e.Display.DrawMeshShaded(_yzPlaneMesh, _isMouseOverYZPlane ? secondaryMaterial : primaryMaterial);
			}

			// Projection must be camera to point, not point to camera.
			_xzPlane = new Plane(plane.Origin, plane.ZAxis, plane.XAxis);

			//Calculate angle.
			angle = Vector3d.VectorAngle(_xzPlane.Normal, cameraToFrameOrigin);
			// Z × X gives the main plane's Y axis, so the XZ plane's normal points along Y.
			if (angle > RhinoMath.ToRadians(70.0) && angle < RhinoMath.ToRadians(110.0))
			{
				_xzPlaneMesh = null; //Returning because don't want XZ plane to be displayed since it's almost parallel to the viewport.
			}
			else
			{
				var gripCenter = _xzPlane.Origin;
				gripCenter.Transform(Transform.Translation((_xzPlane.YAxis + _xzPlane.XAxis) * axisLength / 2.0));
				_xzPlaneMesh = _originalCylinderMesh.DuplicateMesh();

				_xzPlaneMesh.Transform(Transform.Scale(Plane.WorldXY, axisLength / 8.0 / 1.0, axisLength / 8.0 / 1.0, axisLength / 40.0 / 1.0));
				_xzPlaneMesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, _xzPlane));
				_xzPlaneMesh.Transform(Transform.Translation(gripCenter - plane.Origin));

				e.Display.DrawMeshShaded(_xzPlaneMesh, _isMouseOverXZPlane ? secondaryMaterial : primaryMaterial);
			}

			// The view axis is drawn only after SetNormal has supplied a vector. It starts as
			// Unset.
			if (_normalAxisVector != Vector3d.Unset)
			{
				if (_isMouseOverViewCAxis)
				{
					e.Display.DrawLine(new Line(plane.Origin, _normalAxisGrip1PointPositiveDirection), highlightColor, 3);
					e.Display.DrawArrow(new Line(plane.Origin, _normalAxisGrip1PointPositiveDirection), highlightColor, 20, 1);
				}
				else
				{
					if (plane.Origin != _normalAxisGrip1PointPositiveDirection)
					{
						Line viewCLine = new Line(plane.Origin, _normalAxisGrip1PointPositiveDirection);
						if (viewCLine != Line.Unset)
						{
							e.Display.DrawLine(viewCLine, dragColor, 3);
							e.Display.DrawArrow(viewCLine, dragColor, 20, 1);
						}
					}
				}
			}

			// Create the Gumball "axes".
			if (_isMouseOverXAxis)
			{
				e.Display.DrawLine(new Line(plane.Origin, _xAxisGrip1PointPositiveDirection), highlightColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _xAxisGrip1PointPositiveDirection), highlightColor, 20, 1);
			}
			else
			{
				e.Display.DrawLine(new Line(plane.Origin, _xAxisGrip1PointPositiveDirection), xAxisColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _xAxisGrip1PointPositiveDirection), xAxisColor, 20, 1);
			}

			if (_isMouseOverYAxis)
			{
				e.Display.DrawLine(new Line(plane.Origin, _yAxisGrip1PointPositiveDirection), highlightColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _yAxisGrip1PointPositiveDirection), highlightColor, 20, 1);
			}
			else
			{
				e.Display.DrawLine(new Line(plane.Origin, _yAxisGrip1PointPositiveDirection), yAxisColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _yAxisGrip1PointPositiveDirection), yAxisColor, 20, 1);
			}

			if (_isMouseOverZAxis)
			{
				e.Display.DrawLine(new Line(plane.Origin, _zAxisGrip1PointPositiveDirection), highlightColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _zAxisGrip1PointPositiveDirection), highlightColor, 20, 1);
			}
			else
			{
				e.Display.DrawLine(new Line(plane.Origin, _zAxisGrip1PointPositiveDirection), zAxisColor, 3);
				e.Display.DrawArrow(new Line(plane.Origin, _zAxisGrip1PointPositiveDirection), zAxisColor, 20, 1);
			}
		}

		public void SetNormal(Vector3d x)
		{
			_normalAxisVector = x;
			// Normalised so that axis lengths and drag offsets along the view axis are in world
			// units.
			if (_normalAxisVector.IsUnitVector == false)
				_normalAxisVector.Unitize();
		}

		#endregion Events

		public override BoundingBox GetGizmoBounds()
		{

			BoundingBox largestBoundingBox;

			var cenYAxisGrip1Point1 = _xAxisGrip1PointPositiveDirection;
			var cenYAxisGrip1Point2 = _yAxisGrip1PointPositiveDirection;
			var cenYAxisGrip1Point3 = _zAxisGrip1PointPositiveDirection;

			var cenYAxisGrip1Point5 = _normalAxisGrip1PointPositiveDirection;


			// Get the bounding box for the gizmo.
			largestBoundingBox = new BoundingBox(new List<Point3d> { cenYAxisGrip1Point1, cenYAxisGrip1Point2, cenYAxisGrip1Point3, cenYAxisGrip1Point5 });

			// The box of the four arrow tips grows by one arrow length, which also takes in the
			// origin and the plane-grip discs. The tips are from the last overlay draw.
			largestBoundingBox.Inflate(axisLength);

			return largestBoundingBox;
		}

	}
}
