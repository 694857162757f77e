/*
 * Builds a path-finding node graph from layer 0 of a tk2dTileMap. Solid tiles with an empty tile
 * above become ground nodes, grouped into platforms of adjacent tiles on one row and linked to
 * their neighbours. Empty tiles beside a platform end become fall nodes linked to their landing,
 * and platform ends next to a wall become climb nodes linked to the wall top. Static platforms are
 * found on the first Build only and then reused, while dynamic platforms are unlinked at the start
 * of every Build. After collation each node's obstruction is recomputed from the colliders of
 * other dynamic platforms, and Add and Remove each rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace LANROTO.PathFinding
{
	/// <summary>
	/// tk2d node graph builder.
	/// Builds a node graph from a tk2dTileMap object.
	/// <see cref="LANROTO.PathFinding.INodeGraphBuilder"/>
	/// </summary>
	public class tk2dNodeGraphBuilder_OLD : INodeGraphBuilder {
				
		/// <value>tk2dNodeGraphBuilder</value>
		protected NodeGraph nodeGraph;
		
		/// <value>tk2dTileMap</value>
		protected tk2dTileMap tileMap;
		
		/// <value>tmp_tileSize</value>
		protected float tileSize;
		
		/// <value>Number of tiles along the x axis</value>
		protected int tileMapWidth;
		/// <value>Number of tiles along the y axis</value>
		protected int tileMapHeight;
		
		/// <value>The offset from the bottom of the tileMap.</value>
		protected Vector3 nodeOffset;
		
		/// <value>A list of platforms which are static (eg. The lines of tiles in the city buildings).</value>
		protected List<Platform> staticPlatforms;
		
		/// <value>A list of platform which are dynamic (moving) or (or just temporary, eg. Freeze).</value>
		protected List<Platform> dynamicPlatforms = new List<Platform>();
		/// <summary>
		/// Interactive nodes from Add are appended to every collated node list as they are, without
		/// any platform links.
		/// </summary>
		protected List<Node> interactiveNodes = new List<Node>();
		/// <summary>
		/// Jump nodes keyed by actor and ledge; HasJumpNodeForActorAndLedge searches this list and
		/// RemoveJumpNodes detaches every entry and empties it.
		/// </summary>
		protected List<JumpNode> jumpNodes = new List<JumpNode>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LANROTO.PathFinding.tk2dNodeGraphBuilder"/> class.
		/// </summary>
		public tk2dNodeGraphBuilder_OLD(tk2dTileMap tileMap,float tileSize=1.0f){
			// SetTileMap ignores null, so a null map leaves tileMap unset and Build then returns
			// null.
			SetTileMap(tileMap);
			this.tileSize = tileSize;
			// Node world positions sit half a tile across and one tile up from GetTilePosition, so
			// with tileSize 1 the offset is (0.5, 1, 0).
			nodeOffset = new Vector3(0.5f*tileSize,tileSize,0);
		}
		
		public void SetTileMap(tk2dTileMap tileMap){
			if(tileMap == null){
				return;
			}
			this.tileMap = tileMap;
			// The bounds checks below use these cached sizes, and they change only when SetTileMap
			// is called again.
			tileMapWidth = tileMap.width;
			tileMapHeight = tileMap.height;
		}
		
		protected void SetNodePositions(Node node,Vector2 tilePosition){
			node.position2 = tilePosition;
			// position2 keeps the tile coordinates that the tile queries, platform grouping and
			// link matching compare; position3 is the world position used for distances and
			// collider tests.
			node.position3 = tileMap.GetTilePosition((int)tilePosition.x,(int)tilePosition.y) + nodeOffset;
		}
		
		protected void SetNodeClearance(Node node){
			node.clearance = GetClearance((int)node.position2.x,(int)node.position2.y);
		}
		
		/// <value>Returns the number of number of units a entity can move up before colliding with a solid tile</value>
		protected float GetClearance(int x,int y){
			float clearance = 0;
			// Counting starts at the tile above. A node at (3,2) with (3,3) and (3,4) empty and
			// (3,5) solid gets clearance 2; counting also stops at the top row, and an x outside
			// the map gives 0.
			y++;
			if(x >= tileMapWidth || x < 0){
				return clearance;
			}
			for(;y < tileMapHeight;y++){
				
				if(IsEmptyTile(x,y)){
					clearance++;
				}else{
					break;
				}
			}
			return clearance;
		}
		
		/// <value>Returns the number of units that an entity will fall before colliding with a solid tile</value>
		protected float GetFallDistanceToGround(int x, int y){
			float fallDistance = 0;
			if(x >= tileMapWidth || x < 0){
				return fallDistance;
			}
			// The starting tile counts too. With (6,4), (6,3) and (6,2) empty and (6,1) solid, the
			// result from y 4 is 3, and a column that is empty down to row 0 gives y+1.
			for(;y >= 0;y--){
				
				if(IsEmptyTile(x,y)){
					fallDistance++;
				}else{
					break;
				}
			}
			return fallDistance;
		}
		
		protected float GetClimbDistanceToGround(int x, int y){
			float climbDistance = 0;
			if(x >= tileMapWidth || x < 0){
				return climbDistance;
			}
			// Counts solid tiles upward until the first empty one, which is the height of the wall
			// in this column measured from y.
			for(;y < tileMapHeight;y++){
				
				if(!IsEmptyTile(x,y)){
					climbDistance++;
				}else{
					break;
				}
			}
			return climbDistance;
		}
		
		/// <value>Build and return a new node graph</value>
		public NodeGraph Build(){
			// Each call replaces the stored graph with a fresh one, while static platform nodes
			// carry over because they are cached.
			nodeGraph = new NodeGraph(1f);
			return Build(nodeGraph);
		}
		
		/// <value>Build from an existing node graph</value>
		public NodeGraph Build(NodeGraph ng){
			if (tileMap == null){
				return null;
			}
			// Ensure we don't have duplicated dynamic links
			if(dynamicPlatforms != null){
				// Strips the links made between dynamic platforms and outside nodes in the
				// previous Build, so relinking cannot add them twice.
				UnlinkDynamicPlatforms();
			}
			// Static platforms are computed and linked only while this cache is null, so every
			// later Build reuses the same node objects and links.
			if(staticPlatforms == null){
				// Get a list of platforms
				// parse platform list and generate nodes
				// and return node list.
				staticPlatforms = FindPlatforms();
				
				// Generate links from nodes which require aditional nodes to traverse
				LinkPlatforms(staticPlatforms);
			}
			
			if(dynamicPlatforms!=null){
				// Generate links for nodes on dynamic platforms
				LinkDynamicPlatforms();
			}
			
			// Collation has to follow linking, because fall and climb nodes enter the list only
			// through links from platform nodes.
			ng.nodes = CollateNodes();
			
			// Obstructions are cleared first because FindObstructions only assigns them; without
			// this, a node no longer covered by a moved collider would keep its old one.
			ClearObstructions(ng.nodes);
			FindObstructions(ng.nodes);
			FindClearances(ng.nodes);
			
			// Build and return final node graph from node list
			return ng;
		}
		
		public void GenerateJumpNodeForActorAndLedge(PlayerJump actor,GroundNode ledge){
			return;
		}
		
		/// <value>Add a dynamic platform to the build list</value>
		public NodeGraph Add(Platform platform){
			// A platform that is already listed is not added again, but the graph is rebuilt
			// either way.
			if(!dynamicPlatforms.Contains(platform)){
				dynamicPlatforms.Add(platform);
			}
			return Build();
		}
		
		/// <value>Add a dynamic platform to the build list on an existing nodeGraph</value>
		public NodeGraph Add (NodeGraph ng, Platform platform){
			if(!dynamicPlatforms.Contains(platform)){
				dynamicPlatforms.Add(platform);
			}
			return Build(ng);
		}
		
		
		/// <value>Add an interactive node to the build list</value>
		public NodeGraph Add (NodeGraph ng, InteractiveNode node){
			if(!interactiveNodes.Contains(node)){
				interactiveNodes.Add(node);
			}
			return Build(ng);
		}
		
		/// <value>Remove a dynamic platform from the build list, then rebuild and return the node graph</value>
		public NodeGraph Remove(Platform platform){
			if(dynamicPlatforms.Contains(platform)){
				RemoveDynamicPlatformLinks(platform);
				dynamicPlatforms.Remove(platform);
			}
			return Build();
		}
		
		/// <value>Remove a dynamic platform from the provided node graph</value>
		public NodeGraph Remove(NodeGraph ng,Platform platform){
			if(dynamicPlatforms.Contains(platform)){
				// The links are stripped before the platform leaves the list, because Build only
				// unlinks platforms that are still in it.
				RemoveDynamicPlatformLinks(platform);
				dynamicPlatforms.Remove(platform);
			}
			return Build(ng);
		}
		
		/// <value>Remove all of the links to any node that isn't in the platform </value>
		public void RemoveDynamicPlatformLinks(Platform platform){
			if(platform == null || platform.nodes == null || platform.nodes.Count == 0){
				return;
			}
			Node node,linkedNode;
			// We need to check every node in the platform. step through it backwards
			int i = platform.nodes.Count;
			// Both loops count down, so removing an entry never shifts one that has not yet been
			// visited.
			while(i > 0){
				i--;
				node = platform.nodes[i];
				// Check all the linked nodes
				int k = node.linkedNodes.Count;
				while(k > 0){
					k--;
					linkedNode = node.linkedNodes[k];
					
					// If its not a platform link, remove the link
					if(linkedNode.type == Node.Type.Ground && !platform.nodes.Contains(linkedNode)){
						node.linkedNodes.Remove(linkedNode);
						if(linkedNode.linkedNodes.Contains(node)){
							linkedNode.linkedNodes.Remove(node);
						}
					}
				}
			}
			
			// Remove ledge connections
			GroundNode groundNode = platform.nodes[0] as GroundNode;
			if(groundNode != null){
				RemoveDynamicPlatformLedgeLinks(groundNode);
			}
			
			groundNode = platform.nodes[platform.nodes.Count-1] as GroundNode;
			if(groundNode != null){
				RemoveDynamicPlatformLedgeLinks(groundNode);
			}
		}
		
		/// <summary>
		/// For each fall node linked from the ledge, takes its first link as the landing node, then
		/// removes every link between that landing node and its non-climb neighbours in both
		/// directions. Fall nodes with no links are skipped.
		/// </summary>
		public void RemoveDynamicPlatformLedgeLinks(GroundNode ledge){
			Node fall,climbNode,nextNode;
			int i = ledge.linkedNodes.Count;
			while(i > 0){
				i--;
				fall = ledge.linkedNodes[i];
				if(fall.type != Node.Type.Fall || fall.linkedNodes.Count < 1){
					continue;
				}
				nextNode = fall.linkedNodes[0];
				int k = nextNode.linkedNodes.Count;
				while(k > 0){
					k--;
					climbNode = nextNode.linkedNodes[k];
					if(climbNode.type == Node.Type.Climb){
						continue;
					}
					int j = climbNode.linkedNodes.Count;
					while(j > 0){
						j--;
						// Counts down through the list, so every copy of the back link is removed,
						// including duplicates left by repeated linking.
						if(climbNode.linkedNodes[j] == nextNode){
							climbNode.linkedNodes.Remove(nextNode);
						}
					}
					nextNode.linkedNodes.Remove(climbNode);
					
				}
			}
		}
		
		/// <value>Clears the obstruction of every node in the list</value>
		protected void ClearObstructions(List<Node> nodes){
			int i = nodes.Count;
			while(i > 0){
				i--;
				nodes[i].obstruction = null;
			}
		}		
		
		protected void FindObstructions(List<Node> nodes){
			Node node;
			Platform platform;
			Collider collider;
			Bounds colliderBounds;
			int i = nodes.Count;
			while(i > 0){
				i--;
				node = nodes[i];
				
				int k = dynamicPlatforms.Count;
				while(k > 0){
					k--;
					platform = dynamicPlatforms[k];
					// A node is never obstructed by its own platform, and platforms without
					// colliders are skipped.
					if(platform.colliders == null || platform.nodes.Contains(node)){
						continue;
					}
					int j = platform.colliders.Count;
					while(j > 0){
						j--;
						collider = platform.colliders[j];
						colliderBounds = collider.bounds;
						// Each collider's bounds grow by 0.05 in every dimension, which is 0.025
						// per side around the same centre, so a node on the edge still counts. The
						// first collider that contains the node's world position wins, and both
						// loops stop.
						colliderBounds.size = new Vector3(colliderBounds.size.x+0.05f,colliderBounds.size.y+0.05f,colliderBounds.size.z+0.05f);
						if(colliderBounds.Contains(node.position3)){
							node.obstruction = collider;
							break;
						}
					}
					if(node.obstruction != null){
						break;
					}
				}
			}
		}
		
		protected void FindClearances(List<Node> nodes){
		}
		
		
		
		/// <value>Unlinks all dynamic platforms so they can be updated or removed from the list</value>
		protected void UnlinkDynamicPlatforms(){
			for(int i = 0; i < dynamicPlatforms.Count; i++){
				RemoveDynamicPlatformLinks(dynamicPlatforms[i]);
			}
		}
		
		
		
		protected void LinkDynamicPlatforms(){
		}
		
		/// <value>convert a list of nodes to an array of nodes</value>
		protected Node[] ConvertNodeListToArray(List<Node> list){
			Node[] ar = new Node[list.Count];
			for(int i = 0; i < list.Count;i++){
				ar[i] = list[i];
			}
			return ar;
		}
		
		/// <value>Returns a list of platforms</value>
		protected List<Platform> FindPlatforms(){
			List<Node> groundNodes = FindGroundNodes();
			return FindPlatforms(groundNodes);
		}
		
		/// <value>Sort nodes into platforms</value>
		protected List<Platform> FindPlatforms(List<Node> nodes){
			List<Platform> platforms = new List<Platform>();
			Platform platform = null;
			Node lastNode;
			foreach(Node node in nodes){
				if(platform != null){
					lastNode = platform.nodes[platform.nodes.Count-1];
					// Depends on FindGroundNodes returning nodes row by row, left to right. A node
					// continues the current platform only if it is on the same row and exactly one
					// column right of the platform's last node, so (2,4), (3,4), (5,4) give two
					// platforms.
					if(!(node.position2.y == lastNode.position2.y && node.position2.x == lastNode.position2.x+1)){
						platform = new Platform();
						platforms.Add(platform);
					}
				}else{
					platform = new Platform();
					platforms.Add(platform);
				}
				platform.nodes.Add(node as GroundNode);
			}
			// Neighbour links are made here, so the platforms are returned already linked.
			LinkGroundNodes(platforms);
			return platforms;
		}
		
		/// <value>Iterates over the list of platforms, finds all nodes and returns an array.</value>
		protected List<Node> CollateNodes(){
			List<Node> nodes = new List<Node>();
			// Static nodes come first, then dynamic nodes, then interactive nodes, which are
			// appended without a duplicate check.
			nodes.AddRange(CollateNodes(staticPlatforms));
			nodes.AddRange(CollateNodes(dynamicPlatforms));
			// Add interactive nodes
			nodes.AddRange(interactiveNodes);
			return nodes;
		}
		
		/// <value>Iterates over a list of platforms and returnds a list of nodes</value>
		protected List<Node> CollateNodes(List<Platform> platforms){
			List<Node> nodes = new List<Node>();
			
			foreach(Platform platform in platforms){
				foreach(Node node in platform.nodes){
					if(!nodes.Contains(node)){
						nodes.Add(node);
						// Nodes one link away are included so that fall and climb nodes, which
						// belong to no platform, reach the graph; nodes already added are skipped.
						foreach(Node linkedNode in node.linkedNodes){
							if(!nodes.Contains(linkedNode)){
								nodes.Add(linkedNode);
							}
						}
					}
				}
			}
			
			return nodes;
		}
		
		/// <value>Links all the contected groundNodes with traversal links</value>
		protected void LinkPlatforms(List<Platform> platforms){
			// Fall nodes are found and linked before climb nodes, and both are searched for only
			// at the ends of the given platforms.
			List<Node> fallNodes = FindFallNodes(platforms);
			LinkFallNodes(fallNodes,platforms);
			List<Node> climbNodes = FindClimbNodes(platforms);
			LinkClimbNodes(climbNodes,platforms);
		}
		
		/// <value>Links all ground nodes on a platform to their neighbouring nodes</value>
		protected void LinkGroundNodes(List<Platform> platforms){
			if(platforms == null){ 
				return;
			}
			Node prevNode, node, nextNode;
			foreach(Platform platform in platforms){
				List<Node> nodes = platform.nodes;
				if(nodes == null){
					continue;
				}
				// A single node has no neighbours to link, so platforms with fewer than two nodes
				// are skipped.
				if(nodes.Count <= 1){
					continue;
				}
				for(int i=0;i<nodes.Count;i++){
					prevNode = i>0?nodes[i-1]:null;
					node = nodes[i];
					nextNode = i < nodes.Count-1?nodes[i+1]:null;
					// Each node adds only its own outgoing links, so every adjacent pair ends up
					// linked both ways.
					if(prevNode != null){
						LinkNodeFromTo(node,prevNode);
					}
					if(nextNode != null){
						LinkNodeFromTo(node,nextNode);
					}
				}
			}
		}
		
		/// <value>Links a fall node to it's destination and any nodes that could reach that destination</value>
		protected void LinkFallNodes(List<Node> fallNodes, List<Platform> platforms){
			float leftPos,bottomPos;
			foreach(FallNode fallNode in fallNodes){
				leftPos = fallNode.position2.x;
				// The landing row is the fall row minus fallHeight, so a fall node at (6,4) with
				// fallHeight 3 links to the ground node at (6,1).
				bottomPos = fallNode.position2.y-fallNode.fallHeight;
				foreach(Platform platform in platforms){
					if(platform.nodes.Count == 0){
						continue;
					}
					foreach(Node node in platform.nodes){
						
						// The node below
						if(node.position2.x == leftPos && node.position2.y == bottomPos){
							LinkNodeFromTo(fallNode,node);
						}
						// The node before or after
						if(node.position2.x == fallNode.position2.x+1 || node.position2.x == fallNode.position2.x-1){
							// Same height
							if(node.position2.y == fallNode.position2.y){
								LinkNodeFromTo(node,fallNode);
							}
						}
					}
				}
			}
		}
		
		
		/// <value>Links a climb node to it's destination and any nodes that could reach that destination</value>
		protected void LinkClimbNodes(List<Node> climbNodes, List<Platform> platforms){
			foreach(ClimbNode climbNode in climbNodes){
				foreach(Platform platform in platforms){
					if(platform.nodes.Count == 0){
						continue;
					}
					
					// Find the two nodes we need to link to (left most,right most
					if(HandleClimbNodeLink(climbNode,platform.nodes[0])){
						continue;
					}
					if(platform.nodes.Count == 1){
						continue;
					}
					if(HandleClimbNodeLink(climbNode,platform.nodes[platform.nodes.Count-1])){
						continue;
					}
				}
			}
		}
		
		/// <value>Determines if the climbNode can link to different nodes and then links them appropriately.</value>
		protected bool HandleClimbNodeLink(ClimbNode climbNode,Node target){
			// A target on the climb node's own tile is the ledge the climb starts from, and it is
			// linked into the climb node.
			if(target.position2.x == climbNode.position2.x && target.position2.y == climbNode.position2.y){
				LinkNodeFromTo(target,climbNode);
				return true;
			}
			// Otherwise the destination lies one column in the climb direction and climbHeight
			// rows up, so a right climb at (4,2) with climbHeight 3 links to the node at (5,5).
			float adjacentPosX = climbNode.position2.x+(climbNode.climbDirection==ClimbNode.Direction.left?-1:1);
			float adjacentPosY = climbNode.position2.y+climbNode.climbHeight;
			if(target.position2.x == adjacentPosX && target.position2.y == adjacentPosY){
				LinkNodeFromTo(climbNode,target);
				return true;
			}
			return false;
		}
		
		/// <value>Links two nodes</value>
		protected void LinkNodeFromTo(Node nodeFrom,Node nodeTo){
			// Links are one-way and are not checked for duplicates.
			nodeFrom.linkedNodes.Add(nodeTo);
		}
		
		
		/// <value>Returns a list of possible ground nodes</value>
		protected List<Node> FindGroundNodes(){
			List<Node> nodes = new List<Node>();
			int tileId;
			Vector3 worldPosition;
			// Scans the bottom row first and each row left to right, the order FindPlatforms
			// depends on; only layer 0 is read.
			for (int y= 0;y<tileMapHeight;y++){
				for(int x= 0;x<tileMapWidth;x++){
			        worldPosition = tileMap.GetTilePosition(x,y);
					tileId = tileMap.GetTileIdAtPosition(worldPosition,0);
					if(IsGroundTile(x,y,tileId)){
						nodes.Add(CreateGroundNode(new Vector2(x,y)));
					}
				}
			}
			return nodes;
		}
		
		/// <value>Returns a list of possible fall nodes from the list of provided platforms</value>
		protected List<Node> FindFallNodes(List<Platform> platforms){
			List<Node> nodes = new List<Node>();
			Vector2 candidatePos = new Vector2();
			List<Node> platformNodes;
			// left hand nodes
			foreach(Platform platform in platforms){
				platformNodes = platform.nodes;
				if(platformNodes == null){
					continue;
				}
				// The candidates are the tile left of the first node and the tile right of the
				// last node, on the same row.
				candidatePos.x = platformNodes[0].position2.x-1;
				candidatePos.y = platformNodes[0].position2.y;
				
				if(IsFallTile((int)candidatePos.x,(int)candidatePos.y)){
					nodes.Add(CreateFallNode (candidatePos));
				}
				// right hand nodes
				candidatePos.x = platformNodes[platformNodes.Count-1].position2.x+1;
				candidatePos.y = platformNodes[platformNodes.Count-1].position2.y;
				if(IsFallTile((int)candidatePos.x,(int)candidatePos.y)){
					nodes.Add(CreateFallNode (candidatePos));
				}
			}
			return nodes;
		}
		
		/// <value>Returns a list of possible climb nodes from the list of provided platforms</value>
		protected List<Node> FindClimbNodes(List<Platform> platforms){
			List<Node> nodes = new List<Node>();
			Vector2 candidatePos = new Vector2();
			List<Node> platformNodes;
			foreach(Platform platform in platforms){
				platformNodes = platform.nodes;
				if(platformNodes == null){
					continue;
				}
				
				// Climb nodes sit on the end tile itself, facing left at the first node and right
				// at the last.
				candidatePos.x = platformNodes[0].position2.x;
				candidatePos.y = platformNodes[0].position2.y;
				if(IsClimbTile((int)candidatePos.x,(int)candidatePos.y,-1)){
					nodes.Add(CreateClimbNode(candidatePos, ClimbNode.Direction.left));
				}
				
				candidatePos.x = platformNodes[platformNodes.Count-1].position2.x;
				candidatePos.y = platformNodes[platformNodes.Count-1].position2.y;
				if(IsClimbTile((int)candidatePos.x,(int)candidatePos.y,1)){
					nodes.Add(CreateClimbNode(candidatePos, ClimbNode.Direction.right));
				}
			}
			return nodes;
		}
		
		/// <value>Creates a new <see cref="Pathfinding::Node">ground node</see>.</value>
		protected GroundNode CreateGroundNode(Vector2 tilePosition){
			GroundNode node = new GroundNode();
			SetNodePositions(node,tilePosition);
			SetNodeClearance(node);
			// A ledge has an empty tile on at least one side.
			node.isLedge = IsLedge(tilePosition);
			return node;
		}
		
		/// <value>Creates a new <see cref="Pathfinding::Node">fall node</see>.</value>
		protected FallNode CreateFallNode(Vector2 tilePosition){
			FallNode node = new FallNode();
			SetNodePositions(node,tilePosition);
			SetNodeClearance(node);
			// Fall height is measured from the fall tile itself down to the first solid tile.
			node.fallHeight = GetFallDistanceToGround((int)tilePosition.x,(int)tilePosition.y);
			return node;
		}
		
		/// <value>Creates a new <see cref="Pathfinding::Node">climb node</see>.</value>
		protected ClimbNode CreateClimbNode(Vector2 tilePosition, ClimbNode.Direction direction){
			int multiplier = direction == ClimbNode.Direction.left?-1:1;
			ClimbNode node = new ClimbNode();
			SetNodePositions(node,tilePosition);
			SetNodeClearance(node);
			// Climb height is the solid run in the neighbouring column, starting one row above the
			// node, which is the wall the climb goes up.
			node.climbHeight = GetClimbDistanceToGround((int)tilePosition.x+multiplier,(int)tilePosition.y+1);
			node.climbDirection = direction;
			return node;
		}
		
		protected void RemoveJumpNodes(NodeGraph nodeGraph) {
			// Each jump node is detached from its ledge and cleared before the list is emptied.
			foreach(JumpNode node in jumpNodes){
				RemoveJumpNode(node);
			}
			jumpNodes.Clear();
		}
		
		protected void RemoveJumpNode(JumpNode node) {
			GroundNode ledge = (GroundNode)node.ledge;
			if(ledge.linkedNodes.Contains(node)){
				ledge.linkedNodes.Remove(node);
			}
			// Clearing its links and its ledge leaves the jump node with no references into the
			// graph.
			node.linkedNodes.RemoveRange(0,node.linkedNodes.Count);
			node.ledge = null;
		}
		
		/// <value>Returns the nearest ground node that is not above the target position</value>
		protected GroundNode FindNearestGroundNode(Vector3 target){
			// Loop over all static platforms, then all dynamic platforms
			// Find node shortest distance to target
			float nearest = float.MaxValue;
			float distance;
			Node candidate = null;
			List<Node> nodes;
			Node node;
			for (int i = 0; i < staticPlatforms.Count; i++) {
				nodes = staticPlatforms[i].nodes;
				for(int k=0;k<nodes.Count;k++){
					node = nodes[k];
					// Nodes whose world y is above the target are skipped, and static platforms
					// are searched before dynamic ones. Only a strictly shorter distance replaces
					// the candidate, so ties keep the earlier node, and the result is null when no
					// node qualifies.
					if(node.type != Node.Type.Ground || node.position3.y > target.y){
						continue;
					}
					distance = Vector3.Distance(node.position3,target);
					if(distance < nearest){
						nearest = distance;
						candidate = node;
					}
				}
			}
			for(int j = 0; j < dynamicPlatforms.Count; j++){
				nodes = dynamicPlatforms[j].nodes;
				for(int k=0;k<nodes.Count;k++){
					node = nodes[k];
					if(node.type != Node.Type.Ground || node.position3.y > target.y){
						continue;
					}
					distance = Vector3.Distance(node.position3,target);
					if(distance < nearest){
						nearest = distance;
						candidate = node;
					}
				}
			}
			return candidate as GroundNode;
		}
		
		public bool HasTileMap(){
			return tileMap != null;
		}
		
		/// <see cref="PlayerJump"/>
		public bool HasJumpNodeForActorAndLedge(PlayerJump actor, GroundNode ledge){
			bool found = false;
			foreach(JumpNode node in jumpNodes){
				// A match needs both the same ledge and the same actor.
				if(node.ledge != ledge || node.actor != actor){
					continue;
				}
				return true;
			}
			return found;
		}
		
		/// <value>Is tile ground tile? Returns true if tile is not empty and the tile above is empty</value>
		protected bool IsGroundTile(int x,int y, int tileId){
			// A tile id of -1 marks an empty cell, here and in IsEmptyTile.
			if(tileId == -1){ // Not a solid tile
				return false;
			}
			if(y == tileMapHeight-1){ // On the top row. Will be outside of bounds
				return false;
			}
			if(!IsEmptyTile(x,y+1)){ // Tile above is not empty
				return false;
			}
			return true;
		}
		
		/// <value>Is a node position on a ledge? Returns true if the tiles on the left or right are empty</value>
		protected bool IsLedge(Vector2 tilePosition){
			return IsEmptyTile((int)tilePosition.x-1, (int)tilePosition.y) || IsEmptyTile((int)tilePosition.x+1,(int)tilePosition.y);
		}
		
		/// <value>Is a tile Empty?</value>
		protected bool IsEmptyTile(int x, int y){
			// Reads layer 0 by turning the tile coordinates into a world position and looking that
			// position up.
			Vector3 pos = tileMap.GetTilePosition(x,y);
			int index = tileMap.GetTileIdAtPosition(pos,0);
			return index == -1;
		}
		
		
		/// <value>Is a tile we can use as a fall node? Higher than sill, has free fall slot but not blocked</value>
		protected bool IsFallTile(int x,int y){
			if(x < 0 || x >= tileMapWidth){ // out of range left or right
				return false;
			}
			if(y == 0){ // At the bottom
				return false;
			}
			// The tile above is tested only when it is not on the top row.
			if(y+1 < tileMapHeight-1 && !IsEmptyTile(x,y+1)){ // Not the top of the grid, and the solid tile is not above
				return false;
			}
			if(!IsEmptyTile(x,y)){ // Our fall at isn't empty
				return false;
			}
			return true;
		}
		
		/// <value>Is a tile we can use as a climb node?</value>
		protected bool IsClimbTile(int x,int y, int direction){
			if(direction == 0){ // Must have a direction
				return false;
			}
			if (y == tileMapHeight-1){ // We can't climb if we are on the top row
				return false;
			}
			if(x == 0 && direction == -1){ // We can't climb to the left if we are at the start of map or start of current platform
				return false;
			}
			if(x == tileMapWidth-1 && direction == 1){ // We can't climb to the right if we are at the end of map or at the end of the current platform
				return false;
			}
			if(IsEmptyTile(x+direction,y+1)){
				return false;
			}
			
			// The wall must be lower than the empty space above the node, so a wall 3 tiles high
			// needs a clearance of at least 4.
			if(GetClimbDistanceToGround(x+direction,y+1) >= GetClearance(x,y)){
				return false;
			}
			return true; // Is solid tile. Is above a platform node. Has empty tiles above it in a area adequate for a jump. Tile in the direction provided is empty
		}
		
	}
}
