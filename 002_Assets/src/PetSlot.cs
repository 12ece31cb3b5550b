/*
 * Puts the selected pet on the game board and runs a skill gauge. Start spawns the pet model under
 * this transform, makes GameIdle its default animation and registers this slot with Board.
 * AddPoint fills the gauge; each time it fills, the overflow is kept and, one second later, a
 * pet-specific special object is attached to a random ball.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class PetSlot : MonoBehaviour
{
    public tk2dFillUpSprite gauge;
    public GameObject[] specialPrefabs;

    private PetBase petModel;

    private int petnum;
    public float maxValue = 100f;
    public float curValue;

    private void Start()
    {
        var petinfo = GameManager.instance.SelectedPet;

        if (petinfo != null)
        {
            petnum = petinfo.petnum;
            petModel = PetBase.Create(petinfo, transform);
            petModel.SetDefaultAnimation(PetBase.eState.GameIdle);
            Board.instance.pet = this;
        }

        //추가: 보조보조 스킬
        if (GameManager.instance.IsUsingItem(DalleRix.FuncItemType.MinusSkillGauge))
        {
            // The item shrinks the gauge by 30%, from 100 to 70 points by default.
            maxValue = maxValue * 0.7f;
        }

        gauge.Rate = curValue / maxValue;
    }

    private void Update()
    {
    }

    public void Idle()
    {
        petModel.PlayAnimation(PetBase.eState.GameIdle);
    }

    public void Success()
    {
        petModel.PlayAnimation(PetBase.eState.GameSuccess);
    }

    public void Fail()
    {
        petModel.PlayAnimation(PetBase.eState.GameFail);
    }

    public void Fever()
    {
        petModel.PlayAnimation(PetBase.eState.GameFever);
    }

    public void Skill()
    {
    }

    public void AddPoint(float val)
    {
        curValue += val;

        // One fill is consumed per call: 90 plus 25 on a max of 100 leaves 15 and starts one
        // effect.
        if (maxValue <= curValue)
        {
            curValue = curValue - maxValue;
            StartCoroutine(CreateEffect());
        }

        gauge.Rate = curValue / maxValue;
    }

    IEnumerator CreateEffect()
    {
        float duration = 1.0f;

        Skill();
        yield return new WaitForSeconds(duration);

        Ball ball = Board.instance.Grid.GetRandomBall2();

        if (ball)
        {
            var go = DoCreateSpecial(ball);
            var coin = go.GetComponent<Coin>();
            
            if (coin)
            {
                var petinfo = GameManager.instance.SelectedPet;
                // Coin level is the pet level minus one, or 0 with no selected pet.
                var lv = (petinfo != null) ? petinfo.level - 1 : 0;
                coin.SetLevel(lv);
            }
        }
    }

    private GameObject DoCreateSpecial(Ball ball)
    {
        // The prefab is picked by petnum, so specialPrefabs needs an entry per pet; its scale is
        // multiplied by the ball's x and y scale.
        var go = Instantiate(specialPrefabs[petnum], Vector3.zero, Quaternion.identity) as GameObject;
        var size = specialPrefabs[petnum].transform.localScale;
        size.x *= ball.transform.localScale.x;
        size.y *= ball.transform.localScale.y;
        go.transform.localScale = size;
        ball.AttachSpecial(go);
        return go;
    }
}
