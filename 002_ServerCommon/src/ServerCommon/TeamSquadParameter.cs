/*
 * A team setup: its index, type, alias and the slot nodes for heroes and pets. CopyTo builds a
 * deep copy by rebuilding both lists from fresh TeamNode copies, so editing the copy never changes
 * the original.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServerCommon
{
    public class TeamSquadParameter
    {
        public int teamidx;
        public ServerCommon.Enums.TeamType teamType;
        /// <summary>
        /// Defaults to a single space rather than an empty string.
        /// </summary>
        public string alias = " ";
        public Boolean bupdatename;

        public List<TeamNode> herolist = new List<TeamNode>();
        public List<TeamNode> petList = new List<TeamNode>();

        public TeamSquadParameter()
        {

        }

        /// <summary>
        /// Builds new lists and copies every node one by one; for two hero nodes, the copy holds
        /// two new TeamNode objects, so setting a slotidx on the copy leaves this team unchanged.
        /// </summary>
        public void CopyTo(out TeamSquadParameter copyNode)
        {
            copyNode = new TeamSquadParameter();
            // Replaces the lists made by the constructor, so the copy never shares list instances
            // with the source.
            copyNode.herolist = new List<TeamNode>();
            copyNode.petList = new List<TeamNode>();

            // Throws NullReferenceException if herolist or petList was set to null.
            for (int i = 0; i < this.herolist.Count; i++)
            {
                TeamNode node;
                this.herolist[i].CopyTo(out node);

                copyNode.herolist.Add(node);
            }

            for (int i = 0; i < this.petList.Count; i++)
            {
                TeamNode node;
                this.petList[i].CopyTo(out node);

                copyNode.petList.Add(node);
            }

            copyNode.alias = this.alias;
            copyNode.bupdatename = this.bupdatename;

            copyNode.teamidx = this.teamidx;
            copyNode.teamType = this.teamType;
        }

        public class TeamNode
        { 
            public int slotidx;
            public long hsidx;

            public TeamNode()
            { }

            /// <summary>
            /// Copies both value fields into a new node, which is enough for a full copy because
            /// the node holds only value types.
            /// </summary>
            public void CopyTo(out TeamNode copyNode)
            {
                copyNode = new TeamNode();
                copyNode.hsidx = this.hsidx;
                copyNode.slotidx = this.slotidx;
            }

        }//----------------------------------
    }
}
