/*
 * Describes one node of a match event tree: an event id, child nodes, a halt flag, candidate
 * string-table ids and the text finally shown. MakeText picks one candidate id at random and looks
 * up its string. It then fills the {0} and {1} placeholders with the last names of the context's
 * playerA and playerB, marked up by whether each is on the home team. GetHighlightCount maps the
 * event id to a count of 1 or 2.
 */
namespace F1SimulationEngine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class EventNode
    {
        public short nTimeforRealGame;
        public float nTimeforEffect;

        /// <summary>
        /// Leaves Childs, StringID and Text null, so MakeText cannot be called on such a node until
        /// StringID is set.
        /// </summary>
        public EventNode()
        {
        }

        public EventNode(EventNodeID _id, bool _isHalt = false)
        {
            this.Id = _id;
            this.Childs = new List<EventNode>();
            this.IsHalt = _isHalt;
            this.StringID = new List<int>();
            this.Text = string.Empty;
        }

        /// <summary>
        /// Copies field by field but shares the Childs and StringID lists with the source node, so
        /// adding to either list changes both nodes.
        /// </summary>
        public EventNode(EventNode node)
        {
            this.Id = node.Id;
            this.StringID = node.StringID;
            this.Childs = node.Childs;
            this.nTimeforRealGame = node.nTimeforRealGame;
            this.nTimeforEffect = node.nTimeforEffect;
            this.IsHalt = node.IsHalt;
            this.Text = node.Text;
        }

        public virtual void MakeText(CMatchData pMatchData, MatchContext context)
        {
            if (this.StringID.Count != 0)
            {
                CMatchPlayer destinationPlayer = context.playerA;
                CMatchPlayer player2 = context.playerB;
                // Unity's integer Random.Range excludes the upper bound, so with StringID [5, 9]
                // the index is 0 or 1, and the key becomes -5 or -9 after the negation below.
                int index = UnityEngine.Random.Range(0, this.StringID.Count);
                int key = this.StringID[index];
                key = -key;
                string str = Singleton<StringTable>.UniqueInstance.GetString(key);
                // A missing string throws a plain Exception, and Text keeps its old value.
                if (str == null)
                {
                    throw new Exception();
                }
                // Each placeholder is filled only when its player exists and has a nonzero id;
                // otherwise the literal {0} or {1} stays in the text. Replace changes every
                // occurrence of the placeholder.
                if ((str.Contains("{0}") && (destinationPlayer != null)) && (destinationPlayer.m_nPlayerID != 0))
                {
                    TFPlayer player3 = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(destinationPlayer.m_nPlayerID);
                    if (pMatchData.IsHomeTeam(destinationPlayer.m_nCSN))
                    {
                        str = str.Replace("{0}", "[19b6ff]" + player3.caConstAttr.sLastName + "[-]");
                    }
                    else
                    {
                        str = str.Replace("{0}", "[ff2e2e]" + player3.caConstAttr.sLastName + "[-]");
                    }
                }
                if ((str.Contains("{1}") && (player2 != null)) && (player2.m_nPlayerID != 0))
                {
                    TFPlayer player4 = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(player2.m_nPlayerID);
                    if (pMatchData.IsHomeTeam(player2.m_nCSN))
                    {
                        str = str.Replace("{1}", "[19b6ff]" + player4.caConstAttr.sLastName + "[-]");
                    }
                    else
                    {
                        str = str.Replace("{1}", "[ff2e2e]" + player4.caConstAttr.sLastName + "[-]");
                    }
                }
                this.Text = str;
            }
        }

        /// <summary>
        /// Card and injury events return 1; every other id, including ones not listed, returns 2.
        /// </summary>
        public int GetHighlightCount()
        {
            switch (this.Id)
            {
                case EventNodeID.eEventYellowCard:
                case EventNodeID.eEventRedCard:
                case EventNodeID.eEventLightInjury:
                case EventNodeID.eEventSeriousInjury:
                case EventNodeID.eEventYellowCard2nd:
                    return 1;
            }
            return 2;
        }

        public bool IsHalt { get; set; }

        public EventNodeID Id { get; set; }

        public List<EventNode> Childs { get; set; }

        public List<int> StringID { get; set; }

        public string Text { get; set; }
    }
}
