/*
 * One frame of a recording: its time (rt) and the properties set in it (sp).
 */
using System.Collections.Generic;

namespace AlleTo.DataRecorder
{
    public class RecordingFrame
    {
        public float rt;
        public List<FrameProperty> sp = new List<FrameProperty>();
    }
}
