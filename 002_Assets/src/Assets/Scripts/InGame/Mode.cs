/*
 * Timed mode. ModeStart records a duration and a transform, then calls StartEffect. Update counts
 * remainTime down only while the board is playing, and at zero ModeEnd clears the flag and calls
 * EndEffect. Mode_UseItemTimeStop overrides both hooks to play a sound and move an effect to the
 * screen centre.
 */
using UnityEngine;

class Mode : MonoBehaviour
{
	public bool bModeStart = false;
	float remainTime = 0.0f;
	float modeRate = 0.03f;
	float modeTime = 20f;
	float currentRemainTime = 0.0f;	

    protected Transform effectTransform;

	public bool IsModeSatrt()
	{
		return bModeStart;
	}

	public float GetRemainTime()
    {
        return currentRemainTime;
    }

    public void ModeStart(float fTime, Transform trans, float remainGameTime)
	{
        // A second call while the mode is running is ignored, so the timer is not restarted.
        if (bModeStart) return;

		modeTime = fTime;
		remainTime = fTime;
        effectTransform = trans;
        // Stored only for GetRemainTime; nothing here counts it down.
        currentRemainTime = remainGameTime;

        StartEffect();

		bModeStart = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (false == Board.instance.IsPlaying())
        {
            return;
        }

        if (bModeStart)
		{
			remainTime -= yTime.deltaTime;
			
			if (remainTime <= 0)
			{
				ModeEnd();
			}
		}
	}

	public float fremainTime()
	{
		return remainTime;
	}
	
	public float fRate()
	{
		// Fraction of the mode left, from 1 at the start down to 0 or just below; 5 s left of 20
		// gives 0.25.
		return remainTime/modeTime;
	}

	void ModeEnd()
	{
		bModeStart = false;
        EndEffect();
	}

    protected virtual void StartEffect()
    {
    }
    protected virtual void EndEffect()
    {
    }
}

class Mode_UseItemTimeStop : Mode
{
    protected override void StartEffect()
    {
        Sounds.instance.Play("Eff_Skill6");
        GameObject eff_MagicStart = Factory.Create("Effect/Eff_Items3_TimeStart", effectTransform, Vector3.zero, Quaternion.identity,Vector3.one, true);

        Vector3 ScreenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 vec = Camera.main.ScreenPointToRay(ScreenCenter).origin;
        // The ray origin is the world point under the screen centre, and its z is then fixed at
        // -200.
        vec.z = -200;
        iTween.MoveTo(eff_MagicStart,
            iTween.Hash("position", vec, "easetype", iTween.EaseType.linear, "time", 0.5f));
    }
    protected override void EndEffect()
    {
        Sounds.instance.Play("Eff_Skill6");
        GameObject eff_MagicEnd = Factory.Create("Effect/Eff_Items3_TimeStop", effectTransform, Vector3.zero, Quaternion.identity,Vector3.one, true);

        Vector3 ScreenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 vec = Camera.main.ScreenPointToRay(ScreenCenter).origin;
        vec.z = -200;
        iTween.MoveTo(eff_MagicEnd,
            iTween.Hash("position", vec, "easetype", iTween.EaseType.linear, "time", 0.5f));
    }
}
