/*
 * Moves its object along a quadratic Bézier curve from tP0, bent by tP1, to tP2 at near constant
 * speed, rescaling the curve parameter by each segment's chord length. Positions are cached at
 * Start, and StartNewMove refreshes only the start point. Touching an "endPoint" trigger adds one
 * to St.SwapBonus, saves through BonusSwap and hides the object.
 */
using UnityEngine;

public class MoveBezie : MonoBehaviour
{

    public Transform tP0;
    public Transform tP1;
    public Transform tP2;
    float[] _speedsByChordsLengths;
    float _totalLength;
    Vector3 _p0, _p1, _p2;
    float _t;
    public float speed = 10;
    public int subdivs = 2;
    private void Start()
    {
        _p0 = tP0.position;
        _p1 = tP1.position;
        _p2 = tP2.position;
        PrepareCoords();
    }
    void FixedUpdate()
    {
        // speed * deltaTime is a distance, and dividing by _totalLength turns it into curve
        // parameter. Dividing by the segment factor evens out the pace: chords 3 and 1 give
        // factors 1.5 and 0.5, so short segments are passed faster in t.
        _t += (Time.deltaTime * speed) / _totalLength / GetSpeedByChordLength(_t);
        _t = Mathf.Clamp01(_t);

        Vector3 p = GetQuadBezierPoint(_p0, _p1, _p2, _t);
        transform.position = p;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "endPoint")
        {
            St.isBezieOne = false;
            St.SwapBonus++;
            BonusSwap.Instance.SaveBonus();
            gameObject.SetActive(false);
        }
    }
    public void StartNewMove(Transform tr)
    {
        tP0 = tr;
        _p0 = tP0.position;
        PrepareCoords();
        _t = 0;
    }




    Vector3 GetQuadBezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float t1 = (1f - t);
        return t1 * t1 * p0 + 2f * t1 * t * p1 + t * t * p2;
    }

    void PrepareCoords()
    {
        _speedsByChordsLengths = new float[subdivs];
        _totalLength = 0;
        Vector3 lastPos = _p0;
        for (int i = 0; i < subdivs; i++)
        {
            Vector3 coord = GetQuadBezierPoint(_p0, _p1, _p2, (i + 1) / (float)subdivs);
            float chordLength = (coord - lastPos).magnitude;
            _speedsByChordsLengths[i] = chordLength;
            _totalLength += chordLength;
            lastPos = coord;
        }

        // Scales each chord by subdivs / total, so the factors average 1.
        for (int i = 0; i < subdivs; i++)
        {
            _speedsByChordsLengths[i] = _speedsByChordsLengths[i] / _totalLength * subdivs;
        }
    }

    float GetSpeedByChordLength(float t)
    {
        // Maps t to a segment; the clamp keeps t = 1 inside the table.
        int index = (int)(t * subdivs);
        index = Mathf.Clamp(index, 0, subdivs - 1);
        return _speedsByChordsLengths[index];
    }
}
