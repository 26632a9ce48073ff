/*
 * setResult drops the panel and time number of an earlier call, then builds new ones from the star
 * count and passed state, placing the panel at the page's centre and the time 150 units above,
 * both parented to the page.
 */
using UnityEngine;

public class PageResult : ObjBase
{
	private static string[] results = new string[] {"Fail", "Ok", "Good", "Best"};
	
	private GameObject buttonsPanel;
	
	private SpriteNumber2D timeNumber;
	
	public void setResult(string result, int time)
	{
		if(buttonsPanel != null)
			PUBLIC.Delete(buttonsPanel);
		
		if(timeNumber != null)
			PUBLIC.Delete(timeNumber.gameObject);
		
		// Fail gives 0 stars and Best 3; a name not in the list gives -1.
		int stars = System.Array.IndexOf(results, result);
		
		buttonsPanel = ResourceManager.createButtonsPanel(stars, RESULTS.isPassed(PUBLIC.game.level));
		timeNumber = ResourceManager.createSpriteNumber2D(time, "num-");
		
		place(buttonsPanel, 0);
		place(timeNumber.gameObject, 150);
	}
	
	private void place(GameObject obj, float y)
	{
		obj.transform.position = transform.position + new Vector3(0, y, 0);
		obj.transform.parent = transform;
	}
}
