/*
 * Forces the attached camera to orthographic. When uniform is set, it recomputes the orthographic
 * size every frame from the screen aspect and the 1024 by 768 target.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]  
class Camera2D : MonoBehaviour 
{  
		public static int targetWidth = 1024;
		public static int targetHeight = 768;
		
		public bool uniform = true;
		public bool autoSetUniform = true;
		
		void Awake()  
		{  
				camera.orthographic = true;
				if(uniform)
					SetUniform();
		}  
		
		void Update()
		{
				if(uniform)
					SetUniform();
		}
		
		void SetUniform()
		{
				float size = getViewSize();
				
				if(size != camera.orthographicSize)
						camera.orthographicSize = size;
		}
	
		public static float getViewSize()
		{
				float screenProp = (float) Screen.width / Screen.height;
				float viewProp = (float) targetWidth / targetHeight;

				float viewSize = Mathf.Max(targetHeight, targetWidth) / 2f;

				// Screens at least as wide as the target aspect fit the target width. A 2048 by
				// 1152 screen has aspect about 1.78, giving 0.5 * 1024 / 1.78 ≈ 288; narrower
				// screens keep 512.
				if(screenProp >= viewProp)
						viewSize = 0.5f * targetWidth / screenProp;
				
				// Screens with exactly a 2:3 or 3:2 aspect use a fixed half-height of 320.
				if(screenProp == 640.0f / 960.0f || screenProp == 480.0f / 320.0f)
					viewSize = 320.0f;

				return viewSize;
		}
} 
