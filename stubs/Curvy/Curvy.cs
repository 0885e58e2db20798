/*
 * Small working replacement for the Curvy spline add-on: a spline is the list of its control
 * points, each a child object whose local position is the point; Add puts a new point after a
 * given one and Delete removes one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurvySplineSegment : MonoBehaviour
{
    public Vector3 Position { get { return transform.localPosition; } set { transform.localPosition = value; } }
}

public class CurvySpline : MonoBehaviour
{
    [SerializeField] private List<CurvySplineSegment> mControlPoints = new List<CurvySplineSegment>();
    public List<CurvySplineSegment> ControlPoints { get { return mControlPoints; } }

    public CurvySplineSegment Add(CurvySplineSegment insertAfter, bool refresh)
    {
        CurvySplineSegment cp = new GameObject("CP").AddComponent<CurvySplineSegment>();
        cp.transform.SetParent(transform, false);
        int at = insertAfter == null ? mControlPoints.Count : mControlPoints.IndexOf(insertAfter) + 1;
        if (insertAfter != null) cp.Position = insertAfter.Position;
        mControlPoints.Insert(at, cp);
        return cp;
    }

    public void Delete(CurvySplineSegment controlPoint, bool refresh)
    {
        mControlPoints.Remove(controlPoint);
        Destroy(controlPoint.gameObject);
    }
}
