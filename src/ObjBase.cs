/*
 * Base for game objects. It holds a frozen flag that freeze and unfreeze toggle, helpers for the
 * attached AudioSource, and a message sender. It also does recursive deletion that destroys
 * children, meshes and the object immediately.
 */
using UnityEngine;

public class ObjBase : MonoBehaviour
{
	private bool free = false;
	
	protected bool frozen = false;
	
	protected bool isPausedAudio = false;
	
	private bool isFree(){
		return free;
	}
	
	
	
	//disable
	private static bool muteSounds()
	{
		return false;
	}
	
	
	
	protected void resetAudio()
	{
		// A large max distance, no doppler and linear rolloff keep the position of the sound from
		// changing its volume much.
		audio.maxDistance = 100000;
		audio.dopplerLevel = 0;
		audio.rolloffMode = AudioRolloffMode.Linear;
	}
	
	protected void playAudio()
	{
		if(audio != null)
		{
			resetAudio();
			
			if(muteSounds())
				audio.volume = 0.05f;
			else
				audio.volume = 1;
			
			// A sound that is already playing keeps going if it is not looping, but a looping one
			// is stopped, so a second call turns a loop off.
			if(!audio.isPlaying)
			{
				audio.Play();
				
				isPausedAudio = false;
			}else
			if(audio.loop)
				audio.Stop();
		}
	}
	
	private void pauseAudio()
	{
		if(audio != null){
			if(audio.isPlaying){
				audio.Pause();
				isPausedAudio = true;
			}
		}
	}
	
	private void unpauseAudio()
	{
		if(audio != null){
			
			if(isPausedAudio){
				playAudio();
			}
		}
	}
	
	protected new void SendMessage(string message)
	{
		// Messages travel up through the parents to a MessageManager method. DontRequireReceiver
		// means no error when none handles them, and null messages are dropped.
		if(message != null)
			SendMessageUpwards("MessageManager", message, SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void CatchMessage(string message)
	{
		
	}

	
	
	public void freeze()
	{
		frozen = true;
	}
	
	public void unfreeze()
	{
		frozen = false;
	}
	
	public bool isFrozen()
	{
		return frozen;
	}
	
	//---------DELETES
	
	private static void deleteObj(GameObject gameObj)
	{
		// Children are walked from last to first because immediate destruction removes them from
		// the child list during the loop.
		for(int i = gameObj.transform.GetChildCount() - 1; i >= 0; i--){
			
			GameObject obj = gameObj.transform.GetChild(i).gameObject;
			
			if(obj != null)
			{
				deleteObj(obj);
			}
		}
		
		MeshFilter m = gameObj.GetComponent<MeshFilter>();
		
		if(m != null)
		{
			// Both the instance mesh and the shared mesh are cleared and destroyed before the
			// object itself.
			if(m.mesh)
			{
				m.mesh.Clear();
				DestroyImmediate(m.mesh);
			}
			
			if(m.sharedMesh)
			{
				m.sharedMesh.Clear();
				DestroyImmediate(m.sharedMesh);
			}
			
		}
		
		DestroyImmediate(gameObj);
		
		if(m != null)
			DestroyImmediate(m);
	}
	
	
	public static void Delete(GameObject obj)
	{
		if(obj != null)
			deleteObj(obj);
	}
	
	public void delete()
	{
		print (name + " deleted");
		
		Delete(gameObject);
	}
}
