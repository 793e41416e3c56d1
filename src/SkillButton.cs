/*
 * Draws one node of a skill tree. Init finds the parent button by parentSkillID, points a chain
 * sprite at it, dims nodes that are not buyable, and sets the rank stars, the ring and an upgrade
 * badge. skillInfo must be set on every listed button before any Init runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillButton : MonoBehaviour {

    [HideInInspector]
    public SkillInfo skillInfo;

    [HideInInspector]
    public SkillInfo parentSkillInfo;

    public UISprite chain;

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    public UISprite frameRing;
    public UISprite skillIcon;
    public GameObject notification;

    

    public void Init(List<SkillButton> buttons)
    {
        var parent = buttons.FirstOrDefault(x => x.skillInfo.id == skillInfo.parentSkillID);
        if(parent == null)
        {
            //means this is the first skill
            chain.gameObject.SetActive(false);
        }
        else
        {
            parentSkillInfo = parent.skillInfo;
            //draw the chain
            Vector3 diff = parent.transform.localPosition - transform.localPosition;
            // Normalizes the chain angle to 0 to 360 degrees: a parent straight below gives 0, and
            // one to the left, diff (-10, 0), gives 360 - 90 = 270.
            float angle = diff.x < 0 
                ? 360-Mathf.Atan2(diff.x, -diff.y) * 180/Mathf.PI*-1 
                : Mathf.Atan2(diff.x, -diff.y) * 180/Mathf.PI;
            
            chain.transform.eulerAngles = new Vector3(0, 0, angle);
            chain.height = (int)(diff.magnitude*2.5f);
            if(!IsBuyable())
            {
                skillIcon.color = new Color(0.15f, 0.15f, 0.15f);
            }
        }

        var rank = skillInfo.currentRank;
        skillIcon.spriteName = skillInfo.SkillIcon;
        frameRing.spriteName = skillInfo.currentRank == 4 ? "superSkillRing" : "basicSkillRing";

        // Rank 4 and unbuyable skills hide all stars; otherwise ranks 1 to 3 light that many stars
        // and dim the rest.
        if (rank == 4 || !IsBuyable())
        {
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
        }
        star1.color = rank >= 1 && rank <= 3 ? Color.white : new Color(0.15f, 0.15f, 0.15f);
        star2.color = rank >= 2 && rank <= 3 ? Color.white : new Color(0.15f, 0.15f, 0.15f);
        star3.color = rank == 3 ? Color.white : new Color(0.15f, 0.15f, 0.15f);

        var tutorialRemainingFlag = TutorialPersistance.Value == TutorialProgress.t2_GiftResolved;

        var itemCost = skillInfo.getUpgradeCost();
        var canAfford = InventoryManager.HasAmount(itemCost.ItemType, itemCost.Amount);

        // The badge is hidden while the tutorial is exactly at the gift-resolved step, and
        // otherwise needs an affordable cost, a rank below 4 and a buyable skill.
        notification.SetActive(!tutorialRemainingFlag && canAfford && rank < 4 && IsBuyable());

        // The ping-pong swing shrinks as the chain widens; for example, width 10 gives 2 degrees
        // each way.
        float swing = 20f/chain.width;

        float old = chain.transform.eulerAngles.z; 
        chain.transform.localRotation = Quaternion.Euler(0, 0, old - swing);
        var tween = TweenRotation.Begin(chain.gameObject, 0.4f+Random.value * 0.2f , Quaternion.Euler(0, 0, old + swing));
        tween.method = UITweener.Method.EaseOut;
        tween.style = UITweener.Style.PingPong;
    }
    
    private bool IsBuyable()
    {
        if(parentSkillInfo == null)
        {
            return true;
        }
        // Root skills are always buyable; others need a learned parent, except that a parent with
        // id 1 is enough on its own.
        return (parentSkillInfo.currentRank != 0 || parentSkillInfo.id == 1);
    }

    public void ShowSkillDescription()
    {
        var panel = ((SkillTreeScene)ScreenManager.Instance.CurrentScene).SkillDescriptionPanel;
        panel.ShowPanel(skillInfo, IsBuyable());
    }
}
