/*
 * Runs a timed expression cycle for the parent Ball. Success, Combo and Fail first show the
 * intermediate expression and queue the final one. When a timer runs out, the queued expression
 * plays; with nothing queued the cycle alternates between usual and boring. Each change is
 * forwarded to Ball.SetExp, and the eyes follow the picked position.
 */
using UnityEngine;

/// <summary>
/// Ball expression contoller.
/// </summary>
public class BallExp : MonoBehaviour
{
    public tk2dSprite face;
    public tk2dSprite drop;

    public Animation rotani;

    Eye[] eyes;

    [System.Serializable]
    public class Exp
    {
        public Ball.Exp exp;
        public bool rotani;
        public bool eye;
        public float duration = 1.0f;
    }
    public Exp intermidiate;
    public Exp success;
    public Exp combo;
    public Exp usual;
    public Exp fail;
    public Exp boring;
    
    public float eye_duration_start = 0.1f;
    public float eye_duration_looking = 1.0f;
    public float eye_duration_return = 0.2f;


    public string exp_prefix = "ARD_Tile_Exp_";

    Ball ball;
    // Use this for initialization
    void Start()
    {
        // The parent must carry a Ball, because SetExp forwards to it.
        ball = transform.parent.GetComponent<Ball>();
        eyes = GetComponentsInChildren<Eye>();
    }

    float remain;
    Exp curExp;
    Exp nextExp;

    // Update is called once per frame
    void Update()
    {
        // remain starts at 0, so the first Update already switches to usual.
        remain -= Time.deltaTime;
        if (remain <= 0)
        {
            if(nextExp != null)
            {
                // The queued expression is shown with nothing after it, so the next timeout falls
                // to the usual/boring branches.
                SetExp(nextExp, null);
            }
            else if (curExp == usual)
            {
                SetExp(boring , null);
                HideEyes();
            }
            else
            {
                SetExp(usual , null);
                HideEyes();                
            }
        }
    }

    void LookAt(Vector3 pos)
    {
        foreach (var eye in eyes)
        {
            eye.gameObject.SetActive(true);
            eye.LookAt(pos, eye_duration_start, eye_duration_looking, eye_duration_return);
        }
    }


    public void Success(Vector3 pickedpos)
    {
        SetExp(intermidiate , success);
        LookAt(pickedpos);
    }

    public void Combo(Vector3 pickedpos)
    {
        SetExp(intermidiate, combo);
        LookAt(pickedpos);
    }

    public void Fail()
    {
        SetExp(intermidiate, fail);
        HideEyes();
    }

    public void SetExp(Exp exp, Exp next)
    {
        curExp = exp;
        nextExp = next;

        // A duration of 1.0 becomes 0.8 to 1.2 seconds.
        remain = exp.duration * UnityEngine.Random.Range(0.8f, 1.2f);

        ball.SetExp(exp.exp);

        if (exp.rotani)
            rotani.Play();
    }

    void HideEyes()
    {
        foreach (var eye in eyes)
            eye.gameObject.SetActive(false);
    }
}
