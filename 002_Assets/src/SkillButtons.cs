/*
 * Manages five skill buttons with cooldowns. Start locks them outside story mode, and Update
 * counts each cooldown down and drives its mask. The potion skill runs at once through UseSkill,
 * while the other four only pass a cooldown check and become the selected skill.
 */
using System;
using UnityEngine;

public class SkillButtons : MonoBehaviour
{
    [Serializable]
    public class SkillInfo
    {
        public float money;
        public float cooltime;
        public float remainCooltime;
        public tk2dButton btn;
        public GameObject selectedEffect;
        public GameObject lockImg;
        public CooldownMask cooldown;
        public string msg;

        /// <summary>
        /// Shows the lock image when val is true.
        /// </summary>
        public void Lock(bool val)
        {
            lockImg.SetActive(val);
        }
    }

    public TextBalloon textBalloon;
    public SkillInfo[] skillInfo = new SkillInfo[5];

    public float skill1_potion_extendtime = 10f;

    /// <summary>
    /// Index into skillInfo of the chosen skill, or -1 for none.
    /// </summary>
    public int selected_skill = -1;
    public int magicbook_num = 50;
    public int fireStaffRange = 500;

    public float mirrorDestroyRate = 0.3f;

    void Start()
    {
        bool lockval = (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.gamemode !=
                        GameManager.GameMode.StoryMode);

        foreach (var s in skillInfo)
        {
            s.Lock(lockval);
        }
    }

    void Update()
    {
        foreach (var s in skillInfo)
        {
            // Idle skills sit at exactly 0 and are skipped.
            if (s.remainCooltime == 0)
                continue;;

            s.remainCooltime -= yTime.deltaTime;
            if (s.remainCooltime <= 0f)
            {
                s.remainCooltime = 0f;
                s.cooldown.SetRate(1f);
            }
            else
            {
                // The mask shows the elapsed share: cooltime 10 with 4 left gives 0.6, and it
                // reaches 1 when the cooldown ends.
                s.cooldown.SetRate(1f - s.remainCooltime / s.cooltime);
            }
        }
    }

    public bool CheckSkill(int n)
    {
        Logger.Log("CheckSKill " + n);
        if (skillInfo[n].remainCooltime > 0f)
        {
            return false;
        }

        Logger.Log("CheckSKill Passed");
        return true;
    }

    /// <summary>
    /// Unlike CheckSkill, this also starts the cooldown and hides the balloon.
    /// </summary>
    public bool UseSkill(int n)
    {
        if (skillInfo[n].remainCooltime > 0f)
        {
            return false;
        }

        Logger.Log("Use Skill" + n);
        skillInfo[n].remainCooltime = skillInfo[n].cooltime;
        textBalloon.Hide();
        return true;
    }

    private void BtnSkill1_Potion_Pressed()
    {
        if (!UseSkill(0))
            return;

        Board.instance.ExtendTime(skill1_potion_extendtime);
    }

    private void BtnSkill2_Cross_Pressed()
    {
        if (!CheckSkill(1))
            return;
        SelectSkill(1);
    }

    private void BtnSkill3_Mirror_Pressed()
    {
        if (!CheckSkill(2))
            return;
        SelectSkill(2);
    }

    private void BtnSkill4_FireStaff_Pressed()
    {
        if (!CheckSkill(3))
            return;
        SelectSkill(3);
    }

    private void BtnSkill5_MagicBook_Pressed()
    {
        if (!CheckSkill(4))
            return;
        SelectSkill(4);
    }

    /// <summary>
    /// Repeating the current selection does nothing. Otherwise every selection effect is turned
    /// off, then the chosen one is turned on and its message, if any, shown for 3 seconds; -1 only
    /// clears.
    /// </summary>
    internal void SelectSkill(int skill)
    {
        if (skill == selected_skill)
            return;

        Logger.Log("SelectSkill " + skill);

        foreach (var s in skillInfo)
        {
            if (s.selectedEffect != null)
                s.selectedEffect.SetActive(false);
        }

        if (skill != -1)
        {
            var s = skillInfo[skill];

            if (s.selectedEffect != null)
                s.selectedEffect.SetActive(true);

            if (s.msg.Length > 0)
            {
                Vector3 pos = transform.position + new Vector3(0, 0, -300);
                textBalloon.Show(pos, s.msg, 3f);
            }
        }

        selected_skill = skill;
    }
}
