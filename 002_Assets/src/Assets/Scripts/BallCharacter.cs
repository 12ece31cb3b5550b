/*
 * Maps each ball expression to a named child animation and returns to Usual when it finishes, so
 * the other expressions play once.
 */
using UnityEngine;
using System;

public class BallCharacter : ScriptBase {

    /// <summary>
    /// Indexed by the Ball.Exp value: Usual and Failed use Idle, Success and Combo use Success, and
    /// Action uses Action.
    /// </summary>
    Link<BallAnimation>[] exps = new Link<BallAnimation>[]
    {
        new Link<BallAnimation>("Idle"), new Link<BallAnimation>("Success"), new Link<BallAnimation>("Idle"),
        new Link<BallAnimation>("Success"), new Link<BallAnimation>("Action")
    };


    BallAnimation curani;
    // Use this for initialization
    void Start()
    {

        foreach (var exp in exps)
        {
            if (this.Check(exp))
                this.Get(exp).gameObject.SetActive(false);
        }

        SetExp(Ball.Exp.Usual);
    }

    void Update()
    {
        // With no matching child, curani stays null and this resets to Usual every frame.
        if (curani == null || curani.IsAnimationEnd())
        {
            SetExp(Ball.Exp.Usual);
        }
    }

    public void SetExp(Ball.Exp exp)
    {

        if (curani != null)
            curani.gameObject.SetActive(false);

        curani = null;

        // An expression whose child is absent leaves nothing active.
        if (this.Check(exps[(int)exp]))
        {
            curani = this.Get(exps[(int)exp]);
            curani.gameObject.SetActive(true);
            curani.PlayRandomAni();
        }
    }
}
