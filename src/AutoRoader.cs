/*
 * Grows a spline road forward by appending a control point after the last one. When
 * removeLastPoint is set, it deletes the first point shortly afterwards, so the road advances
 * while its point count stays level. Both extend methods put the new point at the last point's z
 * plus extendLength. Sideways, they use either a uniform random offset or the sine of an
 * accumulating random phase.
 */
using UnityEngine;
using System.Collections.Generic;
using HeavyDutyInspector;

public class AutoRoader : MonoBehaviour {

	public float roadRandomSpread = 10;
	public float extendLength = 100;

	public float spreadIntensityMin = 1;
	public float spreadIntensityMax = 5;
	public float spreadFactor = 1;
	[Button("extend road","extendRoadRandom",true)]
	public bool __dummy;
	private float _spreadSinFactor;
	
	private CurvySpline _path;
	private List<CurvySplineSegment> _points;
	//state
	public bool removeLastPoint = true;
	public float removeLastPointAfter = 0.1f;
	
	public int pointCount
	{
		get
		{
			return _path.ControlPoints.Count;
		}
	}
	public List<CurvySplineSegment> points{get{return _path.ControlPoints;}}
	// Use this for initialization
	void Start () {
		_spreadSinFactor = 0;
		_path = transform.GetComponent<CurvySpline>();
		if(_path == null){
			Debug.LogError("no spline found!");
		}
		Invoke("init",0.01f);
	}

	void init()
	{
		if(_path !=null) Debug.Log("CP-Count: "+pointCount);
	}
	
	// Update is called once per frame
	void Update () {

	}
	public void addPoint(Vector3 offset)
	{
		//take last point and increase it
		Vector3 v3 = Vector3.zero;
		CurvySplineSegment lastCps;
		CurvySplineSegment cps = null;
		lastCps = points[pointCount-1];
		cps = _path.Add(lastCps,false);
		v3 =lastCps.Position;
		v3+= offset;
		cps.Position = v3;
	}

	/// <summary>
	/// Uses the z of the last control point as the road length; with no control points the index is
	/// -1 and the list access throws.
	/// </summary>
	public float roadLength
	{
		get{
			CurvySplineSegment lastpoint = points[pointCount-1];
			return lastpoint.Position.z;
		}
	}

	public void addPointAt(Vector3 atPosition)
	{
		//take last point and increase it
		Vector3 v3 = Vector3.zero;
		CurvySplineSegment lastCps;
		CurvySplineSegment cps = null;
		// An empty spline makes the index -1 and throws; the catch logs and returns before any
		// position is set.
		try{
			lastCps = points[pointCount-1];
			cps = _path.Add(lastCps,true);
			v3 =lastCps.Position;
		}
		catch
		{
			Debug.Log ("Error at adding");
			return;
		}
		v3 = atPosition;
		Debug.Log(v3.y.ToString());
		cps.Position = v3;
	}

	public void extendRoadRandom()
	{
		// Example: roadRandomSpread 10 gives x in [-5, 5]; with the last point at z 300 and
		// extendLength 100 the new point lands at z 400.
		float actualSpread = roadRandomSpread * 0.5f;
		float randomN = Random.Range(-actualSpread,actualSpread);
		Vector3 offset =  new Vector3(randomN,0, roadLength + extendLength);

		addPointAt( offset);
		if(removeLastPoint) Invoke("removeLast",removeLastPointAfter);
	}
	

	public void extendRoadRandomSineBased()
	{
		// The phase grows by 1 to 5 on each call, so x = sin(phase) * spreadFactor always stays
		// within plus or minus spreadFactor.
		_spreadSinFactor += Random.Range(spreadIntensityMin,spreadIntensityMax);
		float randomN = Mathf.Sin(_spreadSinFactor)*spreadFactor;
		Vector3 offset =  new Vector3(randomN,0, roadLength + extendLength);
		
		addPointAt( offset);
		if(removeLastPoint) Invoke("removeLast",removeLastPointAfter);
	}

	public void removeLast()
	{
		// Deletes the oldest control point, the first in the list, not the one just added.
		_path.Delete(points[0],false);

	}
	
	public void debugControlPointCount()
	{
	}
}
