/*
 * Shows a non-negative integer as a row of digit sprites under this object, reusing one sprite per
 * decimal position in sprs, where index 0 is the units digit. setValue rewrites existing digit
 * pictures, creates missing ones, deletes positions above the new length, chains them right to
 * left and centres the row; setPrefixName switches the digit skin and redraws the stored value.
 */
using UnityEngine;

/*
 * класс, который порождает спрайт,
 * состоящий из нескольких спрайтов-цифр, отрисовывающих число в упакованной текстуре 
 * 
 * */

public class SpriteNumber2D : MonoBehaviour 
{
	GameObject [] sprs = new GameObject[50];
	string prefix = "num-";
	int currValue = -1;
	
	void Awake()
	{
	}
	
	GameObject updateDigit(int n, int v) 
	{
		GameObject obj = null;
		// Positions from 50 upward get no sprite and return null.
		if (n<sprs.Length) 
		{
			// если этот спрайт уже есть, то меняем его текстуру
			if (sprs[n] != null) 
			{
				obj = sprs[n];
				SpriteTextureMap2D st = obj.GetComponent<SpriteTextureMap2D>();
				st.setPictureName(prefix+v.ToString()+".png");
			} else  // если не был создан ранее, то создаём
			{
				sprs[n] = ResourceManager.createSprite("interface", prefix+v.ToString());
				obj = sprs[n];
			}
		}
		return obj;
	}
	
	void clearDigit(int n)
	{
		// Index 0 is never cleared here, so the units sprite survives when the number gets
		// shorter.
		if ((n<sprs.Length) && (n>0)) 
		{
			GameObject obj = sprs[n];
			if (obj != null) 
			{
				PUBLIC.Delete(obj);
			}
			sprs[n] = null;
		}
		
	}
	
	public void setValue(int n)
	{
		if (n == 0) 
		{
			Clear ();
		}
		currValue = n;
		
		GameObject obj = null;
		Vector3 dir = new Vector3(+1,0,0);
		
		// команда, которая зачищает следующие разряды после определённого
		if (n>0) 
		{
			// Ceil(Log10(n)) is the digit count except at exact powers of ten: n=123 clears from
			// index 3, while n=100 clears from index 2 and the loop then recreates index 2.
			for (int i = (int)Mathf.Ceil( Mathf.Log10 ( n ) ); i<sprs.Length; i++) 
			{
				clearDigit(i);
			}
		}
		
		if (n == 0) 
		{
			obj = updateDigit(0, 0);
		} else 
		{
			for (int i=0; n>=System.Math.Pow(10,i); i++) 
			{
				double pow = System.Math.Pow(10, i+1);
				double dgt = System.Math.Floor((n-System.Math.Floor(n/pow)*pow)/System.Math.Pow(10,i));
				
				GameObject newObj = updateDigit(i, (int)dgt);
				if (obj != null) 
				{
					obj.transform.position = newObj.transform.position+dir*PUBLIC.getSpriteSize(newObj).x;
					obj.transform.parent = newObj.transform;
				}
				obj = newObj;
			}
		}
		
		
		obj.transform.position = gameObject.transform.position;
		obj.transform.parent = gameObject.transform;
		// Shifts the chain left by half of getOffset, which sums the widths of positions 1 and up.
		obj.transform.localPosition = new Vector3(-getOffset().x/2, 0, 0);
	}	
	
	public void setPrefixName(string prefix)
	{
		this.prefix = prefix;
		if (currValue >= 0) 
		{
			Clear();
			setValue(currValue);
		}
	}
	
	public void Clear() 
	{
		for (int i = 0; i<sprs.Length; i++) 
		{
			if (sprs[i] != null) 
			{
				PUBLIC.Delete(sprs[i]);
			}
		}
	}
	
	public Vector2 getOffset() 
	{
		Vector2 sz = Vector2.zero;
		
		for (int i = 1; i<sprs.Length; i++) 
		{
			if (sprs[i] != null) 
			{
				GameObject obj = sprs[i];
				SpriteTextureMap2D stm = obj.GetComponent<SpriteTextureMap2D>();
				sz.x+=stm.getSize().x;
				sz.y = Mathf.Max(sz.y,stm.getSize().y);
 			}
		}
		
		return sz;
	}
	
	public Vector2 getSize() 
	{
		Vector2 sz = Vector2.zero;
		
		for (int i = 0; i<sprs.Length; i++) 
		{
			if (sprs[i] != null) 
			{
				GameObject obj = sprs[i];
				SpriteTextureMap2D stm = obj.GetComponent<SpriteTextureMap2D>();
				sz.x+=stm.getSize().x;
				sz.y = Mathf.Max(sz.y,stm.getSize().y);
 			}
		}
		
		return sz;
	}
}
