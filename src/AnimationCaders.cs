/*
 * Moves the texture rectangle of a sibling Sprite2D over a sheet of equal frames laid out in rows.
 * It advances speed frames per second and wraps after cadersNumber frames. The rectangle read in
 * Start is frame zero, and every other frame is offset from it by the sprite size plus
 * cadersPadding.
 */
using UnityEngine;

[RequireComponent(typeof(Sprite2D))]
public class AnimationCaders : MonoBehaviour
{
	public Vector2 texSize =  new Vector2 (512.0f, 512.0f);
	public int cadersNumber = 1;
	public int cadersPadding = 2;
	
	public int speed = 10;
	
	private Rect firstTexCoords;
	
	private float currFloat = 0;
	
	private Sprite2D spr;
	
	void Start()
	{
		print ("Animation start!");
		
		spr = this.gameObject.GetComponent<Sprite2D>();
		
		if(spr != null){
			firstTexCoords = spr.TextureCoords;
			print(spr.name);
		}else{
			print ("no sprite2D!");
			
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(spr != null){
			
			int x = (int) currFloat;
			int cadersOnStrip = (int) (texSize.x / spr.Size.x);
			// With texSize.x 512 and a sprite width of 128 there are 4 frames per row, so frame 6
			// lands in row 1, column 2.
			int y = (int) Mathf.Floor(x / cadersOnStrip);
			
			int stripX = x - cadersOnStrip * y;
			
			float w = firstTexCoords.x + stripX * (spr.Size.x + cadersPadding);
			float h = firstTexCoords.y + y * (spr.Size.y + cadersPadding);
			float ww = firstTexCoords.width;
			float hh = firstTexCoords.height;
			
			spr.TextureCoords = new Rect(w, h, ww, hh);
			spr.UpdateMesh();
			
			currFloat += speed * Time.deltaTime;
			if(currFloat >= cadersNumber)
				currFloat = 0;
		}
	}
}
