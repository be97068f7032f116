/*
 * One recorded property: the index of the recorded object (i), its kind of target (t; 5 is the
 * recorder itself) and its value (p): the local position x,y,z, then optionally the local Euler
 * angles x,y,z, written with invariant culture.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace AlleTo.DataRecorder
{
    public class FrameProperty
    {
        public int i;
        public string p;
        public int t;

        public void Apply(Transform target)
        {
            float[] v = Array.ConvertAll(p.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
            target.localPosition = new Vector3(v[0], v[1], v[2]);
            if (v.Length >= 6)
            {
                target.localEulerAngles = new Vector3(v[3], v[4], v[5]);
            }
        }
    }
}
