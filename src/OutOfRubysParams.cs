/*
 * Carries what OutOfRubysPopup needs: the ruby shortfall used to pick a pack, an analytics label,
 * and the action run after a purchase.
 */
using System;

public class OutOfRubysParams
{
    public int rubysDeficit;
    public string analyticsName;
    public Action continueBuyingCallback;

    public OutOfRubysParams(int rubysDeficit, string analyticsName, Action continueBuyingCallback)
    {
        this.rubysDeficit = rubysDeficit;
        this.analyticsName = analyticsName;
        this.continueBuyingCallback = continueBuyingCallback;
    }
}
