/*
 * Layers textures onto a new square texture; each layer's non-transparent pixels overwrite the
 * result in array order, so later layers cover earlier ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextureCombineUtility: MonoBehaviour {
	
	//Used to combine textures on a given texture starting at index 0
	public static Texture2D Flatten( MonoBehaviour caller, Texture2D[] combines, int size ){
		Texture2D newTexture = new Texture2D(size,size);
		// StartCoroutine runs the coroutine up to its first yield at once, so the pixels are set
		// and applied before this returns.
		caller.StartCoroutine(DoTextureCombine(combines, size, newTexture));
		return newTexture;
	}
	
	public static IEnumerator DoTextureCombine( Texture2D[] combines, int size, Texture2D newTexture ){
		int i = 0;
		int l = combines.Length;
		
		Color32[] newColors = newTexture.GetPixels32();
		int xx = newTexture.width;
		int yy = newTexture.height;
		
		while(i < l){
			int x = 0;
			int y = 0;
			
			Color32[] combineColors = combines[i].GetPixels32();
			
			while(y < yy){
				while(x < xx){
					Color32 mainPixel = newColors[(y*xx)+x];
					// Read with the new texture's width, so each layer needs at least size by size
					// pixels; alpha 0 leaves the lower pixel showing.
					Color32 newPixel = combineColors[(y*xx)+x];
					
					if(newPixel.a > 0){
						mainPixel = newPixel;
					}
					
					newColors[(y*xx)+x] = mainPixel;
					
					x++;
				}
				
				x = 0;
				y++;
			}
			y=0;
			
			i++;
		}
		
		newTexture.SetPixels32(newColors);
		newTexture.Apply();
		yield return new WaitForEndOfFrame();
	}
}
