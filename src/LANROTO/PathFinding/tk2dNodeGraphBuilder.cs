using LANROTO;
using LANROTO.DataStructure;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LANROTO.PathFinding {
	
	/// <summary>
	/// Handles the construction of nodes for a node graph built from data provided by a tk2d tilemap.
	/// </summary>
	public class tk2dNodeGraphBuilder : INodeGraphBuilder {
		
		
		
		protected NodeGraph nodeGraph;			/// The node graph that will be built.
		protected tk2dTileMap tileMap;			/// The tilemap the nodes are built from.
		protected float tileSize;				/// The size of each tile (and a rough estimate for a node).
		protected Bounds tileMapBounds;			/// The bounds of the tilemap.
		protected int tileMapWidth;				/// The width of the tilemap in tiles.
		protected int tileMapHeight;			/// The height of the tilemap in tiles.
		protected Vector3 nodeOffset;			/// The amount required to offset the nodes to align to the tilemap.
		protected List<Platform> staticPlatforms;		/// The primary path generated from inside the level.
		protected List<Platform> dynamicPlatforms = new List<Platform>();
		protected List<Node> interactiveNodes = new List<Node>();
		protected JumpNodeManager jumpNodeManager;		/// Object for managing jump nodes.

		protected SpatialHash1 columnHash;		/// The spatial hash created for the columns of the node graph.
		protected SpatialHash1 rowHash;			/// The spatial hash created for the rows of the node graph.
		protected SpatialHash2 spatialHash;		/// The node graph's spatial hash.
		
		private Platform tempPlatform;
		private Collider tempCollider;
		private Bounds tempBounds;
		private Node tempNode;
		private int layerMask = 1 << CollisionLayer.Environment;
		private Hashtable previousPlatformBounds = new Hashtable();
		private Bounds currentBounds;
		private Bounds previousBounds;
		private List<object> localNodes = new List<object>();
		private Rect box = new Rect(0.0f, 0.0f, 0.1f, 0.1f);
		private Rect updateArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		protected List<Vector2> updateColumnRanges = new List<Vector2>();
		protected List<Vector2> updateRowRanges = new List<Vector2>();
		private ConnectionGroup tempConnections;
		private List<object> tempPlatforms = new List<object>();
		private Rect tempBox = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		private List<Node> tempJumpNodes;

		
		
		
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LANROTO.PathFinding.tk2dNodeGraphBuilder"/> class.
		/// </summary>
		/// <param name='tileMap'>
		/// The tilemap that will be the source of data for the node graph.
		/// </param>
		/// <param name='nodeGraph'>
		/// The node graph that will be built.
		/// </param>
		public tk2dNodeGraphBuilder(tk2dTileMap tileMap, NodeGraph nodeGraph) {
			jumpNodeManager = new JumpNodeManager();
			this.nodeGraph = nodeGraph;
			spatialHash = nodeGraph.SpatialHash;
			tileSize = nodeGraph.TileSize;
			// Nodes are offset half a tile in x and one full tile in y from the tile position.
			nodeOffset = new Vector3(tileSize*0.5f, tileSize, 0.0f);
			columnHash = new SpatialHash1(tileSize);
			rowHash = new SpatialHash1(tileSize);
			SetTileMap(tileMap);
		}
		
		
		
		
		
		
		/// <summary>
		/// Sets the tilemap used to generate nodes and subsequently a path.
		/// </summary>
		/// <param name='tileMap'>
		/// The tilemap to source data from to build nodes.
		/// </param>
		public void SetTileMap(tk2dTileMap tileMap) {
			if (tileMap == null) {
				return;
			}
			
			this.tileMap = tileMap;
			tileMapWidth = tileMap.width;
			tileMapHeight = tileMap.height;
			
			// The tilemap spans width by height tiles. The z size of one tile is given so the
			// bounds are not flat.
			Vector3 size = new Vector3(tileMapWidth*tileSize, tileMapHeight*tileSize, tileSize);
			Vector3 center = tileMap.transform.position;
			center += (Vector3.left*size.x*0.5f) + (Vector3.up*size.y*0.5f);
			
			tileMapBounds = new Bounds(center, size);
			
			BuildStaticPlatforms();
			
			CollateNodes(nodeGraph.nodes);
		}
		
		
		
		
		
		
		/// <summary>
		/// Sets the positions of a node using tilemap coordinates.
		/// </summary>
		/// <param name='node'>
		/// The node to set the positions of.
		/// </param>
		/// <param name='tilePosition'>
		/// Position in tilemap coordinates.
		/// </param>
		protected void SetNodePositions(Node node, Vector2 tilePosition) {
			node.position2 = tilePosition;
			node.position3 = tileMap.GetTilePosition((int) tilePosition.x, (int) tilePosition.y) + nodeOffset;
		}
		
		
		
		
		
		
		/// <summary>
		/// Sets the clearance of a node based on the distance from it to an obstruction above it.
		/// </summary>
		/// <param name='node'>
		/// The node to set the clearance of.
		/// </param>
		protected void SetNodeClearance(Node node) {
			node.clearance = GetClearance((int) node.position2.x, (int) node.position2.y);
		}
		
		
		
		
		
		
		/// <summary>
		/// Measures the clearance directly above a tile based on tilemap coordinates.
		/// </summary>
		/// <returns>
		/// The clearance above the tile.
		/// </returns>
		/// <param name='x'>
		/// The x position in tilemap coordinates.
		/// </param>
		/// <param name='y'>
		/// The y position in tilemap coordinates.
		/// </param>
		protected float GetClearance(int x, int y) {
			float clearance = 0.0f;
			// Measuring starts from the tile above. The result is the count of empty tiles up to
			// the first solid tile or the map edge; an out-of-range x gives 0.
			y += 1;
			if (x >= tileMapWidth || x < 0) {
				return clearance;
			}
			
			for (;y < tileMapHeight; y++) {
				if (IsEmptyTile(x, y)) {
					clearance++;
				} else {
					break;
				}
			}
			
			return clearance;
		}
		
		
		
		
		
		
		/// <summary>
		/// Method for building nodes.
		/// </summary>
		public NodeGraph Build() {
			if (tileMap == null) {
				return null;
			}
			
			// Horizontal spatial hash.
			UpdateSpatialHash1(columnHash, "x");
			
			
			UpdatePlatformLinks();
			jumpNodeManager.UpdateJumpNodes();
			UpdateJumpNodeLinks();
			MarkObstructions(nodeGraph.nodes);
			return nodeGraph;
		}
		
		public NodeGraph UpdateBuild() {
			if (tileMap == null) {
				return null;
			}
			
			UpdateSpatialHash1(columnHash, "x");
			
			// No point updating everything for static and new dynamic platforms..
			UpdateAreas();
			
			jumpNodeManager.Update();
			UpdateJumpNodeLinks();
			
			MarkObstructions(nodeGraph.nodes);
			return nodeGraph;
		}
		
		
		/// <summary>
		/// Updates the spatial hash based on the remaining dynamic platforms.
		/// </summary>
		private void UpdateSpatialHash1(SpatialHash1 spatialHash, string axis) {
			RemovePlatformsFromHash(dynamicPlatforms, spatialHash);

			AddPlatformsToHash(dynamicPlatforms, spatialHash, axis);
		}
		
		
		
		
		
		private void UpdateAreas() {
			foreach (Platform platform in dynamicPlatforms) {
				if (!previousPlatformBounds.ContainsKey(platform) || platform.colliders.Count == 0) {
					continue;
				}
				previousBounds = (Bounds) previousPlatformBounds[platform];
				currentBounds = platform.colliders[0].bounds;
				
				// A platform counts as moved only when its centre shifts by more than 0.00001 and
				// its bounds differ. Resting platforms therefore trigger no relinking.
				if (Vector3.Distance(previousBounds.center, currentBounds.center) > 0.00001f &&
					previousBounds != currentBounds) {
					// The update area is the union of the old and new bounds. For example, old x
					// from 2 to 4 and new x from 3 to 5 give x = 2 and width = 3.
					updateArea.width = Mathf.Max(previousBounds.max.x, currentBounds.max.x) - Mathf.Min(previousBounds.min.x, currentBounds.min.x);
					updateArea.height = Mathf.Max(previousBounds.max.y, currentBounds.max.y) - Mathf.Min(previousBounds.min.y, currentBounds.min.y);
					
					updateArea.x = Mathf.Min(previousBounds.min.x, currentBounds.min.x);
					updateArea.y = Mathf.Min(previousBounds.min.y, currentBounds.min.y);
					
					UpdateArea(updateArea);
				}
			}
			
			// Bounds are recorded after the comparison, so the next update compares against this
			// frame. A platform missing from the table is skipped once, then recorded here.
			UpdatePreviousPlatformBounds();
		}
		
		
		
		
		
		

		/// <summary>
		/// Updates the area.
		/// </summary>
		/// <param name='area'>
		/// Area.
		/// </param>
		private void UpdateArea(Rect area) {
			// The area grows by 2 units on every side, so ledges just outside the swept region are
			// relinked too. A width of 3 becomes 7, starting 2 units further left.
			area.width += 4.0f;
			area.height += 4.0f;
			area.x -= 2.0f;
			area.y -= 2.0f;
			UpdatePlatformsForArea(area);
			jumpNodeManager.UpdateJumpNodesForArea(area);
		}
		
		
		

		/// <summary>
		/// Updates the platforms for area.
		/// </summary>
		/// <param name='area'>
		/// Area.
		/// </param>
		private void UpdatePlatformsForArea(Rect area) {
			List<object> platforms = columnHash.GetObjectsForRange(area.xMin, area.xMax);
			
			int i = 0;
			int length = 0;
			
			Platform platform;
			for (i = 0, length = platforms.Count; i < length; i++) {
				platform = platforms[i] as Platform;
				if (platform == null) {
					continue;
				}
				
				// Every platform in range is unlinked before any is relinked. Relinking inside the
				// same loop could let a later unlink remove links that were just made.
				UnlinkPlatform(platform, area);
			}
			
			// Relink platforms.
			for (i = 0, length = platforms.Count; i < length; i++) {
				platform = platforms[i] as Platform;
				if (platform == null) {
					continue;
				}
				
				// Membership in dynamicPlatforms decides whether fall links also get return links
				// and a climb back up.
				LinkPlatform(platform, area, dynamicPlatforms.Contains(platform));
			}
		}
		
		
		

		/// <summary>
		/// Records the positions and bounds of platforms.
		/// </summary>
		private void UpdatePreviousPlatformBounds() {
			previousPlatformBounds.Clear();
			bool hasColliders = false;
			foreach (Platform platform in dynamicPlatforms) {
				hasColliders = platform.colliders.Count > 0;
				if (!hasColliders) {
					continue;
				}
				previousPlatformBounds.Add(platform, platform.colliders[0].bounds);
			}
		}
		
		
		

		/// <summary>
		/// Unlinks the platforms.
		/// </summary>
		/// <param name='platforms'>
		/// Platforms.
		/// </param>
		private void UnlinkPlatforms(List<Platform> platforms) {
			for (int i = 0, length = platforms.Count; i < length; i++) {
				UnlinkPlatform(platforms[i]);
			}
		}
		
		
		

		/// <summary>
		/// Unlinks a platform from others nearby.
		/// </summary>
		/// <param name='platform'>
		/// Platform.
		/// </param>
		private void UnlinkPlatform(Platform platform) {
			if (platform == null || platform.nodes == null || platform.nodes.Count == 0) {
				return;
			}
			UnlinkLedge(platform, platform.ledgeLeft);
			UnlinkLedge(platform, platform.ledgeRight);
			
			platform.leftConnections.Reset();
			platform.rightConnections.Reset();
		}

		/// <summary>
		/// Unlinks a platform from others nearby.
		/// </summary>
		/// <param name='platform'>
		/// Platform.
		/// </param>
		private void UnlinkPlatform(Platform platform, Rect area) {
			if (platform == null || platform.nodes == null || platform.nodes.Count == 0) {
				return;
			}

			// Only ledges whose x lies inside the area are unlinked, so links at the far end of a
			// long platform are kept.
			float position = platform.ledgeLeft.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				UnlinkLedge(platform, platform.ledgeLeft);
			}
			
			position = platform.ledgeRight.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				UnlinkLedge(platform, platform.ledgeRight);
			}
			
			position = platform.ledgeLeft.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				platform.leftConnections.Reset();
			}
			
			position = platform.ledgeRight.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				platform.rightConnections.Reset();
			}
		}

		/// <summary>
		/// Unlinks a ledge from connected nodes.
		/// </summary>
		/// <param name='platform'>
		/// Platform the ledge belongs to (so connected nodes are not removed if they belong to the platform).
		/// </param>
		/// <param name='ledge'>
		/// Ledge.
		/// </param>
		private void UnlinkLedge(Platform platform, Node ledge) {
			Node 
			nodeLink;
			
			// The loop runs backwards because entries are removed while iterating. Jump links are
			// kept because the jump node manager owns them. Links to nodes of the same platform
			// are kept so the walking chain stays intact.
			for (int i = ledge.linkedNodes.Count-1; i >= 0; i--) {
				
				nodeLink = ledge.linkedNodes[i];
				if (nodeLink.type == Node.Type.Jump) {
					continue;
				}
				if (!platform.nodes.Contains(nodeLink)) {
					ledge.linkedNodes.RemoveAt(i);
					nodeLink.linkedNodes.Remove(ledge);
				}
			}
		}
		
		
		

		/// <summary>
		/// Updates the jump node links.
		/// </summary>
		private void UpdateJumpNodeLinks() {
			tempJumpNodes = jumpNodeManager.JumpNodes;
			JumpNode jumpNode;
			Node target;
			
			for (int i = 0, count = tempJumpNodes.Count; i < count; i++) {
				jumpNode = tempJumpNodes[i] as JumpNode;
				if (jumpNode == null) {
					Debug.LogWarning("Jump node was not a jump node...");
					continue;
				}
				
				jumpNode.position3 = jumpNode.ledge.position3;
				target = FindNearestGroundNodeToJump(jumpNode.landing.position3);
				
				if (target != null) {
					if (!jumpNode.linkedNodes.Contains(jumpNode.landing)) {
						jumpNode.linkedNodes.Add(jumpNode.landing);
					}
					// A landing node always has exactly one outgoing link, to the nearest ground
					// node found this pass.
					jumpNode.landing.linkedNodes.Clear();
					jumpNode.landing.linkedNodes.Add(target);
				} else {
					// With no ground near the landing point, the landing is deactivated rather
					// than left pointing at a stale target. Its old links are not cleared.
					jumpNode.landing.active = false;
				}			
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Updates the platform links.
		/// </summary>
		private void UpdatePlatformLinks() {
			// Updates dynamic platforms.
			UnlinkPlatforms(staticPlatforms);
			// Everything is unlinked before anything is linked. Linking static platforms first and
			// then unlinking dynamic ones would remove static-to-dynamic links through
			// UnlinkLedge.
			UnlinkPlatforms(dynamicPlatforms);
			LinkPlatforms(staticPlatforms, false);
			LinkPlatforms(dynamicPlatforms, true);
		}
		
		
		
		
		
		
		/// <summary>
		/// Links the platforms.
		/// </summary>
		/// <param name='platforms'>
		/// Platforms.
		/// </param>
		private void LinkPlatforms(List<Platform> platforms, bool isDynamic) {
			for (int i = 0, length = platforms.Count; i < length; i++) {
				tempPlatform = platforms[i];
				LinkPlatform(tempPlatform, isDynamic);
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Links a platform to nearby platforms.
		/// </summary>
		/// <param name='platform'>
		/// Platform to link.
		/// </param>
		private void LinkPlatform(Platform platform, bool isDynamic) {
			Node ledge;
			Vector3 rayDirection = new Vector3();
			Vector3 origin = Vector3.zero;
			
			// Left ledge.
			ledge = platform.ledgeLeft;
			rayDirection.x = -1.0f;
			rayDirection.y = 0.0f;
			rayDirection.z = 0.0f;
			
			LinkPlatform(platform, ledge, origin, rayDirection, isDynamic);
			
			// Right ledge.
			ledge = platform.ledgeRight;
			rayDirection.x = 1.0f;
			rayDirection.y = 0.0f;
			rayDirection.z = 0.0f;
			
			LinkPlatform(platform, ledge, origin, rayDirection, isDynamic);
		}

		/// <summary>
		/// Links a platform from the given area and range.
		/// </summary>
		/// <param name='platform'>
		/// Platform.
		/// </param>
		/// <param name='area'>
		/// Area.
		/// </param>
		private void LinkPlatform(Platform platform, Rect area, bool isDynamic) {
			Node ledge;
			Vector3 rayDirection = new Vector3();
			Vector3 origin = Vector3.zero;
			float position;
			
			// Left ledge.
			ledge = platform.ledgeLeft;
			position = ledge.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				rayDirection.x = -1.0f;
				rayDirection.y = 0.0f;
				rayDirection.z = 0.0f;
				
				LinkPlatform(platform, ledge, origin, rayDirection, isDynamic);
			}
			
			ledge = platform.ledgeRight;
			position = ledge.position3.x;
			if (position >= area.xMin && position <= area.xMax) {
				rayDirection.x = 1.0f;
				rayDirection.y = 0.0f;
				rayDirection.z = 0.0f;
				
				LinkPlatform(platform, ledge, origin, rayDirection, isDynamic);

			}
		}
		
		
		
		
		
		
		 
		/// <summary>
		/// Links a platform to another nearby platform.
		/// </summary>
		/// <param name='ledge'>
		/// The ledge on this platform the be linked.
		/// </param>
		/// <param name='origin'>
		/// The origin of whatever created this link
		/// </param>
		/// <param name='direction'>
		/// The direction that will be checked against the spatial hash when building a link.
		/// </param>
		private void LinkPlatform(Platform platform, Node ledge, Vector3 origin, Vector3 direction, bool isDynamic) {
			// If there is nothing nearby, just go home.			
			tempPlatforms.Clear();
			
			// Build from the spatial hash here...
			columnHash.GetObjectsForValue(ledge.position3.x+(direction.x*tileSize), tempPlatforms);
			
			// The column hash is queried one tile beyond the ledge. With no platform in that
			// column, no climb, bridge or fall link is made.
			if (tempPlatforms.Count == 0) {
				return;
			}
			
			origin.x = ledge.position3.x;
			// The ray starts one tile above the ledge. Solid environment within 1 unit to the side
			// means a wall, so a climb is tried instead of a bridge or fall.
			origin.y = ledge.position3.y + tileSize;
			origin.z = ledge.position3.z;
			
			if (Physics.Raycast(origin, direction, 1.0f, layerMask)) {
				CreateClimbLink(platform, ledge, tempPlatforms, direction.x);
			} else {
				Node target;
				if (IsBridge(platform, ledge, tempPlatforms, direction.x, out target)) {
					CreateBridgeLink(ledge, target);
				} else {
					CreateFallLink(platform, ledge, tempPlatforms, direction.x, isDynamic);
				}
			}
			
			tempPlatforms.Clear();
		}
		
		
		
		
		
		private bool IsBridge(Platform platform, Node ledge, List<object> platforms, float direction, out Node target) {
			Node next;
			Platform other = null;
			for (int i = 0; i < platforms.Count; i++) {
				other = platforms[i] as Platform;
				
				// A bridge joins facing ledges: looking left, the other platform's right ledge;
				// looking right, its left ledge. They must be within 0.05 in height and 1.3 apart
				// in x.
				next = direction < 0.0f ? other.ledgeRight : other.ledgeLeft;
				
				if (Mathf.Abs(next.position3.y - ledge.position3.y) < 0.05f && Mathf.Abs(next.position3.x-ledge.position3.x) <= 1.3f) {
					target = next;
					return true;
				}
			}
			target = null;
			return false;
		}
		
		
		
		
		
		
		
		/// <summary>
		/// Links two ledges to each other in both directions.
		/// </summary>
		/// <param name='source'>
		/// Ledge.
		/// </param>
		/// <param name='target'>
		/// Target.
		/// </param>
		private void CreateBridgeLink(Node source, Node target) {
			if (!source.linkedNodes.Contains(target)) {
				LinkNodeFromTo(source, target);
			}
			if (!target.linkedNodes.Contains(source)) {
				LinkNodeFromTo(target, source);
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Creates a climb node link between the ledge and the nearest platform above it.
		/// </summary>
		/// <param name='ledge'>
		/// Ledge.
		/// </param>
		/// <param name='platforms'>
		/// Candidate platforms.
		/// </param>
		private void CreateClimbLink(Platform platform, Node ledge, List<object> platforms, float xDir) {
			float validHeight = float.MaxValue;
			float height;
			Node other;
			Platform otherPlatform = null;
			Platform currentPlatform = null;
			
			for (int i = 0; i < platforms.Count; i++) {
				currentPlatform = platforms[i] as Platform;
				// Only candidates strictly above the ledge are considered, and the lowest of them
				// wins.
				other = xDir > 0.0f ? currentPlatform.ledgeRight : currentPlatform.ledgeLeft;
				
				height = other.position3.y - ledge.position3.y;
				
				if (height <= 0.0f) {
					continue;
				}
				
				if (height < validHeight) {
					validHeight = height;
					otherPlatform = currentPlatform;
				}
			}
			
			if (otherPlatform != null) {
				// Calculate a ledge for the other platform.
				Node otherLedge = xDir < 0.0f ? otherPlatform.ledgeRight : otherPlatform.ledgeLeft;
				
				// The climb is dropped when environment blocks the straight path up for the full
				// climb height.
				if (Physics.Raycast(ledge.position3, Vector3.up, validHeight, layerMask)) {
					return;
				}
				ConnectionGroup groundConnections = xDir > 0.0f ? platform.rightConnections : platform.leftConnections;
				
				ClimbNode climbNode = groundConnections.climbNode;
				climbNode.active = true;
				climbNode.position2 = ledge.position2;
				climbNode.position3 = ledge.position3;
				climbNode.clearance = ledge.clearance;
				// The climb height is rounded to whole units, for example 2.96 becomes 3.
				climbNode.climbHeight = Mathf.Round(validHeight);
				climbNode.climbDirection = otherLedge.position3.x > climbNode.position3.x ? ClimbNode.Direction.right : ClimbNode.Direction.left;

				
				// Link the climb node to the platform above.
				LinkNodeFromTo(climbNode, otherLedge);
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Creates a fall link from the ledge down to the ground below it.
		/// </summary>
		/// <param name='ledge'>
		/// Ledge.
		/// </param>
		/// <param name='platforms'>
		/// Platforms.
		/// </param>
		/// <param name='xDir'>
		/// X dir.
		/// </param>
		private void CreateFallLink(Platform platform, Node ledge, List<object> platforms, float xDir, bool isDynamic) {
			// Doesnt really need the list..
			RaycastHit hit;
			int i;
			Node node = null;
			
			FallNode fallNode;
			GroundNode groundNode;
			ConnectionGroup connections;
			Rect box = new Rect(0.0f, 0.0f, 0.1f, 0.1f);
			// The downward ray starts one unit beyond the ledge and reaches at most 100 units. A
			// longer drop, or no hit, gives no fall link.
			if (Physics.Raycast(ledge.position3 + Vector3.right*xDir, Vector3.down, out hit, 100.0f, layerMask)) {
				connections = xDir > 0.0f ? platform.rightConnections : platform.leftConnections;
				
				fallNode = connections.fallNode;
				fallNode.active = true;
				fallNode.obstruction = null;
				fallNode.position2 = ledge.position2;
				fallNode.position2.x += xDir;
				fallNode.position3 = ledge.position3;
				// The fall node sits one tile outside the ledge. position2 moves one column while
				// position3 moves one tileSize.
				fallNode.position3.x += xDir*tileSize; // Stops nodes from being inside geometry if the level geometry is closer on the x axis.
				fallNode.clearance = ledge.clearance;
				
				groundNode = connections.fallGroundNode;
				groundNode.position3 = hit.point;
				groundNode.ignoredObstructions.Clear();
				groundNode.ignoredObstructions.Add(hit.collider);
				groundNode.active = true;
				
				localNodes.Clear();
				box.center = new Vector2(hit.point.x, hit.point.y);
				spatialHash.GetObjectsForBox(box, localNodes);
				
				for (i = 0; i < localNodes.Count; i++) {
					node = localNodes[i] as Node;
					
					if (node.type == Node.Type.Ground) {
						if (Vector3.Distance(node.position3, groundNode.position3) <= 0.8f) {
							// Ground nodes within 0.8 of the hit point are skipped if a point 0.25
							// above them lies inside this platform's own enlarged colliders. This
							// keeps a platform from landing on itself.
							if (!IsIntersectingCollider(platform.colliders, node.position3 + (Vector3.up * 0.25f))) {
								LinkNodeFromTo(groundNode, node);
								
								fallNode.fallHeight = hit.distance;
								groundNode.clearance = fallNode.clearance + hit.distance;
								
								// Dynamic platforms also get a return route: ground to landing,
								// landing to climb, climb to ledge. The ledge-to-climb entry is
								// then removed so the climb runs one way only.
								if (isDynamic) {
									LinkNodeFromTo(node, groundNode);
									
									ClimbNode climbNode = connections.climbNode;
									climbNode.active = true;
									climbNode.position3 = groundNode.position3;
									climbNode.clearance = groundNode.clearance;
									climbNode.climbHeight = Mathf.Round(fallNode.fallHeight);
									climbNode.ignoredObstructions.Clear();
									climbNode.ignoredObstructions.Add(hit.collider);
									// The climb faces back toward the ledge, which is the opposite
									// way to the fall.
									climbNode.climbDirection = xDir > 0.0f ? ClimbNode.Direction.left : ClimbNode.Direction.right;
									LinkNodeFromTo(groundNode, climbNode);
									LinkNodeFromTo(climbNode, ledge);
									
									ledge.linkedNodes.Remove(climbNode);
								}
								
								// Only the first suitable ground node is linked.
								break;
							}
						}
					}
				}
			}
		}
		
		
		
		
		
		private bool IsIntersectingCollider(List<Collider> colliders, Vector3 point) {
			if (colliders == null) {
				return false;
			}
			
			Bounds tempBounds;
			for (int i = 0; i < colliders.Count; i++) {
				tempBounds = colliders[i].bounds;
				// Bounds are enlarged by 10% so points on or just past the surface also count.
				tempBounds.size *= 1.1f;
				if (tempBounds.Contains(point)) {
					return true;
				}
			}
			
			return false;
		}
		
		
		
		
		
		
		
		
		
		/// <summary>
		/// Reformats a node graph to account for added platforms.
		/// </summary>
		/// <param name='platform'>
		/// Platform.
		/// </param>
		public NodeGraph Add(Platform platform) {
			// Adding the same platform twice is ignored, but the graph is still collated and
			// rebuilt each time.
			if (!dynamicPlatforms.Contains(platform)) {
				dynamicPlatforms.Add(platform);
			}
			
			jumpNodeManager.AddPlatform(platform);
			
			CollateNodes(nodeGraph.nodes);
			
			return Build();
		}
		
		
		public NodeGraph Add(InteractiveNode node) {
			if (!interactiveNodes.Contains(node)) {
				interactiveNodes.Add(node);
			}
			
			CollateNodes(nodeGraph.nodes);
			
			return Build();
		}
		
		
		public NodeGraph Add(PlayerJump jumpActor) {
			jumpNodeManager.AddJumpActor(jumpActor);
			
			CollateNodes(nodeGraph.nodes);
			
			return Build();
		}
		
		
		
		/// <summary>
		/// Removes a platform from the node graph.
		/// </summary>
		/// <param name='platform'>
		/// The platform to be removed.
		/// </param>
		public NodeGraph Remove(Platform platform) {
			// Only dynamic platforms are unlinked and removed. The jump manager is told of the
			// removal regardless.
			if (dynamicPlatforms.Contains(platform)) {
				UnlinkPlatform(platform);
				dynamicPlatforms.Remove(platform);
				columnHash.RemoveObject(platform);
			}
			
			jumpNodeManager.RemovePlatform(platform);
			CollateNodes(nodeGraph.nodes);
			return Build();
		}
		
		public NodeGraph Remove(PlayerJump jumpActor) {
			jumpNodeManager.RemoveJumpActor(jumpActor);
			CollateNodes(nodeGraph.nodes);
			return Build();
		}
		
		
		
		
		
		
		/// <summary>
		/// Clears the obstructions.
		/// </summary>
		/// <param name='nodes'>
		/// Nodes.
		/// </param>
		protected void ClearObstructions(List<Node> nodes) {
			// A reverse for loop gets the obstructions down faster their checks have already completed (walls).
			int i = nodes.Count;
			while (i-- > 0) {
				nodes[i].obstruction = null;	
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Rebuilds the spatial hash.
		/// </summary>
		/// <param name='nodes'>
		/// Nodes.
		/// </param>
		protected void RebuildSpatialHash(List<Node> nodes) {
			spatialHash.Clear();
			Node node;
			for (int i = 0, count = nodes.Count; i < count; i++) {
				node = nodes[i];
				spatialHash.InsertObjectForPoint(node.position3.x, node.position3.y, node);
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Marks the obstructions.
		/// </summary>
		/// <param name='nodes'>
		/// Nodes.
		/// </param>
		protected void MarkObstructions(List<Node> nodes) {
			ClearObstructions(nodes); // Reset the obstructions.
			
			for (int i = 0, length = dynamicPlatforms.Count; i < length; i++) {
				// Look through all the platforms and see if any of their bounds' are touching any nodes in the node graph.
				tempPlatform = dynamicPlatforms[i];
				// Platforms should only have one collider.
				for (int j = 0, count = tempPlatform.colliders.Count; j < count; j++) {
					tempCollider = tempPlatform.colliders[j];
					tempBounds = tempCollider.bounds;
					// Bounds are enlarged by 10% so nodes touching the platform edge are counted
					// as obstructed too.
					tempBounds.size *= 1.1f;
					box.width = tempBounds.size.x;
					box.height = tempBounds.size.y;
					
					box.center = tempBounds.center;
					localNodes.Clear();
					localNodes = spatialHash.GetObjectsForBox(box, localNodes);
					for (int k = 0, count2 = localNodes.Count; k < count2; k++) {
						tempNode = localNodes[k] as Node;
						
						// Let dive straight in and check if its a node the hash returned.
						if (tempNode != null
							&& tempNode.obstruction == null
							&& !tempNode.ignoredObstructions.Contains(tempCollider)) {
							
							if (tempNode.type == Node.Type.Interactive) {
								continue;
							}
							
							if (tempNode.type != Node.Type.Fall && tempNode.type != Node.Type.Jump) {
								// Lets only check nodes that are lower down in the level if possible.
								// This avoids edge cases where a climb node is given an obstruction from a corridor above it
								// and it becomes unlinked from the platform above it.
								if (!(tempNode.position3.y < tempCollider.bounds.center.y)) {
									continue;
								}
							}
							
							// Can just use the bounds and avoid using the slower method.
							if (tempBounds.Contains(tempNode.position3)) {
								// A platform never obstructs its own nodes.
								if (!tempPlatform.nodes.Contains(tempNode)) {
									tempNode.obstruction = tempCollider;
								}
							}
						}
					}
				}
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Builds the static platforms (inside the level).
		/// </summary>
		protected void BuildStaticPlatforms() {
			List<Node> groundNodes = FindGroundNodes();
			BuildStaticPlatforms(groundNodes);
		}
		
		
		
		
		
		
		/// <summary>
		/// Builds the platforms from the node collection.
		/// </summary>
		/// <param name='nodes'>
		/// The list of nodes to create the platforms from.
		/// </param>
		protected void BuildStaticPlatforms(List<Node> nodes) {
			List<Platform> platforms = new List<Platform>();
			Platform platform = null;
			List<Node> platformNodes = null;
			
			Node lastNode;
			
			foreach (Node groundNode in nodes) {
				if (platform != null) {
					lastNode = platformNodes[platformNodes.Count-1];
					// Need to check those nodes are either directly above/below one another or in the correct place.
					if (groundNode.position2.y != lastNode.position2.y || groundNode.position2.x != lastNode.position2.x+1.0f) {
						platform.nodes = platformNodes;
						// The jump node manager reads the ledges, so a platform joins it once its
						// nodes are set.
						jumpNodeManager.AddPlatform(platform);
						platform = new Platform();
						platformNodes = new List<Node>();
						platforms.Add (platform);
					}
				} else {
					platform = new Platform();
					platformNodes = new List<Node>();
					platforms.Add (platform);
				}
				
				// Every node in the list is expected to be a GroundNode; the cast yields null
				// otherwise, and that null would be stored as a platform node.
				platformNodes.Add (groundNode as GroundNode);
			}
			
			// The last run has no following tile to close it, so its node list is assigned here.
			// An empty input leaves platform null and produces no platforms.
			if (platform != null) {
				platform.nodes = platformNodes;
				jumpNodeManager.AddPlatform(platform);
			}
			
			// Ground nodes are linked before platforms go into the hashes and before ledge links
			// are made, so walking links exist when the ledges are joined.
			LinkGroundNodes(platforms);
			
			// The platforms of an earlier tilemap leave the hashes and the jump node manager.
			if (staticPlatforms != null) {
				RemovePlatformsFromHash(staticPlatforms, columnHash);
				RemovePlatformsFromHash(staticPlatforms, rowHash);
				foreach (Platform oldPlatform in staticPlatforms) {
					jumpNodeManager.RemovePlatform(oldPlatform);
				}
			}
			staticPlatforms = platforms;

			AddPlatformsToHash(platforms, columnHash, "x");
			AddPlatformsToHash(platforms, rowHash, "y");
			
			
			// Nodes are collated and the spatial hash rebuilt before LinkPlatforms, because fall
			// links look up landing ground nodes through that spatial hash.
			CollateNodes(nodeGraph.nodes);
			LinkPlatforms(platforms, false);
		}
		
		

		/// <summary>
		/// Adds all platforms to a nodes graph's spatial hash.
		/// </summary>
		/// <param name='platforms'>
		/// Platforms to add to the node graph's spatial hash.
		/// </param>
		private void AddPlatformsToHash(List<Platform> platforms, SpatialHash1 spatialHash, string axis) {
			float min;
			float max;
			for (int i = 0, length = platforms.Count; i < length; i++) {
				tempPlatform = platforms[i];
				// A platform is a single horizontal run, so its extent on an axis is taken from
				// its left and right ledges. On "y" both ledges share a row, so the range is a
				// single value.
				min = axis == "x" ? tempPlatform.ledgeLeft.position3.x : tempPlatform.ledgeLeft.position3.y;
				max = axis == "x" ? tempPlatform.ledgeRight.position3.x : tempPlatform.ledgeRight.position3.y;
				spatialHash.InsertObjectForRange(min, max, tempPlatform);			
			}
		}

		/// <summary>
		/// Remove the given platforms from the node graph's spatial hash.
		/// </summary>
		/// <param name='platforms'>
		/// PLatforms to remove from the spatial hash.
		/// </param>
		private void RemovePlatformsFromHash(List<Platform> platforms, SpatialHash1 spatialHash) {
			// tempPlatforms is shared with LinkPlatform and is cleared here, so this must not run
			// while a link pass is iterating that list.
			tempPlatforms.Clear();
			
			for (int i = 0; i < platforms.Count; i++) {
				tempPlatforms.Add(platforms[i]);
			}
			
			spatialHash.RemoveObjects(tempPlatforms);
		}
		
		
		
		
		
		/// <summary>
		/// Gathers all the nodes contained within platforms to be returned as a collection.
		/// </summary>
		/// <returns>
		/// The nodes contained within the platforms.
		/// </returns>
		/// <param name='nodes'>
		/// The collection to fill with nodes.
		/// </param>
		protected List<Node> CollateNodes(List<Node> nodes) {
			nodes.Clear();

			// The node list is rebuilt from scratch on every call, and the spatial hash is rebuilt
			// with it.
			CollateNodes(staticPlatforms, nodes);
			CollateNodes(dynamicPlatforms, nodes);
			
			nodes.AddRange(interactiveNodes);
			nodes.AddRange(jumpNodeManager.JumpNodes);
			
			RebuildSpatialHash(nodes);
			
			return nodes;
		}
		
		protected List<Node> CollateNodes(List<Platform> platforms, List<Node> nodes) {
			Platform platform;
			// Platforms with no nodes are skipped. Their connection groups are skipped too, so
			// only platforms with nodes add climb and fall nodes.
			for (int i = platforms.Count-1; i >= 0; i--) {
				platform = platforms[i];
				if (platform.nodes == null) {
					continue;
				}
				nodes.AddRange(platform.nodes);
				CollateNodes(platform.leftConnections, nodes);
				CollateNodes(platform.rightConnections, nodes);
			}
			
			return nodes;
		}
		
		
		
		
		
		
		protected List<Node> CollateNodes(ConnectionGroup connectionGroup, List<Node> nodes) {
			// The climb and fall nodes are always added, even when inactive. Fall ground nodes are
			// not added here.
			nodes.Add(connectionGroup.climbNode);
			nodes.Add(connectionGroup.fallNode);
			return nodes;
		}
		
		
		
		
		
		
		/// <summary>
		/// Links the ground nodes.
		/// </summary>
		protected void LinkGroundNodes(List<Platform> platforms) {
			if (platforms == null) {
				return;
			}
			
			Node node, prev, next;
			foreach (Platform platform in platforms) {
				List<Node> platformNodes = platform.nodes;
				
				if (platformNodes == null) {
					continue;
				}
				
				// A single-tile platform has no neighbours, so it gets no walking links.
				if (platformNodes.Count <= 1) {
					continue;
				}
				
				for (int j = 0; j < platformNodes.Count; j++) {
					prev = j > 0 ? platformNodes[j-1] : null;
					node = platformNodes[j];
					next = j < platformNodes.Count-1 ? platformNodes[j+1] : null;
					
					if (prev != null) {
						LinkNodeFromTo(node, prev);
					}
					if (next != null) {
						LinkNodeFromTo(node, next);
					}
				}
			}
		}
		
		
		
		
		/// <summary>
		/// Links the gifen nodes from one to another..
		/// </summary>
		/// <param name='nodeFrom'>
		/// Node that is the source of the link.
		/// </param>
		/// <param name='nodeTo'>
		/// Node that should be the destination of the link.
		/// </param>
		protected void LinkNodeFromTo(Node nodeFrom, Node nodeTo) {
			// The link is added without a duplicate check, so callers must avoid linking the same
			// pair twice. CreateBridgeLink does this check itself.
			nodeFrom.linkedNodes.Add(nodeTo);
		}
		
		
		
		
		
		/// <summary>
		/// Finds nodes that have an empty tile above it.
		/// </summary>
		/// <returns>
		/// The ground nodes.
		/// </returns>
		protected List<Node> FindGroundNodes() {
			List<Node> nodes = new List<Node>();
			
			int typeId;
			Vector3 tilePosition;
			for (int y = 0; y < tileMapHeight; y++) {
				for (int x = 0; x < tileMapWidth; x++) {
					tilePosition = tileMap.GetTilePosition(x, y);
					typeId = tileMap.GetTileIdAtPosition(tilePosition, 0);
					
					if (IsGroundTile(x, y, typeId)) {
						GroundNode node = CreateGroundNode(new Vector2(x, y));
						nodes.Add(node);
					}
				}
			}
			
			return nodes;
		}
		
		
		
		
		
		
		/// <summary>
		/// Creates a ground node.
		/// </summary>
		/// <returns>
		/// The ground node.
		/// </returns>
		/// <param name='tilePosition'>
		/// Tile position.
		/// </param>
		protected GroundNode CreateGroundNode(Vector2 tilePosition) {
			GroundNode node = new GroundNode();
			SetNodePositions(node, tilePosition);
			SetNodeClearance(node);
			
			// Could optimize if really needed by just changing ground nodes to another type but altering the base node type.
			node.isLedge = IsLedge(tilePosition);
		
			return node;
		}
		
		
		
		
		
		
		/// <summary>
		/// Finds the nearest ground node to the jump and subsequent landing node for the active jump node.
		/// </summary>
		/// <returns>
		/// The nearest ground node to jump to.
		/// </returns>
		/// <param name='target'>
		/// Target.
		/// </param>
		protected GroundNode FindNearestGroundNodeToJump(Vector3 target) {
			float currentDistance = float.MaxValue;
			float distance;
			Node node = null;

			// Landing candidates are searched in a 1 by 0.25 box centred on the target.
			tempBox.width = 1.0f;
			tempBox.height = 0.25f;
			tempBox.center = target;
			localNodes.Clear();
			spatialHash.GetObjectsForBox(tempBox, localNodes);
						
			Node nextNode;
			for (int i = localNodes.Count-1; i >= 0; i--) {
				nextNode = localNodes[i] as Node;
				if (nextNode.type != Node.Type.Ground) {
					continue;
				}
				
				distance = Vector3.Distance(target, nextNode.position3);
				// Ties go to the node seen later in this backward scan, which is the one nearer
				// the start of the list.
				if (distance > currentDistance) {
					continue;
				}
				currentDistance = distance;
				node = nextNode;
			}

			return node as GroundNode;
		}
		
		
		
		
		
		
		/// <summary>
		/// Determines whether a tilemap has been set.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance has tile map; otherwise, <c>false</c>.
		/// </returns>
		public bool HasTileMap() {
			return tileMap != null;
		}
		
		
		
		
		
		
		/// <summary>
		/// Determines whether this instance is ground tile the specified x y tileId.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is ground tile the specified x y tileId; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='x'>
		/// If set to <c>true</c> x.
		/// </param>
		/// <param name='y'>
		/// If set to <c>true</c> y.
		/// </param>
		/// <param name='tileId'>
		/// If set to <c>true</c> tile identifier.
		/// </param>
		protected bool IsGroundTile (int x, int y, int tileId) {
			// A node only exists if a tile exists...
			if (tileId == -1) {
				return false;
			}
			
			// And if its the bottom most tile (the bottom-est).
			if (y == tileMapHeight-1) {
				return false;
			}
			
			// And if the tile above it is empty.
			if (!IsEmptyTile(x, y+1)) {
				return false;
			}
			
			return true;
		}
		
		
		
		
		
		protected bool IsLedge(Vector2 tilePosition) {
			// If either the tile to the left or right of this node are empty, then its a ledge.
			return IsEmptyTile((int) tilePosition.x - 1, (int) tilePosition.y) 
				|| IsEmptyTile((int) tilePosition.x + 1, (int) tilePosition.y);
		}
		
		
		
		
		
		
		/// <summary>
		/// Determines whether this instance is empty tile the specified x y.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is empty tile the specified x y; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='x'>
		/// If set to <c>true</c> x.
		/// </param>
		/// <param name='y'>
		/// If set to <c>true</c> y.
		/// </param>
		protected bool IsEmptyTile(int x, int y) {
			Vector3 pos = tileMap.GetTilePosition(x, y);
			int type = tileMap.GetTileIdAtPosition(pos, 0);
			return type == -1;
		}
		
		
		
		
		/// <summary>
		/// Determines if the tile at the corresponding tilemap coordinates is empty.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is empty tile the specified tilePosition; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='tilePosition'>
		/// If set to <c>true</c> tile position.
		/// </param>
		protected bool IsEmptyTile(Vector3 tilePosition) {
			int type = tileMap.GetTileIdAtPosition(tilePosition, 0);
			return type == -1;
		}
	}
}
