/*
 * Stores recorded object properties as a list of frames plus a separate frame zero, and plays them
 * back by frame index. Apply calls resolve their targets through the Recorder given to the
 * constructor or to SetRecorder, so one must be set before playback. ToString writes the data with
 * LitJson's JsonWriter, and ParseRecording maps JSON back with JsonMapper.
 */
using System.Collections.Generic;
using System;
using AlleTo.DataRecorder.FrontEnd;
using UnityEngine;
using System.Text;
using LitJson;
 
namespace AlleTo.DataRecorder{
	namespace BackEnd{
		/// <summary>
		/// The Recording class holds an array of frames as well as the information needed to reconstruct a recording of a transform over time. 
		/// Through the serialization of a transform's properties, it can store changes of the target object throughout its animation lifetime, and at
		/// the time of playback, that transform will be reconstructed to its previously recorded state.
		/// </summary>
		public class Recording{
			/// <summary>
			/// The list index is the frame number used by GetClosestFrame and ApplyProperties.
			/// </summary>
			public List<RecordingFrame> f = new List<RecordingFrame>();
			public int fr;
			public int idx;
			/// <summary>
			/// Frame zero is kept apart from f and is applied only by ApplyFirstFrameProperty.
			/// </summary>
			public RecordingFrame z;
			/// <summary>
			/// ToString does not write this field, so a parsed recording has no recorder until
			/// SetRecorder is called.
			/// </summary>
			Recorder myRecorder;
			
			public Recording() {
				f = new List<RecordingFrame>();
				z = new RecordingFrame();
				idx = 0;
			}
			
			public Recording(Recorder _myRecorder, int index){
				myRecorder = _myRecorder;
				// Clamping to 1 keeps recordingLength and GetClosestFrame from working with a zero
				// or negative rate.
				fr = Mathf.Max(1, _myRecorder.frameRate);
				f = new List<RecordingFrame>();
				z = new RecordingFrame();
				idx = index;
			}
		
			public void SetRecorder(Recorder _myRecorder){
				myRecorder = _myRecorder;
				fr = Mathf.Max(1, _myRecorder.frameRate);
			}

			/// <summary>
			/// Gets the total frames of the recording.
			/// </summary>
			/// <value>The amount of frames</value>
			public int totalFrames{
				get { return f.Count; }
			}
			
			/// <summary>
			/// Gets the length of the recording in seconds
			/// </summary>
			/// <value>The recording length.</value>
			public float recordingLength{
				// For example, 90 frames at fr 30 gives 3 seconds.
				get { return ((float)totalFrames)/fr; }
			}
	
			/// <summary>
			/// This gets the frame closest to the frame rate and time requested, relative to the time of the recording.
			/// </summary>
			/// <returns>The closest frame.</returns>
			/// <param name="toTime">To time.</param>
			public int GetClosestFrame(float toTime){
				// This truncates rather than rounds: with fr 30, 1.25 seconds gives 37.5 and
				// returns frame 37. The result is not bounded, so an index past the end is caught
				// only by the range check in ApplyProperties.
				return (int)(toTime*fr);
			}
			/// <summary>
			/// Allows a user to add to the front entry of the recording
			/// </summary>
			/// <param name="propertyInfo">The FrameProperty to be applied at "frame zero"(before "Frame One" executes)</param>
			public void AddFirstFrameProperty(FrameProperty propertyInfo){
				z.sp.Add (propertyInfo);
			}
			
			/// <summary>
			/// Adding a property at a specific frame. This is the preferred method for users to alter recordings using the framework.
			/// </summary>
			/// <param name="atFrame">At frame.</param>
			/// <param name="propertyInfo">Property info.</param>
			public void AddProperty(int atFrame, FrameProperty propertyInfo){
				// The list grows first so the index below is valid; AddProperty(5, p) on an empty
				// recording creates frames 0 through 5 and leaves 0 to 4 empty.
				CheckFrame(atFrame);
				f[atFrame].sp.Add(propertyInfo);
			}
			
			/// <summary>
			/// Applies the first frame of the recording.
			/// </summary>
			public void ApplyFirstFrameProperty ()
			{
				foreach (FrameProperty property in z.sp)
				{
					// Properties whose t is 5 always go to the recorder's own transform. All
					// others look up a recorded object by i and are skipped when i is invalid or
					// the object is null.
					if (property.t == 5)
						property.Apply (myRecorder.selfTransform);
					else if (myRecorder.ValidIndex(property.i))
					{
						Transform rT = myRecorder.GetRecordedObject(property.i);
						if (rT != null)
							property.Apply (rT);
					}
				}
			}
			
			/// <summary>
			/// Applies the property for a target Transform at the given frame. Tells the recording to "Play back this property."
			/// </summary>
			/// <param name="atFrame">At frame.</param>
			/// <param name="target">Target.</param>
			public void ApplyProperties(int atFrame, Transform target){
				// An out-of-range frame logs a warning and applies nothing.
				if (atFrame < 0 || atFrame >= f.Count) { 
					Debug.LogWarning("Frame "+atFrame+" out of bounds");
					return; 
				}
		
				foreach (FrameProperty property in f[atFrame].sp)
				{
					if (property.t == 5)
						property.Apply (myRecorder.selfTransform);
					else if (myRecorder.ValidIndex(property.i))
					{
						Transform rT = myRecorder.GetRecordedObject(property.i);
						if (rT != null)
							property.Apply (rT);
					}
				}
			}
			
			/// <summary>
			/// Used to expand the capacity of the recording on an as-needed basis.
			/// </summary>
			/// <param name="frame">Frame.</param>
			void CheckFrame (int frame)
			{
				// Empty frames are appended until frame is a valid index.
				while (frame >= f.Count)
					f.Add (new RecordingFrame ());
			}
			
			
			public override String ToString () {
				var stringBuilder = new StringBuilder();
				var jsonWriter = new JsonWriter(stringBuilder);
			    // Writes fr and idx, then frame zero under the name z as an object holding its rt
			    // and sp.
			    jsonWriter.WriteObjectStart();
				jsonWriter.WritePropertyName("fr");
				jsonWriter.Write (this.fr);
				jsonWriter.WritePropertyName ("idx");
				jsonWriter.Write(this.idx);
				
				jsonWriter.WritePropertyName ("z");
				jsonWriter.WriteObjectStart();
				jsonWriter.WritePropertyName ("rt");
				jsonWriter.Write (this.z.rt);
				jsonWriter.WritePropertyName ("sp");
				jsonWriter.WriteArrayStart ();
				
				// Each property is written as i, p and t, the same three fields used for every
				// frame below.
				foreach (FrameProperty property in this.z.sp) {
					jsonWriter.WriteObjectStart();
					jsonWriter.WritePropertyName("i");
					jsonWriter.Write (property.i);
					jsonWriter.WritePropertyName("p");
					jsonWriter.Write (property.p);
					jsonWriter.WritePropertyName("t");
					jsonWriter.Write (property.t);
					jsonWriter.WriteObjectEnd();
				}
				
				jsonWriter.WriteArrayEnd();
				jsonWriter.WriteObjectEnd();
				
				// The array f follows with one object per entry of f, each holding rt and sp.
				jsonWriter.WritePropertyName ("f");
				jsonWriter.WriteArrayStart();
				
				foreach (RecordingFrame frame in this.f) {
					jsonWriter.WriteObjectStart();
					jsonWriter.WritePropertyName ("rt");
					jsonWriter.Write (frame.rt);
					
					jsonWriter.WritePropertyName ("sp");
					jsonWriter.WriteArrayStart ();
					
					foreach (FrameProperty property in frame.sp) {
						jsonWriter.WriteObjectStart();
						jsonWriter.WritePropertyName ("i");
						jsonWriter.Write (property.i);
						jsonWriter.WritePropertyName ("p");
						jsonWriter.Write (property.p);
						jsonWriter.WritePropertyName ("t");
						jsonWriter.Write (property.t);
						jsonWriter.WriteObjectEnd ();
					}
					
					jsonWriter.WriteArrayEnd ();
					jsonWriter.WriteObjectEnd ();
				}
				
			   jsonWriter.WriteArrayEnd();
			   jsonWriter.WriteObjectEnd();
			   return stringBuilder.ToString();
			}
			
			public static Recording ParseRecording(string jsonRecording) {
				// LitJson reads JSON numbers as double, so this importer converts them for members
				// typed float.
				ImporterFunc<double, float> importer = input => {
					return (float) input;
				};    
				JsonMapper.RegisterImporter(importer);
				Recording temp = JsonMapper.ToObject<Recording>(jsonRecording);
				// This clears every custom importer, not only the one registered above.
				JsonMapper.UnregisterImporters();
				return temp;
			}
			
		}
	}
}
