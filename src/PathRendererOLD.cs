/*
 * Keeps one LineRenderer child per registered PathRenderInfo and redraws it whenever that info
 * raises PathUpdate. AddPath subscribes to the info, stores it under a key and builds the child
 * object, and RemovePath undoes all three steps. Two Hashtables hold the state: one maps each key
 * to its info, and the other maps each info to its LineRenderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LANROTO.PathFinding;

public class PathRendererOLD : MonoBehaviour
{
	
	public Material material;
	
	/// <summary>
	/// Maps a key of any type to its info; the one-argument AddPath uses the info itself as the
	/// key.
	/// </summary>
	private Hashtable pathRenderInfoSet	= new Hashtable();
	/// <summary>
	/// Keyed by info rather than by key, so an info can be registered under only one key, because a
	/// second Hashtable.Add with the same info throws.
	/// </summary>
	private Hashtable renders			= new Hashtable();
	
	
	public PathRendererOLD(){}
	
	public void AddPath(object key, PathRenderInfo renderInfo)
	{
		// A repeated key is ignored, and the first info and its renderer stay in place.
		if (pathRenderInfoSet.ContainsKey(key)) {
			return;
		}
		
		WatchPathRenderInfo(renderInfo);
		
		pathRenderInfoSet.Add(key, renderInfo);

		GameObject renderObj		= new GameObject("Path Render");
		renderObj.transform.parent	= transform;
		LineRenderer newRenderer	= renderObj.AddComponent<LineRenderer>();
		newRenderer.material		= material;
		
		renders.Add(renderInfo, newRenderer);

		RenderPath(newRenderer, renderInfo);
	}
	
	public void AddPath(PathRenderInfo renderInfo)
	{
		AddPath(renderInfo, renderInfo);
	}
	
	public void RemovePath(object key)
	{
		// Hashtable.ContainsKey throws on a null key, so null is turned away first.
		if (key == null) {
			return;
		}
		
		if (pathRenderInfoSet.ContainsKey(key)) {
			PathRenderInfo renderInfo = pathRenderInfoSet[key] as PathRenderInfo;
			
			UnwatchPathRenderInfo(renderInfo);
			
			pathRenderInfoSet.Remove(key);
			
			if (renders.ContainsKey(renderInfo)) {
				LineRenderer renderer = renders[renderInfo] as LineRenderer;
				
				if (renderer != null) {
					DestroyImmediate(renderer.gameObject);
				}
				
				renders.Remove(renderInfo);
			}
		}
	}
	
	public void RemovePath(PathRenderInfo renderInfo)
	{
		// The keys are copied into an ArrayList first because RemovePath(key) deletes from the
		// table, and changing a Hashtable while enumerating it throws.
		foreach (object key in new ArrayList(pathRenderInfoSet.Keys)) {
			if (pathRenderInfoSet[key] == renderInfo) {
				RemovePath(key);
			}
		}
	}
	
	public PathRenderInfo GetRenderInfo(object key)
	{
		if (!pathRenderInfoSet.ContainsKey(key)) {
			return null;
		}
		
		return pathRenderInfoSet[key] as PathRenderInfo;
	}
	
	private void WatchPathRenderInfo(PathRenderInfo info)
	{
		info.PathUpdate += OnPathUpdate;
	}
	
	private void UnwatchPathRenderInfo(PathRenderInfo info)
	{
		info.PathUpdate -= OnPathUpdate;
	}
	
	private void OnPathUpdate(PathRenderInfo renderInfo)
	{
		if (!renders.ContainsKey(renderInfo)) {
			return;
		}
		
		RenderPath(renders[renderInfo] as LineRenderer, renderInfo);
	}
	
	private void RenderPath(LineRenderer renderer, PathRenderInfo renderInfo)
	{
		if (renderer == null || renderInfo == null) {
			return;
		}
		
		// A missing or empty path clears the line instead of leaving the old vertices drawn.
		if (renderInfo.path == null || renderInfo.path.Nodes.Count == 0) {
			renderer.SetVertexCount(0);
			return;
		}
		
		int totalVertices 		= 0;
		renderer.SetWidth(renderInfo.thickness, renderInfo.thickness);

		// The vertex count grows by one before each SetPosition, so the index is always the last
		// slot. For example, nodes [plain, jump with 3 trajectory points, plain] give 1 + 3 + 1 =
		// 5 vertices, each shifted by offset.
		for (int i = 0; i < renderInfo.path.Nodes.Count; i++) {
			Node node = renderInfo.path.Nodes[i];
			
			if (node.type != Node.Type.Jump) {
				totalVertices++;
				
				renderer.SetVertexCount(totalVertices);
				renderer.SetPosition(totalVertices - 1, node.position3 + renderInfo.offset);
			}
			else {
				// draw a parabolic line for a jump node...
				List<Vector3> line = (node as JumpNode).trajectory;
				
				for (int j = 0; j < line.Count; j++) {
					totalVertices++;
				
					renderer.SetVertexCount(totalVertices);
					renderer.SetPosition(totalVertices - 1, line[j] + renderInfo.offset);
				}
			}
		}
	}
	
	public bool IsRenderingPath(Path path)
	{
		bool found = false;
		
		if (path == null) {
			return found;
		}
		
		foreach (PathRenderInfo pathRenderInfo in pathRenderInfoSet.Values) {
			if (pathRenderInfo.path == path) {
				found = true;
				break;
			}
		}
		
		return found;
	}
	
}
