/*
 * Each method, whether building or adding or removing a Platform, returns a NodeGraph.
 */
using UnityEngine;

namespace LANROTO.PathFinding
{
    public interface INodeGraphBuilder
    {
        NodeGraph Build();
        NodeGraph Add(Platform platform);
        NodeGraph Remove(Platform platform);
    }
}
