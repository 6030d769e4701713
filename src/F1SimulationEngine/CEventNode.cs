/*
 * Defines the kinds of match event node the simulation engine builds on EventNode, and only
 * EventNodeSubstitution adds state of its own. Every type has the same pair of constructors: one
 * takes an EventNodeID and a halt flag that defaults to false, and one builds the node from an
 * existing EventNode through the base constructor. Because the second accepts any EventNode, a
 * node can be rebuilt as a different kind from whatever EventNode's own constructor takes from the
 * source. A type test against a parent class also matches its subclasses, so the inheritance
 * chains below decide which checks catch which events.
 */
using NetworkModule;
using System;
using UnityEngine;

namespace F1SimulationEngine
{
	/// <summary>
	/// Common parent of the four kick-off kinds, so a test for KickOff matches both regular halves
	/// and both extra-time halves.
	/// </summary>
	[Serializable]
	public class KickOff : EventNode
	{
		/// <summary>
		/// Omitting _isHalt leaves the halt flag false.
		/// </summary>
		public KickOff( EventNodeID _id, bool _isHalt = false) : base(_id,_isHalt) { }
        public KickOff(EventNode node) : base(node) { }
	}
	[Serializable]
	public class KickOff1stHalf : KickOff
	{
        public KickOff1stHalf(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public KickOff1stHalf(EventNode node) : base(node) { }
	}
	[Serializable]
	public class KickOff2ndHalf : KickOff
	{
        public KickOff2ndHalf(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public KickOff2ndHalf(EventNode node) : base(node) { }
	}
	[Serializable]
	public class KickOffExtra1stHalf : KickOff
	{
        public KickOffExtra1stHalf(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public KickOffExtra1stHalf(EventNode node) : base(node) { }
	}
	[Serializable]
	public class KickOffExtra2ndHalf : KickOff
	{
        public KickOffExtra2ndHalf(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public KickOffExtra2ndHalf(EventNode node) : base(node) { }
	}

	// BallCatch
	[Serializable]
	public class PassCatch : BallCatch
	{
        public PassCatch(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public PassCatch(EventNode node) : base(node) { }
	}
	[Serializable]
	public class BallCatch : EventNode
	{
        public BallCatch(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public BallCatch(EventNode node) : base(node) { }
	}
    /// <summary>
    /// BallCatchGK derives from EventNode directly rather than from BallCatch, so a BallCatch type
    /// test does not match it and it has to be checked on its own.
    /// </summary>
    [Serializable]
    public class BallCatchGK : EventNode
    {
        public BallCatchGK(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public BallCatchGK(EventNode node) : base(node) { }
    }
	[Serializable]
	public class Idle : EventNode
	{
        public Idle(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Idle(EventNode node) : base(node) { }
	}
    [Serializable]
    public class Dribble : EventNode
    {
        public Dribble(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Dribble(EventNode node) : base(node) { }
    }
	[Serializable]
	public class Pass : EventNode
	{
        public Pass(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Pass(EventNode node) : base(node) { }
	}
	[Serializable]
	public class Intercept : EventNode
	{
        public Intercept(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Intercept(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Lineout : EventNode
	{
        public Lineout(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Lineout(EventNode node) : base(node) { }   
	}
	/// <summary>
	/// BounceOff is a kind of Lineout, so code that tests for Lineout also takes bounce-offs.
	/// </summary>
	[Serializable]
	public class BounceOff : Lineout
	{
        public BounceOff(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public BounceOff(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class ThrowIn : EventNode
	{
        public ThrowIn(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ThrowIn(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class GoalKick : EventNode
	{
        public GoalKick(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public GoalKick(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Offside : EventNode
	{
        public Offside(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Offside(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class PenaltyKick : EventNode
	{
        public PenaltyKick(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public PenaltyKick(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class IndirectFreeKick : EventNode
	{
        public IndirectFreeKick(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public IndirectFreeKick(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class DirectFreeKick : EventNode
	{
        public DirectFreeKick(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public DirectFreeKick(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class CornerKick : EventNode
	{
        public CornerKick(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public CornerKick(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Shoot : EventNode
	{
        public Shoot(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Shoot(EventNode node) : base(node) { }   
	}
	/// <summary>
	/// PenaltyKickShoot is a sibling of Shoot, not a subclass, so a Shoot test does not match it;
	/// ShootoutShoot further down derives from this class.
	/// </summary>
	[Serializable]
	public class PenaltyKickShoot : EventNode
	{
        public PenaltyKickShoot(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public PenaltyKickShoot(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class PunchingGK : EventNode
	{
        public PunchingGK(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public PunchingGK(EventNode node) : base(node) { }   
	}


	[Serializable]
	public class GoalLineOut : EventNode
	{
        public GoalLineOut(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public GoalLineOut(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class CornerLineOut : EventNode
	{
        public CornerLineOut(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public CornerLineOut(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class Goal : EventNode
	{
        public Goal(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Goal(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Crossbar : EventNode
	{
        public Crossbar(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Crossbar(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Marking : EventNode
	{
        public Marking(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Marking(EventNode node) : base(node) { }   
	}

	/// <summary>
	/// Parent of BodyCheck, Tackle and SlidingTackle, so testing for Defence covers all three as
	/// well as a plain Defence node.
	/// </summary>
	[Serializable]
	public class Defence : EventNode
	{
        public Defence(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Defence(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class BodyCheck : Defence
	{
        public BodyCheck(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public BodyCheck(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class Tackle : Defence
	{
        public Tackle(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Tackle(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class SlidingTackle : Defence
	{
        public SlidingTackle(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public SlidingTackle(EventNode node) : base(node) { }   
	}

	[Serializable]
	public class Judge : EventNode
	{
        public Judge(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Judge(EventNode node) : base(node) { }   
	}
	[Serializable]
	public class Foul : EventNode
	{
        public Foul(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public Foul(EventNode node) : base(node) { }   
	}

    /// <summary>
    /// None of the shootout kick or outcome types below derive from PenaltyShootout.
    /// </summary>
    [Serializable]
    public class PenaltyShootout : EventNode
    {
        public PenaltyShootout(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public PenaltyShootout(EventNode node) : base(node) { }
    }
    
    /// <summary>
    /// A shootout kick inherits from PenaltyKickShoot, so any check for PenaltyKickShoot also
    /// catches it; code meant only for in-match penalties has to rule out ShootoutShoot before that
    /// test.
    /// </summary>
    [Serializable]
    public class ShootoutShoot : PenaltyKickShoot
    {
        public ShootoutShoot(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutShoot(EventNode node) : base(node) { }
    }

    /// <summary>
    /// Abstract, so only concrete subclasses such as the five outcomes below can be created, and a
    /// ShootoutDecision test matches any of them.
    /// </summary>
    [Serializable]
    public abstract class ShootoutDecision : EventNode
    {
        public ShootoutDecision(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutDecision(EventNode node) : base(node) { }
    }

    [Serializable]
    public class ShootoutGoal : ShootoutDecision
    {
        public ShootoutGoal(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutGoal(EventNode node) : base(node) { }
    }

    [Serializable]
    public class ShootoutPunching : ShootoutDecision
    {
        public ShootoutPunching(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutPunching(EventNode node) : base(node) { }
    }

    [Serializable]
    public class ShootoutLineOut : ShootoutDecision
    {
        public ShootoutLineOut(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutLineOut(EventNode node) : base(node) { }
    }

    [Serializable]
    public class ShootoutCatch : ShootoutDecision
    {
        public ShootoutCatch(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutCatch(EventNode node) : base(node) { }
    }

    [Serializable]
    public class ShootoutCrossbar : ShootoutDecision
    {
        public ShootoutCrossbar(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) { }
        public ShootoutCrossbar(EventNode node) : base(node) { }
    }

    [Serializable]
    public class EventNodeSubstitution : EventNode
    {
        /// <summary>
        /// Each instance owns its own Substitute object; the copy constructor fills it from the
        /// source rather than taking the source's reference.
        /// </summary>
        public Substitute subs;
        /// <summary>
        /// Set to 9999 by both constructors, so it is not carried over when copying from another
        /// substitution node.
        /// </summary>
        public int nodeIdx;
        /// <summary>
        /// Starts false in both constructors, so a node copied from a finished substitution begins
        /// as not done.
        /// </summary>
        public bool IsDone;

        public EventNodeSubstitution(EventNodeID _id, bool _isHalt = false) : base(_id, _isHalt) 
        {
            nodeIdx = 9999;
            IsDone = false;

            // Makes sure subs exists before the constructor returns, so readers of a new node find
            // a Substitute object there.
            if (subs == null)
            {
                subs = new Substitute();
            }
        }

        public EventNodeSubstitution(EventNode node) : base(node) 
        { 
            nodeIdx = 9999; 
            IsDone = false;

            if (subs == null)
                subs = new Substitute();

            // Only a source that is itself an EventNodeSubstitution has substitution data to take;
            // for any other node type the cast yields null and the new node keeps its freshly
            // created Substitute.
            EventNodeSubstitution sn = node as EventNodeSubstitution;
            if (sn != null)
            {
                // A source whose subs is null is reported through the logger, and the copy call
                // below still runs afterwards.
                if(sn.subs == null)
                    F1Logger.Logger.LogError("EventNodeSubstitution node subs null!");
                // Copies into this node's own Substitute instead of sharing the source's object.
                subs.CopyFrom(sn.subs);
            }
        }
    }
    
    [Serializable]
    public class GameOver : EventNode
    {
        /// <summary>
        /// A GameOver built from an id always halts, because this constructor passes true to the
        /// base and offers no parameter to change it; the node-copy constructor leaves the flag to
        /// EventNode's own copy.
        /// </summary>
        public GameOver(EventNodeID _id) : base(_id, true) { }
        public GameOver(EventNode node) : base(node) { }
    }
}
