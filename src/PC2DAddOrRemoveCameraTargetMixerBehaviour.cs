/*
 * Fires each clip's camera-target action once, when playback passes the clip's start. Each frame
 * it compares the root playable's time with the time it stored the frame before. In play mode
 * only, it acts on every input whose start is at or after the old time and before the new one: it
 * adds the transform with weights 1 and no duration, or removes it at once.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Com.LuisPedroFonseca.ProCamera2D;

public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour 
{
	float _currentTime = 0;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
	{
		int inputCount = playable.GetInputCount ();

		float currentGraphTime = (float)playable.GetGraph().GetRootPlayable (0).GetTime();

		for(int i = 0; i < inputCount; i++)
		{
			ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour> inputPlayable = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i);

			PC2DAddOrRemoveCameraTargetBehaviour pc2DAddOrRemoveCameraTargetBehaviourData = inputPlayable.GetBehaviour();

			if( Application.isPlaying && _currentTime <= pc2DAddOrRemoveCameraTargetBehaviourData.ClipStartTime && currentGraphTime > pc2DAddOrRemoveCameraTargetBehaviourData.ClipStartTime )
			{
				if( pc2DAddOrRemoveCameraTargetBehaviourData.action == PC2DAddOrRemoveCameraTarget.Add )
					ProCamera2D.Instance.AddCameraTarget( pc2DAddOrRemoveCameraTargetBehaviourData.cameraTarget, 1f, 1f, 0f, new Vector2() );
				else
					ProCamera2D.Instance.RemoveCameraTarget( pc2DAddOrRemoveCameraTargetBehaviourData.cameraTarget, 0f );
			}
		}

		// Storing the time after the loop makes a start fire only once. For example, from 0.9 to
		// 1.1 a clip starting at 1.0 fires; on the next frame 1.1 is past it. Seeking back before
		// the start lets it fire again.
		_currentTime = currentGraphTime;
    }
}
