/*
 * Reuses render textures by size: Get pops a stored texture whose width, height and depth match or
 * creates a new one, Return pushes it back under the key built from its own dimensions, and
 * OnDestroy destroys every texture Get created, whether or not it was returned.
 */
using System.Collections.Generic;

using UnityEngine;

public class RenderTexturePool : Singleton<RenderTexturePool> {

	private Dictionary<string, Stack<RenderTexture>> renderTextureLists = new Dictionary<string, Stack<RenderTexture>>();
	private List<RenderTexture> allRenderTextures = new List<RenderTexture>();
	
	public void OnDestroy() {
		foreach (RenderTexture renderTexture in allRenderTextures) {
			if (renderTexture != null) {
				Destroy(renderTexture);
			}
		}
	}

	public RenderTexture Get(int width, int height, int depth = 0) {
		string key = GetKey(width, height, depth);
		Stack<RenderTexture> list = GetRenderTextureList(key);
		if (list.Count <= 0) {			
			RenderTexture renderTexture = new RenderTexture(width, height, depth);
			// Only textures created here are tracked for destruction; a texture passed to Return
			// that did not come from Get is pooled but never destroyed by this class.
			allRenderTextures.Add(renderTexture);
			return renderTexture;
		} else {
			RenderTexture renderTexture = list.Pop() as RenderTexture;
			return renderTexture;
		}				
	}

	public void Return(RenderTexture renderTexture) {
		if (renderTexture == null) {
			return;
		}
		string key = GetKey(renderTexture);
		Stack<RenderTexture> list = GetRenderTextureList(key);
		list.Push(renderTexture);
	}

	private Stack<RenderTexture> GetRenderTextureList(string key) {
		Stack<RenderTexture> list;
		if (!renderTextureLists.ContainsKey(key)) {
			list = new Stack<RenderTexture>();
			renderTextureLists.Add(key, list);
		} else {						
			list = renderTextureLists[key];
		}		
		return list;
	}

	private string GetKey(RenderTexture t) {
		return GetKey(t.width, t.height, t.depth);
	}

	private string GetKey(int width, int height, int depth) {
		// For example, 256 by 128 with depth 16 gives the key "256_128_16".
		return string.Empty + width + "_" + height + "_" + depth;
	}
}
