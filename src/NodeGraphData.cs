/*
 * Owns the NodeGraph and its tile-map builder, creating both lazily on first need. Each physics
 * step runs one builder update and then raises OnFixedUpdate.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class NodeGraphData : MonoBehaviour {

	public delegate void FixedUpdateHandler();
	public event FixedUpdateHandler OnFixedUpdate;

	public tk2dTileMap tileMap;
	public NodeGraph nodeGraph;
	private tk2dNodeGraphBuilder nodeGraphBuilder;
	public bool renderInEditor = true;
	public bool hideObstructedNodes = true;
	public float tileSize = 1F;
	
	public NodeGraphData() {}
	
	public void Awake () {
		InstantiateBuilder();
	}

	private void InstantiateBuilder() {
		// The guard lets other components add or remove items before Awake has run, and it keeps
		// the graph from being rebuilt on later calls.
		if(nodeGraphBuilder == null) {
			nodeGraph = new NodeGraph(tileSize);
			nodeGraphBuilder = new tk2dNodeGraphBuilder(tileMap, nodeGraph);
		}
	}

	public void FixedUpdate () {
		nodeGraphBuilder.UpdateBuild();
		// Listeners run after the builder's update for the same step.
		if(OnFixedUpdate != null) OnFixedUpdate.Invoke();
	}

	public void AddJumpActor(PlayerJump actor) {
		InstantiateBuilder();
		nodeGraphBuilder.Add(actor);
	}

	public void RemoveJumpActor(PlayerJump actor) {
		InstantiateBuilder();
		nodeGraphBuilder.Remove(actor);
	}

	public void AddInteractiveNode(InteractiveNode node) {
		InstantiateBuilder();
		nodeGraphBuilder.Add(node);
	}

	public void AddPlatform(Platform platform) {
		InstantiateBuilder();
		nodeGraphBuilder.Add(platform);
	}

	public void RemovePlatform(Platform platform) {
		InstantiateBuilder();
		nodeGraphBuilder.Remove(platform);
	}
}
