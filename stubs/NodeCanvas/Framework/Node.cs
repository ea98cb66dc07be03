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

        private string customName;

        public Graph graph { get; internal set; }
        public Status status { get; protected set; } = Status.Resting;
        public string tag;
        public List<Connection> inConnections { get; } = new List<Connection>();
        public List<Connection> outConnections { get; } = new List<Connection>();

        /// <summary>-1 is unlimited.</summary>
        public abstract int maxInConnections { get; }
        public abstract int maxOutConnections { get; }

        public virtual string name
        {
            get
            {
                if (!string.IsNullOrEmpty(customName)) return customName;
                var att = GetType().GetCustomAttribute<NameAttribute>();
                return att != null ? att.name : GetType().Name;
            }
            set { customName = value; }
        }

        public Status Execute(Component agent, IBlackboard blackboard)
        {
            status = OnExecute(agent, blackboard);
            return status;
        }

        public void Reset(bool recursively = true)
        {
            status = Status.Resting;
            OnReset();
        }

        protected virtual Status OnExecute(Component agent, IBlackboard blackboard) { return status; }
        protected virtual void OnReset() { }
        public virtual void OnGraphStarted() { }
        public virtual void OnGraphStoped() { }

        protected Status Error(string log)
        {
            Debug.LogError("<b>Graph Error:</b> '" + log + "' On node '" + name + "'");
            return Status.Error;
        }

        public override string ToString() { return name + (string.IsNullOrEmpty(tag) ? "" : " (" + tag + ")"); }
    }

    public class Connection
    {
        public Node sourceNode { get; internal set; }
        public Node targetNode { get; internal set; }
        public Status status { get; set; } = Status.Resting;
    }
}
