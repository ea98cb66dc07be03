// Stand-in for NodeCanvas.Framework's Node and Connection (library not available here): a graph's nodes and the links between them.
using System;
using System.Collections.Generic;
using System.Reflection;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Node
    {
        /// <summary>Marks a list whose order follows the node's out connections (an editor aid; nothing to do at run time).</summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class AutoSortWithChildrenConnectionsAttribute : Attribute { }

        public Graph graph { get; internal set; }
        public Status status { get; protected set; } = Status.Resting;
        public List<Connection> outConnections { get; } = new List<Connection>();

        /// <summary>-1 is unlimited.</summary>
        public abstract int maxOutConnections { get; }

        public string name
        {
            get
            {
                var att = GetType().GetCustomAttribute<NameAttribute>();
                return att != null ? att.name : GetType().Name;
            }
        }

        public Status Execute(Component agent)
        {
            status = OnExecute(agent, null);
            return status;
        }

        public void Reset()
        {
            status = Status.Resting;
        }

        protected virtual Status OnExecute(Component agent, IBlackboard blackboard) { return status; }
        public virtual void OnGraphStoped() { }
    }

    public class Connection
    {
        public Node targetNode { get; internal set; }
    }
}
