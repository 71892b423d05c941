/*
 * Timeline track for add or remove camera-target clips, shown in a reddish colour. Building the
 * mixer first stores each clip on its asset, so that clip's behaviour can read its start time. It
 * then creates the mixer with the given input count.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackColor( 1f, 0f, 0.3403339f )]
[TrackClipType( typeof( PC2DAddOrRemoveCameraTargetClip ) )]
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
	public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
	{
        foreach (TimelineClip clip in GetClips ())
		{
			PC2DAddOrRemoveCameraTargetClip playableAsset = clip.asset as PC2DAddOrRemoveCameraTargetClip;

			if (playableAsset != null)
				playableAsset.ClipReference = clip;
		}
		
		var scriptPlayable = ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create (graph, inputCount);
		
		return scriptPlayable;
	}
}
