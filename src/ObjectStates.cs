/*
 * Keeps one child instance of a Resources prefab as the current state, starting from
 * baseStateName. A message equal to an entry of stateSwitchMessages loads the prefab named at the
 * same index of stateNames. Update returns to the base state once stateDuration seconds pass
 * without another switch.
 */
using UnityEngine;

// switch system object state between state and base state
// can autoswitch between states
// catch message handler


public class ObjectStates : ObjBase {
	
	private GameObject state;
	public string baseStateName;
	public string[] stateNames;
	public string[] stateSwitchMessages;
	private string currentStateName;
	private float dTime;
	public float stateDuration=1.0f;
	

	void Start () {
	
		if(transform.childCount>0)
		{
			state=transform.GetChild(0).gameObject;
		}
		if(state!=null)
		{						
			deleteState(state);
		}	
		
		state=getState(baseStateName);
		currentStateName=baseStateName;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// dTime also grows in the base state; updateState resets it, so each switched-to state
		// gets the full stateDuration.
		dTime+=Time.deltaTime;
		
		if(currentStateName!=baseStateName)
		if(dTime>=stateDuration)
		{
			updateState(baseStateName);
		}

	}
	
	protected override void CatchMessage (string message)
	{
		string stateName=null;
		for(int n=0;n<stateSwitchMessages.Length;n++)
		{
			// No break, so when a message appears twice the last matching index wins; stateNames
			// needs at least as many entries as stateSwitchMessages.
			if(stateSwitchMessages[n]==message)
			{
				stateName=stateNames[n];
			}
		}
		
		if(stateName!=null)
		{
			updateState(stateName);
		}
	}
	
	private void updateState(string stateName)
	{
		deleteState(state);
			
		state=getState(stateName);
		currentStateName=stateName;
		dTime=0;
	}
	
	private GameObject getState(string stateName)
	{
		GameObject obj=null;
		GameObject spritePrefab=Resources.Load(stateName) as GameObject;
		if(spritePrefab!=null)
		{								
			obj=Instantiate(spritePrefab,transform.position,transform.rotation) as GameObject;						
			obj.transform.parent=gameObject.transform;
		}	
		return obj;
	}
	
	private void deleteState(GameObject obj)
	{
		PUBLIC.Delete(obj);	
			
	}		
}
