/*
 * Pools store-wide behaviors per FairStoreBehaviorType and gives each a per-frame step.
 * GetBehavior reuses the oldest pooled instance of a type or builds a new one. RecoveryBehavior
 * files an instance back under its own type field; FairStoreEntity exits a behavior before
 * recycling it. Update runs whatever action a behavior has put in fun.
 */
using System.Collections.Generic;

public class BaseFairStoreBehavior
{
    public FairStoreBehaviorType type;
    protected FairStoreEntity storeEty;
    private static BaseFairStoreBehavior GetNewBehavior(FairStoreBehaviorType type)
    {
        // Only activity has its own subclass; any other type gets a plain base instance.
        if(type == FairStoreBehaviorType.activity)
        {
            return new FSActivityBehavior();
        }
        return new BaseFairStoreBehavior();
    }
    private static Dictionary<FairStoreBehaviorType, List<BaseFairStoreBehavior>> behaviorPool = new Dictionary<FairStoreBehaviorType, List<BaseFairStoreBehavior>>();
    public static BaseFairStoreBehavior GetBehavior(FairStoreBehaviorType type)
    {
        List<BaseFairStoreBehavior> behaviors;
        if(!behaviorPool.TryGetValue(type, out behaviors))
        {
            behaviors = new List<BaseFairStoreBehavior>();
            behaviorPool.Add(type, behaviors);
        }
        if(behaviors.Count > 0)
        {
            BaseFairStoreBehavior behavior = behaviors[0];
            behaviors.RemoveAt(0);
            return behavior;
        }
        return GetNewBehavior(type);
    }
    public static T GetBehavior<T>(FairStoreBehaviorType type) where T : BaseFairStoreBehavior
    {
        // Returns null when the pooled or new instance is not a T.
        return GetBehavior(type) as T;
    }
    public static void RecoveryBehavior(BaseFairStoreBehavior behavior)
    {
        List<BaseFairStoreBehavior> behaviors;
        if (!behaviorPool.TryGetValue(behavior.type, out behaviors))
        {
            behaviors = new List<BaseFairStoreBehavior>();
            behaviorPool.Add(behavior.type, behaviors);
        }
        // Instances are added at the end while GetBehavior takes from the front, so they are
        // reused oldest first.
        behaviors.Add(behavior);
    }

    protected System.Action fun;
    public virtual void Update()
    {
        if(fun != null)
        {
            fun();
        }
    }
    public virtual void EnterBehavior(FairStoreEntity _storeEty)
    {
        storeEty = _storeEty;
    }
    public virtual void ExitBehavior()
    {
        storeEty = null;
        // Clearing fun stops a recycled instance from running its last step.
        fun = null;
    }
}

public class FSActivityBehavior : BaseFairStoreBehavior
{
    public FSActivityBehavior():base()
    {
        type = FairStoreBehaviorType.activity;
    }
    public override void EnterBehavior(FairStoreEntity _storeEty)
    {
        base.EnterBehavior(_storeEty);
    }
    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }
}
