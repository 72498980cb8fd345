/*
 * Enums, interfaces and delegates used by the A* Pathfinding Project. They cover graph debug and
 * inspector modes, heuristics, threading for graph updates, path states and logging levels. The
 * interfaces are the contracts graphs implement for scanning, serialization, raycasting,
 * transforms and traversal. The callback delegates hand back a graph, a finished path, the
 * AstarPath component or scan progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization;

namespace Pathfinding
{
    public enum CloseToDestinationMode
    {
        Stop = 0,
        ContinueToExactDestination = 1,
    }

    public enum ColliderType
    {
        Sphere = 0,
        Capsule = 1,
        Ray = 2,
    }

    public enum GraphDebugMode
    {
        Areas = 0,
        G = 1,
        H = 2,
        F = 3,
        Penalty = 4,
        Connections = 5,
        Tags = 6,
    }

    public enum GraphUpdateThreading
    {
        UnityThread = 0,
        SeparateThread = 1,
        UnityInit = 2,
        UnityPost = 4,
        /// <summary>
        /// The values work as bits: SeparateAndUnityInit (3) is SeparateThread (1) combined with
        /// UnityInit (2), and UnityPost takes bit 4.
        /// </summary>
        SeparateAndUnityInit = 3,
    }

    public enum Heuristic
    {
        Manhattan = 0,
        DiagonalManhattan = 1,
        Euclidean = 2,
        /// <summary>
        /// None drops the distance estimate, so the search expands nodes by path cost alone.
        /// </summary>
        None = 3,
    }

    public enum HeuristicOptimizationMode
    {
        None = 0,
        Random = 1,
        RandomSpreadOut = 2,
        Custom = 3,
    }

    public interface IGraphInternals
    {
        string SerializedEditorSettings { get; set; }
        void OnDestroy();
        void DestroyAllNodes();
        /// <summary>
        /// ScanInternal yields Progress values, so a scan can report its progress step by step as
        /// it runs.
        /// </summary>
        IEnumerable<Progress> ScanInternal();
        void SerializeExtraInfo(GraphSerializationContext ctx);
        void DeserializeExtraInfo(GraphSerializationContext ctx);
        void PostDeserialization(GraphSerializationContext ctx);
        void DeserializeSettingsCompatibility(GraphSerializationContext ctx);
    }

    public interface INavmesh
    {
        void GetNodes(Action<GraphNode> del);
    }

    public interface IPathModifier
    {
        int Order { get; }
        void Apply(Path path);
        void PreProcess(Path path);
    }

    public interface IRaycastableGraph
    {
        /// <summary>
        /// Each overload adds one more argument: a starting node hint, then the hit details as an
        /// out value, then a list that collects the nodes passed.
        /// </summary>
        bool Linecast(Vector3 start, Vector3 end);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace);
    }

    public interface ITransformedGraph
    {
        Pathfinding.Util.GraphTransform transform { get; }
    }

    public interface ITraversalProvider
    {
        bool CanTraverse(Path path, GraphNode node);
        /// <summary>
        /// A check, for each path and node, of whether the node can be crossed, plus an unsigned
        /// extra cost for that node.
        /// </summary>
        uint GetTraversalCost(Path path, GraphNode node);
    }

    public interface IVersionedMonoBehaviourInternal
    {
        int OnUpgradeSerializedData(int version, bool unityThread);
    }

    public interface IWorkItemContext
    {
        void QueueFloodFill();
        void EnsureValidFloodFill();
    }

    public enum InspectorGridMode
    {
        Grid = 0,
        IsometricGrid = 1,
        Hexagonal = 2,
        Advanced = 3,
    }

    public enum NumNeighbours
    {
        Four = 0,
        Eight = 1,
        Six = 2,
    }

    public delegate void OnGraphDelegate(NavGraph graph);

    public delegate void OnPathDelegate(Path p);

    public delegate void OnScanDelegate(AstarPath script);

    public delegate void OnScanStatus(Progress progress);

    public enum PathCompleteState
    {
        NotCalculated = 0,
        Error = 1,
        Complete = 2,
        Partial = 3,
    }

    public enum PathLog
    {
        None = 0,
        Normal = 1,
        Heavy = 2,
        InGame = 3,
        OnlyErrors = 4,
    }

    public enum PathState
    {
        Created = 0,
        PathQueue = 1,
        Processing = 2,
        ReturnQueue = 3,
        Returned = 4,
    }

    public enum RayDirection
    {
        Up = 0,
        Down = 1,
        Both = 2,
    }

    /// <summary>
    /// Stored as a byte; Colinear is 0, so default(Side) is Colinear.
    /// </summary>
    public enum Side : byte
    {
        Colinear = 0,
        Left = 1,
        Right = 2,
    }
}
