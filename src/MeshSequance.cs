/*
 * Plays a mesh flipbook: the floored curve value at the elapsed time picks the mesh, and once that
 * value reaches zero or below, the renderer is hidden and playback stops.
 */
using UnityEngine;
using System.Collections.Generic;//used for Lists

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class MeshSequance : MonoBehaviour {
	private float frame=0;
	public bool PlayOnStart;
	private bool IsPlaying;
	public AnimationCurve Anim;
	public List<Mesh> meshes = new List<Mesh>();
	private MeshFilter MF;
	
	// Use this for initialization
	void Start () {
		MF = GetComponent<MeshFilter>();
		if(PlayOnStart){
			play ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		ReadAnim ();	
	}
	
	private void ReadAnim() {
		
		
		
		if(IsPlaying){
			frame+=Time.deltaTime;
			// For example, a value of 2.7 shows meshes[2]; an index outside the list keeps the
			// current mesh.
			int index = Mathf.FloorToInt(Anim.Evaluate(frame));
			if(index<=meshes.Count-1&&index>=0){
				MF.mesh = meshes[index];
			}
			
			
			if(Anim.Evaluate(frame)>0){
				renderer.enabled = true;
			}else{
				renderer.enabled = false;
				IsPlaying=false;
			}
		}
	}
	
	public void play(){
		frame=0;
		IsPlaying = true;
	}
}
