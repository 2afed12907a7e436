/*
 * Scales a full-width background image by its 0.625 height ratio around the screen centre, and
 * each GUI pass opens and closes a centred layout area sized by the fields minus a border.
 */
using UnityEngine;
[System.Serializable]
public class MainMenu:
	MonoBehaviour{
		public GUITexture BGTex;
		public float wSizeW=Screen.width*0.8f;
		public float wSizeH=Screen.height*0.9f;
		public float bOffsetW=Screen.width*0.02f;
		public float bOffsetH=Screen.height*0.01f;
		public virtual void Start(){
			int screenWidth=Screen.width;
			int screenHeight=Screen.height;
			// The inset is centred on the texture's origin and its height follows the width, so
			// the image keeps its ratio: an 800x480 screen gives Rect(-400,-240,800,500).
			BGTex.pixelInset=new Rect(-screenWidth/2,-screenHeight/2,screenWidth,screenWidth*0.625f);
		}
		public virtual void OnGUI(){
			GUILayout.BeginArea(new Rect(Screen.width/2-wSizeW/2+bOffsetW,Screen.height/2-wSizeH/2+bOffsetH,wSizeW-bOffsetW*2,wSizeH-bOffsetH));
			GUILayout.EndArea();
		}
		public virtual void Main(){}
}
