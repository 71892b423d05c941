/*
 * Timeline asset for one add or remove camera-target clip. CreatePlayable clones the template
 * behaviour into the graph. It then gives the clone the clip reference, which the track sets, and
 * the target transform resolved from the exposed reference. ClipCaps.None turns off blending and
 * looping.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Com.LuisPedroFonseca.ProCamera2D;

[Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset 
{
	public ExposedReference<Transform> cameraTarget;

	public TimelineClip ClipReference{ get; set; }
	
	public ClipCaps clipCaps { get { return ClipCaps.None; } }
	public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour ();
	
	public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
	{
		var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create (graph, template);
		var clone = playable.GetBehaviour ();
		clone.ClipReference = ClipReference;
		clone.cameraTarget = cameraTarget.Resolve( graph.GetResolver() );
		
		return playable;
	}
}
