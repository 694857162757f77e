using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LANROTO
{
    namespace PathFinding
    {
        /**
         * To optimize the number of scans run during game play, jump nodes must be
         * managed by the system. This involves forcing updates to jump nodes
         * at known points, such as when platforms and players are added to the
         * game, or when HARD safe ledges are added or modified.
         * 
         * The algorithm adds hard safe ledges just by the presence of a platform
         * with autobuild selected. Removal must be handled through manual generated
         * update calls. Behind the scenes, the Jump Node Manager has a hash table
         * that stores already generated jump nodes to avoid generating duplicates.
         */
        public class JumpNodeManager
        {
            // All jump nodes the jump node manager has generated are likely here.
            // Some jump nodes may have been marked inactive without the manager
            // being informed.
            private List<Node> jumpNodes = new List<Node>();
            public List<Node> JumpNodes
            {
                get { return jumpNodes; }
            }
            private List<PlayerJump> jumpActors = new List<PlayerJump>();
            private Hashtable jumpNodeHash = new Hashtable();
            private List<Node> updateQueue = new List<Node>();
            private int nodeUpdatesPerFrame = 1;
            
            // PlayerJump should call this for each actor when it gets circuitry.
            public void AddJumpActor(PlayerJump actor)
            {
                if (jumpActors.Contains(actor)) { return; }

                jumpActors.Add(actor);
                AddJumpNodesForActor(actor);
            }
            public void RemoveJumpActor(PlayerJump actor)
            {
                if (!jumpActors.Contains(actor)) { return; }

                jumpActors.Remove(actor);
                RemoveJumpNodesForActor(actor);
            }

            // The node graph should call this for each platform
            // when adding platforms to it.
            public void AddPlatform(Platform platform)
            {
                if (jumpNodeHash.ContainsKey(platform)) { return; }

                jumpNodeHash.Add(platform, PlatformJumpNodes.Create());
                AddJumpNodesForPlatform(platform);
            }
            public void RemovePlatform(Platform platform)
            {
                if (!jumpNodeHash.ContainsKey(platform)) { return; }

                RemoveJumpNodesForPlatform(platform);
                jumpNodeHash.Remove(platform);
            }

            /**
             * There should always be a pathfinder monitoring traffic.
             * However, it is not strictly necessary for the pathfinder
             * to actively monitor traffic every frame. For this reason,
             * the traffic coordinator should be run every frame, and,
             * when called for, it can update the jump nodes.
             */
            public void Update()
            {
                for (int i = 0; i < nodeUpdatesPerFrame; i++)
                {
                    if (updateQueue.Count == 0) { break; }

                    JumpNode jn = updateQueue[0] as JumpNode;
                    updateQueue.RemoveRange(0, 1);
                    UpdateJumpNode(jn);
                }
            }

            /**
             * These methods allow you to update jump nodes in somewhat specific ways.
             * Although the GeoMod system automatically calls UpdateJumpNodesForArea
             * now when you insert geometry, there are other calls you can make that
             * cause jump nodes to change. While you can always use UpdateJumpNodes
             * instead of the others, the others are more efficient if you know the
             * region of affected jump nodes.
             */
            public void UpdateJumpNodes()
            {
                foreach (Platform p in jumpNodeHash.Keys)
                {
                    UpdateJumpNodesForPlatform(p);
                }
            }
            public void UpdateJumpNodesForActor(PlayerJump actor)
            {
                foreach (Platform p in jumpNodeHash.Keys)
                {
                    UpdateJumpNodesForPlatformAndActor(p, actor);
                }
            }
            public void UpdateJumpNodesForPlatform(Platform platform)
            {

                foreach (PlayerJump actor in jumpActors)
                {
                    UpdateJumpNodesForPlatformAndActor(platform, actor);
                }
            }
            /// <summary>
            /// A jump node is queued if its ledge point or any trajectory point lies in the rect;
            /// duplicates are never queued twice.
            /// </summary>
            public void UpdateJumpNodesForArea(Rect area)
            {
                JumpNode jn;
                for (int i = 0; i < jumpNodes.Count; i++)
                {
                	jn = jumpNodes[i] as JumpNode;
                    Vector3 testPoint = jn.position3;
                    if (area.Contains(testPoint))
                    {
                        if (!updateQueue.Contains(jn))
                        {
                            updateQueue.Add(jn);
                        }
                        continue;
                    }
                    for (int j = 0; j < jn.trajectory.Count; j++)
                    {
						testPoint = jn.trajectory[j];
                        if (area.Contains(testPoint))
                        {
                            if (!updateQueue.Contains(jn))
                            {
                                updateQueue.Add(jn);
                            }                            
                            break;
                        }
                    }
                }
            }
            // Jump nodes can be stored in a pair structure indexed by platform
            // and actor. Structs cannot be used as keys in hash tables, so
            // a hierarchy is used instead. The key is the platform in this
            // case, and the value is a pair of hashtables indexed by actors, with
            // the left and right separated. The corresponding values are jump nodes
            // for each pair.
            private struct PlatformJumpNodes
            {
                public Hashtable left, right;
                public PlatformJumpNodes(Hashtable l, Hashtable r) { left = l; right = r; }
                public static PlatformJumpNodes Create()
                {
                    return new PlatformJumpNodes(new Hashtable(), new Hashtable());
                }
            }

            private void AddJumpNodesForActor(PlayerJump actor)
            {
                foreach (Platform platform in jumpNodeHash.Keys)
                {
                    AddJumpNodesForPlatformAndActor(platform, actor);
                }
            }
            private void RemoveJumpNodesForActor(PlayerJump actor)
            {
                foreach (Platform platform in jumpNodeHash.Keys)
                {
                    RemoveJumpNodesForPlatformAndActor(platform, actor);
                }
            }
            /// <summary>
            /// Every platform-actor pair gets two jump nodes, one off each ledge, with the x of the
            /// jump direction mirrored by -1 or 1.
            /// </summary>
            private void AddJumpNodesForPlatformAndActor(Platform platform, PlayerJump actor)
            {
                if (!jumpNodeHash.ContainsKey(platform))
                {
                    jumpNodeHash.Add(platform, PlatformJumpNodes.Create());
                }
                PlatformJumpNodes pj = (PlatformJumpNodes)jumpNodeHash[platform];
                    
                AddJumpNodeForPlatformAndActor(platform, -1, actor, pj.left);
                AddJumpNodeForPlatformAndActor(platform, 1, actor, pj.right);
            }
            private void RemoveJumpNodesForPlatformAndActor(Platform platform, PlayerJump actor)
            {
                if (!jumpNodeHash.ContainsKey(platform)) { return; }

                PlatformJumpNodes pj = (PlatformJumpNodes)jumpNodeHash[platform];

                RemoveJumpNodeForPlatformAndActor(platform, -1, actor, pj.left);
                RemoveJumpNodeForPlatformAndActor(platform, 1, actor, pj.right);
            }
            private void UpdateJumpNodesForPlatformAndActor(Platform platform, PlayerJump actor)
            {
                if (!jumpNodeHash.ContainsKey(platform)) { return; }

                PlatformJumpNodes pj = (PlatformJumpNodes)jumpNodeHash[platform];

                UpdateJumpNodeForPlatformAndActor(platform, -1, actor, pj.left);
                UpdateJumpNodeForPlatformAndActor(platform, 1, actor, pj.right);
            }
            private void AddJumpNodeForPlatformAndActor(Platform platform, float direction, PlayerJump actor, Hashtable collection)
            {
                if (collection.ContainsKey(actor)) { return; }

				Vector3 velocityVector = actor.direction;
				velocityVector.x *= direction;
				
				JumpNode jn = new JumpNode();
				// The ledge is cast to GroundNode; a ledge of another kind leaves it null and the
				// next line throws.
				jn.ledge = direction > 0 ? platform.ledgeRight as GroundNode : platform.ledgeLeft as GroundNode;
				jn.clearance = jn.ledge.clearance;
				jn.actor = actor;
				jn.ledgeConnections = direction > 0 ? platform.rightConnections : platform.leftConnections;
				jn.position2 = jn.ledge.position2;
				jn.position3 = jn.ledge.position3;
				jn.direction = velocityVector;
				jn.active = jn.ledge.active;
				jn.ignoredObstructions.Clear();
				
				if(platform.colliders != null) { jn.ignoredObstructions.AddRange(platform.colliders); }
				
				jn.ledge.linkedNodes.Add(jn);
				// The landing point is the last simulated trajectory point; an empty trajectory
				// leaves the landing where it was.
				jn.trajectory = TrajectorySimulation.simulatePath(jn.ledge.position3, jn.direction, actor.speed, actor.rigidbody.drag, CollisionLayer.Environment);
				
				if (jn.trajectory.Count > 0)
				{
				    jn.landing.position3 = jn.trajectory[jn.trajectory.Count - 1];
				}

                // The connection groups are fine as defined in the jump node class.
                collection.Add(actor, jn);
                jumpNodes.Add(jn);
            }
            private void RemoveJumpNodeForPlatformAndActor(Platform platform, float direction, PlayerJump actor, Hashtable collection)
            {
                if (!collection.ContainsKey(actor)) { return; }
                
                JumpNode jn = collection[actor] as JumpNode;
                if (jn == null) 
                { 
                    Debug.LogWarning("Could not find jump node in collection."); 
                    return; 
                }
                
                // Links are walked backwards because entries are removed during the loop; the
                // landing link is kept on the jump node.
                Node n;
                for (int i = jn.linkedNodes.Count - 1; i >= 0; i--)
                {
                    n = jn.linkedNodes[i];
                    if (n == jn.landing) { continue; }
                    
                    n.linkedNodes.Remove(jn);
                    jn.linkedNodes.RemoveAt(i);
                }
                // The landing node is cut off from every neighbour in both directions.
                for (int i = jn.landing.linkedNodes.Count - 1; i >= 0; i--)
                {
                    n = jn.landing.linkedNodes[i];
                    n.linkedNodes.Remove(jn.landing);
                    jn.landing.linkedNodes.RemoveAt(i);
                }
				
				Node platformNode = direction > 0 ? platform.ledgeRight : platform.ledgeLeft;
				platformNode.linkedNodes.Remove(jn);
				collection.Remove(actor);
				jumpNodes.Remove(jn);
				updateQueue.Remove(jn);
            }
            /// <summary>
            /// Like the add path, this sets ledgeConnections, which UpdateJumpNode reads.
            /// </summary>
            private void UpdateJumpNodeForPlatformAndActor(Platform platform, float direction, PlayerJump actor, Hashtable collection)
            {
                if (!collection.ContainsKey(actor)) { return; }

				Vector3 velocityVector = actor.direction;
				velocityVector.x *= direction;
				
				JumpNode jn = collection[actor] as JumpNode;
				if (jn == null) 
				{ 
				    Debug.LogWarning("Could not find jump node for actor and ledge."); 
				    return; 
				}
				
				jn.ledge = direction > 0 ? platform.ledgeRight as GroundNode : platform.ledgeLeft as GroundNode;
				jn.actor = actor;
				jn.direction = velocityVector;
				jn.ignoredObstructions.Clear();
				jn.ledgeConnections = direction > 0 ? platform.rightConnections : platform.leftConnections;
				
				if(platform.colliders != null) { jn.ignoredObstructions.AddRange(platform.colliders); }
				
				UpdateJumpNode(jn);
            }
            /// <summary>
            /// Rebuilds a jump node in place: unlinks it, recopies ledge data, relinks to the ledge
            /// once, and re-simulates only while active.
            /// </summary>
            private void UpdateJumpNode(JumpNode jn)
            {
				Node n;
				for (int i = jn.linkedNodes.Count - 1; i >= 0; i--)
				{
				    n = jn.linkedNodes[i];
				    if (n == jn.landing) { continue; }
				    
				    n.linkedNodes.Remove(jn);
				    jn.linkedNodes.RemoveAt(i);
				}
				for (int i = jn.landing.linkedNodes.Count - 1; i >= 0; i--)
				{
				    n = jn.landing.linkedNodes[i];
				    n.linkedNodes.Remove(jn.landing);
				    jn.landing.linkedNodes.RemoveAt(i);
				}
				
				jn.clearance = jn.ledge.clearance;
				jn.position2 = jn.ledge.position2;
				jn.position3 = jn.ledge.position3;
				
				if (!jn.ledge.linkedNodes.Contains(jn))
				{
				    jn.ledge.linkedNodes.Add(jn);
				}
				
				// For now there's no way to invalidate a jump node other than
				// revoking its fall node. This may change when the pathfinder
				// becomes more sophisticated. Just look for degenerative ledges.
				jn.active = jn.ledgeConnections.fallNode.active && jn.ledgeConnections.fallNode.obstruction == null;
				
				// Silently update the landing node.
				jn.landing.active = jn.active;
				
				if (jn.active)
				{
				    jn.trajectory = TrajectorySimulation.simulatePath(jn.ledge.position3, jn.direction, jn.actor.speed, jn.actor.rigidbody.drag, CollisionLayer.Environment);
				    if (jn.trajectory.Count > 0)
				    {
				        jn.landing.position3 = jn.trajectory[jn.trajectory.Count - 1];
				    }
				}
            }
            private void AddJumpNodesForPlatform(Platform platform)
            {
                foreach (PlayerJump actor in jumpActors)
                {
                    AddJumpNodesForPlatformAndActor(platform, actor);
                }
            }
            private void RemoveJumpNodesForPlatform(Platform platform)
            {
                foreach (PlayerJump actor in jumpActors)
                {
                    RemoveJumpNodesForPlatformAndActor(platform, actor);
                }
            }
        }
    }
}
