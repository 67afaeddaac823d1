/*
 * Base for AI behaviour states, each keeping the controller it was built with and reaching its own
 * and the other kisser and tongue only through that controller.
 */
using UnityEngine;

public abstract class AIState
{

    protected AIController controller;

    public AIState(AIController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// Each concrete state must supply this; Start and FinishedStroke default to doing nothing.
    /// </summary>
    public abstract void Update();

    public virtual void FinishedStroke() { }

    public virtual void Start() { }

    protected Kisser GetKisser()
    {
        return controller.GetKisser();
    }

    protected Tongue GetTongue()
    {
        return controller.GetTongue();
    }

    protected Kisser GetOtherKisser()
    {
        return controller.GetOtherKisser();
    }

    protected Tongue GetOtherTongue()
    {
        return controller.GetOtherTongue();
    }
}
