/*
 * Maps four story-completion events (fair, project, loan, travel) to the matching StoryManager
 * completion methods; the handlers ignore the event data. Listeners are registered in the
 * constructor, so an instance must exist before these events are sent.
 */
using UnityEngine;


public class StoryController : BaseController<StoryController>
{
    public StoryController()
    {
        AddListener();
    }

    protected override void AddListener()
    {
        eventMgr.AddListener(EventConst.COMPLETE_STORY_FAIR, new EventDelegate(OnCompleteStoryFairHandle));
        eventMgr.AddListener(EventConst.COMPLETE_STORY_PROJECT, new EventDelegate(OnCompleteStoryProjectHandle));
        eventMgr.AddListener(EventConst.COMPLETE_STORY_LOAN, new EventDelegate(OnCompleteStoryLoanHandle));
        // The travel event goes to OnCompleteStoryTravleHandle, which calls CompleteStoryTravle.
        eventMgr.AddListener(EventConst.COMPLETE_STORY_TRAVEL, new EventDelegate(OnCompleteStoryTravleHandle));
    }

    private void OnCompleteStoryTravleHandle(EventData e)
    {
        BaseSingle<StoryManager>.GetInstance().CompleteStoryTravle();
    }

    private void OnCompleteStoryFairHandle(EventData e)
    {
        BaseSingle<StoryManager>.GetInstance().CompleteStoryFair();
    }

    private void OnCompleteStoryProjectHandle(EventData e)
    {
        BaseSingle<StoryManager>.GetInstance().CompleteStoryProject();
    }

    private void OnCompleteStoryLoanHandle(EventData e)
    {
        BaseSingle<StoryManager>.GetInstance().CompleteStoryLoan();
    }
}
