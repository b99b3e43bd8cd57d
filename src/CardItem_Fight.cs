/*
 * Drives one summon card in the fight UI. Init caches the card info and its soldier config, and
 * Refresh loads the quality frame, the icon and the cost text. A click spends the summon cost
 * through the fight manager and, only if that succeeds, summons the soldier and starts a cooldown.
 * RefrshCD counts that cooldown down by Time.deltaTime, so it must be called every frame for the
 * fill to advance. RefreshCost shows the cost overlay while the stars on hand are below the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardItem_Fight : MonoBehaviour
{
    public Image CardBack;
    public Image CardIcon;
    public Image CardCd;
    public GameObject CardCost;
    public Text CardStart;
    private int CardLv;
    private CardInfo Info;
    private SoliderM Soldier;
    private float timeCounter;
    public bool IsCDing { get; private set; }
    public void Init(int index, CardInfo info)
    {
        Info = info;
        Soldier = Game.Trunk.ConfigMgr.GetSoliderM(info.Card.Solider);
        CardLv = info.Lv;
        IsCDing = false;
        Refresh();
    }
    public void Refresh()
    {
        CardBack.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", "Quality" + Info.Card.Quality.ToString());
        CardIcon.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", Info.Card.Icon + "_L_Icon");
        CardIcon.SetNativeSize();
        CardStart.text = Soldier.summonCost.ToString();
    }

    public void OnClickSummon()
    {
        if (IsCDing)
            return;
        if (Game.Trunk.FightMgr.TryCost(Soldier.summonCost))
        {
            CardCd.gameObject.SetActive(true);
            IsCDing = true;
            Fight.FightManager.Instance.OnSummonSolider(Info.Card.Solider);
            Game.Trunk.FightMgr.SummonSolider(Info.Card.Solider, Info.Lv);
        }
    }

    public void RefrshCD()
    {
        // summonCD is in milliseconds, so 1500 becomes 1.5 seconds.
        var cd = Soldier.summonCD / 1000f;
        if (IsCDing && timeCounter < cd)
        {
            timeCounter += Time.deltaTime;
            // The fill runs from 1 down to 0; at 0.75 s into a 1.5 s cooldown it shows 0.5.
            CardCd.fillAmount = 1 - timeCounter / cd;
        }
        else
        {
            // This branch is reached both when a cooldown finishes and on every call while no
            // cooldown is running.
            timeCounter = 0;
            IsCDing = false;
            // When the saved guide is at step 4, it sets the step back to 3 and plays the fourth
            // guide step on the guide panel.
            if (Game.Trunk.SaveMgr.currentStep == 4)
            {
                var panel = Game.Trunk.PanelMgr.Get<Game.UI.UIGuidePanel>();
                Game.Trunk.SaveMgr.currentStep = 3;
                panel.PlayGuideStep4();
            }
        }
    }
    public void SetCostMask(bool isEnable)
    {
        CardCost.GetComponent<Image>().enabled = isEnable;
    }
    public void RefreshCost(int totalStart)
    {
        // The overlay shows when the cost exceeds the stars on hand, for example a cost of 5 with
        // 4 stars.
        CardCost.SetActive(Soldier.summonCost > totalStart);
    }
}
