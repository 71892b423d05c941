/*
 * Logs the current and previous room numbers passed in when a room transition starts and when it
 * finishes. Both are public methods another component can call.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class RoomsEventsExample : MonoBehaviour 
{
	public void StartedRoomTransition( int currentRoom, int previousRoom )
	{
		Debug.Log( string.Format( "Started Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom ) );
	}


	public void FinishedRoomTransition( int currentRoom, int previousRoom )
	{
		Debug.Log( string.Format( "Finished Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom ) );
	}


}
