/*
 * What a Recording plays back onto: the frame rate it is taken at, the recorder's own transform,
 * and the recorded objects, found by index.
 */
using UnityEngine;

namespace AlleTo.DataRecorder.FrontEnd
{
    public class Recorder : MonoBehaviour
    {
        public int frameRate = 30;
        public Transform[] recordedObjects = new Transform[0];

        public Transform selfTransform;

        void Awake()
        {
            selfTransform = transform;
        }

        public bool ValidIndex(int index)
        {
            return index >= 0 && index < recordedObjects.Length;
        }

        public Transform GetRecordedObject(int index)
        {
            return recordedObjects[index];
        }
    }
}
