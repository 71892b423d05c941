/*
 * Per-clip data for a Timeline track that adds or removes a ProCamera2D target: the transform, the
 * action and the owning clip, whose start time the mixer uses. On graph start the clip is
 * relabelled by its action.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Com.LuisPedroFonseca.ProCamera2D;

public enum PC2DAddOrRemoveCameraTarget
{
	Add,
	Remove
}

[Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour 
{
	public Transform cameraTarget;
	public PC2DAddOrRemoveCameraTarget action;

	public TimelineClip ClipReference{ get; set; }
	public float ClipStartTime{ get{ return (float)ClipReference.start; } }

	public override void OnGraphStart(Playable playable)
	{
		ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.Add ? "Add Camera Target" : "Remove Camera Target";

		base.OnGraphStart (playable);
	}
}
