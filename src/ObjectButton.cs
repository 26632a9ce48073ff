/*
 * Toggle that cycles through stateNames on each tap. Each state is shown by a prefab loaded from
 * Resources under that name and parented here, replacing the previous one. Awake deletes any
 * existing first child and shows state 0.
 */
using UnityEngine;

public class ObjectButton : TouchObject 
{
	public string[] stateNames = new string[] {"off", "on"};
	
	private GameObject state;
	
	private int stateNum;
	
	private void Awake()
	{
		if(transform.childCount > 0)
			state = transform.GetChild(0).gameObject;
		
		if(state != null)
			deleteState(state);
		
		state = getState(0);
	}

	protected override void onTapAction ()
	{
		updateState();
	}
	
	private void updateState()
	{
		stateNum ++;
		
		// The index wraps, so with two names it runs 0, 1, 0.
		if(stateNum >= stateNames.Length)
			stateNum = 0;

		deleteState(state);
		
		state = getState(stateNum);
	}
	
	private GameObject getState(int n)
	{
		GameObject newState = null;
		
		string stateName = stateNames[n];
		
		GameObject prefab = Resources.Load(stateName) as GameObject;
		
		// With no prefab of that name the state stays null.
		if(prefab != null){
			
			newState = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
			newState.transform.parent = gameObject.transform;
		}
	
		return newState;
	}

	public bool isPressed(){
		
		// Any state other than the first counts as pressed.
		return stateNum > 0;
	}

	private void deleteState(GameObject obj)
	{
		PUBLIC.Delete(obj);
	}
}
